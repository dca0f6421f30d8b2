/*
 * Holds the nineteen sprites that make up one gift-box look, filled from a
 * BoxAssetsDatabase.BoxAssets entry. LootboxController.SetLootboxGfx then copies each one onto its
 * Image of the same name. The class only carries references and has no behaviour of its own.
 */
using UnityEngine;

namespace MyBeautyFactory
{
    public class LootboxGfxData
    {
        public Sprite back_Sprite;
        public Sprite bow_shadow_Sprite;
        public Sprite bow_t_2_Sprite;
        public Sprite bow_t_Sprite;
        public Sprite box_back_Sprite;
        public Sprite box_shadow_Sprite;
        public Sprite box_t_Sprite;
        public Sprite cap_Sprite;
        public Sprite circle_Sprite;
        public Sprite knot_l_2_Sprite;
        public Sprite knot_l_Sprite;
        public Sprite knot_r_2_Sprite;
        public Sprite knot_r_Sprite;
        public Sprite open_Sprite;
        public Sprite stripe_Sprite;
        public Sprite tail_l_2_Sprite;
        public Sprite tail_l_Sprite;
        public Sprite tail_r_2_Sprite;
        public Sprite tail_r_Sprite;

        /// <summary>
        /// Copies all nineteen sprite references one-to-one from the asset entry, renaming each
        /// field from _Image to _Sprite. A null boxAssets throws a NullReferenceException on the
        /// first line. A field of the entry that is reassigned later is not reflected here.
        /// </summary>
        public LootboxGfxData(BoxAssetsDatabase.BoxAssets boxAssets)
        {
            knot_r_2_Sprite = boxAssets.knot_r_2_Image;
            knot_l_2_Sprite = boxAssets.knot_l_2_Image;
            tail_l_2_Sprite = boxAssets.tail_l_2_Image;
            tail_r_2_Sprite = boxAssets.tail_r_2_Image;
            bow_t_2_Sprite = boxAssets.bow_t_2_Image;
            box_back_Sprite = boxAssets.box_back_Image;
            box_t_Sprite = boxAssets.box_t_Image;
            box_shadow_Sprite = boxAssets.box_shadow_Image;
            cap_Sprite = boxAssets.cap_Image;
            stripe_Sprite = boxAssets.stripe_Image;
            bow_shadow_Sprite = boxAssets.bow_shadow_Image;
            back_Sprite = boxAssets.back_Image;
            tail_r_Sprite = boxAssets.tail_r_Image;
            tail_l_Sprite = boxAssets.tail_l_Image;
            knot_l_Sprite = boxAssets.knot_l_Image;
            knot_r_Sprite = boxAssets.knot_r_Image;
            bow_t_Sprite = boxAssets.bow_t_Image;
            open_Sprite = boxAssets.open_Image;
            circle_Sprite = boxAssets.circle_Image;
        }
    }
}
