/*
 * Runs the offer creation screen for the player's stall. Open rebuilds the screen through
 * Initialize, which resets the pick and feeds CreateOfferScreenController the storage figures,
 * toggles and callbacks. The item list and the adjust panel are rebuilt from the fields selected,
 * amount, price and advertise whenever one of them changes. Prices are lot totals, clamped between
 * the per-piece minimum and maximum times the amount. PutOnSale checks the pick, a free slot and
 * the diamonds before taking anything, then takes the items and the advert cost and asks
 * PharmacyManager to store the order. It leaves the screen at once, and the error callback gives
 * back what was taken.
 */
using System.Collections.Generic;
using Hospital;
using I2.Loc;
using MireTra;
using MyBeautyFactory;
using UnityEngine;

/// <summary>
/// The screen that puts an item from the storage (or the tank) on the player's stall: pick an
/// item, set how many and the price of the lot (from the item's minimum to maximum price per
/// piece, starting at its default price), choose whether to advertise it (free when the free
/// advert is ready, else for diamonds), and put it on sale. The items leave the storage at once
/// and come back when the offer could not be stored.
/// </summary>
public class CreateOfferInitializer : UIInitializer
{
    private const string SELECT_ITEM = "SELECT_ITEM_TO_SELL";
    private const string NO_FREE_SLOT = "NO_FREE_MARKET_SLOT";
    private const string OFFER_NOT_CREATED = "OFFER_NOT_CREATED";

    [SerializeField]
    private CreateOfferScreenController createOfferScreen;

    private bool isTankStorage;
    private MedicineRef selected;
    private int amount;
    private int price;
    private bool advertise;
    private AdjustOfferPanelData panelData;

    private void Awake()
    {
        // Looks for the controller among the children, inactive ones included, and adds one to
        // this object when there is none, so later calls can rely on it.
        if (createOfferScreen == null)
        {
            createOfferScreen = GetComponentInChildren<CreateOfferScreenController>(true);
            if (createOfferScreen == null)
            {
                createOfferScreen = gameObject.AddComponent<CreateOfferScreenController>();
            }
        }
    }

    /// <summary>
    /// Shows the screen on the storage it was last on, with no item picked.
    /// </summary>
    public override void Open()
    {
        base.Open();
        Initialize();
    }

    /// <summary>
    /// Back to the player's stall.
    /// </summary>
    public override void Exit()
    {
        base.Exit();
        // The stall opens again only when it is not already on the panel stack, which avoids a
        // second copy.
        if (!UIManager.isPanelOnStack(UiPanel.MarketScreen))
        {
            GameObject market = UIManager.onGetPanelReference(UiPanel.MarketScreen);
            MarketInitializer marketInitializer = market != null ? market.GetComponent<MarketInitializer>() : null;
            if (marketInitializer != null)
            {
                marketInitializer.Open(false, null, null);
            }
        }
    }

    private void Initialize()
    {
        // isTankStorage is not reset, so the screen reopens on the storage it showed last;
        // everything else starts empty.
        selected = null;
        amount = 0;
        price = 0;
        advertise = false;
        GameState state = GameState.Get();
        createOfferScreen.Initialize(new CreateOfferScreenData()
        {
            currentItemAmount = isTankStorage ? state.elixirTankAmount : state.elixirStorageAmount,
            maxItemAmount = isTankStorage ? state.maximimElixirTankAmount : state.maximimElixirStorageAmount,
            isStorage0ToggleOn = !isTankStorage,
            isStorage1ToggleOn = isTankStorage,
            onStorage0Toggle = on => SwitchStorage(on, false),
            onStorage1Toggle = on => SwitchStorage(on, true),
            onButtonBack = Exit,
            onPutOnSaleButton = PutOnSale,
            storageIconSprite = isTankStorage ? ResourcesHolder.Get().plantStorageIcon : ResourcesHolder.Get().warehauseIcon,
            isPlantStorage = isTankStorage
        });
        CurrencyPanelUI soft = createOfferScreen.GetSoftCurrencyPanel();
        if (soft != null)
        {
            CurrencyPanelInitializer.SetCoinPanel(soft);
        }
        CurrencyPanelUI hard = createOfferScreen.GetHardCurrencyPanel();
        if (hard != null)
        {
            CurrencyPanelInitializer.SetDiamondPanel(hard);
        }
        ShowItems();
        ShowAdjustPanel();
    }

    private void SwitchStorage(bool isOn, bool tank)
    {
        // A toggle turning off, or a toggle for the storage already shown, does nothing; a real
        // switch rebuilds the screen and drops the pick.
        if (!isOn || isTankStorage == tank)
        {
            return;
        }
        isTankStorage = tank;
        Initialize();
    }

