/*
 * Controls a production header made of a name text and previous and next ButtonUI controls. The
 * name and callback setters guard against unassigned references. The two active-state setters have
 * no such guard, so they need both buttons assigned.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;

namespace MyBeautyFactory
{
    public class ProductionHeaderUI : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI headerName;
        [SerializeField] private ButtonUI nextButton;
        [SerializeField] private ButtonUI prevButton;

        public void SetPrevButtonActive(bool setActive)
        {
            prevButton.SetButtonActive(setActive);
        }

        public void SetNextButtonActive(bool setActive)
        {
            nextButton.SetButtonActive(setActive);
        }

        public void SetHeaderName(string headerName)
        {
            // A missing text reference makes this call a no-op instead of throwing.
            if (this.headerName != null)
            {
                this.headerName.text = headerName;
            }
        }

        public void SetPrevButton(UnityAction onPrevButton)
        {
            if (prevButton != null)
            {
                prevButton.SetButton(onPrevButton);
            }
        }

        public void SetNextButton(UnityAction onNextButton)
        {
            if (nextButton != null)
            {
                nextButton.SetButton(onNextButton);
            }
        }
    }
}
