/*
 * Settings for the purchase thank-you popup, read by BuyIAPThankYouViewStrategy. The label fields
 * hold localization terms, and the two bought flags choose which currency object is shown.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace MyBeautyFactory
{
    public class BuyIAPThankYouData
    {
        public BuyIAPThankYouViewStrategy viewStrategy;
        public GameObject characterAvatar;
        public bool destroyAvatarAtInit = true;

        public string topLabelTerm = "-";
        public string bottomLabelTerm = "-";
        public ButtonUI2Data confirmButtonData;

        public bool boughtCoins = false;
        public bool boughtDiamonds = false;
    }
}
