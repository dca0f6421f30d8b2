/*
 * Binds one backlog speech bubble to its BacklogBubbleUI. Creating the view activates the object
 * and hands the bound data to the data's own view strategy, which picks the player or staff look.
 * Destroying the view only deactivates the object.
 */
using UnityEngine;
using SmartUI;

namespace MyBeautyFactory
{
    public class BacklogBubbleController : IItemViewHolder<BacklogBubbleData, BacklogBubbleUI>
    {
        public override void OnViewCreate() {
            gameObject.SetActive(true);
            SetCardData(data);
        }

        public override void OnViewDestroy() {
            gameObject.SetActive(false);
        }
        
        protected virtual void SetCardData(BacklogBubbleData backlogBubbleData) {
            var popupUI = GetPopupUI();

            if (popupUI == null) {
                Debug.LogError("ui is null");
                return;
            }

            // If the strategy is missing, the error is logged and the bubble keeps whatever look
            // it already had.
            if (backlogBubbleData.viewStrategy != null) {
                backlogBubbleData.viewStrategy.SetView(backlogBubbleData, popupUI);
            }else {
                Debug.LogError("View strategy not found");
            }
        }
    }
}
