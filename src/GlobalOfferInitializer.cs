using Hospital;
using I2.Loc;
using MireTra;
using MyBeautyFactory;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Buys another player's offer (or one of Dr Wise's) for the player. The coins are taken first
/// and the offer is then claimed in its table; when someone was faster the coins go back, else
/// the items come in. Missing coins open the coin shop, a full storage its popup.
/// </summary>
public class GlobalOfferInitializer : MonoBehaviour
{
    private const string OFFER_SOLD = "OFFER_ALREADY_SOLD";
    private const string OFFER_LEVEL_TOO_LOW = "OFFER_LEVEL_TOO_LOW";

    private bool buying;

    /// <summary>
    /// onBought runs once the items are the player's; the offer then reads bought.
    /// </summary>
    public void BuyOffer(PharmacyOrder order, UnityAction onBought)
    {
        if (order == null || buying)
        {
            return;
        }
        if (order.bought)
        {
            MessageController.instance.ShowMessage(ScriptLocalization.Get(OFFER_SOLD));
            return;
        }
        GameState state = GameState.Get();
        if (order.requiredLevel > state.actualLevel)
        {
            MessageController.instance.ShowMessage(ScriptLocalization.Get(OFFER_LEVEL_TOO_LOW));
            return;
        }
        if (state.CoinAmount < order.pricePerUnit)
        {
            AnalyticsController.currentIAPFunnel = CurrentIAPFunnel.MissingResources;
            UIManager.onGetPanelReference(UiPanel.IAPShopPopup).GetComponent<IAPShopUI>().Open(IAPShopSection.sectionCoins, () => { });
            UIManager.onShowPanel(UiPanel.IAPShopPopup);
            return;
        }
        if (state.CanAddResource(order.medicine, order.amount, false) < order.amount)
        {
            StorageFullInitializer storageFull = UIManager.onGetPanelReference(UiPanel.StorageFullPopup).GetComponent<StorageFullInitializer>();
            storageFull.originCategory = "market";
            storageFull.Open(order.medicine.IsMedicineForTankElixir());
            return;
        }

        state.RemoveCoins(order.pricePerUnit, EconomySource.PharmacyBuy);
        if (order.isLocalOffer)
        {
            if (PharmacyManager.Instance.BuyWiseOrder(order))
            {
                Receive(order, onBought);
            }
            else
            {
                Refund(order);
            }
            return;
        }

        buying = true;
        PharmacyManager.Instance.BuyOrder(order, () =>
        {
            buying = false;
            Receive(order, onBought);
        }, ex =>
        {
            buying = false;
            Debug.LogWarning("Offer not bought: " + (ex != null ? ex.Message : "no answer"));
            Refund(order);
        });
    }

    private void Receive(PharmacyOrder order, UnityAction onBought)
    {
        GameState.Get().AddResource(order.medicine, order.amount, true, EconomySource.PharmacyItemPurchased);
        if (DeltaDNAController.instance != null)
        {
            DeltaDNAController.instance.ReportOfferBought(order);
        }
        if (onBought != null)
        {
            onBought();
        }
    }

    private void Refund(PharmacyOrder order)
    {
        GameState.Get().AddCoins(order.pricePerUnit, EconomySource.PharmacyRefund);
        MessageController.instance.ShowMessage(ScriptLocalization.Get(OFFER_SOLD));
    }
}
