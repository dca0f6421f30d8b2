/*
 * The view of one service panel: it keeps references to every sub-element and offers one show/hide
 * toggle and one content setter per element, with no logic of its own. View strategies drive it,
 * first hiding the toggled parts through ClearPanel, then filling content and turning on only what
 * their state needs. The background swaps between two sprites, locked text is localized with the
 * unlock level as a parameter, and required items are pushed to a fixed array of slot controllers.
 * Touch callbacks for the facility symbol go through one touch handler.
 */
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace MyBeautyFactory
{
    public class ClientServicePanelUI : MonoBehaviour
    {
        [SerializeField] private Image bgImage;
        /// <summary>
        /// SetBg chooses between this sprite and darkBg.
        /// </summary>
        [SerializeField] private Sprite brightBg;
        [SerializeField] private GameObject centerServiceInfo;
        [SerializeField] private GameObject centerSlot;
        [SerializeField] private TextMeshProUGUI coinsAmountSlotText;
        [SerializeField] private TextMeshProUGUI coinsAmountText;
        [SerializeField] private GameObject coinsRewardSlot;
        [SerializeField] private Sprite darkBg;
        [SerializeField] private GameObject emptyTextObject;
        [SerializeField] private TextMeshProUGUI expAmountSlotText;
        [SerializeField] private TextMeshProUGUI expAmountText;
        [SerializeField] private GameObject expRewardSlot;
        [SerializeField] private Image facilityIcon;
        [SerializeField] private TextMeshProUGUI facilityNameLabel;
        [SerializeField] private Image facilitySymbolIcon;
        [SerializeField] private Image facilitySymbolTimerIcon;
        [SerializeField] private TouchHandler facilityTouchHandler;
        [SerializeField] private ButtonUI2 greenButton;
        /// <summary>
        /// SetItems writes only when the data array has exactly this many entries.
        /// </summary>
        [SerializeField] public ClientServicePanelSlotController[] itemSlots;
        [SerializeField] private GameObject itemsPanel;
        [SerializeField] private GameObject leftBgPartObject;
        [SerializeField] private GameObject lockedIconObject;
        [SerializeField] private Localize lockedTextLoc;
        [SerializeField] private LocalizationParamsManager lockedTextParamLoc;
        [SerializeField] private ProgressBarUI progressbar;
        [SerializeField] private GameObject requiresLabel;
        [SerializeField] private GameObject rewardCoinsObject;
        [SerializeField] private GameObject rewardCollectedBadge;
        [SerializeField] private GameObject rewardCollectedGfxWrapper;
        [SerializeField] private GameObject rewardExpObject;
        [SerializeField] private TextMeshProUGUI serviceStateLabel;
        [SerializeField] private ButtonUI2 standardButton;
        [SerializeField] private GameObject timerIcon;
        /// <summary>
        /// Name of the localization parameter that receives the unlock level in SetLockedText.
        /// </summary>
        [SerializeField] private string unlockLevelTag = "LEVEL";

        /// <summary>
        /// Reached through ClientServicePanelController.GetProgressBar so the bar can be updated
        /// after the view is drawn.
        /// </summary>
        public ProgressBarUI GetBrogressBar()
        {
            return progressbar;
        }

        public void SetPanelActive(bool setactive)
        {
            gameObject.SetActive(setactive);
        }

        public void SetTimerIconActive(bool setactive)
        {
            timerIcon.SetActive(setactive);
        }

        public void SetRewardCollectedGfxWrapperActive(bool setactive)
        {
            rewardCollectedGfxWrapper.SetActive(setactive);
        }

        public void SetRewardCoinsObjectActive(bool setactive)
        {
            rewardCoinsObject.SetActive(setactive);
        }

        public void SetRewardExpObjectActive(bool setactive)
        {
            rewardExpObject.SetActive(setactive);
        }

        public void SetRequiresLabelActive(bool setactive)
        {
            requiresLabel.SetActive(setactive);
        }

        public void SetItemsPanelActive(bool setactive)
        {
            itemsPanel.SetActive(setactive);
        }

        public void SetCenterServiceInfoActive(bool setactive)
        {
            centerServiceInfo.SetActive(setactive);
        }

        public void SetRewardCollectedBadgeActive(bool setactive)
        {
            rewardCollectedBadge.SetActive(setactive);
        }

        public void SetStandardButtonActive(bool setactive)
        {
            standardButton.gameObject.SetActive(setactive);
        }

        public void SetGreenButtonActive(bool setactive)
        {
            greenButton.gameObject.SetActive(setactive);
        }

        public void SetFacilityIconActive(bool setactive)
        {
            facilityIcon.gameObject.SetActive(setactive);
        }

        public void SetServiceStateLabelActive(bool setactive)
        {
            serviceStateLabel.gameObject.SetActive(setactive);
        }

        public void SetfacilityNameLabelActive(bool setactive)
        {
            facilityNameLabel.gameObject.SetActive(setactive);
        }

        /// <summary>
        /// Goes through ProgressBarUI.SetBarActive instead of activating a GameObject directly.
        /// </summary>
        public void SetProgressbarActive(bool setactive)
        {
            progressbar.SetBarActive(setactive);
        }

        public void SetFacilityIconSymbolActive(bool setActive)
        {
            facilitySymbolIcon.gameObject.SetActive(setActive);
        }

        public void SetFacilityIconSymbolTimerActive(bool setActive)
        {
            facilitySymbolTimerIcon.gameObject.SetActive(setActive);
        }

        public void SetLockedTextLocActive(bool setActive)
        {
            lockedTextLoc.gameObject.SetActive(setActive);
        }

        public void SetEmptyTextObjectActive(bool setActive)
        {
            emptyTextObject.SetActive(setActive);
        }

        public void SetLockedIconObjectActive(bool setActive)
        {
            lockedIconObject.SetActive(setActive);
        }

        public void SetLeftBgPartObjectActive(bool setActive)
        {
            leftBgPartObject.SetActive(setActive);
        }

        public void SetCenterSlotActive(bool setActive)
        {
            centerSlot.SetActive(setActive);
        }

        public void SetExpRewardSlotActive(bool setActive)
        {
            expRewardSlot.SetActive(setActive);
        }

        public void SetCoinsRewardSlotActive(bool setActive)
        {
            coinsRewardSlot.SetActive(setActive);
        }

        public void SetStandardButton(ButtonUI2Data data)
        {
            standardButton.SetButton(data);
        }

        public void SetGreenButton(ButtonUI2Data data)
        {
            greenButton.SetButton(data);
        }

        public void SetFacilityIcon(Sprite facilityIconSprite)
        {
            facilityIcon.sprite = facilityIconSprite;
        }

        public void SetFacilitySymbolIconIcon(Sprite facilitySymbolIconSprite)
        {
            facilitySymbolIcon.sprite = facilitySymbolIconSprite;
        }

        /// <summary>
        /// Sets the timer variant of the symbol icon; the timer strategy gives it the same sprite
        /// as the plain symbol.
        /// </summary>
        public void SetFacilityTimerIcon(Sprite facilityIconSprite)
        {
            facilitySymbolTimerIcon.sprite = facilityIconSprite;
        }

        public void SetServiceStateLabel(string labelText)
        {
            serviceStateLabel.text = labelText;
        }

        /// <summary>
        /// The plain amount labels are used by most states; the Slot variants below are used only
        /// by the reward state.
        /// </summary>
        public void SetServicExpAmountText(int expAmount)
        {
            expAmountText.text = expAmount.ToString();
        }

        public void SetServiceCoinsAmountText(int coinsAmount)
        {
            coinsAmountText.text = coinsAmount.ToString();
        }

        public void SetServicExpAmountSlotText(int expAmount)
        {
            expAmountSlotText.text = expAmount.ToString();
        }

        public void SetServiceCoinsSlotAmountText(int coinsAmount)
        {
            coinsAmountSlotText.text = coinsAmount.ToString();
        }

        public void SetfacilityNameLabel(string facilityName)
        {
            facilityNameLabel.text = facilityName;
        }

        public void SetProgressbar(int pastTime, int totalTime, bool onInit = false)
        {
            // Always uses the time bar type with 0 as the fourth argument; onInit is forwarded
            // unchanged, and the timer strategy passes true.
            progressbar.SetBar(pastTime, totalTime, ProgressBarUI.progressBarType.time, 0, onInit);
        }

        public void SetItems(ClientServicePanelSlotData[] slotsData)
        {
            // On a length mismatch nothing is written, so every slot keeps its earlier content;
            // for example 3 slots and 2 entries updates none. A null array throws here.
            if (slotsData.Length != itemSlots.Length)
            {
                return;
            }

            for (var i = 0; i < itemSlots.Length; i++)
            {
                // Slots and data are paired by index.
                itemSlots[i].SetSlot(slotsData[i]);
            }
        }

        /// <summary>
        /// Down and up callbacks share the facility touch handler; ClearPanel does not call
        /// ClearTouchHandlers.
        /// </summary>
        public void SetOnPointerDownFacilitySymbol(UnityAction action)
        {
            facilityTouchHandler.SetOnPointerDownHandler(action);
        }

        public void SetOnPointerUpFacilitySymbol(UnityAction action)
        {
            facilityTouchHandler.SetOnPointerUpHandler(action);
        }

        public void ClearTouchHandlers()
        {
            facilityTouchHandler.ClearHanlders();
        }

        public void SetBg(bool isDark)
        {
            // The empty and locked states pass true for the dark sprite; every other state passes
            // false.
            bgImage.sprite = isDark ? darkBg : brightBg;
        }

        public void SetLockedText(string lockedTextKey, int unlockLvl)
        {
            // The term is set first and the unlock level is then written as text under
            // unlockLevelTag, e.g. level 12 becomes "12".
            lockedTextLoc.SetTerm(lockedTextKey, null);
            lockedTextParamLoc.SetParameterValue(unlockLevelTag, unlockLvl.ToString(), true);
        }
    }
}
