/*
 * Drives a map object through the unlock states kept in unlockableStaticsController, keyed by
 * GetLockedFeatureType. A level-up turns locked into unlockable. Confirming the popup pays
 * resources and starts a countdown coroutine that saves its progress, and a click on the finished
 * object unpacks it. Initialize must run first: it subscribes to events, caches the click action
 * and resumes any countdown in progress. While visiting, only the closed or open object is shown,
 * chosen by the visited level.
 */
using MyBeautyFactory;
using MireTra;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using MovementEffects;

public abstract class StaticInteractableObject : Hospital.SuperObject {


    /// <summary>
    /// Filled by Initialize and run at the end of OnClick for the unlocked, unlocking and default
    /// statuses.
    /// </summary>
    private UnityAction _onClickAction;


    /// <summary>
    /// Opened by SetUnlockingHover and cleared when the hover closes; UnlockingProgress writes its
    /// progress bar only while this is set.
    /// </summary>
    private SimpleUI.UnlockFeatureHover hover;
    private SimpleUI.ProgressPanelHover progressPanel;
    /// <summary>
    /// Kept so any restart of the countdown stops the previous one first, leaving only one loop
    /// reducing buildTimeLeft.
    /// </summary>
    private Coroutine buildingCoroutine;

    [SerializeField]
    protected Vector3 hoverPosition;
    [SerializeField]
    protected GameObject closedStateObject;
    [SerializeField]
    protected GameObject unlockingStateObject;
    [SerializeField]
    protected GameObject readyToUnpackStateObject;
    [SerializeField]
    protected GameObject openStateObject;

    /// <summary>
    /// Minimum player level, compared with &gt;= in IsLevelProper and against the visited save's
    /// level in SetFeatureViewWhenVisiting.
    /// </summary>
    [SerializeField]
    protected int UNLOCK_LEVEL = 10;
    [SerializeField]
    protected int buildTime;

    /// <summary>
    /// Enabled for every status except unlocked.
    /// </summary>
    [SerializeField]
    protected CapsuleCollider lockedCollider;

    /// <summary>
    /// Starts with an empty handler, so Invoke works with no subscribers; SetFeatureView raises it
    /// with each status it shows.
    /// </summary>
    public event Action<UnlockableData.FeatureStatus> StaticInteractableObjectChangeFeatureStatus = x => { };

    protected abstract UnityAction SetOnClickAction();
    public abstract LockedFeature GetLockedFeatureType();

    /// <summary>
    /// Seconds left in the running countdown; -1 after completion or a paid speed-up. Any value at
    /// or below zero ends the UnlockingProgress loop at its next check.
    /// </summary>
    private float buildTimeLeft;

    /// <summary>
    /// The total time comes from the controller, not from the buildTime field.
    /// </summary>
    public int GetBuildTime()
    {
        return ReferenceHolder.Get().unlockableStaticsController.GetUnlockTime(this.GetLockedFeatureType());
    }

    public float GetBuildTimeLeft()
    {
        return ReferenceHolder.Get().unlockableStaticsController.GetUnlockTimeLeft(this.GetLockedFeatureType());
    }

    /// <summary>
    /// Callers pass truncated floats, so 12.7 seconds left is saved as 12.
    /// </summary>
    public void SetBuildTimeLeft(int time)
    {
        ReferenceHolder.Get().unlockableStaticsController.SetUnlockTimeLeft(this.GetLockedFeatureType(), time);
    }

