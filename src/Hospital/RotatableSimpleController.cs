using System;
using System.Collections.Generic;
using IsoEngine;
using MireTra;
using UnityEngine;

namespace Hospital
{
    /// <summary>
    /// Drives the placing of one object: a new one from the shop (or from storage) or one the
    /// player moves in edit mode. While it is active a tap on the map moves the object there and
    /// the rotate popup offers turning, accepting, storing or giving up. Accepting where the object
    /// fits pays for a new object and starts its building; accepting over obstacles first offers
    /// to clear them; giving up drops a new object or puts a moved one back where it was.
    /// </summary>
    public class RotatableSimpleController
    {
        private static RotatableSimpleController active;

        private readonly RotatableObject rotatable;
        private readonly bool fromShop;
        private readonly Vector2i startPosition;
        private readonly Rotation startRotation;
        private bool finished;

        private RotatableSimpleController(RotatableObject rotatable, bool fromShop)
        {
            this.rotatable = rotatable;
            this.fromShop = fromShop;
            startPosition = rotatable.position;
            startRotation = rotatable.actualRotation;
        }

        /// <summary>
        /// The placing under way, or null.
        /// </summary>
        public static RotatableSimpleController Active
        {
            get { return active; }
        }

        /// <summary>
        /// Starts placing the object: taps on the map move it and the rotate popup opens on it.
        /// A placing already under way is given up first.
        /// </summary>
        public static RotatableSimpleController StartPlacing(RotatableObject rotatable, bool fromShop)
        {
            if (rotatable == null)
            {
                return null;
            }
            if (active != null && !active.finished && active.rotatable != rotatable)
            {
                active.StopDragging(StopDraggingType.RejectPosition, null, null);
            }
            RotatableSimpleController controller = new RotatableSimpleController(rotatable, fromShop);
            active = controller;
            if (!fromShop)
            {
                rotatable.SetAnchored(false);
                NotificationCenter.Instance.RotatableObjectEnterEditMode.Invoke(new SetCurrentlyPointedMachineEventArgs(rotatable));
            }
            if (HospitalAreasMapController.Map != null)
            {
                HospitalAreasMapController.Map.ChangeOnTouchType(controller.MoveTo);
            }
            RotatePopup popup = GetRotatePopup();
            if (popup != null)
            {
                // The panel is shown first so the popup is active when it opens.
                UIManager.onShowPanel(UiPanel.RotateUI);
                popup.Open(rotatable, controller);
            }
            // Coloured after the popup opened, as opening a popup hides the map's outlines.
            controller.ShowFit();
            return controller;
        }

        public RotatableObject GetRotatableObject()
        {
            return rotatable;
        }

        public bool IsFromShop()
        {
            return fromShop;
        }

        /// <summary>
        /// Moves the object so its corner is on the tile.
        /// </summary>
        public void MoveTo(Vector2i tile)
        {
            if (finished || rotatable == null)
            {
                return;
            }
            rotatable.MoveTo(tile.x, tile.y);
            ShowFit();
        }

        /// <summary>
        /// Colours the outline by whether the object fits where it stands: free of other objects
        /// and on open ground.
        /// </summary>
        private void ShowFit()
        {
            rotatable.SetBorderColor(rotatable);
            if ((!rotatable.IsAnchored() || rotatable.state == RotatableObject.State.fresh) && !IsOnOpenGround())
            {
                // Off the open ground the outline takes the collision colour too.
                rotatable.SetBorderActive(true, true);
            }
        }

        /// <summary>
        /// Whether one more of the same item may be bought and placed right after this one.
        /// </summary>
        public bool CanPlaceAnother()
        {
            if (!fromShop || rotatable == null || rotatable.GetRoomInfo() == null)
            {
                return false;
            }
            ShopRoomInfo info = rotatable.GetRoomInfo();
            if (!info.multiple || !TutorialConditions_MBF.IsFulfilled(new SerialBuildingEnabledTutorialCondition(info.Tag)))
            {
                return false;
            }
            int built;
            GameState.BuildedObjects.TryGetValue(info.Tag, out built);
            int max = info.GetMaxAmountOnLvl(GameState.Get().actualLevel);
            if (max > 0 && built >= max)
            {
                return false;
            }
            int stored;
            GameState.StoredObjects.TryGetValue(info.Tag, out stored);
            if (stored > 0)
            {
                return true;
            }
            if (info.Cost > 0)
            {
                return GameState.Get().CoinAmount >= GetCoinCost(info);
            }
            return info.costInDiamonds <= 0 || GameState.Get().DiamondAmount >= info.costInDiamonds;
        }

