/*
 * Holds the choose-account popup's four buttons and two avatar widgets, with one setter per
 * widget, which ChoseAccountPopupViewStrategy calls.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace MyBeautyFactory
{
    public class ChoseAccountPopupUI : MonoBehaviour
    {
        [SerializeField] private ButtonUI closeButton;
        [SerializeField] private ButtonUI backButton;
        [SerializeField] private PlayerAvatarUI localSaveAvatar;
        [SerializeField] private ButtonUI choseLocalSaveButtonButton;
        [SerializeField] private PlayerAvatarUI cloudSaveAvatar;
        [SerializeField] private ButtonUI choseCloudSaveButtonButton;

        public void SetCloseButton(UnityAction onClick)
        {
            // Each button gets only its click action; the remaining SetButton arguments are the
            // same for all four buttons.
            closeButton.SetButton(onClick, null, null, null, true, false);
        }

        public void SetBackButton(UnityAction onClick)
        {
            backButton.SetButton(onClick, null, null, null, true, false);
        }

        public void SetChoseLocalSaveButtonButtonn(UnityAction onClick)
        {
            choseLocalSaveButtonButton.SetButton(onClick, null, null, null, true, false);
        }

        public void SetChoseCloudSaveButtonButton(UnityAction onClick)
        {
            choseCloudSaveButtonButton.SetButton(onClick, null, null, null, true, false);
        }

        public void SetLocalSaveAvatar(PlayerAvatarData data)
        {
            // The avatar data goes straight to the PlayerAvatarUI widget.
            localSaveAvatar.SetPlayerAvatar(data);
        }

        public void SetCloudSaveAvatar(PlayerAvatarData data)
        {
            cloudSaveAvatar.SetPlayerAvatar(data);
        }


    }
}