    /// <summary>
    /// Removing each handler before adding it keeps repeated Initialize calls from subscribing
    /// twice.
    /// </summary>
    public virtual void Initialize()
    {
        Hospital.VisitingController.Instance.InVisitingState -= SetFeatureViewWhenVisiting;
        Hospital.VisitingController.Instance.InVisitingState += SetFeatureViewWhenVisiting;




        this._onClickAction = this.SetOnClickAction();

        if (!Hospital.VisitingController.Instance.IsVisiting)
        {
            if (GetStatus() == UnlockableData.FeatureStatus.locked)
            {
                GameState.OnLevelUp -= GameState_OnLevelUp;
                GameState.OnLevelUp += GameState_OnLevelUp;
            }
            else if (GetStatus() == UnlockableData.FeatureStatus.unlocking)
            {
                if (buildingCoroutine != null)
                {
                    StopCoroutine(buildingCoroutine);
                }
                // Resumes from the saved time minus GameState's IndependentTimeInterval. Example:
                // 300 saved and an interval of 120 resumes at 180. A result at or below zero skips
                // the loop, so the feature goes straight to readyToUnpack.
                buildTimeLeft = GetBuildTimeLeft() - GameState.Get().IndependentTimeInterval;
                buildingCoroutine = StartCoroutine(UnlockingProgress());
            }
        }
        if (lockedCollider != null)
        {
            // The collider stays on through locked, unlockable, unlocking and readyToUnpack.
            lockedCollider.enabled = GetStatus() != UnlockableData.FeatureStatus.unlocked;
        }
    }

    /// <summary>
    /// Hides all four state objects and then shows one; locked and unlockable share the closed
    /// object, and any other status shows the open one. All four references must be assigned.
    /// </summary>
    protected void SetFeatureView(UnlockableData.FeatureStatus status)
    {
        closedStateObject.gameObject.SetActive(false);
        unlockingStateObject.gameObject.SetActive(false);
        readyToUnpackStateObject.gameObject.SetActive(false);
        openStateObject.gameObject.SetActive(false);
        switch (status)
        {
            case UnlockableData.FeatureStatus.locked:
                closedStateObject.gameObject.SetActive(true);
                break;
            case UnlockableData.FeatureStatus.unlockable:
                closedStateObject.gameObject.SetActive(true);
                break;
            case UnlockableData.FeatureStatus.unlocking:
                unlockingStateObject.gameObject.SetActive(true);
                break;
            case UnlockableData.FeatureStatus.readyToUnpack:
                readyToUnpackStateObject.gameObject.SetActive(true);
                break;
            case UnlockableData.FeatureStatus.unlocked:
                openStateObject.gameObject.SetActive(true);
                break;
            default:
                openStateObject.gameObject.SetActive(true);
                break;
        }

        StaticInteractableObjectChangeFeatureStatus.Invoke(status);
    }

    /// <summary>
    /// Handler for VisitingController's visiting event. It toggles only the closed and open
    /// objects, using the player's own level when visitSave is null. Example: UNLOCK_LEVEL 10 and a
    /// visited level of 12 shows the open object.
    /// </summary>
    protected void SetFeatureViewWhenVisiting(bool isVisit, Hospital.Save visitSave)
    {
        if (closedStateObject == null || openStateObject == null)
            return;
        
        closedStateObject.gameObject.SetActive(false);
        openStateObject.gameObject.SetActive(false);

        int visitLevel = visitSave != null ? visitSave.Level : GameState.Get().actualLevel;
        if (visitLevel >= UNLOCK_LEVEL)
            openStateObject.gameObject.SetActive(true);
        else
            closedStateObject.gameObject.SetActive(true);
    }
    /// <summary>
    /// Moves a locked feature to unlockable once the level reaches UNLOCK_LEVEL; later level-ups
    /// find another status and do nothing. The view is not changed here.
    /// </summary>
    private void GameState_OnLevelUp()
    {
        if (GetStatus() == UnlockableData.FeatureStatus.locked && IsLevelProper())
        {
            ReferenceHolder.Get().unlockableStaticsController.SetFeatureStatus(GetLockedFeatureType(), UnlockableData.FeatureStatus.unlockable);
        }
    }

    /// <summary>
    /// Hook for subclasses; when true, clicks on a locked or unlockable feature show no popup.
    /// </summary>
    protected virtual bool IsBlockedByTutorial()
    {
        return false;
    }

