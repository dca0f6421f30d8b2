/*
 * Item view holder for a quest requirement row: creation activates the row and renders the data it
 * carries, while destruction only deactivates it. Rendering goes to the strategy stored on the
 * data, so each item picks its own look, and nothing is drawn when no UI component is found.
 */
using SimpleUI;


namespace MyBeautyFactory
{

	public class QuestsRequirementPanelController : SmartUI.IItemViewHolder<QuestsRequirementPanelData, QuestsRequirementPanelUI>
	{

        public QuestsRequirementPanelController() { }


        public override void OnViewCreate()
        {
            gameObject.SetActive(true);
            SetCardData(data);
        }


        public override void OnViewDestroy()
        {
            gameObject.SetActive(false);
        }


        protected virtual void SetCardData(QuestsRequirementPanelData questsRequirementPanelData)
        {
            QuestsRequirementPanelUI popupUI = GetPopupUI();
            if (popupUI == null)
            {
                return;
            }

            questsRequirementPanelData.viewStrategy.SetView(questsRequirementPanelData, popupUI);
        }
	}
}
