using System;
using System.Collections.Generic;

namespace CharacterGenerator
{
    /// <summary>
    /// A lip shape in its natural colours and in the colours after a make-up treatment
    /// (CharacterLook.lipsColor indexes whichever list the look uses).
    /// </summary>
    [Serializable]
    public class LipsSets
    {
        public List<SpritesSet> lipsBeforeColors = new List<SpritesSet>();
        public List<SpritesSet> lipsAfterColors = new List<SpritesSet>();
    }
}
