/*
 * Turns a map obstacle into something the player can tap and clear. Initialize and LoadFromString
 * give it an id built from its starting tile, SaveToString writes that id back, and AddToMap and
 * RemoveFromMap register it with the holder's obstacleRotator. A tap runs OnClickWorking, which
 * opens or closes the removal hover. The hover calls Remove, which pays through an ad, a removal
 * tool in stock, or the missing-resources popup. Each of these paths ends in RemoveObstacle, which
 * plays the effects, grants XP, raises the notifications and destroys the object. The isRemoved
 * flag makes sure that end runs only once.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using BadgeSystem;
using Hospital.Story.Actions;
using MireTra;
using UnityEngine;

namespace Hospital
{
    /// <summary>
    /// An obstacle (tree, rock, bush) standing on the map from the start. A tap opens the removal
    /// hover; it is removed with the special tool of its kind (bought with diamonds when missing)
    /// or by watching an ad. It cannot be moved. Its id, "Obst_x_y" from the tile it was first
    /// placed on, is saved after the base data: "base;Obst_x_y".
    /// </summary>
    public class RemovableDecoration : RotatableObject
    {
        private const string ID_PREFIX = "Obst_";

        /// <summary>
        /// Names this obstacle among the obstacles of the same tag.
        /// </summary>
        public string removableID;

        /// <summary>
        /// The open removal hover, or null when none is open; its own close callback and CloseHover
        /// both reset it.
        /// </summary>
        private RemoveObstacleHover hover;
        /// <summary>
        /// Set by the first RemoveObstacle call; from then on Remove and RemoveObstacle return at
        /// once.
        /// </summary>
        private bool isRemoved;

        /// <summary>
        /// Null whenever the room info is not a RemovableDecorationInfo, because of the 'as' cast;
        /// callers then fall back to a tree and skip the rotator.
        /// </summary>
        private RemovableDecorationInfo RemovableInfo
        {
            get { return GetRoomInfo() as RemovableDecorationInfo; }
        }

        public override void Initialize(Rotations info, IsoEngine.Vector2i position, Rotation rotation = Rotation.North, State _state = State.fresh, bool shouldDisappear = true, bool addWithoutValidation = false)
        {
            // A fresh obstacle is stored as working, so it never goes through a build stage; any
            // other state is passed through unchanged.
            base.Initialize(info, position, rotation, _state == State.fresh ? State.working : _state, shouldDisappear, addWithoutValidation);
            // An id that is already set, for example by LoadFromString, is kept; only an obstacle
            // without one gets the tile-based id.
            if (string.IsNullOrEmpty(removableID))
            {
                // Invariant culture keeps the digits the same on every locale; a tile at (12, 5)
                // gives "Obst_12_5".
                removableID = ID_PREFIX + position.x.ToString(CultureInfo.InvariantCulture) + "_" + position.y.ToString(CultureInfo.InvariantCulture);
            }
        }

        protected override void LoadFromString(string save, float timePassed, int actionsDone = 0)
        {
            base.LoadFromString(save, timePassed, actionsDone);
            // The id is the second ';'-separated field; older or short saves without it fall back
            // to the id rebuilt from the current position.
            string[] parts = save.Split(';');
            removableID = parts.Length > 1 && !string.IsNullOrEmpty(parts[1])
                ? parts[1]
                : ID_PREFIX + position.x.ToString(CultureInfo.InvariantCulture) + "_" + position.y.ToString(CultureInfo.InvariantCulture);
        }

        protected override string SaveToString()
        {
            return base.SaveToString() + ";" + removableID;
        }

        protected override void AddToMap(bool addWithoutValidation = false)
        {
            base.AddToMap(addWithoutValidation);
            // Registration happens only when the holder, its rotator and the obstacle info all
            // exist, so an obstacle with other room info is never put in the rotator's list.
            ReferenceHolder holder = ReferenceHolder.Get(true);
            if (holder != null && holder.obstacleRotator != null && RemovableInfo != null)
            {
                holder.obstacleRotator.AddToList(GetActualGameObject(), RemovableInfo);
            }
        }

        protected override void RemoveFromMap()
        {
            // Unregisters from the rotator before the base removal, the reverse of AddToMap, which
            // registers after the base has placed the object.
            ReferenceHolder holder = ReferenceHolder.Get(true);
            if (holder != null && holder.obstacleRotator != null)
            {
                holder.obstacleRotator.RemoveFromList(GetActualGameObject());
            }
            base.RemoveFromMap();
        }

        /// <summary>
        /// Obstacles stay where they are.
        /// </summary>
        public override bool IsEditModeEnabled()
        {
            return false;
        }

        protected override void OnClickWorking()
        {
            // When visiting another player's map, taps on obstacles do nothing.
            if (visitingMode)
            {
                return;
            }
            // A second tap closes the open hover; a forced click skips this and always opens it
            // again.
            if (hover != null && !isForceClick)
            {
                CloseHover();
                return;
            }
            ShowHover();
        }

        public override RectTransform GetHoverFrame()
        {
            return hover == null ? null : hover.hoverFrame;
        }

        private void ShowHover()
        {
            // The next touch anywhere on the map resets the touch action and closes this hover.
            HospitalAreasMapController.Map.ChangeOnTouchType(x =>
            {
                HospitalAreasMapController.Map.ResetOntouchAction();
                CloseHover();
            });
            // The callback clears the field when the hover closes itself, so a later tap opens it
            // again instead of closing it.
            hover = RemoveObstacleHover.Open(this, () => { hover = null; });
            // The border is lit only when a hover was actually opened.
            if (hover != null)
            {
                hover.FitToHover();
                SetBorderActive(true, false, 5);
            }
        }

        private void CloseHover()
        {
            if (hover != null)
            {
                hover.Close();
            }
            // The field and the border are reset even when no hover was open.
            hover = null;
            SetBorderActive(false);
        }

        /// <summary>
        /// Removes the obstacle: after an ad when withAd, otherwise with one removal tool of its
        /// kind; a missing tool is offered for diamonds first.
        /// </summary>
        public void Remove(bool withAd)
        {
            if (isRemoved)
            {
                return;
            }
            // A dragged tool miniature still on screen is closed before the removal goes on.
            if (UIController.get.ActiveTool != null && UIController.get.ActiveTool.GetComponent<DraggableMiniature>() != null)
            {
                UIController.get.ActiveTool.GetComponent<DraggableMiniature>().Close();
            }
            CloseHover();

            if (withAd)
            {
                // The removal is queued as the after-ad action before the ad starts. It runs only
                // if the ad reaches that action; a failed ad just closes the loader and logs, and
                // the obstacle stays.
                AdsController.instance.SetActionAfterAdFinished(() =>
                {
                    RemoveObstacle();
                });
                AdsController.instance.ShowAd(AdsController.AdType.rewarded_ad_obstacle, LoaderController.CloseLoader, delegate (Exception e)
                {
                    LoaderController.CloseLoader();
                    Debug.LogErrorFormat("Message: {0} \n StackTrace: {1}", e.Message, e.StackTrace);
                });
                return;
            }

            // Missing info counts as a tree, so the tree's removal tool is asked for.
            ObstacleType type = RemovableInfo != null ? RemovableInfo.removeType : ObstacleType.tree;
            MedicineRef tool = type.GetObstacleRemovalTool();
            // With a tool in stock, one is spent, shown flying from the obstacle, and the obstacle
            // is removed without any popup.
            if (GameState.Get().GetCureCount(tool) > 0)
            {
                GameState.Get().GetCure(tool, 1, EconomySource.Obstacle);
                ReferenceHolder.Get().giftSystem.CreateItemUsed(transform.position, 1, 0, Vector3.zero, Vector3.zero, ResourcesHolder.Get().GetSpriteForCure(tool));
                RemoveObstacle();
                return;
            }

            // Without a tool, the popup lists one missing tool, tagged with this obstacle's Tag,
            // and does the removal in its success callback.
            List<IMissingResource> missingResources = new List<IMissingResource>();
            missingResources.Add(new MissingMedicine(ResourcesHolder.Get().GetMedicineInfos(tool), 1, MissingResoucesCategory.Removing.ToString(), Tag));
            NotEnoughResourcesInitializer initializer = UIManager.onGetPanelReference(UiPanel.NotEnoughResourcesPopup).GetComponent<NotEnoughResourcesInitializer>();
            UIManager.onShowPanel(UiPanel.NotEnoughResourcesPopup);
            initializer.Open(missingResources, false, () =>
            {
                // The popup has bought the missing tool; it is used at once.
                GameState.Get().GetCure(tool, 1, EconomySource.Obstacle);
                RemoveObstacle();
            }, null, null);
        }

        /// <summary>
        /// Clears the obstacle from the map without asking for a tool (already paid for).
        /// </summary>
        public void RemoveObstacle()
        {
            if (isRemoved)
            {
                return;
            }
            // The flag is set before any effect, so an ad callback arriving after a tool removal,
            // or the reverse, does nothing.
            isRemoved = true;
            ObstacleType type = RemovableInfo != null ? RemovableInfo.removeType : ObstacleType.tree;
            SoundsController.Instance.PlayRemoveObstacle(type);
            SpawnRemoveParticles(type);

            ShopRoomInfo shopInfo = GetRoomInfo();
            // The XP comes from the shop info's buildXPReward. A reward of 20 adds 20 Exp at once,
            // and the counter is raised by 20 when the gift particle completes; 0 or no info skips
            // both.
            int expReward = shopInfo != null ? shopInfo.buildXPReward : 0;
            if (expReward > 0)
            {
                GameState.Get().AddResource(ResourceType.Exp, expReward, EconomySource.Obstacle, false);
                ReferenceHolder.Get().giftSystem.CreateGiftParticle(SimpleUI.GiftType.Exp, transform.position, expReward, 0f, 1.75f, Vector3.one, new Vector3(1, 1, 1), null, null, () =>
                {
                    GameState.Get().UpdateCounter(ResourceType.Exp, expReward);
                });
            }

            // Both the obstacle notification and the story REMOVE event are sent before
            // IsoDestroy, while the object still exists.
            NotificationCenter.Instance.OnObstacleRemoved.Invoke(new RotationNotificationEventArgs(info, 0, 0));
            StoryNotificationCenter.Instance.interactActionEvent.Invoke(new ActionEventTagArgs(StoryAction.StoryActionType.REMOVE, StoryAction.StoryActionSubject.OBSTACLE, 1, Tag));
            IsoDestroy();
        }

        private void SpawnRemoveParticles(ObstacleType type)
        {
            ResourcesHolder resources = ResourcesHolder.Get();
            // The generic particle prefab is the fallback for every type and for any type-specific
            // prefab that is not set.
            GameObject prefab = resources.ParticleRemovableDecoration;
            switch (type)
            {
                case ObstacleType.tree:
                    prefab = resources.ParticleRemovableDecorationTree != null ? resources.ParticleRemovableDecorationTree : prefab;
                    break;
                case ObstacleType.rock:
                    prefab = resources.ParticleRemovableDecorationRock != null ? resources.ParticleRemovableDecorationRock : prefab;
                    break;
                case ObstacleType.bush:
                    prefab = resources.ParticleRemovableDecorationBush != null ? resources.ParticleRemovableDecorationBush : prefab;
                    break;
            }
            if (prefab == null)
            {
                return;
            }
            // The HalfSize offset places the particles at the middle of the obstacle's footprint
            // instead of its corner; they are destroyed after 3 seconds.
            GameObject particles = Instantiate(prefab, GetActualGameObject().transform.position + new Vector3(HalfSize.x, 0, HalfSize.y), Quaternion.identity);
            particles.SetActive(true);
            Destroy(particles, 3f);
        }

        protected override BadgeParent GetBadgeParent()
        {
            return BadgeParent.Obstacle;
        }

        protected override StoryAction.StoryActionSubject GetStoryActionSubject()
        {
            return StoryAction.StoryActionSubject.OBSTACLE;
        }

        protected void OnDestroy()
        {
            // Closes a hover still open when the obstacle is destroyed, so it does not outlive the
            // obstacle.
            if (hover != null)
            {
                hover.Close();
                hover = null;
            }
        }
    }
}
