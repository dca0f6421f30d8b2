/*
 * Connects CharacterNamePopupData to the CharacterNamePopup view through the view-holder base. On
 * creation it applies the inherited data through CharacterNamePopupStrategy; afterwards it reads
 * the typed name and focuses the input. Each entry point looks up the popup first and does
 * nothing, or returns null, when no popup is found.
 */
using SimpleUI;
using SmartUI;
using UnityEngine;

namespace MyBeautyFactory
{
    public class CharacterNamePopupController : IItemViewHolder<CharacterNamePopupData, CharacterNamePopup>
    {
        private CharacterNamePopupStrategy viewStrategy = new CharacterNamePopupStrategy();

        public override void OnViewCreate()
        {
            SetCardData(data);
        }

        private void SetCardData(CharacterNamePopupData data)
        {
            CharacterNamePopup popup = GetPopupUI();
            if(popup == null)
            {
                return;
            }

            viewStrategy.SetView(data, popup);
        }

        /// <summary>
        /// Destruction only hides the GameObject; nothing here clears the typed text.
        /// </summary>
        public override void OnViewDestroy()
        {
            gameObject.SetActive(false);
        }

        public string GetCharacterName()
        {
            CharacterNamePopup popup = GetPopupUI();
            if(popup == null)
            {
                return null;
            }

            return popup.GetCharacterNamePanel().GetText();
        }

        public void SetInputTextSelected()
        {
            CharacterNamePopup popup = GetPopupUI();
            if (popup == null)
            {
                return;
            }

            popup.SetSelectedText();
        }
    }
}
