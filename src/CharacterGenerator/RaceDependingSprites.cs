using System;
using System.Collections.Generic;

namespace CharacterGenerator
{
    /// <summary>
    /// The sprites of one race within a sex: noses, ears and the bodies seen from the front
    /// (CharacterLook.bodySet indexes them), from the back and lying down.
    /// </summary>
    [Serializable]
    public class RaceDependingSprites
    {
        public Race race;
        public List<SpritesSet> noses = new List<SpritesSet>();
        public List<SpritesSet> ears = new List<SpritesSet>();
        public List<BodyFront> bodyFronts = new List<BodyFront>();
        public BodyBack bodyBack;
        public BodyLay bodyLay;
    }
}
