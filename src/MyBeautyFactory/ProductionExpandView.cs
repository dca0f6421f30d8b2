/*
 * Applies expand data to its UI: configures the button first, then shows or hides it according to
 * expandData.active.
 */
using UnityEngine;

namespace MyBeautyFactory
{
    public class ProductionExpandView
    {
        public void SetView(ProductionExpandData expandData, ProductionExpandUI expandUI)
        {
            expandUI.SetExpandButton(expandData.expandButtonData);

            expandUI.SetActive(expandData.active);
        }
    }
}
