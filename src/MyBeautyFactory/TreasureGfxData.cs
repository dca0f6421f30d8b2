/*
 * Sprite set for a treasure chest. The constructor fills only open_Sprite and circle_Sprite from
 * the box assets, leaving the chest and lid sprites and treasureAsset null.
 */
using UnityEngine;

namespace MyBeautyFactory
{

    public class TreasureGfxData
    {
        public Sprite chest_front;
        public Sprite chest_back;
        public Sprite open_chest;
        public Sprite chest;
        public Sprite lid_1;
        public Sprite lid_2;
        public Sprite top_chest;
        public Sprite open_Sprite;
        public Sprite circle_Sprite;

        public GameObject treasureAsset;

        public TreasureGfxData(BoxAssetsDatabase.BoxAssets boxAssets)
        {
            open_Sprite = boxAssets.open_Image;
            circle_Sprite = boxAssets.circle_Image;
        }
    }
}
