/*
 * Runs the rewarded-video popup. CinemaInitializer opens the panel and builds a CinemaPopupData
 * with confirm and close callbacks and a reward amount. CinemaPopupController passes that data to
 * its view strategy, which binds the buttons and the localized reward text on CinemaPopupUI. Each
 * Show method reuses the same popup with different callbacks, covering the billboard diamond flow
 * and the coin flow before, after or without an ad. Rewards are added to GameState first, and the
 * on-screen counter is updated when the gift particle animation completes.
 */
using I2.Loc;
using SimpleUI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using SmartUI;

namespace MyBeautyFactory
{
    public class CinemaInitializer : UIInitializer
    {
        #region Fields
        /// <summary>
        /// Assigned in the Inspector; every SetCinemaPopup call reinitializes this same controller.
        /// </summary>
        [SerializeField] private CinemaPopupController CinemaPopup;
        #endregion

        #region PublicMethods

        public void Initialize()
        {
            // Open is inherited from UIInitializer and runs before the popup is filled.
            Open();

            // The lambdas wrap instance methods so they can be passed as UnityAction callbacks
            // bound to this initializer.
            SetCinemaPopup(
                () => { ButtonConfirm(); }, 
                () => { Exit(); });
        }

        private void SetCinemaPopup(UnityAction action, UnityAction exit)
        {
            // The two-callback overload defaults the displayed reward to the billboard diamond
            // amount.
            SetCinemaPopup(action, exit, GetRewardAmountTexts());
        }

        private void SetCinemaPopup(UnityAction action, UnityAction exit, int rewardAmount)
        {
            // A new strategy instance is built for each call; CinemaPopupViewStrategy has no
            // fields, so nothing carries over.
            CinemaPopupData cinemaPopupData = new CinemaPopupData
            {
                rewardAmount = rewardAmount,
                onCloseButtonClick = exit,
                onConfirmButtonClick = action,
                viewStrategy = new CinemaPopupViewStrategy()
            };

            CinemaPopup.Initialize(cinemaPopupData);
        }

        public void ShowRewardContent()
        {
            // After the billboard ad, both buttons collect the diamonds, so closing the popup
            // still grants the reward.
            SetCinemaPopup(() => { ButtonCollectReward(); }, () => { ButtonCollectReward(); });
        }

        public void ShowNoVideoContentCoin()
        {
            // With no video available, both buttons only close the popup.
            SetCinemaPopup(() => { Exit(); }, () => { Exit(); });
        }

        public void ShowBeforeAdContentCoin()
        {
            SetCinemaPopup(() => { ButtonConfirmCoin(); }, () => { Exit(); }, AdsController.instance.GetRewardAmount(AdsController.AdType.rewarded_ad_coins));
        }

        public void ShowRewardContentCoin()
        {
            // Unlike the diamond version, the close button here exits without collecting the
            // coins.
            SetCinemaPopup(() => { ButtonCollectRewardCoin(); }, () => { Exit(); }, AdsController.instance.GetRewardAmount(AdsController.AdType.rewarded_ad_coins));
        }

        public void ButtonConfirm()
        {
            // Logs the funnel step, starts the billboard rewarded ad, and then closes the popup
            // immediately.
            AnalyticsController.instance.ReportFunnel(AnalyticsFunnel.BillboardAd.ToString(), 1, FunnelStepBillboardAd.WatchVideoClicked.ToString(), null);
            ReferenceHolder.Get().BillboardAd.ShowRewardedAd();
            Exit();
        }

        public void ButtonConfirmCoin() 
        {
            // The success and error callbacks both close the loader, and errors are logged with
            // message and stack trace; this handler does not close the popup.
            AdsController.instance.ShowAd(AdsController.AdType.rewarded_ad_adGuy,
                LoaderController.CloseLoader,
                (e) =>
                {
                    LoaderController.CloseLoader();
                    Debug.LogErrorFormat("Message: {0} \n StackTrace: {1}", e.Message, e.StackTrace);
                });
        }

        public void ButtonNoAd()
        {
            Exit();
        }

        private void ButtonCollectReward()
        {
            // The amount is read again at collect time rather than taken from the popup data.
            int rewardAmount = AdsController.instance.GetRewardAmount(AdsController.AdType.rewarded_ad_billboard);
            GameState.Get().AddResource(ResourceType.Diamonds, rewardAmount, EconomySource.RewardedVideo, false);

            // The completion callback captures rewardAmount, so the counter rises by exactly the
            // amount added to GameState once the animation finishes.
            ReferenceHolder.Get().giftSystem.CreateGiftParticleUI(GiftType.Diamond, Vector3.zero, rewardAmount, 0.25f, 1.75f, Vector3.one, Vector3.one, null, null, () => { GameState.Get().UpdateCounter(ResourceType.Diamonds, rewardAmount); });

            Exit();
        }

