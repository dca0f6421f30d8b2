/*
 * One second after each enable, fills the shop categories recycled view with a new list of
 * CategoriesCount default ShopCategoryUnlockedData entries.
 */
using System.Collections.Generic;
using UnityEngine;
namespace MyBeautyFactory
{
    public class TempShopScreenController : MonoBehaviour
    {
        [SerializeField]
        private RecycledViewManagerShopCategories recycledShopCategories;

        [SerializeField]
        private int CategoriesCount = 5;

        private void OnEnable()
        {
            // Invoke looks the method up by name, so renaming TempFillTabContent silently stops
            // the fill.
            Invoke("TempFillTabContent", 1f);
        }

        private void TempFillTabContent()
        {
            FillTabContent(recycledShopCategories, GenerateFakeCategories());
        }

        private void FillTabContent(RecycledViewManagerShopCategories recycledView,
        List<IShopCategoryData> list)
        {
            recycledView.SetData(list);
        }

        private List<IShopCategoryData> GenerateFakeCategories()
        {
            List<IShopCategoryData> list = new List<IShopCategoryData>();
            // A zero or negative count gives an empty list.
            for (int i = 0; i < CategoriesCount; i++)
            {
                ShopCategoryUnlockedData data = new ShopCategoryUnlockedData();
                list.Add(data);
            }

            return list;
        }
    }
}
