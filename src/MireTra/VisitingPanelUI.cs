/*
 * Holds and applies the state of the panel shown while visiting another player. VisitingPanelData
 * bundles the callbacks, invite state, avatar, name and flags. SetVisitingPanel pushes all of them
 * to the like button, checkmark, invite button and avatar widgets in one pass. IsWise switches
 * between the player avatar with its invite button and a separate neighbor avatar. It also decides
 * whether the like and invite buttons are shown.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;
using MyBeautyFactory;

namespace MireTra
{
    public class VisitingPanelData 
    {
        InviteButtonUI.ButtonViewType inviteButtonViewType;

        bool isWise;
        UnityAction onInviteButtonClick;
        UnityAction onLikeButtonClick;
        bool showLikesCount;
        string likesCountText = string.Empty;
        PlayerAvatarData visitedPlayerAvatarData;
        string visitedPlayerName = string.Empty;
        bool showLikeCheckmark;
        /// <summary>
        /// This field is public, unlike the others. It is read only when IsWise is true, and a
        /// non-null value then also hides the like and invite buttons.
        /// </summary>
        public Material grayMaterial;

        public bool IsWise { get => isWise; set => isWise = value; }
        public PlayerAvatarData VisitedPlayerAvatarData { get => visitedPlayerAvatarData; set => visitedPlayerAvatarData = value; }
        public string VisitedPlayerName { get => visitedPlayerName; set => visitedPlayerName = value; }
        public string LikesCountText { get => likesCountText; set => likesCountText = value; }
        public UnityAction OnLikeButtonClick { get => onLikeButtonClick; set => onLikeButtonClick = value; }
        public UnityAction OnInviteButtonClick { get => onInviteButtonClick; set => onInviteButtonClick = value; }
        public bool ShowLikesCount { get => showLikesCount; set => showLikesCount = value; }
        public bool ShowLikeCheckmark { get => showLikeCheckmark; set => showLikeCheckmark = value; }
        public InviteButtonUI.ButtonViewType InviteButtonViewType { get => inviteButtonViewType; set => inviteButtonViewType = value; }
    }

    public class VisitingPanelUI : MonoBehaviour
    {
        [SerializeField] InviteButtonUI inviteButton;
        [SerializeField] ButtonUI likeButton;
        [SerializeField] GameObject likesCountIcon;
        [SerializeField] GameObject visitedNeighborAvatar;
        [SerializeField] PlayerAvatarUI visitedPlayerAvatar;
        [SerializeField] TextMeshProUGUI visitedPlayerName;
        [SerializeField] Image inviteButtonImage;
        [SerializeField] GameObject likeButtonCheckmark;

        public void SetVisitingPanelActive(bool setActive)
        {
            gameObject.SetActive(setActive);
        }

        /// <summary>
        /// The like button and the likes-count icon are mutually exclusive: showing the count hides
        /// the button.
        /// </summary>
        public void SetLikesCountVisible(bool setVisible)
        {
            likeButton.SetButtonActive(!setVisible);
            likesCountIcon.SetActive(setVisible);
        }

        public void SetLikeButton(UnityAction onClick)
        {
            likeButton.SetButton(onClick);
        }

        public void SetLikeCheckmarkActive(bool value)
        {
            likeButtonCheckmark.SetActive(value);
        }

        public void SetInviteButton(UnityAction onclick, InviteButtonUI.ButtonViewType buttonViewType)
        {
            inviteButton.SetInviteButton(onclick, buttonViewType);
        }

        public void SetVisitingPanel(VisitingPanelData panelData)
        {
            SetLikeButton(panelData.OnLikeButtonClick);
            SetLikeCheckmarkActive(panelData.ShowLikeCheckmark);
            // When IsWise is true, the invite button is hidden here whether or not a gray material
            // is present.
            inviteButton.SetInviteButtonActive(!panelData.IsWise);
            SetInviteButton(panelData.OnInviteButtonClick, panelData.InviteButtonViewType);
            visitedPlayerAvatar.SetPlayerAvatar(panelData.VisitedPlayerAvatarData);
            visitedPlayerAvatar.SetPlayerAvatarActive(!panelData.IsWise);
            visitedNeighborAvatar.gameObject.SetActive(panelData.IsWise);
            visitedPlayerName.text = panelData.VisitedPlayerName;

            // With IsWise true and no gray material, the like button's visibility and the invite
            // image material stay as an earlier call left them.
            if (panelData.IsWise)
            {
                if (panelData.grayMaterial != null)
                {
                    inviteButtonImage.material = panelData.grayMaterial;
                    likeButton.gameObject.SetActive(false);
                    inviteButton.gameObject.SetActive(false);
                }

            }
            else
            {
                // Clearing the material undoes a gray material left over from an earlier IsWise
                // visit.
                inviteButtonImage.material = null;
                likeButton.gameObject.SetActive(true);
                inviteButton.gameObject.SetActive(true);
            }
        }
    }
}