        private void ButtonCollectRewardCoin()
        {
            int coinReward = AdsController.instance.GetRewardAmount(AdsController.AdType.rewarded_ad_coins);
            // Coins go through AddCoins and use IAPController's coin sprite, but the counter
            // update is still deferred to the animation callback, as with diamonds.
            GameState.Get().AddCoins(coinReward, EconomySource.RewardedVideo, false);
            ReferenceHolder.Get().giftSystem.CreateGiftParticleUI(GiftType.Coin, Vector3.zero, coinReward, 0, 2f, new Vector3(2f, 2f, 1f), new Vector3(1f, 1f, 1f), IAPController.instance.coinsSprite, null, () => { GameState.Get().UpdateCounter(ResourceType.Coin, coinReward); });

            Exit();
        }

        /// <summary>
        /// Returns the billboard diamond reward amount, which serves as the default popup value.
        /// </summary>
        private int GetRewardAmountTexts()
        {
            return AdsController.instance.GetRewardAmount(AdsController.AdType.rewarded_ad_billboard);
        }

        private void Exit()
        {
            // Most button handlers end here, closing the panel through UIManager's onClosePanel
            // with UiPanel.CinemaPopup.
            UIManager.onClosePanel(UiPanel.CinemaPopup);
        }
        #endregion
    }

    /// <summary>
    /// Shows its GameObject and then renders the data; a missing panel or strategy is logged and
    /// skipped instead of throwing.
    /// </summary>
    public class CinemaPopupController : IItemViewHolder<CinemaPopupData, CinemaPopupUI>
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

        #region PrivateMethods
        protected virtual void SetCardData(CinemaPopupData cinemaPopupData)
        {
            var panel = GetPopupUI();
            if (panel == null)
            {
                Debug.LogError("ui is null");
                return;
            }

            if (cinemaPopupData.viewStrategy != null)
                cinemaPopupData.viewStrategy.SetView(cinemaPopupData, panel);
            else
                Debug.LogError("View strategy not found");
        }
        #endregion
    }

    public class CinemaPopupData
    {
        public UnityAction onCloseButtonClick;
        public UnityAction onConfirmButtonClick;
        public int rewardAmount;
        public CinemaPopupViewStrategy viewStrategy;
    }

    /// <summary>
    /// Buttons get new callbacks every time the popup is set up, and the reward number is injected
    /// into the localized text as the parameter named by rewardParam.
    /// </summary>
    public class CinemaPopupUI : MonoBehaviour
    {
        #region Serialized Fields
        [SerializeField] private ButtonUI closeButton;
        [SerializeField] private ButtonUI confirmButton;
        [SerializeField] private LocalizationParamsManager rewardTextParamLoc;
        [SerializeField] private string rewardParam = "REWARD";
        #endregion

        #region PublicMethods
        public void SetPopupActive(bool setActive)
        {
            gameObject.SetActive(setActive);
        }

        public void SetCloseButton(UnityAction onClick)
        {
            closeButton.SetButton(onClick, null, null, null, true, false);
        }

        public void SetConfirmButton(UnityAction onClick)
        {
            confirmButton.SetButton(onClick, null, null, null, true, false);
        }

        public void SetRewardText(int rewardAmount)
        {
            // The number is set as a string parameter; with the default name, a reward of 50 sets
            // REWARD to "50".
            rewardTextParamLoc.SetParameterValue(rewardParam, rewardAmount.ToString(), true);
        }
        #endregion
    }

    /// <summary>
    /// Copies the two callbacks and the reward amount onto the UI and keeps nothing.
    /// </summary>
    public class CinemaPopupViewStrategy
    {
        public void SetView(CinemaPopupData cinemaPopupData, CinemaPopupUI cinemaPopupUI)
        {
            cinemaPopupUI.SetCloseButton(cinemaPopupData.onCloseButtonClick);
            cinemaPopupUI.SetConfirmButton(cinemaPopupData.onConfirmButtonClick);
            cinemaPopupUI.SetRewardText(cinemaPopupData.rewardAmount);
        }
    }
}
