/*
 * Drives the treatment info panel of a client card. When its view is created,
 * CCV3TreatmentInfoPanelController activates its object and passes its CCV3TreatmentInfoPanelData
 * to the strategy stored inside that same data. The strategy writes the data into the
 * CCV3TreatmentInfoPanelUI returned by GetPopupUI. Each strategy first calls ClearPanel to hide
 * the state-specific parts that an earlier strategy may have left on, then fills the shared
 * fields, then turns on only its own parts. The UI class is a set of thin setters and getters over
 * serialized scene references, and several setters write one value into every non-null entry of an
 * array of widgets.
 */
using SmartUI;
using UnityEngine;
using UnityEngine.Events;

namespace MyBeautyFactory
{
    /// <summary>
    /// View holder whose drawing is delegated entirely to the strategy carried in its data, so the
    /// same controller can show any treatment state.
    /// </summary>
    public class CCV3TreatmentInfoPanelController : IItemViewHolder<CCV3TreatmentInfoPanelData, CCV3TreatmentInfoPanelUI>
    {
        /// <summary>
        /// The object is activated before drawing, so the panel is visible once it has been filled.
        /// </summary>
        public override void OnViewCreate()
        {
            gameObject.SetActive(true);
            SetCardData(data);
        }

        public override void OnViewDestroy()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// The strategy is read from this.data while the values drawn come from the argument;
        /// OnViewCreate passes that same member, so there the two agree. A null viewStrategy throws
        /// a NullReferenceException here.
        /// </summary>
        protected virtual void SetCardData(CCV3TreatmentInfoPanelData data)
        {
            var content = GetPopupUI();
            
            this.data.viewStrategy.SetView(data, content);
        }


        /// <summary>
        /// This getter and the two below forward to the UI component from GetPopupUI, so outside
        /// code can drive widgets that the strategies here leave alone, such as the progress bar.
        /// </summary>
        public ProgressBarUI GetProgressbar() 
        {
            var ui = GetPopupUI();
            
            return ui.GetProgressbar();
        }

        public ButtonUI2 GetActionButton() 
        {
            var content = GetPopupUI();

            return content.GetActionButtonSend();
        }

        public ServiceRequiredMedicinesManager GetRequiredMedicinesList()
        {
            var peopupUI = GetPopupUI();

            return peopupUI.GetRequiredMedicinesList();
        }

        /// <summary>
        /// ClearPanel switches the indicator off on every SetView, so a call here only lasts if it
        /// comes after the strategy has run.
        /// </summary>
        public void SetCuresReadyIndicatorActive(bool setactive)
        {
            var peopupUI = GetPopupUI();
            peopupUI.SetCuresReadyIndicatorActive(setactive);
        }
    }

    /// <summary>
    /// Values for one panel state; each strategy reads only the fields it needs.
    /// </summary>
    public class CCV3TreatmentInfoPanelData
    {
        public CCV3TreatmentInfoPanelViewStrategy viewStrategy;
        public ButtonUI2Data actionButtonSendData;
        /// <summary>
        /// Buy button handler; both strategies bind it and force the button's object active.
        /// </summary>
        public UnityAction actionButtonBuyData;
        public Sprite currentTreatmentIconGrey;
        public Sprite currentTreatmentIconWhite;
        
        public UnityAction shelfButton;
        /// <summary>
        /// Localization term, not display text: SetTreatmentRoomNameText looks it up through I2 and
        /// strips new lines from the result.
        /// </summary>
        public string treatmentRoomNameTerm = "-";
        public int requiredTime;
        public Sprite treatmentRoomMiniature;
        /// <summary>
        /// Chooses both the frame sprite and which arrow x-position table is used.
        /// </summary>
        public ClientCardV3UI.SelectionType selectionType;
        public System.Collections.Generic.List<ServiceRequiredMedicineData> requiredMedicinesData;

        public int ExperianceReward;
        public int CointsReward;
        /// <summary>
        /// Zero-based index into the arrow table chosen by selectionType; an index past the end of
        /// that table leaves the arrow where it was.
        /// </summary>
        public int TreatmentIndex;