    public override void OnClick()
    {
        if (!Hospital.VisitingController.Instance.IsVisiting)
        {
            // Sent for every click outside visiting, before the level check.
            NotificationCenter.Instance.OnClickStaticInteractable.Invoke(new LockedFeatureEventArgs(GetLockedFeatureType(), this.GetStatus()));
            SoundsController.Instance.PlayAddResourceInProdiction();

            if (IsLevelProper())
            {
                var status = GetStatus();
                switch (status)
                {
                    case UnlockableData.FeatureStatus.unlocked:
                        // Recreates the action if it was never cached.
                        if (this._onClickAction == null)
                        {
                            this._onClickAction = this.SetOnClickAction();
                        }
                        break;
                    case UnlockableData.FeatureStatus.locked:
                    case UnlockableData.FeatureStatus.unlockable:
                        if (this.IsBlockedByTutorial())
                        {
                            return;
                        }
                        // StartUnlockingFeature is the popup's confirm callback; the popup also
                        // receives the resources the unlock needs.
                        UIManager.onGetPanelReference(UiPanel.LockedFeature).GetComponent<LockedFeaturePopupInitializer>().
                            Initialize(GetLockedFeatureType(), UNLOCK_LEVEL, () => StartUnlockingFeature(), true,
                            GetFeatureResources().ToArray(), null, null,
                            new LockedFeaturePopupInitializer.Data(this.GetLockedFeatureType()));
                        UIManager.onShowPanel(UiPanel.LockedFeature);
                        return;
                    case UnlockableData.FeatureStatus.unlocking:

                        // Reloads the saved time so the hover opens with the controller's value.
                        buildTimeLeft = GetBuildTimeLeft();
                        this.SetUnlockingHover();
                        break;
                    default:
                        // Covers readyToUnpack; Unpack runs as a MovementEffects coroutine, and
                        // the click action still runs afterward.
                        Timing.RunCoroutine(Unpack());
                        break;
                }
            }
            else
            {
                // Below the unlock level, the popup gets no callback, so it can only be dismissed.
                UIManager.onGetPanelReference(UiPanel.LockedFeature).GetComponent<LockedFeaturePopupInitializer>().
                                            Initialize(GetLockedFeatureType(), UNLOCK_LEVEL, null, false, null, null, null,
                                            new LockedFeaturePopupInitializer.Data(this.GetLockedFeatureType()));
                UIManager.onShowPanel(UiPanel.LockedFeature);

                return;
            }

            this._onClickAction();
        }
    }
    /// <summary>
    /// The status becomes unlocking before the coroutine starts. This order matters because
    /// UnlockingProgress exits at once for any other status, and StartCoroutine runs it up to its
    /// first yield straight away.
    /// </summary>
    private void StartUnlockingFeature()
    {
        ReferenceHolder.Get().unlockableStaticsController.SetFeatureStatus(GetLockedFeatureType(), UnlockableData.FeatureStatus.unlocking);
        SetFeatureView(UnlockableData.FeatureStatus.unlocking);
        GameState.Get().RemoveResourcesForFeatures(GetFeatureResources(), hoverPosition);

        // The full build time is stored locally and saved before the hover and countdown read it.
        this.buildTimeLeft = this.GetBuildTime();
        SetBuildTimeLeft((int)buildTimeLeft);

        this.SetUnlockingHover();

        AnalyticsController.instance.ReportBuildingFeature(AnalyticsBuildingAction.Build, GetLockedFeatureType().ToString());

        if (this.buildingCoroutine != null)
        {
            this.StopCoroutine(this.buildingCoroutine);
        }
        this.buildingCoroutine = this.StartCoroutine(UnlockingProgress());

        UIManager.onClosePanel(UiPanel.LockedFeature);

        NotificationCenter.Instance.LockedFeatureStatusChanged.Invoke(new LockedFeatureEventArgs(this.GetLockedFeatureType(), UnlockableData.FeatureStatus.unlocking));
    }

    private void UnlockStaticObject()
    {
        ReferenceHolder.Get().unlockableStaticsController.SetFeatureStatus(GetLockedFeatureType(), UnlockableData.FeatureStatus.unlocked);
        UIManager.onClosePanel(UiPanel.LockedFeature);
        ReferenceHolder.Get().fogController.SetFogFadeOut(GetLockedFeatureType());
    }

    public override void IsoDestroy()
    {
    }

    /// <summary>
    /// Advances a running countdown by timePassed, clamped at zero. Example: 50 left and 80 passed
    /// gives 0; a running UnlockingProgress then finishes at its next check.
    /// </summary>
    public void EmulateTime(float timePassed)
    {
        if (GetStatus() == UnlockableData.FeatureStatus.unlocking && this.buildTimeLeft > 0f && timePassed > 0f)
        {
            this.buildTimeLeft = Mathf.Max(0f, this.buildTimeLeft - timePassed);
            SetBuildTimeLeft((int)buildTimeLeft);
        }
    }

