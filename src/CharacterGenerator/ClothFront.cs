using System;
using System.Collections.Generic;

namespace CharacterGenerator
{
    /// <summary>
    /// The garments a sex can wear; CharacterLook.clothTopSet and clothDownSet index them.
    /// </summary>
    [Serializable]
    public class ClothFront
    {
        public List<ClothFrontTop> topSets = new List<ClothFrontTop>();
        public List<ClothFrontDown> downSets = new List<ClothFrontDown>();
    }
}
