/*
 * Serializable standing-pose bathrobe sprites, fourteen in all, with the belt split into three
 * pieces and a separate chest patch. Every field shares its name with a slot in
 * BathrobeSetSpriteRenderer.
 */
using System;
using UnityEngine;

namespace CharacterGenerator
{
    [Serializable]
    public struct BathrobeSetStanding
    {
        public Sprite Belt01;
        public Sprite Belt02;
        public Sprite Belt03;
        public Sprite ChestPatch;
        public Sprite Chest;
        public Sprite FootLeft;
        public Sprite FootRight;
        public Sprite LowerArmLeft;
        public Sprite LowerArmRight;
        public Sprite Stomach;
        public Sprite UpperArmLeft;
        public Sprite UpperArmRight;
        public Sprite UpperLegLeft;
        public Sprite UpperLegRight;
    }
}
