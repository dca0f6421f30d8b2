/*
 * TogglableButtonData is the record a togglable button is built from. The panel below instantiates
 * one copy of a template button per record and places the copies in a row centred on the panel's
 * origin. Every rebuild first destroys the previous copies. Positions come from the template's
 * width plus a fixed spacing, and all the copies share one toggle group.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace MireTra
{
    public class TogglableButtonData
    {
        public string buttonLabel;
        public Sprite icon;
        public bool isBadgeActive;
        public bool isOn;
        public bool forceValueChangeToggle;
        public UnityEngine.Events.UnityAction<bool> onToggle;
        public Hospital.ShopSubcategory shopSubcatogry;
    }
    public class TogglableButtonsHorizontalPanelUI : MonoBehaviour
    {
        [SerializeField] 
        private float spacing = 20;

        [SerializeField] 
        private TogglableButtonUI button;

        private float buttonWidth;
        [SerializeField]
        private ToggleGroup toggleGroup;
        /// <summary>
        /// These are the live copies in creation order, so a button's index matches its record's
        /// index, which SetBadgeActive relies on.
        /// </summary>
        private List<TogglableButtonUI> buttons = new List<TogglableButtonUI>();
        private float startPoint;

        public List<TogglableButtonUI> GetButtons()
        {
            return buttons;
        }
        
        public void SetButtonsPanelActive(bool setActive)
        {
            gameObject.SetActive(setActive);
        }
        
        public void SetButtonsPanel(TogglableButtonData[] buttonsData)
        {
            ClearButtons();

            // With a null array the panel stays empty after clearing.
            if (buttonsData == null)
            {
                return;
            }

            // The width is read from the template on every rebuild, so positions follow changes to
            // the template's size.
            buttonWidth = button.GetComponent<RectTransform>().rect.width;
            startPoint = CalcStartPoint(buttonsData.Length);

            for (int i = 0; i < buttonsData.Length; i++)
            {
                buttons.Add(Instantiate(button, transform));
                buttons[i].GetComponent<RectTransform>().anchoredPosition = CalcButtonPosition(i, buttonsData.Length);
                buttons[i].SetButton(buttonsData[i], toggleGroup);
            }
        }
        
        public void SetBadgeActive(int buttonID, bool setActive)
        {
            // An out-of-range index logs an error and changes nothing.
            if (buttonID < 0 || buttonID >= buttons.Count)
            {
                Debug.LogError("buttonID is out of range");
                return;
            }
            buttons[buttonID].SetBadgeActive(setActive);
        }

        private Vector2 CalcButtonPosition(int buttonID, int buttonsNumber)
        {
            return new Vector2(startPoint + (buttonWidth + spacing) * buttonID, 0);
        }
        
        /// <summary>
        /// The first button is shifted left by half the row's span so that the row centres on x =
        /// 0. With width 100, spacing 20 and 3 buttons, the start is -(120*2)/2 = -120, which gives
        /// x = -120, 0 and 120. A single button gets 0.
        /// </summary>
        private float CalcStartPoint(int buttonsCount)
        {
            return -(buttonWidth + spacing) * (buttonsCount - 1) / 2;
        }
        
        private void ClearButtons()
        {
            for (int i = 0; i < buttons.Count; i++)
            {
                // Destroy waits for the frame's end; disabled now, the old toggles leave the group at once.
                buttons[i].gameObject.SetActive(false);
                Destroy(buttons[i].gameObject);
            }
            buttons.Clear();
        }
    }
}
