/*
 * Thin view for the friendship popup in which each setter forwards one value to a serialized
 * widget. Title and body use I2 localization terms, the avatar goes to a player avatar widget, and
 * the three ButtonUI controls get their click actions and visibility through separate calls.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.Events;

namespace MyBeautyFactory
{
   public class FrindshipManagementUI : MonoBehaviour
   {
      [SerializeField]
      private Localize popupTitle;
      [SerializeField]
      private Localize bodyText;
      [SerializeField]
      private LocalizationParamsManager bodyTextParamManager;
      [SerializeField]
      private RectTransform bodyTextRectTransform;
      [SerializeField]
      private ButtonUI OkButton;
      [SerializeField]
      private ButtonUI NoButton;
      [SerializeField]
      private PlayerAvatarUI FriendFoundAvatar;
      [SerializeField]
      private ButtonUI ExitButton;

      public void SetPopupTitle(string titleText)
      {
         // titleText is a localization term key, not display text.
         popupTitle.SetTerm(titleText);
      }

      public void SetFriendFoundBodyText(string body,string friendsName )
      {
         // The body is a localization term, and the friend's name fills its parameter named "0".
         bodyText.SetTerm(body);
         bodyTextParamManager.SetParameterValue("0", friendsName, true);
      }

      public void SetFriendAvatar(PlayerAvatarData data)
      {
	     // The data is forwarded unchanged; visibility is handled separately by
	     // SetFriendAvatarActive.
	     FriendFoundAvatar.SetPlayerAvatar(data);
      }

      public void SetFriendAvatarActive(bool setActive)
      {
	     FriendFoundAvatar.SetPlayerAvatarActive(setActive);
       }
      
      public void SetOkButtonAction(UnityAction action)
      {
         OkButton.SetOnClickAction(action);
      }

      public void SetNoButtonAction(UnityAction action)
      {
         NoButton.SetOnClickAction(action);
      }

      public void SetExitButtonAction(UnityAction action)
      {
         ExitButton.SetOnClickAction(action);
      }

      public void SetOkButtonActive(bool setActive)
      {
         OkButton.SetButtonActive(setActive);
      }

      public void SetNoButtonActive(bool setActive)
      {
         NoButton.SetButtonActive(setActive);
      }

      public void SetExitButtonActive(bool setActive)
      {
         ExitButton.SetButtonActive(setActive);
      }

      /// <summary>
      /// Zeroing both offsets makes the body text rect match its anchors exactly, with no inset.
      /// </summary>
      private void AdjustBodyTextPositonToAnchors()
      {
         bodyTextRectTransform.offsetMin = Vector2.zero;
         bodyTextRectTransform.offsetMax = Vector2.zero;
      }
   }
}
