/*
 * Exposes the quit popup's two buttons and its own active state as setters, so the view strategy
 * can assign the click actions.
 */
using SimpleUI;
using UnityEngine;
using UnityEngine.Events;

namespace MyBeautyFactory
{
    public class QuitGamePopupUI : MonoBehaviour
    {
        [SerializeField] private ButtonUI cancelButton;

        [SerializeField] private ButtonUI confirmButton;

        public void SetPopupActive(bool setActive)
        {
            gameObject.SetActive(setActive);
        }

        public void SetConfirmButton(UnityAction onClick)
        {
            confirmButton.SetButton(onClick);
        }

        public void SetCancelButton(UnityAction onClick)
        {
            cancelButton.SetButton(onClick);
        }
    }
}