    /// <summary>
    /// Every 0.1 s, takes 0.1 off the timer and saves the truncated value. While the hover is open,
    /// the bar shows elapsed time as total minus left. Example: total 60 and 45.3 left shows 14.7
    /// and saves 45.
    /// </summary>
    private System.Collections.IEnumerator UnlockingProgress()
    {
        if (GetStatus() != UnlockableData.FeatureStatus.unlocking)
        {
            yield break;
        }
        while (this.buildTimeLeft > 0f)
        {
            if (this.hover != null && this.hover.GetProgressPanel() != null)
            {
                int remainTEMP = 0;
                this.hover.GetProgressPanel().SetMaxValue(this.GetBuildTime());
                this.hover.GetProgressPanel().SetValue(this.GetBuildTime() - this.buildTimeLeft, ref remainTEMP);
                this.hover.GetProgressPanel().SetSpeedUpCostText(this.buildTimeLeft, this.GetBuildTime());
            }

            this.buildTimeLeft -= 0.1f;
            SetBuildTimeLeft((int)buildTimeLeft);
            yield return new WaitForSeconds(0.1f);
        }
        // After the loop, the saved time is zeroed and the status moves to readyToUnpack; an
        // unpack click then finishes the unlock.
        SetBuildTimeLeft(0);
        ReferenceHolder.Get().unlockableStaticsController.SetFeatureStatus(GetLockedFeatureType(), UnlockableData.FeatureStatus.readyToUnpack);
        SetFeatureView(UnlockableData.FeatureStatus.readyToUnpack);

        this.buildTimeLeft = -1f;
        if (this.hover != null)
        {
            this.hover.Close();
        }
    }

    /// <summary>
    /// The cost comes from the saved remaining time. If the player can pay, the diamonds are
    /// removed and the timer is set to -1, which lets the running countdown complete on its next
    /// step. Otherwise the diamond section of the shop opens and the active hover closes.
    /// </summary>
    public void TryToSpeedUp()
    {
        var diamondCost = DiamondCostCalculator.GetCostForAction(GetBuildTimeLeft(), GetBuildTime(), string.Empty);
        if (GameState.Get().DiamondAmount >= diamondCost)
        {
            GameState.Get().RemoveDiamonds(diamondCost, EconomySource.SpeedUpBuilding, true);
            this.buildTimeLeft = -1f;
        }
        else
        {
            var iapShop = UIManager.onGetPanelReference(UiPanel.IAPShopPopup).GetComponent<IAPShopUI>();
            iapShop.Open(IAPShopSection.sectionDiamonds,null,true);

            UIManager.onShowPanel(UiPanel.IAPShopPopup);
            SimpleUI.UnlockFeatureHover.GetActive().Close();
        }
    }

    /// <summary>
    /// The status becomes unlocked and is announced before the 0.87 s wait for the unwrap
    /// animation. A second click during the wait therefore takes the unlocked branch of OnClick.
    /// </summary>
    private IEnumerator<float> Unpack()
    {
        ReferenceHolder.Get().unlockableStaticsController.SetFeatureStatus(GetLockedFeatureType(), UnlockableData.FeatureStatus.unlocked);
        NotificationCenter.Instance.LockedFeatureStatusChanged.Invoke(new LockedFeatureEventArgs(GetLockedFeatureType(), UnlockableData.FeatureStatus.unlocked));
        if (lockedCollider != null)
        {
            lockedCollider.enabled = false;
        }

        if (readyToUnpackStateObject.transform.GetComponentInChildren<Animator>() != null)
        {
            readyToUnpackStateObject.transform.GetComponentInChildren<Animator>().SetTrigger("Unwrap");
        }
        yield return Timing.WaitForSeconds(0.87f);

        // The particle is placed on the ground plane (y = 0); saltZone moves it 15 units toward
        // negative z.
        Vector3 particlePosition = GetLockedFeatureType() == LockedFeature.saltZone ?
            new Vector3(readyToUnpackStateObject.transform.position.x, 0, readyToUnpackStateObject.transform.position.z - 15) :
            new Vector3(readyToUnpackStateObject.transform.position.x, 0, readyToUnpackStateObject.transform.position.z);

        // The offset is (-5, 5√2 ≈ 7.07, -5) from the ground point, and the particle is scaled to
        // 1.4.
        var fp1 = UnityEngine.GameObject.Instantiate(ResourcesHolder.Get().ParticleUnpack, particlePosition
            + new Vector3(-5,  5 * Mathf.Sqrt(2), -5), UnityEngine.Quaternion.Euler(0, 0, 0));
        fp1.transform.localScale = Vector3.one * 1.4f;
        fp1.SetActive(true);

        // The open object is shown only after the particles, followed by the subclass hook and the
        // fog fade.
        SetFeatureView(UnlockableData.FeatureStatus.unlocked);
        PostUnpack();
        ReferenceHolder.Get().fogController.SetFogFadeOut(GetLockedFeatureType());
    }
    protected virtual void PostUnpack() { }