        /// <summary>
        /// Ends the placing. Accept: where the object fits it stays (a new one is paid for and
        /// starts building) and onSuccess runs; over obstacles the player is first offered to
        /// clear them; where it does not fit onFailure runs and the placing goes on. Reject: a new
        /// object is dropped, a moved one goes back; onSuccess runs.
        /// </summary>
        public void StopDragging(StopDraggingType type, Action onSuccess, Action onFailure)
        {
            if (finished || rotatable == null)
            {
                if (onFailure != null)
                {
                    onFailure();
                }
                return;
            }
            if (type == StopDraggingType.RejectPosition)
            {
                Reject();
                if (onSuccess != null)
                {
                    onSuccess();
                }
                return;
            }

            Rectangle rect = rotatable.GetRect();
            if (!IsOnOpenGround())
            {
                // Only open ground (bought land, the spa's own areas) can be built on.
                if (onFailure != null)
                {
                    onFailure();
                }
                return;
            }
            List<RotatableObject> colliding = RotatableObject.map.GetColliding(rect, rotatable);
            if (colliding.Count == 0)
            {
                if (!fromShop)
                {
                    Place();
                    if (onSuccess != null)
                    {
                        onSuccess();
                    }
                    return;
                }
                Pay(() =>
                {
                    Place();
                    if (onSuccess != null)
                    {
                        onSuccess();
                    }
                    // Shop items that may be bought again come straight back for placing.
                    if (CanPlaceAnother())
                    {
                        HospitalAreasMapController.Map.GenerateSimpleRotatableItem(rotatable.GetRotations(), rotatable.actualRotation, Vector2i.empty);
                    }
                }, onFailure);
                return;
            }

            List<Vector2i> obstacles = new List<Vector2i>();
            foreach (RotatableObject other in colliding)
            {
                if (!(other is RemovableDecoration))
                {
                    obstacles = null;
                    break;
                }
                obstacles.Add(other.position);
            }
            if (obstacles == null)
            {
                if (onFailure != null)
                {
                    onFailure();
                }
                return;
            }

            RemoveObstaclePopup popup = UIManager.onGetPanelReference(UiPanel.RemoveObstacleUI).GetComponent<RemoveObstaclePopup>();
            UIManager.onShowPanel(UiPanel.RemoveObstacleUI);
            popup.Open(rotatable, this, obstacles, () =>
            {
                // The tools (and any diamonds) were taken by the popup; the obstacles go and the
                // object is placed.
                foreach (RotatableObject other in colliding)
                {
                    RemovableDecoration obstacle = other as RemovableDecoration;
                    if (obstacle != null)
                    {
                        obstacle.RemoveObstacle();
                    }
                }
                StopDragging(StopDraggingType.AcceptPosition, onSuccess, onFailure);
            }, () =>
            {
                if (onFailure != null)
                {
                    onFailure();
                }
            });
        }

        /// <summary>
        /// Puts the object into storage instead of placing it.
        /// </summary>
        public void StoreItem()
        {
            if (finished || rotatable == null)
            {
                return;
            }
            Finish();
            if (rotatable.state == RotatableObject.State.fresh)
            {
                rotatable.IsoDestroy();
            }
            else
            {
                rotatable.ToStored(false);
            }
        }

        /// <summary>
        /// Whether every tile the object covers where it stands is open ground of the map.
        /// </summary>
        private bool IsOnOpenGround()
        {
            return HospitalAreasMapController.Map != null && HospitalAreasMapController.Map.IsOpenGround(rotatable.GetRect());
        }

        /// <summary>
        /// The rotate popup: the RotateUI panel's, else the one the main UI controller holds.
        /// </summary>
        private static RotatePopup GetRotatePopup()
        {
            GameObject panel = UIManager.onGetPanelReference(UiPanel.RotateUI);
            RotatePopup popup = panel != null ? panel.GetComponent<RotatePopup>() : null;
            if (popup == null && UIController_MBF.get != null)
            {
                popup = UIController_MBF.get.RotatePopup;
            }
            return popup;
        }

        private void Place()
        {
            Finish();
            rotatable.PlaceOnMap(rotatable.position, rotatable.actualRotation);
            if (fromShop)
            {
                HospitalAreasMapController.Map.AddRotatableObject(rotatable);
                rotatable.StartBuilding();
            }
            else
            {
                NotificationCenter.Instance.RotatableObjectStopDragging.Invoke(new SetCurrentlyPointedMachineEventArgs(rotatable));
            }
        }

        private void Reject()
        {
            Finish();
            if ((fromShop || rotatable.state == RotatableObject.State.fresh) && rotatable.ShouldDisappear)
            {
                rotatable.IsoDestroy();
                return;
            }
            rotatable.PlaceOnMap(startPosition, startRotation);
            NotificationCenter.Instance.RotatableObjectStopDragging.Invoke(new SetCurrentlyPointedMachineEventArgs(rotatable));
        }

