/*
 * Serializable SpriteRenderer slots for a bathrobe outfit, eighteen in all. Fourteen of them share
 * names with BathrobeSetStanding fields.
 */
using System;
using UnityEngine;

namespace CharacterGenerator
{
    [Serializable]
    public struct BathrobeSetSpriteRenderer
    {
        public SpriteRenderer Belt01;
        public SpriteRenderer Belt02;
        public SpriteRenderer Belt03;
        public SpriteRenderer ChestPatch;
        public SpriteRenderer Chest;
        public SpriteRenderer FootLeft;
        public SpriteRenderer FootRight;
        /// <summary>
        /// No field of this name exists in BathrobeSetStanding; BodyFrontSpriteRenderer has a
        /// matching footR_enFace slot.
        /// </summary>
        public SpriteRenderer FootRight_enFace;
        public SpriteRenderer LowerArmLeft;
        public SpriteRenderer LowerArmRight;
        public SpriteRenderer Stomach;
        public SpriteRenderer UpperArmLeft;
        public SpriteRenderer UpperArmRight;
        public SpriteRenderer UpperLegLeft;
        public SpriteRenderer UpperLegRight;
        /// <summary>
        /// These three sitting slots have no counterpart in BathrobeSetStanding; BathrobeSetSitting
        /// holds leg and back sprites for them.
        /// </summary>
        public SpriteRenderer LegRightSitting;
        public SpriteRenderer LegLeftSitting;
        public SpriteRenderer BackSit;
    }
}
