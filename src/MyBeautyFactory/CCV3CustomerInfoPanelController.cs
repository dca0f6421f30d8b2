/*
 * Controller that shows or hides its own GameObject along with the view lifecycle. On creation it
 * hands all filling of the customer info panel to the strategy held in its data. Other code can
 * fetch the panel's timer label and rewrite it after the first render.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using SimpleUI;
using SmartUI;

namespace MyBeautyFactory
{
    public class CCV3CustomerInfoPanelController : IItemViewHolder<CCV3CustomerInfoPanelData, CCV3CustomerInfoPanelUI>
    {
        public override void OnViewCreate()
        {
            // Activated before SetCardData so the panel's children are live when the strategy
            // toggles and fills them.
            gameObject.SetActive(true);
            SetCardData(data);
        }

        public override void OnViewDestroy()
        {
            gameObject.SetActive(false);
        }

        #region PrivateMethods
        protected virtual void SetCardData(CCV3CustomerInfoPanelData data)
        {
            var panel = GetPopupUI();

            // The strategy chosen in the data decides whether the panel shows a real customer or
            // the unknown-customer placeholder.
            this.data.viewStrategy.SetView(data, panel);
        }
        #endregion

        #region PublicMethods

        /// <summary>
        /// Returns the live label, so callers can change the shown time without rebuilding the
        /// panel.
        /// </summary>
        public TextMeshProUGUI GetTimerText()
        {
            var panel = GetPopupUI();
            return panel.GetTimerText();
        }
        #endregion
    }

    public class CCV3CustomerInfoPanelData
    {
        public CCV3CustomerInfoPanelViewStrategy viewStrategy;
        public GameObject customerAvatarPrefab;
        public CustomerAvatarData customerAvatarData;
        public string customerName;
        public string customerInfo;
        public int timeLeft;
        public UnityAction onDismissButtonClick;
        public bool dismissButtonActive = true;
    }
}
