/*
 * Builds the data for the friend-search result popup and hands it to the popup controller. A found
 * result carries the player's avatar, level, frame and name; otherwise the popup shows a not-found
 * state. Both OK and exit buttons share one close callback, and in the not-found case closing also
 * reinitializes the paste-code popup.
 */
using Hospital;
using MyBeautyFactory;
using UnityEngine;
using UnityEngine.Events;
namespace MyBeautyFactory
{
   public class FriendSearchResultPopupInitializer : MonoBehaviour
   {
      [SerializeField]
      private FriendSearchResultPopupController popupController;

      /// <summary>
      /// found defaults to true; with false, person is ignored and may be null.
      /// </summary>
      public void Initialize(IFollower person, bool found = true)
      {
         FriendSearchResultPopupData initializeData;
         if(found)
         {
            initializeData = InitializeFoundFriend(person);
         }
         else
         {
            initializeData = InitializeNotFoundFriend();
         }
         popupController.Initialize(initializeData);
      }

      private FriendSearchResultPopupData InitializeFoundFriend(IFollower person)
      {
         UnityAction exit = () => ExitFound();
         var foundFriendPopupData = new FriendSearchResultPopupData(FriendSearchPopupType.FriendFound)
         {
            friendFoundAvatar = new PlayerAvatarData()
            {
               playerLevel = person.Level,
               playerAvatar = person.Avatar,
               playerFrame = person.GetFrame()
            },
            PlayerNickname = person.Name,
            onOkButtonClick = exit,
            onExitButtonClick = exit
         };

         return foundFriendPopupData;
      }

      private FriendSearchResultPopupData InitializeNotFoundFriend()
      {
         UnityAction exit = () => ExitNotFound();
         var foundFriendData = new FriendSearchResultPopupData(FriendSearchPopupType.FriendNotFound)
         {
            onOkButtonClick = exit,
            onExitButtonClick = exit
         };

         return foundFriendData;
      }

      private void ExitFound()
      {
         UIManager.onClosePanel(UiPanel.FriendSearchResult);
      }

      private void ExitNotFound()
      {
         UIManager.onClosePanel(UiPanel.FriendSearchResult);
         // Closes the result first, then fetches the paste-code panel and reinitializes its
         // SocialPasteCodePopupInitializer component.
         var popupInitializer = UIManager.onGetPanelReference(UiPanel.SocialPasteCodePopup).GetComponent<SocialPasteCodePopupInitializer>();
         popupInitializer.Initialize();
      }
   }
}
