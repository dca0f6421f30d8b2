using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Hospital
{
    /// <summary>
    /// Badge over a plantation plot showing the friend who helped it: their name, level, avatar
    /// and avatar frame. The name and avatar come from Facebook when the friend is linked there.
    /// </summary>
    public class PlantationPlayerBadge : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI loginText = null;
        [SerializeField] private TextMeshProUGUI levelText = null;
        [SerializeField] private Image avatarImage = null;
        [SerializeField] private Image avatarFrameImage = null;

        /// <summary>
        /// The Facebook id last asked for, so a late answer for an earlier friend is dropped.
        /// </summary>
        private string requestedFacebookID;

        public void SetLogin(string login)
        {
            if (loginText != null)
            {
                loginText.text = login ?? string.Empty;
            }
        }

        public void SetLevel(int level)
        {
            if (levelText != null)
            {
                levelText.text = level.ToString();
            }
        }

        public void SetDefaultAvatar()
        {
            requestedFacebookID = null;
            ResourcesHolder resources = ResourcesHolder.Get();
            if (avatarImage != null && resources != null && resources.frameData != null)
            {
                avatarImage.sprite = resources.frameData.defaultAvatar;
            }
        }

        public void SetAvatarFrame(Sprite frame)
        {
            if (avatarFrameImage != null)
            {
                avatarFrameImage.sprite = frame;
                avatarFrameImage.enabled = frame != null;
            }
        }

        /// <summary>
        /// Shows the default avatar, then the Facebook name and picture of the friend once read.
        /// </summary>
        public void LoadFacebookData(string facebookID)
        {
            SetDefaultAvatar();
            requestedFacebookID = facebookID;
            CacheManager.GetUserDataByFacebookID(facebookID, (login, avatar) =>
            {
                if (this == null || requestedFacebookID != facebookID)
                {
                    return;
                }
                if (!string.IsNullOrEmpty(login))
                {
                    SetLogin(login);
                }
                if (avatar != null && avatarImage != null)
                {
                    avatarImage.sprite = avatar;
                }
            }, ex =>
            {
                Debug.LogWarning("Facebook data of the helper not read: " + ex.Message);
            });
        }
    }
}
