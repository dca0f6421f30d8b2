/*
 * Drives the concierge hut: the character's animation and a gift badge follow order-state events
 * from ConciergeServiceController. Initialize subscribes every handler, and OnDestroy and
 * IsoDestroy remove them all. Clicks pass a tutorial gate, close any open badge, and open the
 * concierge popup once the hut is unlocked and its open state is shown. ConciergeBadgeController
 * forwards badge clicks to the same hut.
 */
using UnityEngine.Events;
using I2.Loc;
using Hospital;
using MyBeautyFactory;
using UnityEngine;

public class Concierge : StaticInteractableObject
{
    [SerializeField] private Animator characterAnimator;
    [SerializeField] private Animator badgeAnimator;
    [SerializeField] SpriteRenderer badgeGiftRenderer;

    private static readonly string CONCIERGE_INPROGRESS_ANIM_TRIGGER = "giftOrdered";
    private static readonly string CONCIERGE_READY_ANIM_TRIGGER = "giftReceived";
    private static readonly string CONCIERGE_COMPLETED_ANIM_TRIGGER = "giftOpened";
    private static string FLOAT_LOCALIZATION_KEY = "CONCIERGE_FLOAT";
    /// <summary>
    /// True while the badge is shown, so Open and Close triggers each fire only once per cycle.
    /// </summary>
    private bool badgeState = false;
    
    public override void Initialize()
    {
        base.Initialize();
        SetFeatureView(GetStatus());

        // Each handler is removed before it is added, so calling Initialize again never subscribes
        // it twice.
        ConciergeServiceController.OnServiceStateChanged -= UpdateCharacterAnimation;
        ConciergeServiceController.OnServiceStateChanged += UpdateCharacterAnimation;
        ConciergeServiceController.OnServiceStateChanged -= ShowBadge;
        ConciergeServiceController.OnServiceStateChanged += ShowBadge;
        ConciergeServiceController.OnButtonPressed -= CloseBadge;
        ConciergeServiceController.OnButtonPressed += CloseBadge;

        StaticInteractableObjectChangeFeatureStatus -= Concierge_StaticInteractableObjectChangeFeatureStatus;
        StaticInteractableObjectChangeFeatureStatus += Concierge_StaticInteractableObjectChangeFeatureStatus;
    }

    /// <summary>
    /// The status argument is ignored; any status change recomputes the HUD concierge button
    /// visibility from the tutorial conditions.
    /// </summary>
    private void Concierge_StaticInteractableObjectChangeFeatureStatus(UnlockableData.FeatureStatus obj)
    {
        UIManager.onGetPanelReference(UiPanel.MainUI).GetComponent<HUDPanelUI>()
            .SetConciergeAccessButtonActive(TutorialConditions_MBF.ShowConciergeButton());
    }

    public override MyBeautyFactory.LockedFeature GetLockedFeatureType()
    {
        return LockedFeature.concierge;
    }

    protected override bool IsBlockedByTutorial()
    {
        // Until the tutorial condition is met, the click is blocked even during a visit; only the
        // message is skipped while visiting.
        if (!TutorialConditions_MBF.IsFulfilled(new EnableClickConciergeHutTutorialCondition()))
        {
            if (!VisitingController.Instance.IsVisiting)
            {
                MessageController.instance.ShowMessage(ScriptLocalization.Get(FLOAT_LOCALIZATION_KEY));
            }
            return true;
        }
        return false;
    }

    protected override UnityEngine.Events.UnityAction SetOnClickAction()
    {
        UnityEngine.Events.UnityAction unityAction = new UnityEngine.Events.UnityAction(() =>
        {
            // Clicking the hut dismisses a shown badge before the popup logic runs.
            if (badgeState)
            {
                CloseBadge();
            }
            var initializer = UIManager.onGetPanelReference(UiPanel.EnhancedConciergePopup).GetComponent<EnhancedConciergeInitializer>();
            // Opens only if the open-state object is active, the panel has the initializer
            // component (Unity's null check), and the status is unlocked.
            if (openStateObject.activeInHierarchy
                && initializer
                && this.GetStatus() == UnlockableData.FeatureStatus.unlocked)
            {
                initializer.Open();
            }
        });

        return unityAction;
    }

