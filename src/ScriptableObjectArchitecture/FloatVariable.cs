/*
 * Asset holding a single float that references can share, created from the Assets menu.
 */
using UnityEngine;

namespace ScriptableObjectArchitecture
{
    [CreateAssetMenu(fileName = "FloatVariable",
        menuName  = "ScripObjArch/FloatVariable")]
    public class FloatVariable : ScriptableObject
    {
        public float Value;
    }
}
