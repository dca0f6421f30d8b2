using System;
using System.Collections.Generic;

namespace CharacterGenerator
{
    /// <summary>
    /// An eye shape in its colours, with the eye shadows a make-up treatment can add
    /// (CharacterLook.eyeTypeColor and eyeShadowColor index them).
    /// </summary>
    [Serializable]
    public class EyesSets
    {
        public List<SpritesSet> eyeTypesColors = new List<SpritesSet>();
        public List<SpritesSet> eyeShadowsColors = new List<SpritesSet>();
    }
}