    /// <summary>
    /// Example: level 10 with UNLOCK_LEVEL 10 is proper.
    /// </summary>
    private bool IsLevelProper()
    {
        return GameState.Get().actualLevel >= UNLOCK_LEVEL;
    }

    /// <summary>
    /// Read from the controller on each call, never cached, so it reflects status changes made
    /// elsewhere.
    /// </summary>
    protected UnlockableData.FeatureStatus GetStatus()
    {
        return ReferenceHolder.Get().unlockableStaticsController.GetFeatureUnlockingStatus(GetLockedFeatureType());
    }

    private System.Collections.Generic.List<NeededResource> GetFeatureResources()
    {
        return ReferenceHolder.Get().unlockableStaticsController.GetNeededResources(GetLockedFeatureType());
    }

    /// <summary>
    /// Replaces the map's touch handler so that the next map touch stops the camera, restores the
    /// handler and closes this hover. Then it opens the hover with the total build time and places
    /// it at hoverPosition.
    /// </summary>
    private void SetUnlockingHover()
    {
        ReferenceHolder.Get().engine.GetMap<Hospital.HospitalAreasMapController>().ChangeOnTouchType(x =>
        {
            ReferenceHolder.Get().engine.MainCamera.StopCameraMoveAnywayAndUnblockPlayerInteraction();
            ReferenceHolder.Get().engine.GetMap<Hospital.HospitalAreasMapController>().ResetOntouchAction();
            SimpleUI.UnlockFeatureHover.activeHover.Close();
            this.hover = null;
            this.progressPanel = null;
        });
        this.hover = SimpleUI.UnlockFeatureHover.Open(GetBuildTime(), this, I2.Loc.ScriptLocalization.Get(GetHoverLocalizationTerm()), CloseBuildingHover);
        this.progressPanel = hover.GetProgressPanel();
        this.hover.SetWorldPointHovering(this.hoverPosition);
        this.hover.FitToHover();
    }

    /// <summary>
    /// Only four features have a title term; any other feature gets an empty term.
    /// </summary>
    private string GetHoverLocalizationTerm()
    {
        switch (GetLockedFeatureType())
        {
            case LockedFeature.orchard:
                return "ORCHARD_AREA";
            case LockedFeature.saltZone:
                return "SEA_SALT_FIELS_AREA";
            case LockedFeature.clayZone:
                return "CLAY_CLIFF_AREA";
            case LockedFeature.concierge:
                return "CONCIERGE";
            default:
                return String.Empty;
        }
    }

    /// <summary>
    /// Hover close callback; the active-hover check allows this to run when no hover is open.
    /// </summary>
    private void CloseBuildingHover()
    {
        if (SimpleUI.UnlockFeatureHover.GetActive() != null)
        {
            SimpleUI.UnlockFeatureHover.GetActive().Close();
        }
        this.hover = null;
        this.progressPanel = null;
    }

    /// <summary>
    /// Unsubscribes from both events that Initialize adds.
    /// </summary>
    private void OnDestroy()
    {
        GameState.OnLevelUp -= GameState_OnLevelUp;
        Hospital.VisitingController.Instance.InVisitingState -= SetFeatureViewWhenVisiting;
    }

}
