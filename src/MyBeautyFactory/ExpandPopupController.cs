/*
 * Acts as the view holder for the expansion popup and fills it through a fixed strategy instance.
 * Unlike the shelf holders, creation does not activate the object, while destruction deactivates
 * it.
 */
using SmartUI;
using UnityEngine;

namespace MyBeautyFactory
{
    public class ExpandPopupController : IItemViewHolder<ExpandPopupData, ExpandPopupUI>
    {
        private ExpandPopupViewStratey viewStrategy = new ExpandPopupViewStratey();

        public override void OnViewCreate()
        {
            SetCardData(data);
        }

        public override void OnViewDestroy()
        {
            gameObject.SetActive(false);
        }

        protected virtual void SetCardData(ExpandPopupData expandPopupData)
        {
            var ui = GetPopupUI();
            // When no UI is found, the holder logs an error and leaves the popup unfilled.
            if (ui == null)
            {
                Debug.LogError("ui is null");
                return;
            }

            viewStrategy.SetView(expandPopupData, ui);
        }
    }
}