        private void Finish()
        {
            finished = true;
            if (active == this)
            {
                active = null;
            }
            if (HospitalAreasMapController.Map != null)
            {
                HospitalAreasMapController.Map.ResetOntouchAction();
            }
            rotatable.SetBorderActive(false);
        }

        /// <summary>
        /// Pays for a new object: from storage when the player has one stored, else its coins or
        /// diamonds (free for the tutorial buildings). Missing coins are offered for diamonds;
        /// missing diamonds open the diamond shop and fail.
        /// </summary>
        private void Pay(Action onPaid, Action onFailure)
        {
            ShopRoomInfo info = rotatable.GetRoomInfo();
            if (info == null || TutorialValues_MBF.IsBuidlingAndSpeedUpForFree(info.Tag))
            {
                onPaid();
                return;
            }
            int stored;
            if (GameState.StoredObjects.TryGetValue(info.Tag, out stored) && stored > 0)
            {
                GameState.StoredObjects[info.Tag] = stored - 1;
                onPaid();
                return;
            }
            if (info.Cost > 0)
            {
                int cost = GetCoinCost(info);
                if (GameState.Get().CoinAmount >= cost)
                {
                    GameState.Get().RemoveCoins(cost, EconomySource.DrawerPurchase, true);
                    onPaid();
                    return;
                }
                List<IMissingResource> missing = new List<IMissingResource>();
                missing.Add(new MissingCoin(cost - GameState.Get().CoinAmount, MissingResoucesCategory.Building.ToString(), info.Tag));
                NotEnoughResourcesInitializer popup = UIManager.onGetPanelReference(UiPanel.NotEnoughResourcesPopup).GetComponent<NotEnoughResourcesInitializer>();
                UIManager.onShowPanel(UiPanel.NotEnoughResourcesPopup);
                popup.Open(missing, false, () =>
                {
                    // The missing coins were bought; the whole price is paid now.
                    GameState.Get().RemoveCoins(cost, EconomySource.DrawerPurchaseAfterMissing, true);
                    onPaid();
                }, () =>
                {
                    if (onFailure != null)
                    {
                        onFailure();
                    }
                }, null);
                return;
            }
            if (info.costInDiamonds > 0)
            {
                if (GameState.Get().DiamondAmount >= info.costInDiamonds)
                {
                    GameState.Get().RemoveDiamonds(info.costInDiamonds, EconomySource.DrawerPurchase, true);
                    NotificationCenter.Instance.BoughtWithDiamonds.Invoke(new BoughtWithDiamondsEventArgs(null));
                    onPaid();
                    return;
                }
                AnalyticsController.currentIAPFunnel = CurrentIAPFunnel.MissingDiamonds;
                MyBeautyFactory.IAPShopUI iapShop = UIManager.onGetPanelReference(UiPanel.IAPShopPopup).GetComponent<MyBeautyFactory.IAPShopUI>();
                UIManager.onShowPanel(UiPanel.IAPShopPopup);
                iapShop.Open(IAPShopSection.sectionDiamonds, () => { }, true);
                if (onFailure != null)
                {
                    onFailure();
                }
                return;
            }
            onPaid();
        }

        /// <summary>
        /// The coin price the rotate popup shows: a decoration gets dearer with every one the
        /// player owns beyond the first (decoPath7 by a fixed 2), never below its base price.
        /// </summary>
        private static int GetCoinCost(ShopRoomInfo info)
        {
            DecorationInfo decorationInfo = info as DecorationInfo;
            if (info.shopCategory != ShopCategory.Cat3 || decorationInfo == null)
            {
                return info.Cost;
            }
            int basePrice = decorationInfo.Cost != 0 ? decorationInfo.Cost : decorationInfo.costInDiamonds;
            int owned;
            GameState.StoredObjects.TryGetValue(info.Tag, out owned);
            if (HospitalAreasMapController.Map.decoAmountMap.ContainsKey(info.Tag))
            {
                owned += HospitalAreasMapController.Map.decoAmountMap[info.Tag];
                if (SaveLoadController.DefaultBuildingsCount != null && SaveLoadController.DefaultBuildingsCount.ContainsKey(info.Tag))
                {
                    owned -= SaveLoadController.DefaultBuildingsCount[info.Tag];
                }
                owned = Mathf.Max(owned - 1, 0);
            }
            int price = info.Tag == "decoPath7" ? basePrice + owned * 2 : basePrice + owned * decorationInfo.goldIncreasePerOwnedItem;
            return Mathf.Max(price, basePrice);
        }
    }
}