    /// <summary>
    /// The items of the chosen storage that the market trades; a tap picks one.
    /// </summary>
    private void ShowItems()
    {
        StorageItemsScrollPanelManager scroll = createOfferScreen.GetStorageItemsScroll();
        if (scroll == null)
        {
            return;
        }
        scroll.ClearScroll();
        int count = 0;
        foreach (KeyValuePair<MedicineRef, int> item in GameState.Get().EnumerateResourcesMedRef())
        {
            MedicineRef medicine = item.Key;
            // Only items that IsSellable accepts are listed, and only those of the shown storage,
            // so tank items appear only in the tank view.
            if (!IsSellable(medicine) || medicine.IsMedicineForTankElixir() != isTankStorage)
            {
                continue;
            }
            scroll.AddView(new StorageItemData()
            {
                viewStrategy = new StorageItemViewStrategy(),
                ItemImage = ResourcesHolder.Get().GetSpriteForCure(medicine),
                ItemAmount = item.Value,
                OnClick = () => Select(medicine)
            });
            count++;
        }
        EmptySlotsSpawner slots = createOfferScreen.GetSlotsSpawner();
        if (slots != null)
        {
            // The spawner is given the number of items listed.
            slots.AddEmptySlots(count);
        }
        createOfferScreen.RefreshScrollposition();
    }

    private static bool IsSellable(MedicineRef medicine)
    {
        // Enhanced and Fake items are never offered, and neither are items whose maximum price is
        // 0 or less.
        if (medicine.type == MedicineType.Enhanced || medicine.type == MedicineType.Fake)
        {
            return false;
        }
        return ResourcesHolder.Get().GetMaxPriceForCure(medicine) > 0;
    }

    /// <summary>
    /// Picks an item: one piece at its default price.
    /// </summary>
    private void Select(MedicineRef medicine)
    {
        selected = medicine;
        amount = 1;
        price = DefaultPrice();
        ShowAdjustPanel();
    }

    private int HeldAmount()
    {
        // Casting to object compares references and skips any == operator that MedicineRef
        // defines.
        return (object)selected == null ? 0 : GameState.Get().GetCureCount(selected);
    }

    private int MinPrice()
    {
        // Prices are for the whole lot: with a minimum of 2, a maximum of 10 and a default of 5
        // per piece, 3 pieces range from 6 to 30 and start at 15; the per-piece minimum is at
        // least 1.
        return Mathf.Max(1, ResourcesHolder.Get().GetMinPriceForCure(selected)) * amount;
    }

    private int MaxPrice()
    {
        // The maximum never falls below the minimum, even when the per-piece maximum is the
        // smaller one.
        return Mathf.Max(MinPrice(), ResourcesHolder.Get().GetMaxPriceForCure(selected) * amount);
    }

    private int DefaultPrice()
    {
        return Mathf.Clamp(ResourcesHolder.Get().GetDefaultPriceForCure(selected) * amount, MinPrice(), MaxPrice());
    }

    /// <summary>
    /// A new amount keeps the lot at the default price for that amount.
    /// </summary>
    private void ChangeAmount(int step)
    {
        if ((object)selected == null)
        {
            return;
        }
        // The amount stays between 1 and what the player holds; holding none still leaves 1.
        int newAmount = Mathf.Clamp(amount + step, 1, Mathf.Max(1, HeldAmount()));
        if (newAmount == amount)
        {
            return;
        }
        amount = newAmount;
        // A new amount throws away a hand-set price and restarts at the default for that amount.
        price = DefaultPrice();
        ShowAdjustPanel();
        PlayAmountSound(step);
    }

    private void ChangePrice(int step)
    {
        if ((object)selected == null)
        {
            return;
        }
        // The price steps by one coin on the lot total, within the lot's bounds; at a bound
        // nothing changes and no sound plays.
        int newPrice = Mathf.Clamp(price + step, MinPrice(), MaxPrice());
        if (newPrice == price)
        {
            return;
        }
        price = newPrice;
        ShowAdjustPanel();
        PlayAmountSound(step);
    }

    private void PlayAmountSound(int step)
    {
        AdjustOfferPanelUI panel = createOfferScreen.GetAdjustOfferPanel();
        if (step > 0)
        {
            panel.PlayIncreaseAmountSound();
        }
        else
        {
            panel.PlayDecreaseAmountSound();
        }
    }

    private void ShowAdjustPanel()
    {
        AdjustOfferPanelUI panel = createOfferScreen.GetAdjustOfferPanel();
        if (panel == null)
        {
            return;
        }
        if (panelData == null)
        {
            // The panel data component is found or added once and then reused, while its two
            // amount panels are rebuilt on every refresh.
            panelData = GetComponent<AdjustOfferPanelData>();
            if (panelData == null)
            {
                panelData = gameObject.AddComponent<AdjustOfferPanelData>();
            }
        }
        bool picked = (object)selected != null;
        Sprite icon = picked ? ResourcesHolder.Get().GetSpriteForCure(selected) : null;
        // With no pick, the panel shows the localized prompt, no icon and zeros.
        panelData.ItemName = picked ? ResourcesHolder.Get().GetNameForCure(selected) : ScriptLocalization.Get(SELECT_ITEM);
        panelData.ItemIconSprite = icon;
        panelData.AdjustItemAmountPanelData = new AdjustItemAmountPanelData()
        {
            ItemAmount = amount.ToString(),
            ItemImage = icon,
            IncreaseButtonAction = () => ChangeAmount(1),
            DecreaseButtonAction = () => ChangeAmount(-1)
        };
        panelData.AdjustOfferPricePanelData = new AdjustItemAmountPanelData()
        {
            ItemAmount = price.ToString(),
            ItemImage = ResourcesHolder.Get().coinSprite,
            IncreaseButtonAction = () => ChangePrice(1),
            DecreaseButtonAction = () => ChangePrice(-1)
        };
        panel.SetAdjustOfferPanel(panelData);
        ShowAdvertiseButton(panel.GetAdvertiseButton());
    }

