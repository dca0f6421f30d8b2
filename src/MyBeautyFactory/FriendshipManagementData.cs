/*
 * Holds the title and body localization terms, friend name, avatar and button callbacks for one
 * friendship popup; each instance builds its own view strategy.
 */
using UnityEngine.Events;

namespace MyBeautyFactory
{
    public class FriendshipManagementData
   {
      public readonly FriendshipManagementViewStrategy strategy = new FriendshipManagementViewStrategy();

      public string title;
      public string body;
      public string PlayerNickname;
	  public PlayerAvatarData friendAvatar;
      public UnityAction onOkButtonClick;
      public UnityAction onNoButtonClick;
      public UnityAction onExitButtonClick;
   }
}
