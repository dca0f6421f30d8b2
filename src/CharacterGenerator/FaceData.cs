using System;
using System.Collections.Generic;

namespace CharacterGenerator
{
    /// <summary>
    /// The face parts of a sex: hairstyles before and after a hairdresser treatment (the same
    /// index in both lists is the same client), eyes and lips.
    /// </summary>
    [Serializable]
    public class FaceData
    {
        public List<HairSet> hairSetBefore = new List<HairSet>();
        public List<HairSet> hairSetAfter = new List<HairSet>();
        public List<EyesSets> eyesSets = new List<EyesSets>();
        public List<LipsSets> lipSets = new List<LipsSets>();
    }
}
