/*
 * Asset holding a single Vector2 that references can share, created from the Assets menu.
 */
using UnityEngine;

namespace ScriptableObjectArchitecture
{
    [CreateAssetMenu(fileName = "Vector2Variable",
        menuName  = "ScripObjArch/Vector2Variable")]
    public class Vector2Variable : ScriptableObject
    {
        public Vector2 Value;
    }
}
