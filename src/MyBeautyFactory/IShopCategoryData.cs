/*
 * Data contract for one shop category entry: label, icon, badge visibility flag, click callback
 * and the ShopCategory value it stands for.
 */
using UnityEngine;
using UnityEngine.Events;
using Hospital;

namespace MyBeautyFactory
{
    public interface IShopCategoryData
    {
        string         CategoryLabel    { get; set; }
        bool           IsBadgeActive    { get; set; }
        Sprite         CategoryIcon     { get; set; }
        UnityAction    OnClick          { get; set; }
        ShopCategory   ShopCategory     { get; set; }
    }
}
