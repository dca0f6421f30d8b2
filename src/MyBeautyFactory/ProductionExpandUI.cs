/*
 * Wraps an expand button. SetActive toggles this whole object, so hiding it also hides the button.
 */
using UnityEngine;

namespace MyBeautyFactory
{
    public class ProductionExpandUI : MonoBehaviour
    {
        [SerializeField]
        private ButtonUI2 expandButton = null;

        public void SetExpandButton(ButtonUI2Data buttonData)
        {
            expandButton.SetButton(buttonData);
        }

        public void SetActive(bool active)
        {
            this.gameObject.SetActive(active);
        }
    }
}
