/*
 * Holds a quest task panel's widgets and gives each element its own setter, so view strategies can
 * set content and visibility separately. The counter text is built with rich-text colour tags, and
 * the icon is handed to QuestTaskIconController.
 */
using ScriptableObjectArchitecture;
using SimpleUI;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace MyBeautyFactory
{
    public class QuestsTaskPanelUI : MonoBehaviour
    {
        [SerializeField] public ButtonUI tutorialButton;

        [SerializeField] private GameObject checkmark;

        [SerializeField] private GameObject checkmarkSlot;

        [SerializeField] private ColourReference defaultColour;

        [SerializeField] private Image panelBg;

        [SerializeField] private ButtonUI panelButton;

        [SerializeField] private ColourReference redColour;

        [SerializeField] private TextMeshProUGUI taskCounter;

        [SerializeField] private QuestTaskIconController taskIcon;

        [SerializeField] private TextMeshProUGUI taskTitle;

        public void SetPanelActive(bool setActive)
        {
            gameObject.SetActive(setActive);
        }

        public void SetCheckmarkActive(bool setActive)
        {
            checkmark.SetActive(setActive);
        }

        public void SetCheckmarkSlotActive(bool setSetActive)
        {
            checkmarkSlot.SetActive(setSetActive);
        }

        public void SetPanelButtonActive(bool setActive)
        {
            panelButton.SetButtonActive(setActive);
        }

        public void SetTutorialButtonActive(bool setActive)
        {
            tutorialButton.SetButtonActive(setActive);
        }

        public void SetSetTaskIconActive(bool setActive)
        {
            // Toggles the icon controller's whole object, not just one of its images.
            taskIcon.SetTaskIconActive(setActive);
        }

        public void SetTaskCounterActive(bool setActive)
        {
            taskCounter.gameObject.SetActive(setActive);
        }

        public void SetPanelButton(UnityAction onClick)
        {
            panelButton.SetButton(onClick);
        }

        public void SetTutorialButton(UnityAction onClick)
        {
            tutorialButton.SetButton(onClick);
        }

        public void SetTaskIcon(Sprite taskIconSprite, QuestTaskIconController.IconType iconType)
        {
            taskIcon.SetTaskIcon(taskIconSprite, iconType);
        }

        public void SetTaskTitle(string titleText)
        {
            taskTitle.text = titleText;
        }

        /// <summary>
        /// A negative current amount hides the progress, so -1 with 10 required shows just "10".
        /// Otherwise 3 of 10 shows "3" in the red colour and "/10" in the default colour, and 10 of
        /// 10 is shown entirely in the default colour.
        /// </summary>
        public void SetTaskCounter(int currentAmount, int requiredAmount)
        {
            if (currentAmount >= 0)
            {
                // ToHtmlStringRGBA returns eight hex digits without '#', which the colour tags
                // add.
                string amountColor =
                    ColorUtility.ToHtmlStringRGBA(currentAmount < requiredAmount ? redColour.Value : defaultColour.Value);
                taskCounter.text =
                    $"<color=#{amountColor}>{currentAmount}</color><color=#{ColorUtility.ToHtmlStringRGBA(defaultColour.Value)}>/{requiredAmount}</color>";
            }
            else
            {
                taskCounter.text = requiredAmount.ToString();
            }
        }
    }
    
}
