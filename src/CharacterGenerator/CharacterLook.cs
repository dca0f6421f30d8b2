using System;

namespace CharacterGenerator
{
    /// <summary>
    /// How a character looks: an index into each sprite list of its sex and race, and whether the
    /// hair, eyes and lips show their look after a treatment. NewCharacterCreator writes and reads
    /// it as part of the BIO text.
    /// </summary>
    [Serializable]
    public class CharacterLook
    {
        public int bodySet;
        public int clothTopSet;
        public int clothDownSet;
        public int shoesSet;

        public int hairSet;
        public int eyebrowsSet;
        public int eyesSet;
        public int eyeTypeColor;
        public int eyeShadowColor;
        public int lipsSet;
        public int lipsColor;
        public int noseSet;
        public int earSet;

        public bool isWearingBag;
        public int bagSet;
        public bool isWearingEyeglasses;
        public int eyeglassesSet;

        public bool isHairAfter;
        public bool isEyesAfter;
        public bool isLipsAfter;
    }
}
