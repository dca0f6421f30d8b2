/*
 * Drives one invite button whose icon and background reflect the invite state between two players.
 * SetInviteButton maps a view type to one of four private setters. Each setter first hides all
 * three icons through ClearButton, then rebinds the click action, picks a background sprite and
 * enables one icon, so at most one icon shows at a time. The invitedByMe and accepted states look
 * the same: negative background and discard icon.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace MireTra
{
    public class InviteButtonUI : MonoBehaviour
    {
        public enum ButtonViewType
        {
            invite,
            invitedMe,
            invitedByMe,
            accepted
        }

        [SerializeField] GameObject inviteIcon;
        [SerializeField] GameObject invitedIcon;
        [SerializeField] GameObject discardFriendIcon;
        [SerializeField] ButtonUI button;

        [SerializeField] Image buttonBg;

        [Header("Background Sprites")]
        [SerializeField] Sprite positiveBgSprite;
        [SerializeField] Sprite negativeBgSprite;

        /// <summary>
        /// Toggles the whole button GameObject, not just its icons.
        /// </summary>
        public void SetInviteButtonActive(bool setActive)
        {
            gameObject.SetActive(setActive);
        }

        public void SetInviteButton(UnityAction onClick, ButtonViewType viewType)
        {
            switch (viewType)
            {
                case ButtonViewType.invite:
                    SetInviteButtonView(onClick);
                    break;
                case ButtonViewType.invitedMe:
                    SetInvitedButtonView(onClick);
                    break;
                case ButtonViewType.invitedByMe:
                    SetInvitedByMeView(onClick);
                    break;
                case ButtonViewType.accepted:
                    SetInviteAcceptedButtonView(onClick);
                    break;
                // Any value outside the four named cases leaves the icons, sprite and click action
                // as an earlier call set them.
                default:
                    break;
            }
        }

        public void SetButtonAction(UnityAction onClick)
        {
            button.SetButton(onClick);
        }

        void SetInviteButtonView(UnityAction onClick)
        {
            ClearButton();
            SetButtonAction(onClick);
            buttonBg.sprite = positiveBgSprite;
            inviteIcon.SetActive(true);
        }

        void SetInvitedButtonView(UnityAction onClick)
        {
            ClearButton();
            SetButtonAction(onClick);
            buttonBg.sprite = positiveBgSprite;
            invitedIcon.SetActive(true);
        }

        void SetInvitedByMeView(UnityAction onClick)
        {
            ClearButton();
            SetButtonAction(onClick);
            buttonBg.sprite = negativeBgSprite;
            discardFriendIcon.SetActive(true);
        }

        void SetInviteAcceptedButtonView(UnityAction onClick)
        {
            ClearButton();
            SetButtonAction(onClick);
            buttonBg.sprite = negativeBgSprite;
            discardFriendIcon.SetActive(true);
        }

        /// <summary>
        /// This must run before an icon is enabled. Otherwise an icon from an earlier state would
        /// stay visible next to the new one.
        /// </summary>
        void ClearButton()
        {
            inviteIcon.SetActive(false);
            invitedIcon.SetActive(false);
            discardFriendIcon.SetActive(false);
        }
    }
}
