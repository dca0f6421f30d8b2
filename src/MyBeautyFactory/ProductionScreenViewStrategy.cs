/*
 * Fills the screen UI by initializing the header, then placing the hover at the data's world
 * position.
 */
using UnityEngine;

namespace MyBeautyFactory
{
    public class ProductionScreenViewStrategy
    {
        public void SetView(ProductionScreenData data, ProductionScreenUI screenUI)
        {
            screenUI.SetHeaderController(data.headerData);

            screenUI.InitializeHover(data.worldPosition);
        }
    }
}
