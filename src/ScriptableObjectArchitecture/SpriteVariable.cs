/*
 * Asset holding a single Sprite that references can share, created from the Assets menu.
 */
using UnityEngine;

namespace ScriptableObjectArchitecture
{
    [CreateAssetMenu(fileName = "SpriteVariable",
        menuName = "ScripObjArch/SpriteVariable")]
    public class SpriteVariable : ScriptableObject
    {
        public Sprite Value;
    }
}
