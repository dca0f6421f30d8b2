/*
 * Serializable back-view body sprites for a character. Most parts are single sprites, but each
 * hand is a HandSet. It also has ear and head sprites that BodyFront lacks, while BodyFront uses
 * SpritesSet values for chest, neck and faceShape.
 */
using System;
using UnityEngine;

namespace CharacterGenerator
{
    [Serializable]
    public struct BodyBack
    {
        public Sprite belly;
        public Sprite chest;
        public Sprite ear;
        public Sprite footL;
        public Sprite footR;
        public HandSet handL;
        public HandSet handR;
        public Sprite hips;
        public Sprite lowerArmL;
        public Sprite lowerArmR;
        public Sprite lowerLegL;
        public Sprite lowerLegR;
        public Sprite neck;
        public Sprite upperArmL;
        public Sprite upperArmR;
        public Sprite upperLegL;
        public Sprite upperLegR;
        public Sprite head;
    }
}
