/*
 * A map object that starts locked and is unlocked by the player. Its locked or unlocked state is
 * appended to the base save string after an '@'. Clicking a locked bridge opens the locked-feature
 * popup, while other locked objects toggle RotatableToUnlockHover. Dropping the hover's tool on
 * the object calls StartUnlocking. The brush type unlocks at once; brushWithBuildingState starts a
 * timed build, and clicking the waiting object later runs Unpacking, after an unwrap animation for
 * the bridge. For the bridge, a shared feature status is kept in step, and land expansion opens
 * once it is unlocked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MovementEffects;
using UnityEngine;
using UnityEngine.UI;
using Hospital;
using I2.Loc;
using MyBeautyFactory;
using SimpleUI;
using MireTra;
using IsoEngine;

public class RotatableToUnlock : RotatableObject
{
    private static RotatableToUnlock lastSelected;
    private RotatableToUnlockHover hover;
    private IEnumerator<float> unlockingCoroutine;
    /// <summary>
    /// Guards against starting a second unwrap coroutine while the bridge's animation is still
    /// running.
    /// </summary>
    private bool isUnwrapping;
    private UnlockableObjectState objectState;
    /// <summary>
    /// Joins the base save text and the state, e.g. base text + '@' + "unlocked".
    /// </summary>
    private const char SEPARATOR = '@';
    private const string BRIDGE_TAG = "bridge";
    private const string MAIN_GATE_TAG = "main_gate";
    private const string EXPAND_LAND_UNLOCK_I2_TAG = "EXPAND_LAND_UNLOCK";

    public enum UnlockableObjectState
    {
        locked,
        unlocked
    }

    public UnlockableObjectState GetObjectState()
    {
        return objectState;
    }

    protected override void LoadFromString(string str, float timePassed, int actionsDone = 0)
    {
        // Only the part after the first '@' is read as the state. With no '@', objectState keeps
        // its current value, which is locked by default as the first enum member.
        var splits = str.Split(SEPARATOR);
        if (splits.Length > 1)
        {
            var splitedState = splits[1];

            try
            {
                // Enum.Parse is case-sensitive here. An unknown name is logged and falls back to
                // locked.
                objectState = (UnlockableObjectState) Enum.Parse(typeof(UnlockableObjectState), splitedState);
            }
            catch (Exception pException)
            {
                objectState = UnlockableObjectState.locked;
                Debug.LogError(string.Format("State parse failure: {0}", pException.Message));
            }
        }

        // The bridge's feature status is reset to locked and raised only when the save says
        // unlocked. SetFeatureStatus does nothing for other tags.
        SetFeatureStatus(UnlockableData.FeatureStatus.locked);
        if (string.Equals(Tag, BRIDGE_TAG))
        {
            if (objectState == UnlockableObjectState.unlocked)
            {
                SetFeatureStatus(UnlockableData.FeatureStatus.unlocked);
                HospitalAreasMapController.Map.AreasToBuyAvailable = true;//progress free expand after loading save file, unlock and place the bridge before expand land
            }
            else
            {
                EmulateTime(timePassed);
            }
        }
        else
        {
            // skip unlock if horizontally
            if ((int)actualRotation % 2 == 0)
            {
                // Any even rotation value counts, e.g. a rotation whose int value is 2 marks a
                // non-bridge object unlocked whatever was saved.
                objectState = UnlockableObjectState.unlocked;
            }
        }
    }

    protected override void AddToMap(bool addWithoutValidation = false)
    {
        base.AddToMap(addWithoutValidation);
        // Registers with the map controller's list; IsoDestroy removes the entry again.
        HospitalAreasMapController.Map.AddToRotatableToUnlockList(this);
    }

    protected override string SaveToString()
    {
        // Produces the "base@state" format that LoadFromString reads back.
        return string.Format("{0}{1}{2}", base.SaveToString(), SEPARATOR, objectState.ToString());
    }

    protected override void OnClickWorking()
    {
        // Clicks are ignored while visiting.
        if (VisitingController.Instance.IsVisiting)
            return;

        base.OnClickWorking();

        switch (objectState)
        {
            case UnlockableObjectState.locked:
                OnClickLocked();
                break;
            case UnlockableObjectState.unlocked:
                OnClickUnlocked();
                break;
        }
    }

    private void OnClickLocked()
    {
        SoundsController.Instance.PlayAddResourceInProdiction();

        // During the tutorial, a click on the main gate is ignored if the unlocking-hover
        // condition is already met, or if the tap-on-gate condition is not met yet.
        if (TutorialValues_MBF.IsTutorialEnabled() && string.Equals(Tag, MAIN_GATE_TAG))
        {
            if (TutorialConditions_MBF
                .IsFulfilled(new ShowUnlockingHoverTutorialCondition(this)))
            {
                return;
            }
            if (!TutorialConditions_MBF
                .IsFulfilled(new TapOnMainGateTutorialCondition()))
            {
                return;
            }
        }

        if (string.Equals(Tag, BRIDGE_TAG))
        {
            // The bridge skips the hover and opens the locked-feature popup instead. The confirm
            // callback switches the state to locked, starts a build lasting GetNeededTime, removes
            // the needed resources, reports analytics and closes the popup.
            var bridgeInfo = (RotatableObjectToUnlockInfo) info.infos;
            if (bridgeInfo != null)
            {
                UIManager.onGetPanelReference(UiPanel.LockedFeature)
                    .GetComponent<LockedFeaturePopupInitializer>()
                    .Initialize(LockedFeature.bridge,
                    HospitalAreasMapController.LAND_EXPAND_LEVEL_UNLOCK, 
                    () =>
                    {
                        state = State.locked;
                        EnforceStartBuildingWithTime(this.GetNeededTime());
                        GameState.Get().RemoveResourcesForFeatures(this.GetNeededResource(), this.GetHoverPosition());
                        AnalyticsController.instance.ReportBuildingFeature(AnalyticsBuildingAction.Build,
                            LockedFeature.bridge.ToString());
                        UIManager.onClosePanel(UiPanel.LockedFeature);
                    },
                    (GameState.Get().actualLevel >= HospitalAreasMapController.LAND_EXPAND_LEVEL_UNLOCK),
                    this.GetNeededResource().ToArray());
                UIManager.onShowPanel(UiPanel.LockedFeature);
            }             

            return;
        }

        // This local shadows the field, and the active hover may belong to another object. With no
        // hover active, a click opens one. With one active, a non-forced click closes it only if
        // the tutorial allows closing.
        var hover = RotatableToUnlockHover.GetActive();
        if (hover == null)
        {
            ShowHover();
        }
        else if (!isForceClick)
        {
            if (TutorialConditions_MBF
                .IsFulfilled(new HoverCloseEnabledTutorialCondition(HoverType.RotatableToUnlockHover)))
            {
                CloseHover();
            }
        }
    }

    protected virtual void OnClickUnlocked()
    {
    }

    private void ShowHover()
    {
        // Tapping elsewhere on the map closes the hover when the tutorial allows it.
        HospitalAreasMapController.Map.ChangeOnTouchType(_ =>
        {
            if (TutorialConditions_MBF.IsFulfilled(new HoverCloseEnabledTutorialCondition(HoverType.RotatableToUnlockHover)))
            {
                CloseHover();               
            }
        });
        
        // Any other panel opening closes the hover through UIComponent_OnShow. CloseHover and
        // OnDestroy unsubscribe.
        UIComponent.OnShowed += UIComponent_OnShow;
        // Open reuses one shared hover instance, so opening it here re-targets it to this object.
        hover = RotatableToUnlockHover.Open(this, OnHoverCloseByZoomGesture);
        hover.FitToHover();
    }

    private void OnHoverCloseByZoomGesture()
    {
        if (TutorialConditions_MBF.IsFulfilled(new HoverCloseEnabledTutorialCondition(HoverType.RotatableToUnlockHover)))
        {
            CloseHover();         
        }
    }

    private void CloseHover(bool closeWithNotif = true)
    {
        // Unsubscribes even when no hover is held, so the panel listener never outlives a close.
        UIComponent.OnShowed -= UIComponent_OnShow;
        if (hover != null)
        {
            if (closeWithNotif)
            {
                hover.CloseWithNotification();
            }
            else
            {
                hover.Close();
            }

            if (lastSelected != null)
            {
                lastSelected.SetBorderActive(false);
            }
        }

        hover = null;
    }

    public void StartUnlocking()
    {
        // Closes a draggable miniature that is still the active tool before unlocking begins.
        if (UIController.get.ActiveTool != null)
        {
            var miniature = UIController.get.ActiveTool.GetComponent<DraggableMiniature>();
            if (miniature != null)
            {
                miniature.Close();
            }
        }

        // Closes without sending the HoverClosed notification.
        CloseHover(false);
        SetFeatureStatus(UnlockableData.FeatureStatus.unlocking);

        var infos = (RotatableObjectToUnlockInfo) info.infos;
        if (infos != null)
        {
            // brush unlocks immediately, granting experience, stopping any unlock coroutine and
            // switching visuals. brushWithBuildingState starts a build of BuildTimeSeconds that
            // finishes through OnClickWaitForUser. Other types only change the feature status.
            switch (infos.RotatableToUnlockType)
            {
                case RotatableToUnlockType.brush:
                    objectState = UnlockableObjectState.unlocked;
                    AddExpBackend();
                    NotificationCenter.Instance.OnObjectCleaned.Invoke(new RotationNotificationEventArgs(info, 0, 0));
                    if (unlockingCoroutine != null)
                    {
                        Timing.KillCoroutine(unlockingCoroutine);
                        unlockingCoroutine = null;
                    }
                    ChangeVisualToUnlocked();
                    break;
                case RotatableToUnlockType.brushWithBuildingState:
                    state = State.locked;
                    EnforceStartBuildingWithTime(infos.BuildTimeSeconds);
                    break;
                default:
                    break;
            }
        }
    }

    public override void Notify(int id, object parameters = null)
    {
        base.Notify(id, parameters);
        // Notification id 1 carries the elapsed time as a float, which is passed to EmulateTime.
        // Other ids only reach the base.
        if (id == 1) EmulateTime((float) parameters);
    }

    public override int GetSpeedUpCost()
    {
        // The cost comes from the build start time, the needed duration and the tag. For
        // non-bridge tags the duration is 0.
        var timeDelta = GetNeededTime();
        var dollars = DiamondCostCalculator.GetCostForBuilding(BuildStartTime, timeDelta, Tag);
        return dollars;
    }

    protected override void OnClickWaitForUser()
    {
        if (VisitingController.Instance.IsVisiting)
            return;

        if (string.Equals(Tag, BRIDGE_TAG))
        {
            // Repeated clicks during the 0.87-second unwrap are ignored until Unwrap clears the
            // flag.
            if (isUnwrapping)
                return;
            isUnwrapping = true;
            Timing.RunCoroutine(Unwrap());
        }
        else
        {
            Unpacking();
        }
    }

    private void Unpacking()
    {
        // Runs the base wait-for-user handling and then marks the object unlocked. AddExpBackend
        // adds the experience resource itself, while ChangeVisualToUnlocked only animates it and
        // updates the counter.
        base.OnClickWaitForUser();
        objectState = UnlockableObjectState.unlocked;
        AddExpBackend();
        NotificationCenter.Instance.OnObjectCleaned.Invoke(new RotationNotificationEventArgs(info, 0, 0));
        if (unlockingCoroutine != null)
        {
            Timing.KillCoroutine(unlockingCoroutine);
            unlockingCoroutine = null;
        }
        
        SetFeatureStatus(UnlockableData.FeatureStatus.unlocked);
        if (string.Equals(Tag, BRIDGE_TAG))
        {
            // Only the bridge starts its quest tutorial after unlocking.
            TutorialController_MBF.Instance.StartTutorialForQuest(QuestType.Bridge);
        }
        ChangeVisualToUnlocked();
    }

    private void ChangeVisualToUnlocked(bool isFromSave = false)
    {
        // AddToMap here is this class's override, so the object is registered with the map
        // controller's list again as well.
        ForceRotation();
        Anchored = false;
        AddToMap();
        Anchored = true;
        if(!isFromSave)
        {
            // Experience particles start at the current pointer position. For the brush type, the
            // "clean" trigger goes to the first Animator under the map object at this position, if
            // there is one.
            AddExpVisual();
            var infos = (RotatableObjectToUnlockInfo) info.infos;
            if (infos.RotatableToUnlockType == RotatableToUnlockType.brush)
            {
                if (map.GetObject(new Vector2i(position.x, position.y)).transform.GetComponentInChildren<Animator>() != null)
                {
                    map.GetObject(new Vector2i(position.x, position.y)).transform.GetComponentInChildren<Animator>().SetTrigger("clean");
                }
            }
        }

        if (string.Equals(Tag, BRIDGE_TAG))
        {
            HospitalAreasMapController.Map.AreasToBuyAvailable = true;//progress free expand after bridge was placed
            // Unlocking the bridge opens land expansion and fades out the bridge fog.
            ReferenceHolder.Get().fogController.SetFogFadeOut(LockedFeature.bridge);
        }
    }

    private IEnumerator<float> Unwrap()
    {   
        // Without an Animator under the map object, only the wait runs before unpacking.
        if (map.GetObject(new Vector2i(position.x, position.y)).transform.GetComponentInChildren<Animator>() != null)
            map.GetObject(new Vector2i(position.x, position.y)).transform.GetComponentInChildren<Animator>().SetTrigger("Unwrap");
        yield return Timing.WaitForSeconds(0.87f); //time of animation
        isUnwrapping = false;
        Unpacking();
    }

    public override RectTransform GetHoverFrame()
    {
        return hover == null ? null : hover.hoverFrame;
    }

    private void AddExpBackend()
    {
        // Zero or negative experience grants nothing, both here and in AddExpVisual.
        var exp = GetInfos().ExpForUnlocking;
        if (exp > 0)
        {
            GameState.Get().AddResource(ResourceType.Exp, exp, EconomySource.BuildingBuilt);
        }
    }

    private void AddExpVisual()
    {
        var expReward = GetInfos().ExpForUnlocking;
        if (expReward > 0)
        {
             ReferenceHolder.Get().giftSystem.CreateGiftParticle(GiftType.Exp, Camera.main.ScreenToWorldPoint(Input.mousePosition),
                expReward, 0f, 1.75f, Vector3.one, new Vector3(1,1,1), null, null, () =>
                {
                    // Runs when the particle finishes; the resource itself was already added by
                    // AddExpBackend.
                    GameState.Get().UpdateCounter(ResourceType.Exp, expReward);
                });
        }
    }

    public RotatableObjectToUnlockInfo GetInfos()
    {
        return (RotatableObjectToUnlockInfo) info.infos;
    }

    private void UIComponent_OnShow(UiPanel panel)
    {
        // Tutorial avatar panels are exempt. Any other panel resets the map's touch action and
        // closes the hover.
        if (panel != UiPanel.TutorialHudAvatarSidePanel && panel != UiPanel.TutorialHudAvatarPanel)
        {
            HospitalAreasMapController.Map.ResetOntouchAction();
            CloseHover();
        }
    }

    public override void IsoDestroy()
    {
        // Leaves the map controller's list before the base destroy runs.
        HospitalAreasMapController.Map.RemoveRotatableToUnlockFromList(this);
        base.IsoDestroy();
    }

    protected void OnDestroy()
    {
        UIComponent.OnShowed -= UIComponent_OnShow;
        CancelInvoke();
    }

    /// <summary>
    /// Left empty so that no badge system is created for these objects.
    /// </summary>
    public override void InstantiateBadgeSystem()
    {
    }

    private List<NeededResource> GetNeededResource()
    {
        // Only the bridge has resource and time requirements; other tags get null here and 0 from
        // GetNeededTime.
        if (string.Equals(Tag, BRIDGE_TAG))
        {
            return ReferenceHolder.Get().unlockableStaticsController.GetNeededResources(LockedFeaturesDataHolder.ToEnum<LockedFeature>(BRIDGE_TAG));
        }

        return null;
    }

    private int GetNeededTime()
    {
        if (string.Equals(Tag, BRIDGE_TAG))
        {
            return ReferenceHolder.Get().unlockableStaticsController.GetUnlockTime(LockedFeaturesDataHolder.ToEnum<LockedFeature>(BRIDGE_TAG));
        }

        return 0;
    }

    private void SetFeatureStatus(UnlockableData.FeatureStatus status)
    {
        if (string.Equals(Tag, BRIDGE_TAG))
        {
            ReferenceHolder.Get().unlockableStaticsController.SetFeatureStatus(LockedFeaturesDataHolder.ToEnum<LockedFeature>(BRIDGE_TAG), status);
        }
    }
}
