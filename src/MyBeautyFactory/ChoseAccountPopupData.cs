/*
 * Settings for the choose-account popup: the view strategy, avatar data for the local and cloud
 * saves, and one click action for each of its four buttons.
 */
using UnityEngine.Events;

namespace MyBeautyFactory
{
    public class ChoseAccountPopupData
    {
        public ChoseAccountPopupViewStrategy viewStrategy;

        public PlayerAvatarData localSaveAvatarData;

        public PlayerAvatarData cloudSaveAvatarData;

        public UnityAction onCloseButtonCliked;

        public UnityAction onBackButtonCliked;

        public UnityAction onChoseLocalSaveButtonButtonCliked;

        public UnityAction onChoseCloudSaveButtonButtonCliked;
    }
}
