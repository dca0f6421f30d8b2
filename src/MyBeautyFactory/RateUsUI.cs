/*
 * Exposes the rate-us popup's two buttons and two text fields as setters; each button setter takes
 * its click action and its label together.
 */
using SimpleUI;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

namespace MyBeautyFactory
{
    public class RateUsUI : MonoBehaviour
    {
        [SerializeField] private ButtonUI btnYes;
        [SerializeField] private ButtonUI btnLater;
        [SerializeField] private TextMeshProUGUI textBody;
        [SerializeField] private TextMeshProUGUI textTitle;

        public void SetBtnYes(UnityAction onClick, string text)
        {
            btnYes.SetButton(onClick, text);
        }

        public void SetBtnLater(UnityAction onClick, string text)
        {
            btnLater.SetButton(onClick, text);
        }

        public void SetTextBody(string text)
        {
            textBody.text = text;
        }

        public void SetTextTitle(string text)
        {
            textTitle.text = text;
        }
    }
}
