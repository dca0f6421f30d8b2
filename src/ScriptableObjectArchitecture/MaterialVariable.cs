/*
 * Asset holding a single Material that references can share, created from the Assets menu.
 */
using UnityEngine;

namespace ScriptableObjectArchitecture
{
    [CreateAssetMenu(fileName = "MaterialVariable",
        menuName = "ScripObjArch/MaterialVariable")]
    public class MaterialVariable : ScriptableObject
    {
        public Material Value;
    }
}
