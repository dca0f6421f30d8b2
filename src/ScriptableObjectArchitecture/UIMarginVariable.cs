/*
 * Asset holding a single UIMargin that references can share, created from the Assets menu.
 */
using UnityEngine;

namespace ScriptableObjectArchitecture
{
    [CreateAssetMenu(fileName = "UIMarginVariable",
        menuName  = "ScripObjArch/UIMarginVariable")]
    public class UIMarginVariable : ScriptableObject
    {
        public UIMargin Value;
    }
}
