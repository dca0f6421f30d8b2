/*
 * Binds one obstacle-tool slot item to its UI. Creating the view activates it and passes the
 * item's data to the data's own view strategy; destroying the view only deactivates it.
 */
using UnityEngine;

namespace MyBeautyFactory
{
    public class ObstacleToolSlotItemController : SmartUI.IItemViewHolder<ObstacleToolSlotItemData, ObstacleToolSlotItemUI>
    {
        public override void OnViewCreate()
        {
            gameObject.SetActive(true);
            SetCardData(data);
        }

        public override void OnViewDestroy()
        {
            gameObject.SetActive(false);
        }

        protected virtual void SetCardData(ObstacleToolSlotItemData obstacleToolSlotItemData)
        {
            ObstacleToolSlotItemUI obstacleToolSlotItemUI = GetPopupUI();
            // With no UI component there is nothing to draw, so the view is left as it is.
            if (obstacleToolSlotItemUI == null)
            {
                return;
            }

            obstacleToolSlotItemData.viewStrategy.SetView(obstacleToolSlotItemData, obstacleToolSlotItemUI);
        }
    }
}
