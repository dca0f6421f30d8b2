/*
 * Exposes the parts of the small-talk panel: timer, info panel, talk panel, close hint, chitchat
 * icon, buttons, texts and the bubble list. It has only plain setters and getters. The view
 * strategies choose which parts appear, and SmalltalkPanelInitializer reaches the timer text and
 * the bubble manager through the getters. Counter values are written both as plain text and as a
 * localization parameter.
 */
using UnityEngine.UI;
using TMPro;
using UnityEngine;
using I2.Loc;
using IsoEngine;

namespace MyBeautyFactory
{
    public class SmalltalkPanelUI : MonoBehaviour
    {
        /// <summary>
        /// Name of the localization parameter that receives the counter string. It must match the
        /// parameter used in the localized term.
        /// </summary>
        [SerializeField]
        private string talkCounterParamTag = "COUNTER";

#pragma warning disable 0649  // Assigned by scene
        [Header("UI objects")]
        [SerializeField]
        private Sprite baseChitchatIconSprite;
        [SerializeField]
        private Sprite lastChitchatIconSprite;
        [SerializeField]
        private GameObject timerObject;
        [SerializeField]
        private GameObject infoPanel;
        [SerializeField]
        private GameObject talkPanel;
        [SerializeField]
        private GameObject closeInfoObject;

        [Header("BUTTONS")]
        [SerializeField]
        private Image chitchatIcon;
        [SerializeField]
        private ButtonUI2 chitchatIconButton;
        [SerializeField]
        private ButtonUI2 startSmalltalkButton;
        [SerializeField]
        public ButtonUI talkButton;

        [Header("TEXTS")]
        [SerializeField]
        private TextMeshProUGUI timerText;

        [SerializeField]
        private TextMeshProUGUI counterText;
        [SerializeField]
        private TextMeshProUGUI titleText;
        [SerializeField]
        public TextMeshProUGUI closeInfoText;

        [Header("SMALL DIALOGUES")]
        [SerializeField]
        private LocalizationParamsManager talkCounterParamManager;

        [SerializeField]
        private SmallTalkBubblesManager smalltalkBubblesManager;

        [Header("HOVER")]
        [SerializeField]
        private UIOnWorldPositionHover hover;
#pragma warning restore 0649  // Assigned by scene

        public void SetPanelActive(bool setActive)
        {
            gameObject.SetActive(setActive);
        }

        public void SetTimerObjectActive(bool setActive)
        {
            timerObject.SetActive(setActive);
        }

        public void SetInfoPanelActive(bool setActive)
        {
            infoPanel.SetActive(setActive);
        }

        public void SetTalkPanelActive(bool setActive)
        {
            talkPanel.SetActive(setActive);
        }

        /// <summary>
        /// Moving the object to the end of its parent's children before activating it makes the UI
        /// system draw it above its siblings.
        /// </summary>
        public void SetCloseInfoObjectActive(bool setActive)
        {
            closeInfoObject.transform.SetAsLastSibling();
            closeInfoObject.SetActive(setActive);
        }

        public void SetChitchatIconActive(bool setActive)
        {
            chitchatIcon.gameObject.SetActive(setActive);
        }

        public void SetStartSmalltalkButton(ButtonUI2Data data)
        {
            startSmalltalkButton.SetButton(data);
        }
        
        public void SetChitchatIconButton(ButtonUI2Data data)
        {
            chitchatIconButton.SetButton(data);
        }

        /// <summary>
        /// Only the click action is replaced. Other button settings are left as they are.
        /// </summary>
        public void SetTalkCloseButton2Data(UnityEngine.Events.UnityAction onClick)
        {
            talkButton.SetButton(action: onClick);
        }

        /// <summary>
        /// The counter is shown as current over total, so 2 and 5 give "2/5".
        /// </summary>
        public void SetCounterText(int currentNumber, int totalNumber)
        {
            counterText.text = string.Format("{0}/{1}", currentNumber, totalNumber);
        }

        public void SetTitle(string title)
        {
            titleText.text = title;
        }

        /// <summary>
        /// Uses the same "2/5" format as the plain counter, but passes it to the localization
        /// parameter so translated text can place it.
        /// </summary>
        public void SetTalkCounterParamManager(int currentNumber, int totalNumber)
        {
            talkCounterParamManager.SetParameterValue(talkCounterParamTag, string.Format("{0}/{1}", currentNumber, totalNumber));
        }

        /// <summary>
        /// Picks the last-chitchat sprite only when isLast is true. Otherwise the base sprite is
        /// used.
        /// </summary>
        public void SetChitChatIcon(bool isLast)
        {
            chitchatIcon.sprite = isLast ? lastChitchatIconSprite : baseChitchatIconSprite;
        }

        public void InitializeHover(Vector3 position)
        {
            hover.Initialize(position);
        }

        /// <summary>
        /// The getters below let SmalltalkPanelInitializer fill bubbles, write the countdown text
        /// and reach the start button directly.
        /// </summary>
        public SmallTalkBubblesManager GetSmalltalkBubblesManager()
        {
            return smalltalkBubblesManager;
        }

        public TextMeshProUGUI GetSmalltalkTimer()
        {
            return timerText;
        }

        public ButtonUI2 GetStartSmallTalkButton()
        {
            return startSmalltalkButton;
        }
    }
}
