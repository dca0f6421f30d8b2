/*
 * Fills a BuyIAPThankYouPopupUI from BuyIAPThankYouData. SetView first hides the currency objects
 * and the confirm button. It then sets the avatar, both labels, the button data and the currency
 * flags, and shows the confirm button last, once its data is applied.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace MyBeautyFactory
{
    public class BuyIAPThankYouViewStrategy
    {
        public void SetView(BuyIAPThankYouData panelData, BuyIAPThankYouPopupUI panelUI)
        {
            ClearPanel(panelUI);
            panelUI.SetCharacterAvatar(panelData.characterAvatar, panelData.destroyAvatarAtInit);
            panelUI.SetTopLabelTerm(panelData.topLabelTerm);
            panelUI.SetBottomLabelTerm(panelData.bottomLabelTerm);
            panelUI.SetConfirmButton(panelData.confirmButtonData);
            panelUI.SetCoinsObjectActive(panelData.boughtCoins);
            panelUI.SetDiamondsObjectActive(panelData.boughtDiamonds);
            panelUI.SetConfirmButtonActive(true);
        }

        public void ClearPanel(BuyIAPThankYouPopupUI panelUI)
        {
            panelUI.SetCoinsObjectActive(false);
            panelUI.SetDiamondsObjectActive(false);
            panelUI.SetConfirmButtonActive(false);
        }
    }
}
