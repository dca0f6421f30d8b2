/*
 * Root asset listing category configs, each holding its own subcategory configs.
 */
using Hospital;
using UnityEngine;
using I2.Loc;

namespace MyBeautyFactory
{
    [CreateAssetMenu(fileName = "ShopOrderConfig", menuName = "ShopOrderConfig/ShopOrderConfig")]
    public class ShopOrderConfig : ScriptableObject
    {
        public CategoryShopOrderConfig[] categories;
    }
}
