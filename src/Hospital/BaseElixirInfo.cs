/*
 * Adds to a medicine entry serialized bubble and explosion effect objects, plus a list of sprites
 * from which one is picked by a 0 to 1 fill fraction.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Hospital
{
    public class BaseElixirInfo : MedicineDatabaseEntry
    {
        [SerializeField]
        private GameObject bubbles;
        [SerializeField]
        private GameObject explosion;
        [SerializeField]
        private List<Sprite> spritesForTable;

        public GameObject Bubbles { get { return bubbles; } } 
        public GameObject Explosion { get { return explosion; } }

        public Sprite GetSpriteForTable(float percent)
        {
            if (spritesForTable.Count < 1)
                return null;

            // Example with 5 sprites: percent 0.6 gives (int)(0.6*4) = 2, percent 1 gives 4, the
            // last sprite, and percent 1.5 gives 6, which is clamped to 4.
            int index = (int)((float)percent * (spritesForTable.Count - 1));

            if (index >= spritesForTable.Count)
                index = spritesForTable.Count -1;

            return spritesForTable[index];
        }
    }
}
