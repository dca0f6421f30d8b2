/*
 * Asset naming one shop subcategory, Default unless set, and the localization term for its label,
 * which starts as "-".
 */
using Hospital;
using UnityEngine;
using I2.Loc;

namespace MyBeautyFactory
{
    [CreateAssetMenu(fileName = "SubcategoryShopOrderConfig", menuName = "ShopOrderConfig/SubcategoryShopOrderConfig")]
    public class SubcategoryShopOrderConfig : ScriptableObject
    {
        public ShopSubcategory subcategory = ShopSubcategory.Default;

        [TermsPopup]
        public string labelTerm = "-";
    }
}
