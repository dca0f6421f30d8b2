/*
 * Binds a quest task panel to its data. Creating the view activates it and hands the data to the
 * data's strategy; destroying the view deactivates it.
 */
namespace MyBeautyFactory
{
    public class QuestsTaskPanelControler: SmartUI.IItemViewHolder<QuestsTaskPanelData, QuestsTaskPanelUI>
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

        protected virtual void SetCardData(QuestsTaskPanelData questsTaskPanelData)
        {
            QuestsTaskPanelUI questsTaskPanelUI = GetPopupUI();
            if (questsTaskPanelUI == null)
            {
                return;
            }

            // With no strategy the panel keeps whatever it showed before.
            if (data.viewStrategy != null)
            {
                data.viewStrategy.SetView(questsTaskPanelData, questsTaskPanelUI);
            }
        }
    }
}
