using System.Collections.Generic;
using UnityEngine;

namespace Hospital
{
    /// <summary>
    /// Medicine entry of a plant: its growth sprites, its withered sprite and the effect played
    /// when it is harvested.
    /// </summary>
    public class BasePlantInfo : MedicineDatabaseEntry
    {
        [SerializeField]
        private GameObject explosion;
        [SerializeField]
        private List<Sprite> spritesForPlant = new List<Sprite>();
        [SerializeField]
        private Sprite deadSprite;

        public GameObject Explosion { get { return explosion; } }

        /// <summary>
        /// Maps growth in 0..1 onto the list: with 5 sprites 0.5 gives the third and 1.0 the last.
        /// Values outside 0..1 clamp to the ends.
        /// </summary>
        public Sprite GetSpriteForPlant(float percent)
        {
            if (spritesForPlant == null || spritesForPlant.Count < 1)
            {
                return null;
            }
            int index = (int)(Mathf.Clamp01(percent) * (spritesForPlant.Count - 1));
            return spritesForPlant[Mathf.Clamp(index, 0, spritesForPlant.Count - 1)];
        }

        public Sprite GetDeadSpriteForPlant()
        {
            return deadSprite;
        }
    }
}
