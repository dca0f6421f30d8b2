/*
 * Binds the quit popup to its data. Creating the view passes the data and the popup UI to the
 * data's strategy, and destroying the view deactivates the object.
 */
namespace MyBeautyFactory
{
    public class QuitGamePopupController : SmartUI.IItemViewHolder<QuitGamePopupData, QuitGamePopupUI>
    {
        public override void OnViewCreate()
        {
            SetCardData(data);
        }

        private void SetCardData(QuitGamePopupData data)
        {
            QuitGamePopupUI quitGamePopup = GetPopupUI();
            data.viewStrategy.SetView(data, quitGamePopup);
        }

        public override void OnViewDestroy()
        {
            gameObject.SetActive(false);
        }
    }
}
