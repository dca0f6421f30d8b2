/*
 * Asset that pairs one shop category with an array of subcategory assets, an icon sprite and a
 * localization term for its label, which starts as "-".
 */
using Hospital;
using UnityEngine;
using I2.Loc;

namespace MyBeautyFactory
{
    [CreateAssetMenu(fileName = "CategoryShopOrderConfig", menuName = "ShopOrderConfig/CategoryShopOrderConfig")]
    public class CategoryShopOrderConfig : ScriptableObject
    {
        public ShopCategory category;
        public SubcategoryShopOrderConfig[] subcategories;

        public Sprite iconSprite;

        [TermsPopup]
        public string labelTerm = "-";
    }
}
