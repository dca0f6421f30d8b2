/*
 * Builds and drives the shop screen: a category list with a newly unlocked strip, per-category
 * item lists, subcategory tabs and single-item popups, all filled from
 * HospitalAreasMapController.Map.shopItems and the built and stored counts in GameState.
 * InitializeShop opens the screen and SetStartingPanel fills the category view. A category click
 * runs OnCategoryClick, which picks a tabbed or plain layout and calls SetItemsScroll to rebuild
 * the item cards through the Set*Data helpers. Each card's buy action ends in BuildItem, which
 * closes the shop and places the item on the map at most once per opening. Showing cards or
 * closing the shop removes entries from the map's shared badge list and refreshes the main-button
 * badge.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Hospital;
using I2.Loc;
using IsoEngine;
using SmartUI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using MireTra;
using Debug = UnityEngine.Debug;

namespace MyBeautyFactory
{
    /// <summary>
    /// Apart from isBuliding, every list it shows is rebuilt from the map and GameState each time a
    /// panel is shown, so cards reflect current counts rather than cached data.
    /// </summary>
    public class ShopInitializer : UIInitializer
    {
        /// <summary>
        /// Localization terms resolved through ScriptLocalization.Get; UNLOCK_AT_LEVEL is used as a
        /// format string whose first placeholder receives the required level.
        /// </summary>
        const string SHOP_TITLE = "SHOP/SHOP_TITLE";
        const string MOST_POPULAR = "SHOP/MOST_POPULAR";
        const string IN_STORAGE = "SHOP_STORED";
        const string UNLOCK_AT_LEVEL = "UNLOCKS_AT_LEVEL";
        const string prefix = "SHOP/";
        /// <summary>
        /// Inspector references: shop is the screen whose scrolls and panels are filled,
        /// mostPopular hosts the single-item popup, and shopOrderConfig gives the order, labels,
        /// icons and subcategories of the categories.
        /// </summary>
        [SerializeField] private ShopScreenController shop;
        [SerializeField] private MostPopularOfferPopupUI mostPopular;
        [SerializeField] private ShopOrderConfig shopOrderConfig;
        /// <summary>
        /// Set by BuildItem on the first buy click and cleared only by InitializeShop, so at most
        /// one build action runs per shop opening even if several card clicks arrive before the
        /// panel closes.
        /// </summary>
        private bool isBuliding = false;

        /// <summary>
        /// Entry point: opens the panel through the base initializer, fills the starting category
        /// view, then re-arms the build guard so the next buy click is accepted.
        /// </summary>
        public void InitializeShop()
        {
            base.Open();
            SetStartingPanel();
            isBuliding = false;
        }

        /// <summary>
        /// Opens the shop normally and then jumps straight to a category, preselecting the given
        /// subcategory tab; the level-4 lock in OnCategoryClick still applies, in which case the
        /// starting view stays shown with a message.
        /// </summary>
        public void InitializeShopInCategory(CategoryShopOrderConfig categoryConfig, ShopSubcategory subCategory)
        {
            InitializeShop();
            OnCategoryClick(categoryConfig, subCategory);
        }

        /// <summary>
        /// Shows or hides the whole newly unlocked strip; SetMostPopularPanel sets it again on the
        /// next rebuild according to the tutorial flag.
        /// </summary>
        public void SetPromotedVisible(bool show)
        {
            shop.GetMostPopularScroll().gameObject.SetActive(show);
        }
        
        /// <summary>
        /// Finds the subcategory tab button whose data matches the given subcategory, returning the
        /// first match, or null when the current panel has no such tab.
        /// </summary>
        public GameObject GetSubCategoryGameObject(ShopSubcategory shopSubCategory)
        {
            TogglableButtonsHorizontalPanelUI subCategories = shop.GetSubcategoriesPanel();
            foreach (TogglableButtonUI subCategory in subCategories.GetButtons())
            {
                if(subCategory.data.shopSubcatogry == shopSubCategory){
                    return subCategory.gameObject;
                }
            }
            return null;
        }
        
        /// <summary>
        /// Looks up the view of a category in the category scroll. It walks every view without
        /// stopping early, returns the last one that matches (null if none) and, as a side effect,
        /// clears the panel button of every non-matching category view.
        /// </summary>
        public GameObject GetCategoryGameObject(ShopCategory shopCategory)
        {
            GameObject gameObject = null;
            LinkedList<IItemViewHolder<IShopCategoryData, ShopCategoryPanelUI>> categories = shop.GetCategoriesScroll().GetViews();

            foreach (IItemViewHolder<IShopCategoryData, ShopCategoryPanelUI> category in categories)
            {
                if (category.data.ShopCategory == shopCategory)
                {
                    gameObject = category.gameObject;
                }else
                {
                    ShopCategoryPanelUI popupUI = category.GetPopup();
                    popupUI.SetPanelButton(null);
                }
            }

            return gameObject;
        }
        
        /// <summary>
        /// Searches the current item scroll by building tag; only cards from the category last
        /// built by SetItemsScroll are present, so tags from other categories give null.
        /// </summary>
        public GameObject GetBuildingGameObject(string buildingTag)
        {
            LinkedList<IItemViewHolder<ShopItemData, ShopItemPanelUI>> items = shop.GetItemsScroll().GetViews();

            foreach (IItemViewHolder<ShopItemData, ShopItemPanelUI> item in items)
            {
                if (item.data.buildingTag == buildingTag)
                {
                    return item.gameObject;
                }
            }

            return null;
        }
        
        /// <summary>
        /// Same lookup as GetBuildingGameObject but over the newly unlocked strip, whose data
        /// exposes the tag as BuildingTag.
        /// </summary>
        public GameObject GetBuildingGameObjectFromNewlyUnlockedSection(string buildingTag)
        {
            LinkedList<IItemViewHolder<MostPopularShopItemData, MostPopularShopItemPanelUI>> items = shop.GetMostPopularScroll().GetViews();

            foreach (IItemViewHolder<MostPopularShopItemData, MostPopularShopItemPanelUI> item in items)
            {
                if (item.data.BuildingTag == buildingTag)
                {
                    return item.gameObject;
                }
            }

            return null;
        }
        
        /// <summary>
        /// Rebuilds the top-level view. The category and newly unlocked scrolls and the currency
        /// labels are filled before shop.Initialize receives the screen data; the currency buttons
        /// and the label toggle are wired afterwards. It also serves as the back action of category
        /// screens.
        /// </summary>
        private void SetStartingPanel(){
            CategoriesShopScreenData screenData = new CategoriesShopScreenData(){
                ScreenTitle = ScriptLocalization.Get(SHOP_TITLE),
                OnButtonExit = () =>
                {
                    CloseShopUI();
                },
            };
            
            SetCategoryScroll();
            SetCurrencyAmounts();
            shop.Initialize(screenData);

            // Each currency panel opens the IAP popup on its own section: coins for the soft
            // currency panel, diamonds for the hard one.
            shop.GetSoftCurrencyPanel().SetPanelButton(() =>
            {
                SetCurrencyButton(IAPShopSection.sectionCoins);
            });

            shop.GetHardCurrencyPanel().SetPanelButton(() =>
            {
                SetCurrencyButton(IAPShopSection.sectionDiamonds);
            });

            // The label follows the same tutorial flag that SetMostPopularPanel uses to show or
            // hide the strip.
            GetComponent<ShopScreenUI>().SetMostPopularLabelActive(TutorialValues_MBF.IsMostPopularSectionEnabled());
        }

        /// <summary>
        /// Opens the IAP shop on a section only when the IAP controller reports it is initialized:
        /// the popup is prepared with Open before the UI manager shows it, then the funnel source
        /// is set to PopUp and the open step is reported. Otherwise a message is shown by its
        /// numeric id and nothing opens.
        /// </summary>
        private static void SetCurrencyButton(IAPShopSection type)
        {
            if (IAPController.instance.IsInitialized())
            {
                IAPShopUI iapUI = UIManager.onGetPanelReference.Invoke(UiPanel.IAPShopPopup).GetComponent<IAPShopUI>();

                iapUI.Open(type, null, true);
            
                UIManager.onShowPanel.Invoke(UiPanel.IAPShopPopup);

                AnalyticsController.currentIAPFunnel = CurrentIAPFunnel.PopUp;
                AnalyticsController.instance.ReportFunnel(AnalyticsFunnel.IAPPopUp.ToString(), 0, FunnelStepIAPPopUp.OpenIAPPopUp.ToString());
            }
            else
            {
                MessageController.instance.ShowMessage(55, false);
            }
        }
        
        /// <summary>
        /// Refills the category scroll from shopOrderConfig in configured order and then rebuilds
        /// the newly unlocked strip.
        /// </summary>
        private void SetCategoryScroll(){
            shop.GetCategoriesScroll().ClearScroll();

            List<IShopCategoryData> categoryDatas = new List<IShopCategoryData>();
            // Set of categories that currently own at least one item in the map's badge list.
            HashSet<ShopCategory> categoriesBadge = GetBadgeForCategories();

            // One card per configured category; the click handler opens that category on its first
            // configured subcategory, so every category config needs at least one subcategory
            // entry or the click throws an index error.
            for (int i = 0; i < shopOrderConfig.categories.Length; i++)
            {
                // Copy of the loop counter for the closure: a for loop shares one variable across
                // iterations, so capturing i directly would make every click read its final value,
                // which equals the array length and is out of range.
                int index = i;
                ShopCategoryUnlockedData catData = new ShopCategoryUnlockedData()
                {
                    CategoryLabel = ScriptLocalization.Get(shopOrderConfig.categories[index].labelTerm),
                    CategoryIcon = shopOrderConfig.categories[index].iconSprite,     
                    OnClick = () =>
                    {
                        OnCategoryClick(shopOrderConfig.categories[index], shopOrderConfig.categories[index].subcategories[0].subcategory);
                        
                    },
                    ShopCategory = shopOrderConfig.categories[index].category
                };

                if (categoriesBadge.Contains(shopOrderConfig.categories[index].category))
                {
                    catData.IsBadgeActive = false;
                }
                
                categoryDatas.Add(catData);
            }

            foreach (var categoryData in categoryDatas)
            {
                shop.GetCategoriesScroll().AddView(categoryData);
            }
            
            // The scroll lock decides from the number of cards whether horizontal scrolling is
            // enabled.
            shop.GetCategoriesScrollLock().CheckIfCanScrollHorizontal(categoryDatas.Count);
            SetMostPopularPanel();
        }

        /// <summary>
        /// Rebuilds the item cards for one category. Items are taken in ascending unlock level and
        /// each becomes one of several card kinds depending on category, whether the player's level
        /// has reached it, how many are built or stored, and the requested subcategory; Default
        /// means no subcategory filter. Afterwards badges are cleared and the tab events fire.
        /// </summary>
        private void SetItemsScroll(ShopCategory category, ShopSubcategory sub = ShopSubcategory.Default){
            
            ShopItemsScrollPanelManager items = shop.GetItemsScroll();
            List<Rotations> rotations = HospitalAreasMapController.Map.shopItems;
            
            items.ClearScroll();

            // OrderBy is stable, so items sharing an unlock level keep their order from shopItems;
            // for example levels 5, 2, 2 come out as the two level-2 items in list order, then the
            // level-5 one.
            foreach (Rotations rot in HospitalAreasMapController.Map.shopItems.OrderBy(x=>((ShopRoomInfo)x.infos).unlockLVL)) 
            { 
                // && binds tighter than ||: an item is skipped when it belongs to another
                // category, or when it is RotatableOnlyStored and the Sub3 view is not the one
                // being built.
                if (rot.infos.shopCategory != category|| rot.infos.RotatableOnlyStored && sub != ShopSubcategory.Sub3)
                    continue;
                //Checking if item is available
                if (((ShopRoomInfo)rot.infos).unlockLVL <= GameState.Get().actualLevel)
                {
                    // Items of other subcategories are dropped, except that the Cat3 Sub3 view
                    // keeps them, so that view takes candidates from every subcategory and then
                    // filters them by storage count below.
                    if (NotInSubcategory(rot, sub))
                    {
                        if (!(category == ShopCategory.Cat3 && sub == ShopSubcategory.Sub3))
                            continue;
                    }
                    switch (category)
                    {
                        // Cat3 items: multiple ones show the stored count and switch the price
                        // icon to the stored sprite when any are stored; single ones become a
                        // maxed card once their tag is in BuildedObjects.
                        case ShopCategory.Cat3:
                            Rotations tempRot = rot;
                            if (((ShopRoomInfo) rot.infos).multiple)
                            {
                                ShopItemData rotationData = new ShopItemData()
                                {
                                    viewStrategy = new DecorationShopItemPanelViewStrategy(),
                                    buyButtonLabel = GetCost(rot),
                                    buildingTag = rot.infos.Tag,
                                    onClickAction = () => { BuildItem(tempRot); }
                                };
                                if (GameState.StoredObjects.ContainsKey(rot.infos.Tag))
                                {
                                    rotationData.itemStorageAmount = GameState.StoredObjects[rot.infos.Tag];
                                }
                                else
                                {
                                    rotationData.itemStorageAmount = 0;
                                }
                                //StoredSection
                                if (sub == ShopSubcategory.Sub3 && rotationData.itemStorageAmount<1)
                                    continue;
                                // Icon choice: a stored count above zero shows the stored sprite;
                                // otherwise a nonzero diamond cost shows diamonds, else coins. For
                                // example stored 0 and costInDiamonds 5 gives the diamond sprite.
                                if (rotationData.itemStorageAmount != 0)
                                {
                                    rotationData.currencyIconSprite = ResourcesHolder.Get().decorationStoredSprite;
                                }
                                else
                                {
                                    if (((ShopRoomInfo) rot.infos).costInDiamonds != 0)
                                    {
                                        rotationData.currencyIconSprite = ResourcesHolder.Get().diamondSprite;
                                    }
                                    else
                                    {
                                        rotationData.currencyIconSprite = ResourcesHolder.Get().coinSprite;
                                    }
                                }

                                rotationData.bgType = GetBackgroundType((ShopRoomInfo) rot.infos);
                                
                                SetBasicItemInfo(rotationData, rot);
                                items.AddView(rotationData);
                            }
                            else
                            { 
                                //Normal decorations with multiple set to false
                                if (GameState.BuildedObjects.ContainsKey(rot.infos.Tag)) 
                                {
                                    // A single decoration whose tag is in BuildedObjects, with any
                                    // count, gets the maxed card instead of a buy button.
                                    items.AddView(SetMaxedOutData(tempRot));
                                }
                                else
                                {
                                    // Not built yet: a buyable card without a storage count; the
                                    // tag is filled afterwards by SetBasicItemInfo.
                                    ShopItemData rotationData = new ShopItemData()
                                    {
                                        viewStrategy = new DecorationShopItemPanelViewStrategy(),
                                        buyButtonLabel = GetCost(rot),
                                        onClickAction = () => { BuildItem(tempRot);}
                                    };

                                    if (((ShopRoomInfo) rot.infos).costInDiamonds != 0)
                                    {
                                        rotationData.currencyIconSprite = ResourcesHolder.Get().diamondSprite;
                                    }
                                    else
                                    {
                                        rotationData.currencyIconSprite = ResourcesHolder.Get().coinSprite;
                                    }
                                    rotationData.bgType = GetBackgroundType((ShopRoomInfo) rot.infos);

                                    SetBasicItemInfo(rotationData, rot);
                                    items.AddView(rotationData);
                                }
                            }
                            break;
                        // Cat1 splits three ways: IAP items get the purchase card placed first in
                        // the list, HospitalRoomInfo rooms the standard card, and all others the
                        // income station card.
                        case ShopCategory.Cat1:
                            if (((ShopRoomInfo) rot.infos).isForIAP) {
                                SetShopItemForIAP(rot, items);
                            }else if (rot.infos is HospitalRoomInfo){
                                SetDefaultShopItem(rot, items);
                            }
                            else{
                                SetIncomeStationItem(rot, items);
                            }

                            break;
                        // Every other category, Cat2 included, uses the standard buy-or-maxed
                        // card.
                        default:
                            SetDefaultShopItem(rot, items);
                            break;
                    }
                }else //Item not available
                {
                    // Locked items are filtered by subcategory without the Sub3 exception used for
                    // unlocked ones.
                    if (NotInSubcategory(rot, sub))
                    {
                        continue;
                    }

                    // A Cat3 item below its unlock level but present in StoredObjects still gets a
                    // buyable decoration card rather than a locked one; the key is known to exist,
                    // so the direct index below cannot throw.
                    if (GameState.StoredObjects.ContainsKey(rot.infos.Tag)&&category == ShopCategory.Cat3)
                    {
                        Rotations tempRot = rot;
                        ShopItemData itemData = new ShopItemData()
                        {
                            viewStrategy = new DecorationShopItemPanelViewStrategy(),
                            buyButtonLabel = GetCost(rot),
                            buildingTag = rot.infos.Tag,
                            onClickAction = () =>
                            {
                                BuildItem(tempRot);
                            }
                        };

                        itemData.itemStorageAmount = GameState.StoredObjects[rot.infos.Tag];
                        // An entry can hold 0, in which case the currency icon falls back to
                        // diamonds or coins as for unlocked items.
                        if (itemData.itemStorageAmount != 0)
                        {
                            itemData.currencyIconSprite = ResourcesHolder.Get().decorationStoredSprite;
                        }
                        else
                        {
                            if (((ShopRoomInfo) rot.infos).costInDiamonds != 0)
                            {
                                itemData.currencyIconSprite = ResourcesHolder.Get().diamondSprite;
                            }
                            else
                            {
                                itemData.currencyIconSprite = ResourcesHolder.Get().coinSprite;
                            }
                        }
                        itemData.bgType = GetBackgroundType((ShopRoomInfo) rot.infos);
                        
                        SetBasicItemInfo(itemData, rot);
                        items.AddView(itemData);
                    }else if (category == ShopCategory.Cat1)
                    {
                        // Locked IAP items in Cat1 are left out entirely instead of showing a
                        // locked card.
                        if (((ShopRoomInfo)rot.infos).isForIAP)
                        {
                            continue;
                        }

                        // Locked card: no buy action or price, only the basic info plus the unlock
                        // level to display.
                        ShopItemData rotationData = new ShopItemData()
                        {
                            viewStrategy = new LockedShopItemPanelViewStrategy(),
                            buildingTag = rot.infos.Tag
                        };
                        rotationData.bgType = GetBackgroundType((ShopRoomInfo) rot.infos);
                        SetBasicItemInfo(rotationData, rot);
                        rotationData.unlockLevel = ((ShopRoomInfo)rot.infos).unlockLVL;
                        items.AddView(rotationData);
                    }
                    else
                    {
                        // All remaining locked items, including Cat3 ones with no storage entry,
                        // get the same locked card as Cat1.
                        ShopItemData rotationData = new ShopItemData()
                        {
                            viewStrategy = new LockedShopItemPanelViewStrategy(),
                            buildingTag = rot.infos.Tag
                        };
                        rotationData.bgType = GetBackgroundType((ShopRoomInfo) rot.infos);
                        SetBasicItemInfo(rotationData, rot);
                        rotationData.unlockLevel = ((ShopRoomInfo)rot.infos).unlockLVL;
                        items.AddView(rotationData);
                    }
                }
            }

            // Viewing Cat2 clears the badges of every item in that category; any other category
            // clears the badges of Cat3 items in the shown subcategory, which for Default means
            // Cat3 items whose subcategory is Default.
            if (category == ShopCategory.Cat2)
            {
                RemoveBadgeForCategory(category);
            }
            else
            {
                RemoveBadgeForSubcategory(sub);
            }
            
            // Listeners receive the category and the subcategory as two separate events, in this
            // order, after the scroll is complete.
            NotificationCenter.Instance.ShopTabOpened.Invoke(new ShopTabOpenEventArgs(category));
            NotificationCenter.Instance.ShopSubTabOpened.Invoke(new ShopSubTabOpenEventArgs(sub));
        }

        /// <summary>
        /// Adds an income station card, enabled unless the build cap is reached. Cap rule shared
        /// with the other builders: a multiple item is maxed when a nonzero cap equals the built
        /// count, a single item when one is built; a cap of 0 means no limit. For example cap 3
        /// with 3 built is maxed, cap 0 with 9 built is not.
        /// </summary>
        private void SetIncomeStationItem(Rotations rot, ShopItemsScrollPanelManager itemsScroll)
        {
            Rotations tempRot = rot;
            int actualAmount = 0;
            if (GameState.BuildedObjects.ContainsKey(rot.infos.Tag))
                actualAmount = GameState.BuildedObjects[rot.infos.Tag];
            int maxAmount = GetMaxAmount(rot);

            if ((maxAmount != 0 && tempRot.infos.multiple && maxAmount == actualAmount) ||
                (!tempRot.infos.multiple && actualAmount == 1))
            {
                //max amount of this object reached
                itemsScroll.AddView(SetIncomeStationData(rot, false));
            }
            else
            {
                itemsScroll.AddView(SetIncomeStationData(rot, true));
            }
        }

        /// <summary>
        /// Builds the income station card. Profit time, amount and chance come from
        /// ResourceSpawnerDecorationInfo when the item info is of that type and stay zero
        /// otherwise. An unavailable card gets no click action and no badge.
        /// </summary>
        private ShopItemData SetIncomeStationData(Rotations rot, bool isAvailable)
        {
            Rotations tempRot = rot;

            int profitTime = 0;
            int profitAmount = 0;
            float profitChance = 0f;
            ResourceSpawnerDecorationInfo resourceSpawnerInfo = rot.infos as ResourceSpawnerDecorationInfo;
            if (resourceSpawnerInfo!=null)
            {
                profitTime = resourceSpawnerInfo.intervalCollectables;
                profitAmount = resourceSpawnerInfo.maxCollectables;
                profitChance = resourceSpawnerInfo.bonusSpawnPercentage;
            }
            
            ShopItemData rotationData = new ShopItemData(){
                viewStrategy = new IncomeStationShopItemPanelViewStrategy(),
                profitTime = profitTime,
                itemAmount = GetAmount(rot),
                profitAmount = profitAmount,
                profitChance = profitChance,
                buyButtonLabel = GetCost(rot),
                buildingTag = rot.infos.Tag,
            };

            if (isAvailable)
            {
                rotationData.isAvailable = true;
                rotationData.onClickAction = () => { BuildItem(tempRot); };
            }
            else
            {
                rotationData.isAvailable = false;
                rotationData.onClickAction = null;
                rotationData.isBadgeActive = false;
            }

            // Price icon: diamonds when a diamond cost is set, coins otherwise.
            if (((ShopRoomInfo) rot.infos).costInDiamonds != 0)
            {
                rotationData.currencyIconSprite = ResourcesHolder.Get().diamondSprite;
            }
            else
            {
                rotationData.currencyIconSprite = ResourcesHolder.Get().coinSprite;
            }


            if (HospitalAreasMapController.Map.BadgeObjectList.Contains(rot))
            {
                rotationData.isBadgeActive = false;
            }

            rotationData.bgType = GetBackgroundType((ShopRoomInfo) rot.infos);

            SetBasicItemInfo(rotationData, rot);
            return rotationData;
        }

        /// <summary>
        /// Adds the IAP card, or the maxed card once the cap rule matches, then moves the view just
        /// added to the first sibling position so it appears at the top of the item list regardless
        /// of unlock level order.
        /// </summary>
        private void SetShopItemForIAP(Rotations rot, ShopItemsScrollPanelManager itemsScroll)
        {
            Rotations tempRot = rot;
            int actualAmount = 0;
            if (GameState.BuildedObjects.ContainsKey(rot.infos.Tag))
                actualAmount = GameState.BuildedObjects[rot.infos.Tag];
            int maxAmount = GetMaxAmount(rot);

            if ((maxAmount != 0 && tempRot.infos.multiple && maxAmount == actualAmount) ||
                (!tempRot.infos.multiple && actualAmount == 1))
            {
                //max amount of this object reached
                itemsScroll.AddView(SetMaxedOutData(tempRot));
            }
            else
            {
                itemsScroll.AddView(SetItemForIAPdata(tempRot));
            }

            // Relies on AddView appending, so the last index is the card added above.
            itemsScroll.GetView(itemsScroll.GetViewSize() - 1).transform.SetAsFirstSibling();
        }

        /// <summary>
        /// IAP card: the price label comes from the IAP controller's price for the fixed product
        /// id, and clicking opens the LockedRelaxRoom panel and reports an event instead of
        /// building; no currency icon is set.
        /// </summary>
        private ShopItemData SetItemForIAPdata(Rotations rot)
        {
            Rotations tempRot = rot;
            
            ShopItemData rotationData = new ShopItemData()
            {
                viewStrategy = new CommonShopItemPanelViewStrategy(),
                buyButtonLabel = IAPController.instance.GetPrizeByProductID("superbundle_1"),
                onClickAction =
                    () =>
                    {
                        GameObject lockedRoomUi = UIManager.onGetPanelReference.Invoke(UiPanel.LockedRelaxRoom);
                        lockedRoomUi.GetComponent<LockedRelaxRoomInitializer>().Open();
                        DeltaDNAController.instance.ReportEvent("platinumSuiteCTR");
                    },
                itemAmount = GetAmount(rot),
                buildingTag = rot.infos.Tag,
                bgType = GetBackgroundType((ShopRoomInfo) rot.infos)
            };
            SetBasicItemInfo(rotationData, rot);

            return rotationData;
        }

        /// <summary>
        /// Standard card for most items: the maxed card when the cap rule matches, otherwise the
        /// buyable common card.
        /// </summary>
        private void SetDefaultShopItem(Rotations rot, ShopItemsScrollPanelManager itemsScroll)
        {
            Rotations tempRot = rot;
            int actualAmount = 0;
            if (GameState.BuildedObjects.ContainsKey(rot.infos.Tag))
                actualAmount = GameState.BuildedObjects[rot.infos.Tag];
            int maxAmount = GetMaxAmount(rot);
            if ((maxAmount != 0 && tempRot.infos.multiple && maxAmount == actualAmount) || (!tempRot.infos.multiple && actualAmount == 1))
            {
                //max amount of this object reached
                itemsScroll.AddView(SetMaxedOutData(tempRot));
            }
            else
            {
                itemsScroll.AddView(SetCommonData(tempRot));
            }
        }

        /// <summary>
        /// Maxed card: no click action and no price, but it still shows the built/max amount string
        /// from GetAmount.
        /// </summary>
        private ShopItemData SetMaxedOutData(Rotations rot)
        {
            ShopItemData rotationData = new ShopItemData()
            {
                viewStrategy = new MaxedShopItemViewStrategy(),
                onClickAction = null,
                isBadgeActive = false,
                itemAmount = GetAmount(rot),
                buildingTag = rot.infos.Tag
            };

            if (HospitalAreasMapController.Map.BadgeObjectList.Contains(rot))
            {
                rotationData.isBadgeActive = false;
            }

            rotationData.bgType = GetBackgroundType((ShopRoomInfo) rot.infos);
            SetBasicItemInfo(rotationData, rot);
            return rotationData;
        }

        /// <summary>
        /// Buyable card with price from GetCost, the build action, the built/max amount and a
        /// diamond or coin icon.
        /// </summary>
        private ShopItemData SetCommonData(Rotations rot)
        {
            Rotations tempRot = rot;

            ShopItemData rotationData = new ShopItemData()
            {
                viewStrategy = new CommonShopItemPanelViewStrategy(),
                buyButtonLabel = GetCost(rot),
                onClickAction = () => { BuildItem(tempRot); },
                itemAmount = GetAmount(tempRot),
                buildingTag = rot.infos.Tag
            };

            if (((ShopRoomInfo) rot.infos).costInDiamonds != 0)
            {
                rotationData.currencyIconSprite = ResourcesHolder.Get().diamondSprite;
            }
            else
            {
                rotationData.currencyIconSprite = ResourcesHolder.Get().coinSprite;
            }

            rotationData.bgType = GetBackgroundType((ShopRoomInfo) rot.infos);

            if (HospitalAreasMapController.Map.BadgeObjectList.Contains(rot))
            {
                rotationData.isBadgeActive = false;
            }

            SetBasicItemInfo(rotationData, rot);
            return rotationData;
        }

        /// <summary>
        /// Formats the owned count for a card as built or built/max. Examples: 2 built of a
        /// multiple item with cap 5 gives 2/5; a single item never built gives 0/1; a multiple item
        /// with cap 0 shows only the count, e.g. 7.
        /// </summary>
        private string GetAmount(Rotations rot)
        {
            StringBuilder stringBuilder = new StringBuilder(string.Empty);
            if(GameState.BuildedObjects.ContainsKey(rot.infos.Tag))
            {
                stringBuilder.Append(GameState.BuildedObjects[rot.infos.Tag].ToString());
            }else
            {
                stringBuilder.Append("0");
            }
            int maxAmount = GetMaxAmount(rot);
            if (maxAmount == 0&&rot.infos.multiple)
            {
                stringBuilder.Append(string.Empty);
            }
            else if (!rot.infos.multiple)
            {
                stringBuilder.Append("/1");
            }
            else
            {
                stringBuilder.Append("/");
                // GetMaxAmount is evaluated again here; it reads the current level each time and
                // returns the same value within one call.
                stringBuilder.Append(GetMaxAmount(rot));
            }

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Fills the fields shared by every card kind: icon, localized title and description, and
        /// tag. Showing a card also consumes its badge: the item leaves the map's badge list and
        /// GameState's badge record, so each badge is cleared the first time any card for it is
        /// built, even a locked one.
        /// </summary>
        private void SetBasicItemInfo(ShopItemData itemData, Rotations rot)
        {
            itemData.itemIcon = ((ShopRoomInfo) rot.infos).ShopImage;
            itemData.itemLabel = ScriptLocalization.Get(((ShopRoomInfo)rot.infos).ShopTitle);
            itemData.itemDescription = ScriptLocalization.Get(((ShopRoomInfo)rot.infos).ShopDescription);
            itemData.buildingTag = rot.infos.Tag;

            if (HospitalAreasMapController.Map.BadgeObjectList.Contains(rot))
            {
                HospitalAreasMapController.Map.BadgeObjectList.Remove(rot);
                GameState.Get().RemoveBadge(rot);
                itemData.isBadgeActive = false;
            }
        }

        /// <summary>
        /// Handles a category card click. Below player level 4 the Cat1 and Cat3 categories only
        /// show an unlock message. Otherwise the layout is chosen from the subcategory of the first
        /// shop item in that category: a non-Default value gives the screen with tabs, Default
        /// gives a plain item list.
        /// </summary>
        private void OnCategoryClick(CategoryShopOrderConfig categoryConfig, ShopSubcategory subCategory)
        {
            var category = categoryConfig.category;
            ShopSubcategory subcategory = ShopSubcategory.Default;

            List<Rotations> rotations = HospitalAreasMapController.Map.shopItems;
            
            //Locking Rooms and decoration categories before level 4
            if (GameState.Get().actualLevel < 4)
            {
                if (category == ShopCategory.Cat1||category == ShopCategory.Cat3)
                {
                    MessageController.instance.ShowMessage(string.Format(ScriptLocalization.Get(UNLOCK_AT_LEVEL), 4));
                    return;
                }
            }

            // Only the first matching item is examined; Cat2 never matches, so it always takes the
            // plain list layout.
            for (int index = 0; index < rotations.Count; index++)
            {
                if (rotations[index].infos.shopCategory == category&&category!=ShopCategory.Cat2)
                {
                    subcategory = rotations[index].infos.shopSubcategory;
                    break;
                }

            }

            if (subcategory != ShopSubcategory.Default)
            {
                // The requested subCategory, not the one found above, selects the active tab and
                // filters the items.
                TogglableButtonData[] subcategoryButtons = SetSubcategoryPanel(categoryConfig, subCategory);
                DecorationsShopScreenData screenData = new DecorationsShopScreenData(){
                    OnButtonBack = () =>
                    {
                        SetStartingPanel();
                        UIComponent.CallOnShowed(UiPanel.ShopScreen);
                    },
                };
                SetBasicScreenData(screenData, categoryConfig.labelTerm);
                shop.GetSubcategoriesPanel().SetButtonsPanel(subcategoryButtons);
                // The items are built before Initialize so the nothing-stored label can be set
                // from the resulting card count; for example an empty Sub3 view yields 0 cards and
                // shows the label.
                SetItemsScroll(category, subCategory);
                screenData.ShowNothingStoredLabel = shop.GetItemsScroll().GetViewSize() < 1;
                shop.Initialize(screenData);
            }else
            {
                SetItemsScroll(category);
                ItemsShopScreenData screenData = new ItemsShopScreenData(){
                    OnButtonBack = () =>
                    {
                        SetStartingPanel();
                        UIComponent.CallOnShowed(UiPanel.ShopScreen);
                    },
                };
                SetBasicScreenData(screenData, categoryConfig.labelTerm);
                shop.Initialize(screenData);
            }
        }

        /// <summary>
        /// Tab switch within an open subcategory screen: rebuilds the items and shows the
        /// nothing-stored label when the list ends up empty.
        /// </summary>
        private void OnSubcategoryClick(ShopCategory category, ShopSubcategory subCategory = ShopSubcategory.Default)
        {
            SetItemsScroll(category, subCategory);
            shop.SetNothingStoredActive((shop.GetItemsScroll().GetViewSize() < 1));
        }
        
        /// <summary>
        /// Shared title and exit wiring for category screens; exit goes through CloseShopUI, so the
        /// badge cleanup runs too.
        /// </summary>
        private void SetBasicScreenData(IShopScreenData screenData, string title)
        {
            screenData.ScreenTitle = ScriptLocalization.Get(title);
            screenData.OnButtonExit = () =>
            {
                CloseShopUI();
            };            
        }

        /// <summary>
        /// Creates one toggle button per configured subcategory in config order. The requested
        /// subcategory starts switched on, and no button does when Default is requested.
        /// </summary>
        private TogglableButtonData[] SetSubcategoryPanel(CategoryShopOrderConfig categoryConfig, ShopSubcategory subCategory = ShopSubcategory.Default)
        {
            TogglableButtonData[] buttonsData = new TogglableButtonData[categoryConfig.subcategories.Length];
            HashSet<ShopSubcategory> subcategoriesBadge = GetBadgeForSubcategory(categoryConfig.category);
            for (int i = 0; i < categoryConfig.subcategories.Length; i++)
            {
                // Per-iteration copies for the closure, for the same reason as in
                // SetCategoryScroll.
                int index = i;
                ShopSubcategory tempSubcat = categoryConfig.subcategories[index].subcategory;
                buttonsData[i] = new TogglableButtonData()
                {
                    onToggle = (value) =>
                    {
                        // The handler ignores the off event and rebuilds items only when the
                        // toggle is switched on.
                        if (!value)
                        {
                            return;
                        }
                        OnSubcategoryClick(categoryConfig.category, tempSubcat);
                    },
                    buttonLabel = ScriptLocalization.Get(categoryConfig.subcategories[index].labelTerm),
                    isBadgeActive = false,
                    isOn = categoryConfig.subcategories[index].subcategory==subCategory&&subCategory!=ShopSubcategory.Default,
                    forceValueChangeToggle = true,
                    shopSubcatogry = tempSubcat
                };

                if (subcategoriesBadge.Contains(tempSubcat))
                {
                    buttonsData[i].isBadgeActive = false;
                }
            }

            return buttonsData;
        }

        /// <summary>
        /// Fills the newly unlocked strip when the tutorial flag enables it and hides the strip
        /// otherwise. Each entry gets its prefab info resolved on first use, a badge flag read
        /// without clearing it, and a click that opens the single-item popup at that card's
        /// position.
        /// </summary>
        private void SetMostPopularPanel()
        {
            ShopMostPopularScrollPanelManager mostPopularManager = shop.GetMostPopularScroll();
            
            if (TutorialValues_MBF.IsMostPopularSectionEnabled())
            {
                mostPopularManager.gameObject.SetActive(true);

                mostPopularManager.ClearScroll();

                List<MostPopularData> newlyUnlocked = ReferenceHolder.Get().newlyUnlockedManager.GetNewlyUnlockedData();
                int viewCount = 0;
                // A null list leaves the strip empty after the clear above.
                if ((object) newlyUnlocked != null)
                {
                    foreach (MostPopularData itemToUnlock in newlyUnlocked)
                    {
                        // viewCount is copied before it is incremented, so each click looks up its
                        // own card: the first entry captures 0, the second 1, and so on.
                        int tempViewCount = viewCount;
                        string tag = itemToUnlock.Tag;
                        bool isWithBadge = IsWithBadge(tag);
                        if (itemToUnlock.Rot == null)
                            itemToUnlock.SetRotations(HospitalAreasMapController.Map.GetPrefabInfo(tag));
                        Rotations tempRot = itemToUnlock.Rot;

                        MostPopularShopItemData itemData = new MostPopularShopItemData()
                        {
                            onClickAction = () =>
                            {
                                SpawnSingleItemCard(tempRot, mostPopularManager.GetView(tempViewCount).transform.position);
                            },
                            offerSprite = ((ShopRoomInfo) tempRot.infos).ShopImage,
                            isBadgeActive = isWithBadge,
                            BuildingTag = tempRot.infos.Tag
                        };

                        viewCount += 1;

                        mostPopularManager.AddView(itemData);

                        // The lock is rechecked after each addition with the running count, so the
                        // final check sees the full number of cards.
                        shop.GetMostPopularOffersScrollLock().CheckIfCanScrollHorizontal(viewCount);
                    }
                }
            }
            else
            {
                mostPopularManager.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Performs the buy action. The first call per shop opening sets the guard and closes the
        /// shop; later calls do nothing until InitializeShop resets it. Before placing, the cap is
        /// checked against current counts: a single item with a built copy, or a multiple item at
        /// or above a nonzero cap, returns without building and leaves the guard set.
        /// </summary>
        private void BuildItem(Rotations rot)
        {
            if (isBuliding == false)
            {
                isBuliding = true;
                CloseShopUI();
                if ((!rot.infos.multiple && GameState.BuildedObjects.ContainsKey(rot.infos.Tag) && GameState.BuildedObjects[rot.infos.Tag] > 0) ||
                    (rot.infos.multiple && GameState.BuildedObjects.ContainsKey(rot.infos.Tag) && 
                     GameState.BuildedObjects[rot.infos.Tag] >= GetMaxAmount(rot) && GetMaxAmount(rot) != 0))
                {
                    return;
                }

                // The item is generated with North rotation at the empty position, and the
                // map-added event then fires with zero coordinates.
                HospitalAreasMapController.Map.GenerateSimpleRotatableItem(rot, Rotation.North, Vector2i.empty);
                NotificationCenter.Instance.BuildingToMapAdded.Invoke(new RotationNotificationEventArgs(rot, 0, 0));
            }
        }

        /// <summary>
        /// Returns the cap for the player's current level: entries are read in order and the amount
        /// of the last one whose level is reached wins, stopping at the first higher level. For
        /// entries (1,2), (5,4), (10,6) at level 7 the result is 4; at level 0 or with no entries
        /// it is 0, which callers treat as no cap.
        /// </summary>
        public int GetMaxAmount(Rotations rot)
        {
            int result = 0;
            if (rot.infos.MaxAmountOnLVL.Length > 0)
            {
                foreach (ObjectLevelAmount lvl in rot.infos.MaxAmountOnLVL)
                {
                    if (lvl.Level <= GameState.Get().actualLevel)
                        result = lvl.Amount;
                    else
                        break;
                }
            }

            return result;
        }
        
        /// <summary>
        /// Closes the shop panel and clears badges for each defined subcategory and category value;
        /// each removal call refreshes the main-button badge, so its final state matches the
        /// remaining badge list.
        /// </summary>
        void CloseShopUI()
        {
            UIManager.onClosePanel.Invoke(UiPanel.ShopScreen);

            foreach (ShopSubcategory subCategory in System.Enum.GetValues(typeof(ShopSubcategory)))
            {
                RemoveBadgeForSubcategory(subCategory);
            }
            
            foreach (ShopCategory category in System.Enum.GetValues(typeof(ShopCategory)))
            {
                RemoveBadgeForCategory(category);
            }
        }

        /// <summary>
        /// Writes current coin and diamond totals from GameState into the two currency panels.
        /// </summary>
        private void SetCurrencyAmounts()
        {
            shop.GetSoftCurrencyPanel().SetAmountText(GameState.Get().CoinAmount.ToString());
            shop.GetHardCurrencyPanel().SetAmountText(GameState.Get().DiamondAmount.ToString());
        }

        /// <summary>
        /// Builds the price label. Cat3 items use Cost, or costInDiamonds when Cost is 0, and in
        /// Sub1 the price grows with copies owned beyond the default set. Other items use the same
        /// cost choice, or show the localized FREE term when both are 0.
        /// </summary>
        private string GetCost(Rotations rot)
        {
            if (rot.infos.shopCategory == ShopCategory.Cat3)
            {
                Hospital.DecorationInfo decorationInfo = rot.infos as DecorationInfo;

                int cost = decorationInfo.Cost;
                int actualCost = 0;
                if (cost == 0)
                {
                    cost = decorationInfo.costInDiamonds;
                }

                if (rot.infos.shopSubcategory == ShopSubcategory.Sub1)
                {
                    // Owned copies = stored + placed from decoAmountMap minus the default count.
                    // Example: cost 100, 1 stored, 3 placed, 2 default, 10 per copy gives 2 extra
                    // copies and a price of 120.
                    int amountInInventory = 0;
                    GameState.StoredObjects.TryGetValue(rot.infos.Tag, out amountInInventory);
                    if (HospitalAreasMapController.Map.decoAmountMap.ContainsKey(rot.infos.Tag))
                    {
                        amountInInventory += HospitalAreasMapController.Map.decoAmountMap[rot.infos.Tag];
                        
                        //Only consider bonus ammount from buildings (that are not in the satandard config)
                        if (SaveLoadController.DefaultBuildingsCount != null && SaveLoadController.DefaultBuildingsCount.ContainsKey(rot.infos.Tag))
                        {
                            amountInInventory -= SaveLoadController.DefaultBuildingsCount[rot.infos.Tag];
                        }
                    }

                    // The decoPath7 tag uses a fixed step of 2 per copy instead of
                    // goldIncreasePerOwnedItem.
                    actualCost = rot.infos.Tag == "decoPath7" ? cost + (amountInInventory * 2) : cost + (amountInInventory * (decorationInfo.goldIncreasePerOwnedItem));
                }

                // Keeps the price from dropping below the base cost, e.g. when the owned count
                // comes out negative; outside Sub1 actualCost is still 0, so the base cost is
                // returned. A base cost of 0 is shown as 0 here, not as FREE.
                actualCost = Mathf.Max(actualCost, cost);

                return actualCost.ToString();
            }

            // For non-Cat3 items the diamond cost is used only when the coin Cost is 0.
            int total = ((ShopRoomInfo)rot.infos).Cost == 0 ? ((ShopRoomInfo)rot.infos).costInDiamonds : ((ShopRoomInfo)rot.infos).Cost;

            return total == 0 ? ScriptLocalization.Get("FREE") : total.ToString();
        }
        
        /// <summary>
        /// Refreshes only the coin label; SetCurrencyAmounts does both.
        /// </summary>
        private void SetSoftCurrency()
        {
            shop.GetSoftCurrencyPanel().SetAmountText(GameState.Get().CoinAmount.ToString());
        }
        
        private void SetHardCurrency() 
        {
            shop.GetHardCurrencyPanel().SetAmountText(GameState.Get().DiamondAmount.ToString());
        }

        /// <summary>
        /// Collects the subcategories that have badged items within one category; the set removes
        /// duplicates.
        /// </summary>
        private HashSet<ShopSubcategory> GetBadgeForSubcategory(ShopCategory category)
        {
            HashSet < ShopSubcategory > subcategoriesWithBage = new HashSet<ShopSubcategory>();

            foreach (var rot in HospitalAreasMapController.Map.BadgeObjectList)
            {
                if (rot.infos.shopCategory == category)
                {
                    subcategoriesWithBage.Add(rot.infos.shopSubcategory);
                }
            }

            return subcategoriesWithBage;
        }
        
        private HashSet<ShopCategory> GetBadgeForCategories()
        {
            HashSet < ShopCategory > categoriesWithBage = new HashSet<ShopCategory>();

            foreach (var rot in HospitalAreasMapController.Map.BadgeObjectList)
            {
                categoriesWithBage.Add(rot.infos.shopCategory);
            }

            return categoriesWithBage;
        }

        /// <summary>
        /// Removes the badge of Cat3 items in one subcategory. The &amp;&amp; short-circuits, so
        /// the DecorationInfo cast runs only for Cat3 items. Matches are collected first and
        /// removed in a second pass so the badge list is not changed while it is enumerated; each
        /// removal is mirrored in GameState.
        /// </summary>
        private void RemoveBadgeForSubcategory(ShopSubcategory subcategory)
        {
            List<Rotations> rotsToRemove = new List<Rotations>();
            foreach (var rot in HospitalAreasMapController.Map.BadgeObjectList)
            {
                if (rot.infos.shopCategory == ShopCategory.Cat3 &&((DecorationInfo) rot.infos).shopSubcategory == subcategory)
                {
                    rotsToRemove.Add(rot);
                }
            }

            foreach (var rot in rotsToRemove)
            {
                HospitalAreasMapController.Map.BadgeObjectList.Remove(rot);
                GameState.Get().RemoveBadge(rot);
            }
            UpdateDrawerBadge();
        }
        
        /// <summary>
        /// Same two-pass removal for every badged item of a category, followed by a refresh of the
        /// main-button badge.
        /// </summary>
        private void RemoveBadgeForCategory(ShopCategory category)
        {
            List<Rotations> rotsToRemove = new List<Rotations>();
            foreach (var rot in HospitalAreasMapController.Map.BadgeObjectList)
            {
                if (rot.infos.shopCategory == category)
                {
                    rotsToRemove.Add(rot);
                }
            }

            foreach (var rot in rotsToRemove)
            {
                HospitalAreasMapController.Map.BadgeObjectList.Remove(rot);
                GameState.Get().RemoveBadge(rot);
            }
            UpdateDrawerBadge();
        }

        /// <summary>
        /// The main-button badge follows the shared list: hidden when it is empty, shown otherwise.
        /// </summary>
        private void UpdateDrawerBadge()
        {
            if (HospitalAreasMapController.Map.BadgeObjectList.Count == 0)
            {
                HospitalAreasMapController.Map.HideMainButtonBadge();
            }
            else
            {
                HospitalAreasMapController.Map.ShowMainButtonBadge();
            }
        }

        /// <summary>
        /// Linear search by tag; unlike SetBasicItemInfo it leaves the badge in place.
        /// </summary>
        private bool IsWithBadge(string tag)
        {
            foreach (var rot in HospitalAreasMapController.Map.BadgeObjectList)
            {
                if (rot.infos.Tag.Equals(tag))
                {
                    return true;
                }
            }
            return false;
        }
        
        /// <summary>
        /// Builds the card for the single-item popup opened from the newly unlocked strip, reusing
        /// several of the scroll's builders, and fires the opened event for every outcome. Unlike
        /// the scroll, the Cat3 card is shown even with nothing stored, and its buy click closes
        /// the popup before building.
        /// </summary>
        private void SpawnSingleItemCard(Rotations rot, Vector3 position)
        {
            if (((ShopRoomInfo) rot.infos).unlockLVL <= GameState.Get().actualLevel)
            {
                switch (rot.infos.shopCategory)
                {
                    case ShopCategory.Cat3:
                        Rotations tempRot = rot;
                        ShopItemData rotationData = new ShopItemData()
                        {
                            viewStrategy = new DecorationShopItemPanelViewStrategy(),
                            buyButtonLabel = GetCost(rot),
                            onClickAction = () =>
                            {
                                CloseMostPopular();
                                BuildItem(tempRot);

                            },
                            buildingTag = tempRot.infos.Tag
                        };
                        if (GameState.StoredObjects.ContainsKey(rot.infos.Tag))
                        {
                            rotationData.itemStorageAmount = GameState.StoredObjects[rot.infos.Tag];
                        }
                        else
                        {
                            rotationData.itemStorageAmount = 0;
                        }

                        if (rotationData.itemStorageAmount != 0)
                        {
                            rotationData.currencyIconSprite = ResourcesHolder.Get().decorationStoredSprite;
                        }
                        else
                        {
                            if (((ShopRoomInfo) rot.infos).costInDiamonds != 0)
                            {
                                rotationData.currencyIconSprite = ResourcesHolder.Get().diamondSprite;
                            }
                            else
                            {
                                rotationData.currencyIconSprite = ResourcesHolder.Get().coinSprite;
                            }
                        }
                        
                        if (HospitalAreasMapController.Map.BadgeObjectList.Contains(rot))
                        {
                            rotationData.isBadgeActive = false;
                        }

                        rotationData.bgType = GetBackgroundType((ShopRoomInfo) rot.infos);

                        SetBasicItemInfo(rotationData, rot);

                        mostPopular.SetMostPopularOfferPopup(rotationData, position,() => {
                            CloseMostPopular();
                        });
                        break;
                    case ShopCategory.Cat1:
                        // HospitalRoomInfo rooms get the maxed or common card; other Cat1 items
                        // always get an available income station card here, without the cap check
                        // made in the scroll.
                        if (rot.infos is HospitalRoomInfo)
                        {
                            Rotations tempRot1 = rot;
                            int actualAmount1 = 0;
                            if (GameState.BuildedObjects.ContainsKey(rot.infos.Tag))
                                actualAmount1 = GameState.BuildedObjects[rot.infos.Tag];
                            int maxAmount1 = GetMaxAmount(rot);
                            if ((maxAmount1 != 0 && tempRot1.infos.multiple && maxAmount1 == actualAmount1) ||
                            (!tempRot1.infos.multiple && actualAmount1 == 1))
                            {
                                //max amount of this object reached
                                mostPopular.SetMostPopularOfferPopup(SetMaxedOutData(tempRot1), position,() => {
                                    CloseMostPopular();
                                });
                            }
                            else
                            {
                                // Reached only when the cap rule did not match; if a multiple item
                                // has more built than a nonzero cap, this test also fails and no
                                // popup is opened.
                                if (!tempRot1.infos.multiple || (tempRot1.infos.multiple &&
                                                                (maxAmount1 == 0 || maxAmount1 > actualAmount1)))
                                {
                                    mostPopular.SetMostPopularOfferPopup(SetCommonData(tempRot1), position,() => {
                                        CloseMostPopular();
                                    });
                                }
                            }
                        }
                        else
                        {
                            ShopItemData results = SetIncomeStationData(rot, true);
                            mostPopular.SetMostPopularOfferPopup(results, position, () =>
                            {
                                CloseMostPopular();
                            });
                        }
                        break;
                    default:
                        Rotations tempRot2 = rot;
                        int actualAmount2 = 0;
                        if (GameState.BuildedObjects.ContainsKey(rot.infos.Tag))
                            actualAmount2 = GameState.BuildedObjects[rot.infos.Tag];
                        int maxAmount2 = GetMaxAmount(rot);

                        // Items whose room controller is a FloraProductionMachine always get the
                        // buyable common card, skipping the cap check.
                        if (rot.infos.roomController is FloraProductionMachine)
                        {
                            mostPopular.SetMostPopularOfferPopup(SetCommonData(tempRot2), position,() => {
                                CloseMostPopular();
                            });
                        }
                        else if ((maxAmount2 != 0 && tempRot2.infos.multiple && maxAmount2 == actualAmount2) ||
                                 (!tempRot2.infos.multiple && actualAmount2 == 1))
                        {
                            //max amount of this object reached
                            mostPopular.SetMostPopularOfferPopup(SetMaxedOutData(tempRot2), position,() => {
                                CloseMostPopular();
                            });
                        }
                        else
                        {
                            if (!tempRot2.infos.multiple || (tempRot2.infos.multiple &&
                                                            (maxAmount2 == 0 || maxAmount2 > actualAmount2)))
                            {
                                mostPopular.SetMostPopularOfferPopup(SetCommonData(tempRot2), position,() => {
                                    CloseMostPopular();
                                });
                            }
                        }

                        break;
                }
            }
            else
            {
                // Below the unlock level a locked card with the required level is shown, whatever
                // the category.
                ShopItemData rotationData = new ShopItemData(){
                    viewStrategy = new LockedShopItemPanelViewStrategy(),
                    buildingTag = rot.infos.Tag
                };
                rotationData.bgType = GetBackgroundType((ShopRoomInfo) rot.infos);
                SetBasicItemInfo(rotationData, rot);
                rotationData.unlockLevel = ((ShopRoomInfo) rot.infos).unlockLVL;

                mostPopular.SetMostPopularOfferPopup(rotationData, position, () => {
                    CloseMostPopular();
                });
            }

            NotificationCenter.Instance.NewlyUnlockedCardOpened.Invoke(new RotationNotificationEventArgs(rot, 0, 0));
        }

        /// <summary>
        /// True only when a specific subcategory is requested and the item's differs; Default acts
        /// as show-all. For example sub Sub1 with an item in Sub3 gives true, while sub Default
        /// gives false for every item.
        /// </summary>
        private bool NotInSubcategory(Rotations rot, ShopSubcategory sub)
        {
            return (sub != ShopSubcategory.Default && sub != rot.infos.shopSubcategory);
        }

        private void CloseMostPopular()
        {
            UIManager.onClosePanel.Invoke(UiPanel.MostPopularOfferPopup);
        }

        /// <summary>
        /// Scrolls the item list to the card with the given tag; does nothing while the screen or
        /// its item scroll is not available.
        /// </summary>
        public void SetScrollPos(string objectTag)
        {
            var shopScreenUi = shop.GetPopup();

            if (shopScreenUi == null)
            {
                return;
            }
            
            var itemScroll = shopScreenUi.GetItemsScroll();

            if (itemScroll == null)
            {
                return;
            }
            
            itemScroll.GetScrollPositionSetter().SetScrollPosition(objectTag);
        }

        /// <summary>
        /// IAP items always use the iap background; others use the background set in their info.
        /// </summary>
        private ShopItemData.ShopItemBgType GetBackgroundType(ShopRoomInfo roomInfo)
        {
            if (roomInfo.isForIAP)
            {
                return ShopItemData.ShopItemBgType.iap;
            }

            return roomInfo.backgroundType;
        }
    }
}
