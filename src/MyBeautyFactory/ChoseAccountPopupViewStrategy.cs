/*
 * Fills a ChoseAccountPopupUI from ChoseAccountPopupData. It wires the close, back, local-choice
 * and cloud-choice buttons to their actions, then draws the local and cloud avatars. Nothing is
 * cleared first; each call sets every widget again.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace MyBeautyFactory
{
    public class ChoseAccountPopupViewStrategy
    {
        public void SetView(ChoseAccountPopupData choseAccountPopupData, ChoseAccountPopupUI choseAccountPopupUI)
        {
            choseAccountPopupUI.SetCloseButton(choseAccountPopupData.onCloseButtonCliked);
            choseAccountPopupUI.SetBackButton(choseAccountPopupData.onBackButtonCliked);
            choseAccountPopupUI.SetChoseLocalSaveButtonButtonn(choseAccountPopupData.onChoseLocalSaveButtonButtonCliked);
            choseAccountPopupUI.SetChoseCloudSaveButtonButton(choseAccountPopupData.onChoseCloudSaveButtonButtonCliked);
            
            choseAccountPopupUI.SetLocalSaveAvatar(choseAccountPopupData.localSaveAvatarData);
            choseAccountPopupUI.SetCloudSaveAvatar(choseAccountPopupData.cloudSaveAvatarData);
        }
    }
}
