/*
 * Serializable front-view body sprites. Chest, neck and faceShape are SpritesSet values rather
 * than single sprites. The other fourteen fields are plain sprites whose names match slots in
 * BodyFrontSpriteRenderer.
 */
using System;
using UnityEngine;

namespace CharacterGenerator
{
    [Serializable]
    public struct BodyFront
    {
        public Sprite belly;
        public SpritesSet chest;
        public Sprite footL;
        public Sprite footR;
        public Sprite handL;
        public Sprite handR;
        public Sprite hips;
        public Sprite lowerArmL;
        public Sprite lowerArmR;
        public Sprite lowerLegL;
        public Sprite lowerLegR;
        public SpritesSet neck;
        public Sprite upperArmL;
        public Sprite upperArmR;
        public Sprite upperLegL;
        public Sprite upperLegR;
        public SpritesSet faceShape;
    }
}
