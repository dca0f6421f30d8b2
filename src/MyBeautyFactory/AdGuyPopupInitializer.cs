/*
 * Opens the ad guy popup in claim or show mode. Initialize stores the reward, mode and optional
 * claim callback, builds AdGuyPopupData with a close action that calls Exit, fills the term,
 * confirm action and flags for the mode, and hands the data to the controller. In claim mode the
 * reward is collected at most once: whichever of confirm or Exit runs first plays the collect
 * animation and nulls rew. Exit closes the panel through UIManager.onClosePanel in both modes.
 */
using Hospital;
using UnityEngine;
using UnityEngine.Events;

namespace MyBeautyFactory
{
    public enum AdGuyPopupType { claim, show }

    public class AdGuyPopupInitializer : UIInitializer
    {
        [SerializeField] AdGuyPopupController adGuyPopupController;

        private GiftReward rew;
        private AdGuyPopupType popupType;
        private UnityAction onClaim;

        static UnityAction bgc;

        public void Initialize(AdGuyPopupType type, GiftReward reward, UnityAction onClaim = null)
        {
            rew = reward;
            popupType = type;
            this.onClaim = onClaim;
            var data = new AdGuyPopupData
            {
                closeButtonAction = () => { Exit(); },
                rewardItem = rew.GetSprite()
            };
            switch (type)
            {
                case AdGuyPopupType.claim:
                    data.subTextVersion = "CINEMA_YOU_GOT";
                    data.confirmButtonAction =
                        () => {
                            if (rew != null)
                            {
                                rew.RunCollectAnimation();
                                // Clearing rew stops the following Exit from collecting again. As
                                // a result, onClaim runs only when a claim popup is closed without
                                // pressing confirm.
                                rew = null;
                            }
                            HospitalAreasMapController.Map.adGuy.GetAdGuyAnimator().Play("Sign_Spinner_Thanks");
                            Exit();
                        }
                    ;
                    data.isConfirmTextActive = true;
                    data.isPlayButtonImageActive = false;
                    break;
                case AdGuyPopupType.show:
                    data.subTextVersion = "AD_GUY_OFFER";
                    data.confirmButtonAction =
                        () =>
                        {
                            // In show mode, confirm only starts the rewarded ad; the popup stays
                            // open until Exit.
                            ReferenceHolder.Get().adGuyOfferController.ShowRewardedAd();
                        }
                    ;
                    data.isConfirmTextActive = false;
                    data.isPlayButtonImageActive = true;
                    break;
            }

            adGuyPopupController.Initialize(data);
        }

        public override void Exit()
        {
            // Closing a claim popup still collects the reward, so dismissing it does not lose the
            // gift.
            if (rew != null && popupType == AdGuyPopupType.claim)
            {
                rew.RunCollectAnimation();
                rew = null;
                if (onClaim != null)
                {
                    onClaim.Invoke();
                }
            }
            
            UIManager.onClosePanel.Invoke(UiPanel.AdGuyPopup);
        }
    }
}
