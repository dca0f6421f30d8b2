/*
 * Opens the friend-code popup and handles its outcome. Initialize builds the popup data, shows the
 * panel, subscribes to the provider's success and failure events, and focuses the input after a
 * second. A valid code shows the loader and asks the provider for that follower. Either event then
 * closes the loader and this popup, and opens the search-result popup with the follower or with a
 * not-found flag.
 */
using System.Collections;
using Hospital;
using UnityEngine;

namespace MyBeautyFactory
{
    public class SocialPasteCodePopupInitializer : MonoBehaviour
    {
        private const string INVALID_CODE = "WRONG_FRIEND_CODE";
        private const int CODE_LENGHT = 6;
        private const string EMPTY = "";

        [SerializeField]
        private SocialPasteCodePopupController popupController;

        public void Initialize()
        {
            SocialPasteCodePopupData data = new SocialPasteCodePopupData() { 
                onExitButtonPress = ()=>Exit(),
                textInputPanelData = new TextInputPanelData() {
                    textInputValidator = (strInput) => {
                        // Rejects input shorter than six characters, or equal to the player's own
                        // code ignoring case. "ab12" fails on length; "ABC123" fails against an
                        // own code of "abc123"; any other string of six or more characters passes.
                        return strInput.Length < CODE_LENGHT || GameState.Get().PersonalFriendCode.ToLower().Equals(strInput.ToLower()) ? false : true;
                    },
                    onInvalidTextInputConfirmAction = ()=> WrongCode(),
                    onValidTextInputConfirmAction = ()=>ProccesCode()}};

            popupController.Initialize(data);
            UIManager.onShowPanel(UiPanel.SocialPasteCodePopup);
            // These are static events, so each Initialize must be balanced by an Exit that removes
            // both handlers. Otherwise a later Initialize subscribes them twice.
            PersonalFriendCodeProvider.OnFollowerGet += OpenSuccesFriendAddedPopup;
            PersonalFriendCodeProvider.OnFollowerFailGet += OpenFailFriendAddedPopup;

            StartCoroutine(SelectInputField());
        }

        private void WrongCode()
        {

        }

        private IEnumerator SelectInputField()
        {
            yield return new WaitForSeconds(1);
            popupController.SetInputTextSelected();
        }

        private void OpenSuccesFriendAddedPopup()
        {
            IFollower follower = ReferenceHolder.Get().personalFriendCodeProvider.GetRecentlyAddedFriend();
            OpenFriendAddedPopup(follower, true);
        }

        private void OpenFailFriendAddedPopup()
        {
            OpenFriendAddedPopup(null, false);
        }

        private void OpenFriendAddedPopup(IFollower person, bool found)
        {
            LoaderController.CloseLoader();
            Exit();
            UIManager.onGetPanelReference(UiPanel.FriendSearchResult).GetComponent<FriendSearchResultPopupInitializer>().Initialize(person, found);
            UIManager.onShowPanel(UiPanel.FriendSearchResult);
        }

        private void ProccesCode()
        {
            LoaderController.ShowLoader();
            // The code is sent upper-cased; the answer arrives later through OnFollowerGet or
            // OnFollowerFailGet.
            ReferenceHolder.Get().personalFriendCodeProvider.GetFollowerByFriendCode(popupController.GetFriendCode().ToUpper());
        }

        private void Exit()
        {
            PersonalFriendCodeProvider.OnFollowerGet -= OpenSuccesFriendAddedPopup;
            PersonalFriendCodeProvider.OnFollowerFailGet -= OpenFailFriendAddedPopup;
            UIManager.onClosePanel(UiPanel.SocialPasteCodePopup);
        }
    }
}
