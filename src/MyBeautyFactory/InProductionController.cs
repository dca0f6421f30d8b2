/*
 * View holder for the in-production card. On creation it activates its object and hands drawing to
 * the strategy stored in its data, and it exposes the speed-up button and progress updates.
 */
using UnityEngine;

namespace MyBeautyFactory
{
    public class InProductionController : SmartUI.IItemViewHolder<InProductionData, InProductionUI>
    {
        public override void OnViewCreate()
        {
            this.gameObject.SetActive(true);

            SetCardData(this.data);
        }

        public override void OnViewDestroy()
        {
            this.gameObject.SetActive(false);
        }

        protected virtual void SetCardData(InProductionData inProductionData)
        {
            if (this.gameObject == null)
                return;

            InProductionUI panelUI = GetPopupUI();

            // The data carries its own strategy, so changing viewStrategy changes the card's
            // layout without changing this controller.
            inProductionData.viewStrategy.SetView(inProductionData, panelUI);
        }

        public ButtonUI2 GetSpeedUpButton()
        {
            InProductionUI inProductionUI = this.gameObject.GetComponent<InProductionUI>();

            return inProductionUI.GetSpeedUpButton();
        }

        public void SetInProductionTime(int timePassed, int requiredTime)
        {
            InProductionUI inProductionUI = this.gameObject.GetComponent<InProductionUI>();

            inProductionUI.SetProgressBar(timePassed, requiredTime);
        }
    }
}
