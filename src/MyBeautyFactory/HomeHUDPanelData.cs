/*
 * Data for the home HUD: experience progress values and one click callback per HUD control, each a
 * plain get/set property over a private field with no validation. HomeHUDPanelViewStrategy reads
 * these to bind the buttons and the level progress indicator.
 */
using UnityEngine.Events;

namespace MyBeautyFactory
{
   public class HomeHUDPanelData : IHUDPanelData
   {
	    private UnityAction onLevelButton;
		private UnityAction onShopButton;
		private UnityAction onQuestsButton;
		private UnityAction onSoftCurrencyClicked;
		private UnityAction onHardCurrencyClicked;
		private UnityAction onPromoBadgeClicked;
		private UnityAction onFriendsButton;
		private UnityAction onInfoButton;
		private UnityAction onSettingsButton;
		/// <summary>
		/// CurrentExp, RequiredExp and CurrentLevel go together to SetLevelProgressIndicator.
		/// </summary>
		private int currentExp;
        private int requiredExp;
        private int currentLevel;

        public int CurrentExp
        {
            get { return currentExp; }
            set { currentExp = value; }
        }


        public int RequiredExp
        {
            get { return requiredExp; }
            set { requiredExp = value; }
        }

        public int CurrentLevel
        {
            get { return currentLevel; }
            set { currentLevel = value; }
        }

        /// <summary>
        /// Unset callbacks stay null and are passed as null to the HUDPanelUI setters.
        /// </summary>
        public UnityAction OnLevelButton
        {
            get { return onLevelButton; }
            set { onLevelButton = value; }
        }

        public UnityAction OnShopButton
        {
            get { return onShopButton; }
            set { onShopButton = value; }
        }

        /// <summary>
        /// Bound to the backlog button, not to a control named for quests.
        /// </summary>
        public UnityAction OnQuestsButton
        {
            get { return onQuestsButton; }
            set { onQuestsButton = value; }
        }

        public UnityAction OnSoftCurrencyClicked
        {
            get { return onSoftCurrencyClicked; }
            set { onSoftCurrencyClicked = value; }
        }

        public UnityAction OnHardCurrencyClicked
        {
            get { return onHardCurrencyClicked; }
            set { onHardCurrencyClicked = value; }
        }

        /// <summary>
        /// Bound to the promo badge, whose visibility depends on the starter pack check, not on
        /// this callback.
        /// </summary>
        public UnityAction OnPromoBadgeClicked
        {
            get { return onPromoBadgeClicked; }
            set { onPromoBadgeClicked = value; }
        }

        public UnityAction OnFriendsButton
        {
            get { return onFriendsButton; }
            set { onFriendsButton = value; }
        }

        /// <summary>
        /// Bound through SetInfoButton; the home strategy makes no visibility call for the info
        /// button.
        /// </summary>
        public UnityAction OnInfoButton
        {
            get { return onInfoButton; }
            set { onInfoButton = value; }
        }

        public UnityAction OnSettingsButton
        {
            get { return onSettingsButton; }
            set { onSettingsButton = value; }
        } 
   }
} 