    /// <summary>
    /// Chosen: the advertised view, a tap unchooses. Not chosen: free or, while the free advert
    /// is not ready, priced in diamonds with the time left.
    /// </summary>
    private void ShowAdvertiseButton(EditOfferAdvertiseButtonUI button)
    {
        if (button == null)
        {
            return;
        }
        Pharmacy pharmacy = ReferenceHolder.Get().Pharmacy;
        // Without a pharmacy, the advert button is hidden.
        button.SetEditOfferAdvertiseButtonActive(pharmacy != null);
        if (pharmacy == null)
        {
            return;
        }
        if (advertise)
        {
            button.SetAdvertisedView(() => SetAdvertise(false));
        }
        else if (pharmacy.TimeTillFreeAd > 0)
        {
            // The time left is cast to int, which drops any fraction.
            button.SetPaidAdvertiseView(() => SetAdvertise(true), pharmacy.SpeedUpCost.ToString(), (int)pharmacy.TimeTillFreeAd);
        }
        else
        {
            button.SetFreeAdvertiseView(() => SetAdvertise(true));
        }
    }

    private void SetAdvertise(bool advertise)
    {
        this.advertise = advertise;
        ShowAdvertiseButton(createOfferScreen.GetAdjustOfferPanel().GetAdvertiseButton());
    }

    /// <summary>
    /// Takes the items (and the advert's diamonds, or the free advert), stores the offer and goes
    /// back to the stall. What was taken comes back when the offer could not be stored.
    /// </summary>
    private void PutOnSale()
    {
        // Every check runs before anything is taken: first the pick, then a free slot, then enough
        // diamonds.
        if ((object)selected == null || amount <= 0)
        {
            MessageController.instance.ShowMessage(ScriptLocalization.Get(SELECT_ITEM));
            return;
        }
        PharmacyManager manager = PharmacyManager.Instance;
        if (!manager.HasFreeSlot)
        {
            MessageController.instance.ShowMessage(ScriptLocalization.Get(NO_FREE_SLOT));
            return;
        }
        Pharmacy pharmacy = ReferenceHolder.Get().Pharmacy;
        // Advertising is dropped when there is no pharmacy; when it stays on, UseAdvert is tried
        // first, and only a false answer makes the advert cost SpeedUpCost diamonds.
        advertise = advertise && pharmacy != null;
        int advertCost = advertise && !pharmacy.UseAdvert() ? pharmacy.SpeedUpCost : 0;
        GameState state = GameState.Get();
        // When the player is short of diamonds, the IAP shop opens on its diamonds section and
        // nothing is taken.
        if (state.DiamondAmount < advertCost)
        {
            AnalyticsController.currentIAPFunnel = CurrentIAPFunnel.MissingDiamonds;
            UIManager.onGetPanelReference(UiPanel.IAPShopPopup).GetComponent<IAPShopUI>().Open(IAPShopSection.sectionDiamonds, () => { });
            UIManager.onShowPanel(UiPanel.IAPShopPopup);
            return;
        }
        // The sale's values are copied to locals because the callbacks may run after Exit, and the
        // Initialize of a reopened screen resets the fields.
        MedicineRef medicine = selected;
        int soldAmount = amount;
        int lotPrice = price;
        bool advertised = advertise;
        // If the items cannot be taken, the sale stops before any diamonds are removed.
        if (!state.GetCure(medicine, soldAmount, EconomySource.PharmacySell))
        {
            return;
        }
        if (advertCost > 0)
        {
            state.RemoveDiamonds(advertCost, EconomySource.PharmacyAdvert);
        }
        if (advertised)
        {
            // The free advert timer is set for any advert, paid or free.
            pharmacy.SetTimeTillFreeAd();
        }
        // The order is requested and the screen left without waiting for the answer; on success,
        // the offer is reported only when a DeltaDNAController instance exists.
        manager.CreateOrder(medicine, soldAmount, lotPrice, advertised, order =>
        {
            if (DeltaDNAController.instance != null)
            {
                DeltaDNAController.instance.ReportOfferCreated(order);
            }
        }, ex =>
        {
            Debug.LogWarning("Offer not created: " + (ex != null ? ex.Message : "no answer"));
            // On failure the items go back to the player, and so do the diamonds when any were
            // paid.
            GameState.Get().AddResource(medicine, soldAmount, true, EconomySource.PharmacyRefund);
            if (advertCost > 0)
            {
                GameState.Get().AddDiamonds(advertCost, EconomySource.PharmacyRefund);
            }
            MessageController.instance.ShowMessage(ScriptLocalization.Get(OFFER_NOT_CREATED));
        });
        // Leaving reopens the stall unless it is already on the stack.
        Exit();
    }
}