        public UnityAction enhancementCloseButtonAction;
        public UnityAction enhancementShopButtonAction;

        public bool curesReady;

    }

    /// <summary>
    /// Inspector-wired references. The arrays let one value be written to several copies of the
    /// same label or icon.
    /// </summary>
    public class CCV3TreatmentInfoPanelUI : UnityEngine.MonoBehaviour
    {
        [UnityEngine.SerializeField] private UnityEngine.GameObject missingFacilityPanel;
        [UnityEngine.SerializeField] private UnityEngine.GameObject treatmentInProgressText;
        [UnityEngine.SerializeField] private UnityEngine.GameObject clientInQueueText;
        [UnityEngine.SerializeField] private UnityEngine.GameObject requiredTimeWrapper;
        
        [UnityEngine.SerializeField] private UnityEngine.GameObject currentTreatmentPanel;
        [UnityEngine.SerializeField] private UnityEngine.UI.Image[] currentTreatmentIconWhite;
        [UnityEngine.SerializeField] private UnityEngine.UI.Image[] currentTreatmentIconGrey;

        [UnityEngine.SerializeField] private UnityEngine.GameObject otherStateTreatmentPanel;
        [UnityEngine.SerializeField] private ButtonUI2 actionButtonSend;
        [UnityEngine.SerializeField] private ButtonUI actionButtonBuy;
        [UnityEngine.SerializeField] public ButtonUI enhancedShelfButton;
        
        [UnityEngine.SerializeField] private TMPro.TextMeshProUGUI treatmentRoomNameText;
        [UnityEngine.SerializeField] private UnityEngine.UI.Image serviceFacilityImage;
        [UnityEngine.SerializeField] private UnityEngine.UI.Image frameImage;
        
        [UnityEngine.SerializeField] private ProgressBarUI progressbar;
        [UnityEngine.SerializeField] private ServiceRequiredMedicinesManager requiredMedicinesList;

        [UnityEngine.SerializeField] private TMPro.TextMeshProUGUI[] requiredTimeText;

        [UnityEngine.SerializeField] private ScriptableObjectArchitecture.SpriteReference twoTreatmentsFrameSprite;
        [UnityEngine.SerializeField] private ScriptableObjectArchitecture.SpriteReference threTreatmentsFrameSprite;

        [UnityEngine.SerializeField] private TMPro.TextMeshProUGUI[] experianceText;
        [UnityEngine.SerializeField] private TMPro.TextMeshProUGUI[] coinsText;

        [UnityEngine.SerializeField] private UnityEngine.GameObject curesReadyIndicator;

        [UnityEngine.Header("Arrow On Current Treatment")]
        [UnityEngine.SerializeField] private UnityEngine.RectTransform treatmentArrow;
        /// <summary>
        /// Local x of the arrow for each treatment index when selectionType is threTreatments;
        /// entry i is used for TreatmentIndex i.
        /// </summary>
        [UnityEngine.SerializeField] private float[] threeTreatmentArrowPositionX;
        [UnityEngine.SerializeField] private float[] twoTreatmentArrowPositionX;
        
        [UnityEngine.Header("Enhanced Panel")]
        [UnityEngine.SerializeField] private EnhancedTreatmentShelfInitializer shelfInitializer;
        [UnityEngine.SerializeField] private EnhancedShelfSelectedProductManager enhancedShelfSelectedProductManager;
        [UnityEngine.SerializeField] private ButtonUI enhancementCloseButton;
        [UnityEngine.SerializeField] private ButtonUI enhancementShopButton;
        
        [UnityEngine.SerializeField] private UnityEngine.GameObject enhancementDarkBackground;
        
        /// <summary>
        /// SetClipButtonCanvasOverride toggles overrideSorting on this canvas, letting it sort by
        /// its own order instead of inheriting its parent's.
        /// </summary>
        [UnityEngine.Header("Clip && Button Canvas")]
        [UnityEngine.SerializeField] private UnityEngine.Canvas clipButtonCanvas;


