/*
 * Scene references of one bookmark, with one setter per element; the view strategies call
 * ClearView and then these setters to build each look. Indicators and panels are toggled as whole
 * GameObjects, texts get plain integers, and SetAlpha dims the whole bookmark through its
 * CanvasGroup.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace MyBeautyFactory
{
    public class ServiceBookmarkUI : MonoBehaviour
    {
        [SerializeField] private GameObject readyIndicator;
        [SerializeField] private GameObject occupiedIndicator;
        [SerializeField] private GameObject inProgressIndicator;
        [SerializeField] private GameObject completedIndicator;
        [SerializeField] private GameObject coinsPanel;
        [SerializeField] private GameObject expPanel;
        [SerializeField] private GameObject lockedIndicator;
        [SerializeField] private GameObject emptyIndicator;
        [SerializeField] private ToggleUI toggle;
        [SerializeField] private ButtonUI button;
        [SerializeField] private TextMeshProUGUI coinsReward;
        [SerializeField] private TextMeshProUGUI expReward;
        [SerializeField] private Image serviceIcon;
        [SerializeField] private CanvasGroup canvasGroup;
        /// <summary>
        /// Alphas chosen by SetAlpha: false gives defaultPanelAlpha and true gives
        /// transparentPanelAlpha. Both fields are serialized, so the inspector values win over
        /// these defaults.
        /// </summary>
        [SerializeField] private float defaultPanelAlpha = 1;
        [SerializeField] private float transparentPanelAlpha = 0.7f;

        public void SetReadyIndicatorActive(bool setActive)
        {
            readyIndicator.SetActive(setActive);
        }

        public void SetOccupiedIndicatorActive(bool setActive)
        {
            occupiedIndicator.SetActive(setActive);
        }
        
        public void SetInProgressIndicatorActive(bool setActive)
        {
            inProgressIndicator.SetActive(setActive);
        }

        public void SetCompletedIndicatorActive(bool setActive)
        {
            completedIndicator.SetActive(setActive);
        }

        public void SetCoinsPanelActive(bool setActive)
        {
            coinsPanel.SetActive(setActive);
        }

        public void SetExpPanelActive(bool setActive)
        {
            expPanel.SetActive(setActive);
        }

        public void SetLockedIndicatorActive(bool setActive)
        {
            lockedIndicator.SetActive(setActive);
        }

        public void SetEmptyIndicatorActive(bool setActive)
        {
            emptyIndicator.SetActive(setActive);
        }

        public void SetServiceIconActive(bool setActive)
        {
            // Hides the icon's GameObject rather than clearing its sprite, so the sprite set by
            // SetServiceIcon survives a hide and show.
            serviceIcon.gameObject.SetActive(setActive);
        }

        /// <summary>
        /// Used by every bookmark strategy here; toggleGroup defaults to null when the caller
        /// passes none.
        /// </summary>
        public void SetToggle(UnityAction<bool> onToggleAction, bool isOn, ToggleGroup toggleGroup = null, bool isInteractable = true)
        {
            toggle.SetToggle(onToggleAction, isOn, toggleGroup, isInteractable, false);
        }

        public void SetCoinsReward(int rewardAmount)
        {
            // Written with plain ToString, so 1500 shows as "1500", with no grouping or
            // abbreviation.
            coinsReward.text = rewardAmount.ToString();
        }
        
        public void SetExpReward(int rewardAmount)
        {
            expReward.text = rewardAmount.ToString();
        }

        public void SetServiceIcon(Sprite icon)
        {
            serviceIcon.sprite = icon;
        }

        public void SetAlpha(bool isTransparent)
        {
            // With the serialized defaults, true gives 0.7 and false gives 1.
            canvasGroup.alpha = isTransparent ? transparentPanelAlpha : defaultPanelAlpha;
        }

        public void SetToggleOn(bool isOn)
        {
            // Changes only the on state, unlike SetToggle, which also rewires the handler, group
            // and interactability.
            toggle.SetIsToggleOn(isOn);
        }

        public void SetButton(UnityAction onClick)
        {
            // Only a click handler is passed; the remaining arguments are fixed.
            button.SetButton(onClick, null, null, null, true, false);
        }
    }
}
