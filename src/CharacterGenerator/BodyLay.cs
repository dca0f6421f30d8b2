using System;
using UnityEngine;

namespace CharacterGenerator
{
    /// <summary>
    /// Body sprites of a character lying down (relax hut beds); one per race and sex.
    /// </summary>
    [Serializable]
    public struct BodyLay
    {
        public Sprite belly;
        public Sprite chest;
        public Sprite ear;
        public Sprite footL;
        public Sprite footR;
        public Sprite handL;
        public Sprite handR;
        public Sprite hips;
        public Sprite lowerArmL;
        public Sprite lowerArmR;
        public Sprite lowerLegL;
        public Sprite lowerLegR;
        public Sprite upperArmL;
        public Sprite upperArmR;
        public Sprite upperLegL;
        public Sprite upperLegR;
        public Sprite head;
        public Sprite neck;
    }
}