        public void SetCuresReadyIndicatorActive(bool SetActive) => curesReadyIndicator.SetActive(SetActive);
        public UnityEngine.GameObject GetCuresReadyIndicator() => curesReadyIndicator;

        public void SetMissingFacilityTextActive(bool setActive) => missingFacilityPanel.SetActive(setActive);
        public void SetTreatmentInProgressTextActive(bool setActive) => treatmentInProgressText.SetActive(setActive);
        public void SetClientInQueueTextActive(bool setActive) => clientInQueueText.SetActive(setActive);
        public void SetRequiredTimeWrapperActive(bool setActive) => requiredTimeWrapper.SetActive(setActive);
        
        public void SetCurrentTreatmentPanelActive(bool setActive) => currentTreatmentPanel.SetActive(setActive);
        public void SetOtherStateTreatmentPanelActive(bool setActive) => otherStateTreatmentPanel.SetActive(setActive);

        /// <summary>
        /// Null entries are skipped, so an empty slot in the inspector array does not stop the
        /// remaining icons from updating.
        /// </summary>
        public void SetCurrentTreatmentIconWhite(Sprite sprite)
        {
            for (int i = 0; i < currentTreatmentIconWhite.Length; i++)
            {
                if (currentTreatmentIconWhite[i] != null)
                    currentTreatmentIconWhite[i].sprite = sprite;
            }
        }

        public void SetCurrentTreatmentIconGrey(Sprite sprite)
        {
            for (int i = 0; i < currentTreatmentIconGrey.Length; i++)
            {
                if (currentTreatmentIconGrey[i] != null)
                    currentTreatmentIconGrey[i].sprite = sprite;
            }
        }
        
        public void SetRequiredMedicinesListActive(bool setActive) => requiredMedicinesList.SetScrollPanelActive(setActive);
        public void SetProgressbarActive(bool setActive) => progressbar.SetBarActive(setActive);

        /// <summary>
        /// The term is localized first and new lines are then removed, so a multi-line translation
        /// fits the one-line room label.
        /// </summary>
        public void SetTreatmentRoomNameText(string term)
        {
            string text = I2.Loc.ScriptLocalization.Get(term);
            treatmentRoomNameText.text = SimpleUI.TextHelper.RemoveNewLines(text);
        }

        public void SetActionButtonSend(ButtonUI2Data data) => actionButtonSend.SetButton(data);
        public void SetActionButtonBuy(UnityEngine.Events.UnityAction action) => actionButtonBuy.SetButton(action);
        
        public void SetEnhancementCloseButton(UnityEngine.Events.UnityAction action) => enhancementCloseButton.SetButton(action);
        public void SetEnhancementShopButton(UnityEngine.Events.UnityAction action) => enhancementShopButton.SetButton(action);

        public void SetActionButtonBuyActiveGameObject(bool isActive) => actionButtonBuy.gameObject.SetActive(isActive);
        
        /// <summary>
        /// The button is bound even when the action is null, but it is then made non-interactable,
        /// so a card without a shelf action shows a disabled button.
        /// </summary>
        public void SetEnhancedShelfButton(UnityEngine.Events.UnityAction action) {

            enhancedShelfButton.SetButton(action);
            enhancedShelfButton.SetButtonInteractable(action is not null);
        }

        public void SetServiceFacilityImage(UnityEngine.Sprite icon) => serviceFacilityImage.sprite = icon;
        
        /// <summary>
        /// none hides the frame and returns. twoTreatments and threTreatments show the frame and
        /// swap in the matching sprite, so one Image serves both layouts.
        /// </summary>
        public void SetSelectionFrame(ClientCardV3UI.SelectionType selectionType)
        {
            if (selectionType == ClientCardV3UI.SelectionType.none)
            {
                frameImage.gameObject.SetActive(false);
                return;
            }

            frameImage.gameObject.SetActive(true);
            
            if (selectionType == ClientCardV3UI.SelectionType.twoTreatments)
                frameImage.sprite = twoTreatmentsFrameSprite.Value;

            if (selectionType == ClientCardV3UI.SelectionType.threTreatments)
                frameImage.sprite = threTreatmentsFrameSprite.Value;

        }
        
