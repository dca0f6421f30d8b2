/*
 * Serializable SpriteRenderer slots for a character's front-view body. Seventeen slots share names
 * with BodyFront fields, where chest, neck and faceShape are SpritesSet values rather than
 * sprites.
 */
using System;
using UnityEngine;

namespace CharacterGenerator
{
    [Serializable]
    public struct BodyFrontSpriteRenderer
    {
        public SpriteRenderer belly;
        public SpriteRenderer chest;
        public SpriteRenderer footL;
        public SpriteRenderer footR;
        /// <summary>
        /// No BodyFront field has this name; BathrobeSetSpriteRenderer has a matching
        /// FootRight_enFace slot.
        /// </summary>
        public SpriteRenderer footR_enFace;
        public SpriteRenderer handL;
        public SpriteRenderer handR;
        public SpriteRenderer hips;
        public SpriteRenderer lowerArmL;
        public SpriteRenderer lowerArmR;
        public SpriteRenderer lowerLegL;
        public SpriteRenderer lowerLegR;
        public SpriteRenderer neck;
        public SpriteRenderer upperArmL;
        public SpriteRenderer upperArmR;
        public SpriteRenderer upperLegL;
        public SpriteRenderer upperLegR;
        public SpriteRenderer faceShape;
    }
}
