/*
 * Drives a player avatar widget: level label, portrait, frame, help badges and an optional click
 * button. SetPlayerAvatar applies a PlayerAvatarData object in one pass by calling each setter in
 * turn. The setters can also be called one at a time. GetAvatarTransform returns the portrait's
 * transform.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace MyBeautyFactory
{

    public class PlayerAvatarUI : MonoBehaviour
    {
        [SerializeField] private ButtonUI avatarButton;
        [SerializeField] private Image avatarFrame;
        [SerializeField] private Image playerAvatarImage;
        [SerializeField] private GameObject playerAvatarMask;
        [SerializeField] private Image[] playerHelpBadges;
        [SerializeField] private TextMeshProUGUI playerLevelLabel;

        public void SetPlayerAvatarMaskActive(bool setActive)
        {
            // The frame's game object follows the mask, so hiding the mask also hides the frame.
            playerAvatarMask.SetActive(setActive);
            avatarFrame.gameObject.SetActive(setActive);
        }

        public void SetPlayerAvatarActive(bool setActive)
        {
            gameObject.SetActive(setActive);
        }

        public void SetPlayerLevelLabel(string labelText)
        {
            playerLevelLabel.text = labelText;
        }

        public void SetPlayerAvatarImage(Sprite playerAvatarSprite)
        {
            playerAvatarImage.sprite = playerAvatarSprite;
        }

        public void SetPlayerFrame(Sprite frameSprite)
        {
            avatarFrame.sprite = frameSprite;
        }

        public void SetPlayerHelpBadges(List<HelpBadgeType> badges)
        {
            // Every slot is hidden first, so slots filled by a longer earlier list do not stay
            // visible.
            for (var i = 0; i < playerHelpBadges.Length; i++)
            {
                playerHelpBadges[i].gameObject.SetActive(false);
            }

            // Shows as many badges as both counts allow: 5 badges with 3 slots shows the first 3,
            // while 2 badges with 3 slots shows 2 and leaves the third hidden. The list must not
            // be null.
            for (var j = 0; j < badges.Count && j < playerHelpBadges.Length; j++)
            {
                playerHelpBadges[j].gameObject.SetActive(true);
                // Each sprite is looked up on the ResourcesHolder instance by badge type.
                playerHelpBadges[j].sprite = ResourcesHolder.Get().GetHelpBadgeSprite(badges[j]);
            }
        }

        public void SetAvatarButton(UnityAction onClick)
        {
            // The avatar button is optional; without one, the click action is ignored.
            if (avatarButton == null)
            {
                return;
            }

            avatarButton.SetButton(onClick);
        }

        public void SetPlayerAvatar(PlayerAvatarData avatarData)
        {
            SetPlayerLevelLabel(avatarData.playerLevel.ToString());
            SetPlayerAvatarImage(avatarData.playerAvatar);
            SetPlayerHelpBadges(avatarData.helpBadges);
            SetAvatarButton(avatarData.onClick);
            SetPlayerFrame(avatarData.playerFrame);
        }
        
        public Transform GetAvatarTransform()
        {
            return playerAvatarImage.transform;
        }
    }
}
