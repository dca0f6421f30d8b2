/*
 * Builds and shows the choose-account popup, which weighs the local save against a cloud save
 * item. Initialize fills avatar data for both sides and sets callbacks that close the panel or,
 * for a cloud choice, force a connection through AccountManager; it then passes the data to the
 * popup controller. For Facebook items it also fetches the Facebook avatar and, once that arrives,
 * runs Initialize again to redraw the cloud side with it.
 */
using Hospital;
using UnityEngine;
using UnityEngine.Events;

namespace MyBeautyFactory
{
    public class ChoseAccountInitializer : UIInitializer
    {
        [SerializeField] private ChoseAccountPopupController ChoseAccount;

        private Sprite cloudAvatar;

        private AccountManager.UserSaveItem item;

        private static CacheManager.OnFailure bic;

        public void Initialize(AccountManager.UserSaveItem item, bool firstOpen = true)
        {
            this.item = item;
            // The local side uses the current game level with the default avatar and basic frame,
            // and its avatar has no click action.
            PlayerAvatarData localSaveAvatarData = new PlayerAvatarData()
            {
                playerLevel = GameState.Get(false).actualLevel,
                playerAvatar = ResourcesHolder.Get().frameData.defaultAvatar,
                playerFrame = ResourcesHolder.Get().frameData.basicFrame,
                helpBadges = new System.Collections.Generic.List<HelpBadgeType>(),
                onClick = null,
            };

            ChoseAccountPopupData data = new ChoseAccountPopupData()
            {
                localSaveAvatarData = localSaveAvatarData,
                cloudSaveAvatarData = GetCloudAvatarData(),
                viewStrategy = new ChoseAccountPopupViewStrategy(),
                onBackButtonCliked = () => ClosePanel(),
                onCloseButtonCliked = () => ClosePanel(),
                onChoseLocalSaveButtonButtonCliked = () => OnLocalChoose(),
                onChoseCloudSaveButtonButtonCliked = () => OnCloudChoose(),
            };
            
            // The popup is drawn at once with the default cloud avatar. The fetch callback stores
            // the picture and calls Initialize with firstOpen false, which redraws without
            // fetching again. A failure is only logged, leaving the default avatar in place.
            if (item.Provider == UserModel.Providers.FACEBOOK && firstOpen)
            {
                CacheManager.GetUserDataByFacebookID(item.ProviderID, (string login, Sprite fbAvatar) =>
                {
                    cloudAvatar = fbAvatar;
                    Initialize(item, false);
                }, (System.Exception ex) =>
                {
                    Debug.LogError(ex.Message);
                }, true);
            }
            else if (item.Provider == UserModel.Providers.GAMECENTER)
            {
                // GameCenter items always show the default avatar, even if cloudAvatar was set
                // earlier.
                data.cloudSaveAvatarData.playerAvatar =
                    ResourcesHolder.Get().frameData.defaultAvatar;
            }


            ChoseAccount.Initialize(data);
        }


        private PlayerAvatarData GetCloudAvatarData()
        {
            PlayerAvatarData playerAvatarData = new PlayerAvatarData()
            {
                playerFrame = ResourcesHolder.Get().frameData.basicFrame,
                playerLevel = item.Level,
                playerAvatar = ResourcesHolder.Get().frameData.defaultAvatar,
                helpBadges = new System.Collections.Generic.List<HelpBadgeType>(),
                onClick = null,

            };

            // cloudAvatar isn't cleared between calls, so once set it is used for every later
            // cloud side except a GameCenter one.
            if (cloudAvatar != null)
            {
                playerAvatarData.playerAvatar = cloudAvatar;
            }

            return playerAvatarData;
        }

        private void OnCloudChoose()
        {
            // For Facebook and GameCenter the panel stays open here; every other provider just
            // closes it.
            if (item.Provider == UserModel.Providers.FACEBOOK)
            {
                AccountManager.Instance.ForceConnectToFacebook(item);
            }
            else if (item.Provider == UserModel.Providers.GAMECENTER)
            {
                AccountManager.Instance.ForceConnectToGameCenter(item);
            }
            else
            {
                ClosePanel();
            }
        }

        private void OnLocalChoose()
        {
            ClosePanel();
        }

        private void ClosePanel()
        {
            UIManager.onClosePanel(UiPanel.ChooseAccount);
        }
    }
}
