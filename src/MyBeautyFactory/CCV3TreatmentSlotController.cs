/*
 * Renders one treatment slot on a client card. When its view is created,
 * CCV3TreatmentSlotController activates its object and passes its CCV3TreatmentSlotData to the
 * strategy held in that data. The strategy then writes the data into the CCV3TreatmentSlotUI
 * returned by GetPopupUI. Both strategies set the same pointer handlers, selection frame,
 * checkmark and icon. They differ only in which background and which progress line they request:
 * the available strategy uses the active background, and the completed strategy uses the inactive
 * one.
 */
using SmartUI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace MyBeautyFactory
{
    public class CCV3TreatmentSlotController : IItemViewHolder<CCV3TreatmentSlotData, CCV3TreatmentSlotUI>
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

        /// <summary>
        /// As in the info panel, the strategy is read from this.data and the values come from the
        /// argument; OnViewCreate passes the same member for both.
        /// </summary>
        protected virtual void SetCardData(CCV3TreatmentSlotData data)
        {
            var content = GetPopupUI();
            
            this.data.viewStrategy.SetView(data, content);
        }
    }

    public class CCV3TreatmentSlotData
    {
        public CCV3TreatmentSlotViewStrategy viewStrategy;
        /// <summary>
        /// Shown or hidden exactly as given, whichever strategy draws the slot.
        /// </summary>
        public bool isCheckmarkActive;
        public ClientCardV3UI.SelectionType selectionType;
        public Sprite treatmentIcon;
        /// <summary>
        /// Both strategies rebind these handlers on every SetView, so a reused slot drops the
        /// previous slot's handlers.
        /// </summary>
        public UnityAction onPointerDownAction;
        public UnityAction onPointerUpAction;
    }

    public class CCV3TreatmentSlotUI : MonoBehaviour
    {
        [SerializeField] private GameObject checkmark;
        [SerializeField] private GameObject inactiveSlotBg;
        [SerializeField] private GameObject activeSlotBg;

        [SerializeField] private GameObject straightProgressLine;
        [SerializeField] private GameObject dotProgressLine;

        [SerializeField] private Image selectionFrame;
        [SerializeField] private Image treatmentIcon;

        [SerializeField] private ScriptableObjectArchitecture.SpriteReference twoTreatmentsFrameSprite;
        [SerializeField] private ScriptableObjectArchitecture.SpriteReference threTreatmentsFrameSprite;

        [SerializeField] private PointerDownUI pointerDown;
        [SerializeField] private PointerUpUI pointerUp;
        
        public void SetCheckmarkActive(bool setActive) => checkmark.SetActive(setActive);
        public void SetInactiveSlotBgActive(bool setActive) => inactiveSlotBg.SetActive(setActive);
        public void SetActiveSlotBgActive(bool setActive) => activeSlotBg.SetActive(setActive);

        public void SetActiveStraightProgressLine(bool isActive)
        {
        }

        public void SetActiveDotProgressLine(bool isActive)
        {
        }

        /// <summary>
        /// none hides the frame and returns; the other two values show it with their own sprite.
        /// </summary>
        public void SetSelectionFrame(ClientCardV3UI.SelectionType selectionType)
        {
            if (selectionType == ClientCardV3UI.SelectionType.none)
            {
                selectionFrame.gameObject.SetActive(false);
                return;
            }
            
            selectionFrame.gameObject.SetActive(true);
            
            if (selectionType == ClientCardV3UI.SelectionType.twoTreatments)
                selectionFrame.sprite = twoTreatmentsFrameSprite.Value;

            if (selectionType == ClientCardV3UI.SelectionType.threTreatments)
                selectionFrame.sprite = threTreatmentsFrameSprite.Value;
        }
        
        public void SetOnPointerDown(UnityAction onPointerDown) => pointerDown.SetOnPointerDownAction(onPointerDown);
        public void SetOnPointerUp(UnityAction onPointerUp) => pointerUp.SetOnPointerUpAction(onPointerUp);

        public void SetTreatmentIcon(Sprite icon) => treatmentIcon.sprite = icon;
    }
    
    public abstract class CCV3TreatmentSlotViewStrategy
    {
        public abstract void SetView(CCV3TreatmentSlotData data, CCV3TreatmentSlotUI panel);
        
        /// <summary>
        /// This only resets the backgrounds, and the strategies below never call it: each sets
        /// both backgrounds itself, so a reused slot never shows both.
        /// </summary>
        public void ClearPanel(CCV3TreatmentSlotUI panel)
        {
            panel.SetActiveSlotBgActive(false);
            panel.SetInactiveSlotBgActive(false);
        }
    }
    
    /// <summary>
    /// Draws the slot as active: active background on, inactive background off.
    /// </summary>
    public class AvailableCCV3TreatmentSlotViewStrategy : CCV3TreatmentSlotViewStrategy
    {
        public override void SetView(CCV3TreatmentSlotData data, CCV3TreatmentSlotUI panel)
        {
            panel.SetOnPointerDown(data.onPointerDownAction);
            panel.SetOnPointerUp(data.onPointerUpAction);
            panel.SetSelectionFrame(data.selectionType);
            panel.SetCheckmarkActive(data.isCheckmarkActive);
            panel.SetTreatmentIcon(data.treatmentIcon);

            panel.SetActiveDotProgressLine(true);
            panel.SetActiveStraightProgressLine(false);
            panel.SetInactiveSlotBgActive(false);
            panel.SetActiveSlotBgActive(true);
        }
    }
    
    /// <summary>
    /// Draws the slot as completed: inactive background on, active background off. Everything else
    /// matches the available strategy.
    /// </summary>
    public class CompletedCCV3TreatmentSlotViewStrategy : CCV3TreatmentSlotViewStrategy
    {
        public override void SetView(CCV3TreatmentSlotData data, CCV3TreatmentSlotUI panel)
        {
            panel.SetOnPointerDown(data.onPointerDownAction);
            panel.SetOnPointerUp(data.onPointerUpAction);
            panel.SetSelectionFrame(data.selectionType);
            panel.SetCheckmarkActive(data.isCheckmarkActive);
            panel.SetTreatmentIcon(data.treatmentIcon);
            
            panel.SetActiveDotProgressLine(false);
            panel.SetActiveStraightProgressLine(true);
            panel.SetActiveSlotBgActive(false);
            panel.SetInactiveSlotBgActive(true);
        }
    }
}
