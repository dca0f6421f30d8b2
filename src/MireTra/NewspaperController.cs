/*
 * View holder for the newspaper. When its view is created, it activates itself and passes its
 * stored data and the newspaper UI to the data's view strategy. If no UI is found, it logs an
 * error and stops.
 */
using SmartUI;
using UnityEngine;

namespace MireTra
{
    public class NewspaperController : IItemViewHolder<NewspaperData, NewspaperUI>
    {
        public override void OnViewCreate()
        {
            gameObject.SetActive(true);
            SetCardData(data);
        }

        void SetCardData(NewspaperData newspaperData)
        {
            NewspaperUI ui = GetPopupUI();

            if (ui == null)
            {
                Debug.LogError("ui is null");
                return;
            }

            data.ViewStrategy.SetView(data, ui);
        }

        public override void OnViewDestroy()
        {
            gameObject.SetActive(false);
        }
    }
}
