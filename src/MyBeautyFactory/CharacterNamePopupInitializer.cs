/*
 * Sets up the story character-name popup and handles its result. A confirmed name of at least
 * three characters is stored for the story character tag, and a FILL action for that tag is
 * reported. The optional onSet callback then runs and the panel closes. A shorter name only shows
 * a localized warning and leaves the popup open. The tag and callback live in fields, so
 * Initialize must run before any confirmation.
 */
using System.Collections;
using System.Collections.Generic;
using Hospital.Story.Actions;
using I2.Loc;
using UnityEngine;
using UnityEngine.Events;

namespace MyBeautyFactory
{
    public class CharacterNamePopupInitializer : MonoBehaviour
    {
        [SerializeField] private CharacterNamePopupController popupController;

        private const int CHARACTER_NAME_LENGHT = 3;
        private const string CHARACTER_DEFAULT_NAME = "DEFAULT CHARCTER NAME";
        private const string WRONG_CHARACTER_NAME = "WRONG_CHARACTER_NAME";
        private const string EMPTY = "";

        private string story_chracter_tag;
        private UnityAction onSet;

        public void Initialize(string story_chracter_tag, UnityAction onSet = null)
        {
            this.story_chracter_tag = story_chracter_tag;
            this.onSet = onSet;
            CharacterNamePopupData data = new CharacterNamePopupData()
            {
                onExitButtonPress = () =>
                {
                    Exit();
                },
                textInputPanelData = new TextInputPanelData()
                {
                    onInvalidTextInputConfirmAction = () =>
                    {
                        ShortName();
                    },
                    onValidTextInputConfirmAction = () =>
                    {
                        SetCharacterNameInput();
                    },
                    textInputValidator = strInput => 
                    {
                        // Shorter names are rejected. For example, "Al" (2 characters) fails and
                        // leads to ShortName, while "Ann" (3) passes.
                        if(strInput.Length < CHARACTER_NAME_LENGHT)
                        {
                            return false;
                        }

                        return true;
                    }
                }
            };

            popupController.Initialize(data);
            StartCoroutine(SelectInputField());
        }

        IEnumerator SelectInputField()
        {
            // Selection happens one second of scaled time later, never in the same frame as
            // Initialize.
            yield return new WaitForSeconds(1f);
            popupController.SetInputTextSelected();
        }

        void SetCharacterNameInput(string name = null)
        {
            // Called here with no argument, so name is null and the text is read from the popup.
            StorySynchronizer.Instance.SetCharacterName(story_chracter_tag, string.IsNullOrEmpty(name) ? popupController.GetCharacterName() : name);
            StoryNotificationCenter.Instance.interactActionEvent.Invoke(new ActionEventTagArgs(StoryAction.StoryActionType.FILL, StoryAction.StoryActionSubject.STORY_CHARACTER_NAME, 1, story_chracter_tag));


            // onSet runs after the name is stored and the event is fired, and before the panel
            // closes.
            onSet?.Invoke();
            Exit();

        }

        private void ShortName()
        {
            MessageController.instance.ShowMessage(ScriptLocalization.Get(WRONG_CHARACTER_NAME));
        }

        private void Exit()
        {
            UIManager.onClosePanel(UiPanel.StoryCharacterNamePopup);
        }
    }
}
