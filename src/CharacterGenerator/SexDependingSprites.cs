using System;
using System.Collections.Generic;

namespace CharacterGenerator
{
    /// <summary>
    /// The sprites of one sex: face parts, garments, shoes, accessories, the bathrobes (set 0 in
    /// the lobby, set 1 in a relax hut) and the sprites of each race.
    /// </summary>
    [Serializable]
    public class SexDependingSprites
    {
        public Sex sex;
        public FaceData face = new FaceData();
        public ClothFront clothFront = new ClothFront();
        public List<Shoes> shoes = new List<Shoes>();
        public Accesories accesories;
        public List<BathrobeSet> BathrobeSets = new List<BathrobeSet>();
        public List<RaceDependingSprites> raceDependingSpriteses = new List<RaceDependingSprites>();
    }
}
