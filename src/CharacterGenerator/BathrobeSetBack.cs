/*
 * Serializable back-view bathrobe sprites, twelve in all. Unlike BathrobeSetStanding it has Belly,
 * Hips and a single Belt, with no Stomach or three-part belt.
 */
using System;
using UnityEngine;

namespace CharacterGenerator
{
    [Serializable]
    public struct BathrobeSetBack
    {
        public Sprite Belly;
        public Sprite Belt;
        public Sprite Chest;
        public Sprite Hips;
        public Sprite FootLeft;
        public Sprite FootRight;
        public Sprite LowerArmLeft;
        public Sprite LowerArmRight;
        public Sprite UpperArmLeft;
        public Sprite UpperArmRight;
        public Sprite UpperLegLeft;
        public Sprite UpperLegRight;
    }
}
