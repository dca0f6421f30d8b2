/*
 * Builds the accept/reject friendship popup data for a given player and passes it to the
 * controller. The OK and No callbacks run the caller's optional action and then close the popup,
 * while exit only closes it.
 */
using Hospital;
using UnityEngine;
using UnityEngine.Events;

namespace MyBeautyFactory
{
   public class FriendshipManagementInitializer : UIInitializer
   {
      [SerializeField]
      private FriendshipManagementController controller;

      public void Initialize(IFollower person, UnityAction onConfirm, UnityAction onReject,
	  string titleTerm, string bodyTerm)
      {
		FriendshipManagementData data = new FriendshipManagementData
		{   
			body = bodyTerm,
			title = titleTerm,
			onExitButtonClick = () => { Exit(); },
			onNoButtonClick = () =>
			{
				// Null callbacks are skipped, so the popup still closes.
				if(onReject != null)
				{
					onReject();
				}
				Exit();
			},
			onOkButtonClick = () =>
			{
				if(onConfirm != null)
				{
					onConfirm();
				}
				Exit();
			},
			friendAvatar = GetAvatarData(person),
		   PlayerNickname = person.Name,
		};
		controller.Initialize(data);
      }

	  /// <summary>
	  /// Falls back to the default avatar from the resource frame data when the player has none;
	  /// click handling is left null.
	  /// </summary>
	  public PlayerAvatarData GetAvatarData(IFollower person)
	  {
		  var data = new PlayerAvatarData()
		  {
			  playerFrame  = AvatarDataProvider.GetFrame(person), 
			  playerLevel = person.Level,
			  helpBadges = AvatarDataProvider.GetBadgesForPlayer(person),
			  onClick = null
		  };

		  if(person.Avatar == null)
		  {
			  data.playerAvatar = ResourcesHolder.Get().frameData.defaultAvatar;
		  }
		  else
		  {
			  data.playerAvatar = person.Avatar;
		  }

		  return data;
	  }

	  public override void Exit()
	  {
		 UIManager.onClosePanel(UiPanel.AcceptRejectPopup);
	  }
   }
}