        /// <summary>
        /// Clears the scroll before adding one view per entry, so a second call does not duplicate
        /// rows. An empty list leaves the scroll empty, and a null list throws after the scroll has
        /// already been cleared.
        /// </summary>
        public void SetrequiredMedicinesList(System.Collections.Generic.List<ServiceRequiredMedicineData> data)
        {
            requiredMedicinesList.ClearScroll();

            for (int i = 0; i < data.Count; i++)
                requiredMedicinesList.AddView(data[i]);
        }
        
        /// <summary>
        /// Every non-null label gets the same short time string from TimeHelper.
        /// </summary>
        public void SetRequiredTimeText(int requiredTime)
        {
            for (int i = 0; i < requiredTimeText.Length; i++)
            {
                if (requiredTimeText[i] != null) 
                    requiredTimeText[i].text = SimpleUI.TimeHelper.GetFormattedShortTime(requiredTime);
            }
        }

        /// <summary>
        /// Checks the index against the table for the given layout before reading it. For example,
        /// with a two-entry twoTreatmentArrowPositionX, index 1 moves the arrow to the second x,
        /// while index 2 returns and leaves the arrow unchanged. none returns at once.
        /// </summary>
        public void SetNextTreatmentArrowPosition(int treatmentIndex, ClientCardV3UI.SelectionType selectionType)
        {
            switch (selectionType)
            {
                case ClientCardV3UI.SelectionType.none:
                    return;
                case ClientCardV3UI.SelectionType.twoTreatments:
                    if (treatmentIndex >= twoTreatmentArrowPositionX.Length) return;
                    break;
                case ClientCardV3UI.SelectionType.threTreatments:
                    if (treatmentIndex >= threeTreatmentArrowPositionX.Length) return;
                    break;
            }

            float xPos = selectionType == ClientCardV3UI.SelectionType.twoTreatments
                ? twoTreatmentArrowPositionX[treatmentIndex]
                : threeTreatmentArrowPositionX[treatmentIndex];
            // Only x is replaced; y and z are kept from the arrow's current local position.
            treatmentArrow.localPosition = new UnityEngine.Vector3(xPos, treatmentArrow.localPosition.y, treatmentArrow.localPosition.z);
        }

        public void SetClipButtonCanvasOverride(bool isOverride)
        {
            clipButtonCanvas.overrideSorting = isOverride;
        }

        public ProgressBarUI GetProgressbar() => progressbar;
        public ButtonUI2 GetActionButtonSend() => actionButtonSend;
        public ButtonUI GetActionButtonBuy() => actionButtonBuy;
        public ServiceRequiredMedicinesManager GetRequiredMedicinesList() => requiredMedicinesList;
        public EnhancedShelfSelectedProductManager GetEnhancedShelfSelectedProductManager() => enhancedShelfSelectedProductManager;
        public EnhancedTreatmentShelfInitializer GetEnhancedTreatmentShelfInitializer() => shelfInitializer;
        public void SetEnhancementDarkBackGround(bool isActive) => enhancementDarkBackground.SetActive(isActive);

        /// <summary>
        /// Writes the integer as is, so an amount of 1500 shows as 1500.
        /// </summary>
        public void SetExperianceTextAmount(int amount)
        {
            for (int i = 0; i < experianceText.Length; i++)
            {
                if (experianceText[i] != null)
                    experianceText[i].text = amount.ToString();
            }
        }

        public void SetCointsTextAmount(int amount)
        {
            for (int i = 0; i < coinsText.Length; i++)
            {
                if (coinsText[i] != null)
                    coinsText[i].text = amount.ToString();
            }
        }
    }
    