    private void UpdateCharacterAnimation(ConciergeServiceController.ConciergeServiceOrderState state)
    {
        // All three triggers are reset first, so a trigger left set by an earlier state cannot
        // fire after the new one.
        characterAnimator.ResetTrigger(CONCIERGE_INPROGRESS_ANIM_TRIGGER);
        characterAnimator.ResetTrigger(CONCIERGE_READY_ANIM_TRIGGER);
        characterAnimator.ResetTrigger(CONCIERGE_COMPLETED_ANIM_TRIGGER);

        switch (state)
        {
            case ConciergeServiceController.ConciergeServiceOrderState.InProgress:
                characterAnimator.SetTrigger(CONCIERGE_INPROGRESS_ANIM_TRIGGER);
                break;
            case ConciergeServiceController.ConciergeServiceOrderState.ReadyToCollect:
                characterAnimator.SetTrigger(CONCIERGE_READY_ANIM_TRIGGER);
                break;
            // Every state other than InProgress and ReadyToCollect, including unknown ones, plays
            // the giftOpened trigger.
            case ConciergeServiceController.ConciergeServiceOrderState.WaitingForPlayerOrder:
                characterAnimator.SetTrigger(CONCIERGE_COMPLETED_ANIM_TRIGGER);
                break;
            case ConciergeServiceController.ConciergeServiceOrderState.Tutorial:
                characterAnimator.SetTrigger(CONCIERGE_COMPLETED_ANIM_TRIGGER);
                break;
            case ConciergeServiceController.ConciergeServiceOrderState.Default:
                characterAnimator.SetTrigger(CONCIERGE_COMPLETED_ANIM_TRIGGER);
                break;
            default:
                characterAnimator.SetTrigger(CONCIERGE_COMPLETED_ANIM_TRIGGER);
                break;
        }
    }

    private void ShowBadge(ConciergeServiceController.ConciergeServiceOrderState state)
    {
        // Shows the badge only for ReadyToCollect, when it is not already shown, none of the
        // delivery, lootbox summary or open-box panels is on the stack, and both badge references
        // are assigned.
        if (!badgeState && state == ConciergeServiceController.ConciergeServiceOrderState.ReadyToCollect
             && !UIManager.isPanelOnStack(UiPanel.EnhancedDeliveryPopup) 
             && !UIManager.isPanelOnStack(UiPanel.LootboxSummaryScreen)
             && !UIManager.isPanelOnStack(UiPanel.OpenBoxPopupNew)
             && badgeGiftRenderer != null && badgeAnimator != null)
        {
            // Tier picks the gift sprite: 1 basic, 2 special, 3 finest; any other value, for
            // example 0 or 4, falls back to basic.
            switch (ConciergeServiceSynchronizer.Instance.CurrentServiceTier)
            {
                case 1:
                    badgeGiftRenderer.sprite = ResourcesHolder.Get().basicGift;
                    break;
                case 2:
                    badgeGiftRenderer.sprite = ResourcesHolder.Get().specialGift;
                    break;
                case 3:
                    badgeGiftRenderer.sprite = ResourcesHolder.Get().finestGift;
                    break;
                default:
                    badgeGiftRenderer.sprite = ResourcesHolder.Get().basicGift;
                    break;
            }
            badgeState = true;
            // badgeState is set before the trigger, so a second ReadyToCollect event leaves the
            // badge alone until CloseBadge runs.
            badgeAnimator.SetTrigger("Open");
        }
    }

    private void CloseBadge()
    {
        // Does nothing when no badge is shown, so repeated button presses send Close only once.
        if (badgeState)
        {
            badgeState = false;
            badgeAnimator.SetTrigger("Close");
        }
    }

    private void OnDestroy()
    {
        UnsubscribeAllEvents();
    }

    public override void IsoDestroy()
    {
        UnsubscribeAllEvents();
    }

    /// <summary>
    /// The handlers on ConciergeServiceController are static events, so they are removed here to
    /// keep them from calling into a destroyed hut.
    /// </summary>
    private void UnsubscribeAllEvents()
    {
        StaticInteractableObjectChangeFeatureStatus -= Concierge_StaticInteractableObjectChangeFeatureStatus;
        ConciergeServiceController.OnServiceStateChanged -= UpdateCharacterAnimation;
        ConciergeServiceController.OnServiceStateChanged -= ShowBadge;
        ConciergeServiceController.OnButtonPressed -= CloseBadge;
    }
}

namespace Hospital
{
    /// <summary>
    /// Passes clicks on the badge to the hut, so the badge follows the same tutorial gate and popup
    /// logic.
    /// </summary>
    public class ConciergeBadgeController : SuperObject
    {
        [SerializeField] private Concierge concierge;
        public override void OnClick()
        {
            concierge.OnClick();
        }

        /// <summary>
        /// Its body is empty, so destroying the badge leaves the hut's subscriptions in place.
        /// </summary>
        public override void IsoDestroy()
        {
        }
    }
}
