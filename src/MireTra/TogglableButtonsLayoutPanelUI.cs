/*
 * A panel that fills a content transform with copies of one of two button templates, one copy per
 * data record, all in a shared toggle group. The content's own layout does the placing. Each fill
 * destroys the previous copies first.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace MireTra
{
    public class TogglableButtonsLayoutPanelUI : MonoBehaviour
    {
        [SerializeField]
        private TogglableButtonUI button;
        [SerializeField]
        private TogglableButtonUI noFlagButton;
        [SerializeField]
        private Transform content;
        [SerializeField]
        private ToggleGroup toggleGroup;

        private List<TogglableButtonUI> buttons = new List<TogglableButtonUI>();

        public void SetButtonsPanelActive(bool setActive)
        {
            gameObject.SetActive(setActive);
        }

        /// <summary>
        /// This works like SetButtonsPanel but uses the no-flag template. Both methods expect a
        /// non-null array.
        /// </summary>
        public void SetNoFlagsButtonsPanel(TogglableButtonData[] buttonsData)
        {
            ClearButtons();
            for (int i = 0; i < buttonsData.Length; i++)
            {
                buttons.Add(Instantiate(noFlagButton, content));
                buttons[i].SetButton(buttonsData[i], toggleGroup);
            }
        }

        public void SetButtonsPanel(TogglableButtonData[] buttonsData)
        {
            ClearButtons();
            for (int i = 0; i < buttonsData.Length; i++)
            {
                buttons.Add(Instantiate(button, content));
                buttons[i].SetButton(buttonsData[i], toggleGroup);
            }
        }

        /// <summary>
        /// Destroy takes effect at the end of the frame, so the old copies stay under content until
        /// then. The list is emptied at once, so new copies start again at index zero.
        /// </summary>
        private void ClearButtons()
        {
            for(int i = 0; i < buttons.Count; i++)
            {
                Destroy(buttons[i].gameObject);
            }
            buttons.Clear();
        }
    }
}