    /// <summary>
    /// Each subclass draws one card state onto a shared panel that is reused between states.
    /// </summary>
    public abstract class CCV3TreatmentInfoPanelViewStrategy
    {
        public abstract void SetView(CCV3TreatmentInfoPanelData data, CCV3TreatmentInfoPanelUI panel);
        
        /// <summary>
        /// Hides only the state-specific parts; texts, icons, rewards and buttons are overwritten
        /// by each strategy instead. This includes the cures-ready indicator, which neither
        /// strategy here turns back on.
        /// </summary>
        public void ClearPanel(CCV3TreatmentInfoPanelUI panel)
        {
            panel.SetMissingFacilityTextActive(false);
            panel.SetTreatmentInProgressTextActive(false);
            panel.SetClientInQueueTextActive(false);
            panel.SetRequiredMedicinesListActive(false);
            panel.SetCurrentTreatmentPanelActive(false);
            panel.SetOtherStateTreatmentPanelActive(false);
            panel.SetCuresReadyIndicatorActive(false);
        }
    }
    
    /// <summary>
    /// Only this strategy binds the send button and shows the client-in-queue text.
    /// </summary>
    public class InQueueCCV3TreatmentInfoPanelViewStrategy : CCV3TreatmentInfoPanelViewStrategy
    {
        public override void SetView(CCV3TreatmentInfoPanelData data, CCV3TreatmentInfoPanelUI panel)
        {
            ClearPanel(panel);
            
            panel.SetTreatmentRoomNameText(data.treatmentRoomNameTerm);
            panel.SetServiceFacilityImage(data.treatmentRoomMiniature);
            panel.SetActionButtonSend(data.actionButtonSendData);
            panel.SetActionButtonBuy(data.actionButtonBuyData);
            panel.SetEnhancedShelfButton(data.shelfButton);

            panel.SetExperianceTextAmount(data.ExperianceReward);
            panel.SetCurrentTreatmentIconWhite(data.currentTreatmentIconWhite);
            panel.SetCurrentTreatmentIconGrey(data.currentTreatmentIconGrey);
            panel.SetCointsTextAmount(data.CointsReward);
            panel.SetNextTreatmentArrowPosition(data.TreatmentIndex, data.selectionType);
            panel.SetSelectionFrame(data.selectionType);

            // These parts are enabled last, after ClearPanel hid them, so they appear already
            // filled.
            panel.SetOtherStateTreatmentPanelActive(true);
            panel.SetActionButtonBuyActiveGameObject(true);
            panel.SetClientInQueueTextActive(true);
        }
    }
    
    /// <summary>
    /// Matches the in-queue view, except that the send button keeps whatever binding it already had
    /// and the missing-facility text replaces the queue text.
    /// </summary>
    public class BuildingFacilityCCV3TreatmentInfoPanelViewStrategy : CCV3TreatmentInfoPanelViewStrategy
    {
        public override void SetView(CCV3TreatmentInfoPanelData data, CCV3TreatmentInfoPanelUI panel)
        {
            ClearPanel(panel);
            panel.SetTreatmentRoomNameText(data.treatmentRoomNameTerm);
            panel.SetServiceFacilityImage(data.treatmentRoomMiniature);
            panel.SetActionButtonBuy(data.actionButtonBuyData);
            panel.SetEnhancedShelfButton(data.shelfButton);

            panel.SetExperianceTextAmount(data.ExperianceReward);
            panel.SetCurrentTreatmentIconWhite(data.currentTreatmentIconWhite);
            panel.SetCurrentTreatmentIconGrey(data.currentTreatmentIconGrey);
            panel.SetCointsTextAmount(data.CointsReward);
            panel.SetNextTreatmentArrowPosition(data.TreatmentIndex, data.selectionType);
            panel.SetSelectionFrame(data.selectionType);
            
            panel.SetOtherStateTreatmentPanelActive(true);
            panel.SetMissingFacilityTextActive(true);
            
            panel.SetActionButtonBuyActiveGameObject(true);
        }
    }
}
