/*
 * Shows the choose-account popup when its view is created and hides it when the view is destroyed.
 * Drawing goes to the view strategy in the data; when the base holder returns no popup UI, nothing
 * is drawn.
 */
using SmartUI;
using UnityEngine;

namespace MyBeautyFactory
{
    public class ChoseAccountPopupController : IItemViewHolder<ChoseAccountPopupData, ChoseAccountPopupUI>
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

        protected virtual void SetCardData(ChoseAccountPopupData choseAccountPopupData)
        {
            ChoseAccountPopupUI choseAccountPopupUI = GetPopupUI();

            if (choseAccountPopupUI == null) return;

            data.viewStrategy.SetView(choseAccountPopupData, choseAccountPopupUI);
        }
    }
}
