/*
 * Asset holding a single Color that references can share, created from the Assets menu.
 */
using UnityEngine;

namespace ScriptableObjectArchitecture
{
    [CreateAssetMenu(fileName = "ColourVariable",
        menuName  = "ScripObjArch/ColourVariable")]
    public class ColourVariable : ScriptableObject
    {
        public Color Value;
    }
}
