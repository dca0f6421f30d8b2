/*
 * Drives a tutorial step in which the player must collect a set number of elixirs of one medicine
 * from probe tables. The remaining count starts at a fixed value and is lowered on start for each
 * table with the step's flag that is already waiting for the player. It drops again with each
 * matching collect notification, and reaching zero advances the set. Two pointers alternate: an
 * in-game hand over the first table holding the medicine, shown only while no hover or draggable
 * miniature is open, and a UI arrow on the hover's collect element while a hover for a waiting
 * table is open. Subscriptions made on start are removed on completion and on destroy.
 */
using Hospital;
using IsoEngine;
using System.Collections.Generic;
using UnityEngine;

public class CollectElixirStep : BaseTutorialStep
{
    /// <summary>
    /// Table the in-game pointer targets: the first one GetAllFullProbeTables returns, picked again
    /// on show and after each collect. Null keeps the pointer hidden.
    /// </summary>
    ProbeTable probeTable;

    private readonly Vector2 arrowPosition = new Vector2(10, -60);
    private string medicineTag;

    /// <summary>
    /// Elixirs still to collect. Example: starting at 3 with one flagged table already waiting for
    /// the player, UpdateAmount leaves 2; with three such tables it reaches 0 and the step is
    /// skipped at once.
    /// </summary>
    private int AmountToCollect = 3;

    /// <summary>
    /// Grid positions checked by GetSwipeAnimation; a table standing on one of these gets its own
    /// sideways swipe animation instead of pointing down.
    /// </summary>
    private Vector2i PlantFrame3 = new Vector2i(60, 67);
    private Vector2i PlantFrame2 = new Vector2i(62, 67);
    private Vector2i PlantFrame1 = new Vector2i(64, 67);

    protected override void SubscribeToCompleteNotification()
    {
        // The tag must be set before UpdateAmount and before any handler compares collected
        // medicine or produced elixirs against it.
        medicineTag = stepInfo.TargetMachineTag;
        UpdateAmount();
        // The skip happens before any subscription, so a step that starts already done leaves no
        // handlers attached.
        if (AmountToCollect <= 0)
        {
            set.SetNextStep();
            return;
        }
        // The CheckIndicator hooks re-evaluate the in-game pointer whenever a hover or miniature
        // opens or closes; the other handlers toggle the UI arrow and the hover blink.
        NotificationCenter.Instance.BluePotionsCollected.Notification += new NotificationCenter.Notifier<BluePotionsCollectedEventArgs>.EventHandler(BluePotions_Notification);

        NotificationCenter.Instance.ProbeTableDraggableMiniatureClosed.Notification += new NotificationCenter.Notifier<ProbeTableHoverEventArgs>.EventHandler(CheckIndicator);
        NotificationCenter.Instance.ProbeTableDraggableMiniatureClosed.Notification += new NotificationCenter.Notifier<ProbeTableHoverEventArgs>.EventHandler(ProbeTableDraggableMiniatureClosed_Notification);
        NotificationCenter.Instance.ProbeTableDraggableMiniatureShowed.Notification += new NotificationCenter.Notifier<ProbeTableHoverEventArgs>.EventHandler(ProbeTableDraggableMiniatureShowed_Notification);

        NotificationCenter.Instance.ProbeTableHoverClosed.Notification += new NotificationCenter.Notifier<ProbeTableHoverEventArgs>.EventHandler(CheckIndicator);
        NotificationCenter.Instance.ProbeTableHoverOpened.Notification += new NotificationCenter.Notifier<ProbeTableHoverEventArgs>.EventHandler(CheckIndicator);
        NotificationCenter.Instance.ProbeTableHoverClosed.Notification += new NotificationCenter.Notifier<ProbeTableHoverEventArgs>.EventHandler(ProbeTableHoverClosed_Notification);
        NotificationCenter.Instance.ProbeTableHoverOpened.Notification += new NotificationCenter.Notifier<ProbeTableHoverEventArgs>.EventHandler(ProbeTableHoverOpened_Notification);
    }

    /// <summary>
    /// Lowers AmountToCollect by one for every table in the scene with the step's flag whose state
    /// is waitingForUser; tables with other flags or states leave it unchanged.
    /// </summary>
    private void UpdateAmount()
    {
        ProbeTable[] probeTables = GameObject.FindObjectsOfType<ProbeTable>();
        foreach (ProbeTable table in probeTables)
        {
            if (table.flag == stepInfo.probeTableFlag)
            {
                if (table.GetTableState() == TableState.waitingForUser)
                {
                    AmountToCollect--;
                    continue;
                }
            }
        }
    }

    /// <summary>
    /// A drag has begun, so the UI arrow and the hover blink are dropped.
    /// </summary>
    private void ProbeTableDraggableMiniatureShowed_Notification(BaseNotificationEventArgs eventArgs)
    {
        UpdateDragAnim(false);

        ProbeTableHover hover = ProbeTableHover.GetActive();
        if (hover != null)
        {
            hover.BlinkHoverElement(false);
        }

    }

    /// <summary>
    /// When the miniature closes over a table that is still waiting for the player, the arrow and
    /// blink return so the drag can be tried again.
    /// </summary>
    private void ProbeTableDraggableMiniatureClosed_Notification(ProbeTableHoverEventArgs eventArgs)
    {
        ProbeTableHover hover = ProbeTableHover.GetActive();
        if (hover != null && eventArgs.tableState == TableState.waitingForUser)
        {
            UpdateDragAnim(true);
            hover.BlinkHoverElement(true);
        }
    }

    private void ProbeTableHoverOpened_Notification(ProbeTableHoverEventArgs eventArgs)
    {
        ProbeTableHover hover = ProbeTableHover.GetActive();
        if (hover != null && eventArgs.tableState == TableState.waitingForUser)
        {
            hover.BlinkHoverElement(true);
            UpdateDragAnim(true);
        }
    }

    /// <summary>
    /// Only hides the UI arrow; the separate CheckIndicator subscription decides whether the
    /// in-game pointer comes back.
    /// </summary>
    private void ProbeTableHoverClosed_Notification(ProbeTableHoverEventArgs eventArgs)
    {
        ProbeTableHover hover = ProbeTableHover.GetActive();
        if (hover != null)
        {
            hover.BlinkHoverElement(false);
            UpdateDragAnim(false);
        }
    }

    /// <summary>
    /// Compares the table's grid position with the three stored frames in turn; any other position
    /// falls back to point_down.
    /// </summary>
    private TutorialUIController_MBF.HandAnimType GetSwipeAnimation(ProbeTable table)
    {
        if (table.position.Equals(PlantFrame1))
            return TutorialUIController_MBF.HandAnimType.swipe_sideways1;
        else if (table.position.Equals(PlantFrame2))
            return TutorialUIController_MBF.HandAnimType.swipe_sideways2;
        else if (table.position.Equals(PlantFrame3))
            return TutorialUIController_MBF.HandAnimType.swipe_sideways3;

        return TutorialUIController_MBF.HandAnimType.point_down;
    }

    /// <summary>
    /// Places the arrow on the active hover's collect element, using the swipe chosen for that
    /// hover's table. With no hover or no collect element nothing is shown.
    /// </summary>
    private void UpdateDragAnim(bool show)
    {
        if (show)
        {
            ProbeTableHover hover = ProbeTableHover.GetActive();
            if (hover != null)
            {
                ProbeTableHoverElement element = hover.GetCollectElement();
                if (element != null)
                {
                    TutorialUIController_MBF.Instance.ShowTutorialArrowUI(element.GetComponent<RectTransform>(), arrowPosition, stepInfo.uiArrowData.scale, stepInfo.uiArrowData.angle, GetSwipeAnimation(hover.table), -1);
                }
            }
        }
        else
        {
            HideUiIndicator();
        }
    }

    private void CheckIndicator(BaseNotificationEventArgs eventArgs)
    {
        ShowIndicator();
    }

    protected override void PostShowStep()
    {
        // The target must be picked before ShowIndicator runs, which hides the pointer when no
        // table holds the medicine.
        var fullTables = GetAllFullProbeTables();
        probeTable = fullTables.Count > 0 ? fullTables[0] : null;
        // For this one step tag, an open hover is closed, its table's border and selection are
        // switched off, and map press handling is reset, so the step begins with no hover and the
        // pointer can show.
        if(stepInfo != null && stepInfo.StepTag == StepTag.level_4_aloevera_collect)
        {
            ProbeTableHover hover = ProbeTableHover.GetActive();
            if(hover != null)
            {
                if(hover.table != null)
                {
                    if(hover.table.GetBorder()!=null)
                        hover.table.SetBorderActive(false, false, 3); 
                    hover.table.ForceDisableSelection();
                }            
                hover.Close();
                HospitalAreasMapController.Map.ResetOnPressAction();
            }
        }
        ShowIndicator();
    }

    /// <summary>
    /// The in-game pointer never shows together with an open hover or a dragged miniature: any of
    /// the three conditions hides it instead.
    /// </summary>
    private void ShowIndicator()
    {
        if (probeTable == null || IsDraggableMiniatureActive() || ProbeTableHover.GetActive() != null)
        {
            HideIndicator();
            return;
        }

        TutorialUIController_MBF.Instance.ShowIndictator(probeTable, TutorialUIController_MBF.HandAnimType.point_down);
    }

    private bool IsDraggableMiniatureActive()
    {
        return GameObject.FindObjectOfType<ProbeTableDraggableMiniature>() != null;
    }

    private void HideIndicator()
    {
        HideInGameIndicator();
    }

    private void BluePotions_Notification(BluePotionsCollectedEventArgs eventArgs)
    {
        // Only a matching medicine lowers the count, but completion is checked on every
        // notification. Listeners are removed before SetNextStep so later collects no longer reach
        // this step.
        if (eventArgs.medicine.ToString() == medicineTag)
        {
            AmountToCollect--;
        }

        if (AmountToCollect <= 0)
        {
            RemoveListeners();
            HideIndicator();
            set.SetNextStep();
        }
        else
        {
            // The table just collected may no longer hold the medicine, so the target is picked
            // again; when none is left the pointer hides.
            var fullTables = GetAllFullProbeTables();
            probeTable = fullTables.Count > 0 ? fullTables[0] : null;

            ShowIndicator();
        }
    }

    /// <summary>
    /// Collects every ProbeTable in the scene whose produced elixir, converted to a string, equals
    /// medicineTag; tables with nothing produced are skipped.
    /// </summary>
    private List<ProbeTable> GetAllFullProbeTables()
    {
        List<ProbeTable> tables = new List<ProbeTable>();
        ProbeTable[] probeTables = GameObject.FindObjectsOfType<ProbeTable>();
        for (int i = 0; i < probeTables.Length; ++i)
        {
            if (probeTables[i].producedElixir != null && probeTables[i].producedElixir + "" == medicineTag)
            {
                tables.Add(probeTables[i]);
            }
        }
        return tables;
    }

    /// <summary>
    /// Hides the pointer and removes the subscriptions so a destroyed step no longer reacts to
    /// notifications.
    /// </summary>
    public override void OnDestroy()
    {
        base.OnDestroy();
        HideIndicator();
        RemoveListeners();
    }

    /// <summary>
    /// Each removal builds a new delegate over the same method, which C# delegate equality matches
    /// against the one added on subscribe.
    /// </summary>
    private void RemoveListeners()
    {
        NotificationCenter.Instance.BluePotionsCollected.Notification -= new NotificationCenter.Notifier<BluePotionsCollectedEventArgs>.EventHandler(BluePotions_Notification);

        NotificationCenter.Instance.ProbeTableDraggableMiniatureClosed.Notification -= new NotificationCenter.Notifier<ProbeTableHoverEventArgs>.EventHandler(CheckIndicator);

        NotificationCenter.Instance.ProbeTableHoverClosed.Notification -= new NotificationCenter.Notifier<ProbeTableHoverEventArgs>.EventHandler(CheckIndicator);
        NotificationCenter.Instance.ProbeTableHoverOpened.Notification -= new NotificationCenter.Notifier<ProbeTableHoverEventArgs>.EventHandler(CheckIndicator);
        NotificationCenter.Instance.ProbeTableHoverClosed.Notification -= new NotificationCenter.Notifier<ProbeTableHoverEventArgs>.EventHandler(ProbeTableHoverClosed_Notification);
        NotificationCenter.Instance.ProbeTableHoverOpened.Notification -= new NotificationCenter.Notifier<ProbeTableHoverEventArgs>.EventHandler(ProbeTableHoverOpened_Notification);

        NotificationCenter.Instance.ProbeTableDraggableMiniatureClosed.Notification -= new NotificationCenter.Notifier<ProbeTableHoverEventArgs>.EventHandler(ProbeTableDraggableMiniatureClosed_Notification);
        NotificationCenter.Instance.ProbeTableDraggableMiniatureShowed.Notification -= new NotificationCenter.Notifier<ProbeTableHoverEventArgs>.EventHandler(ProbeTableDraggableMiniatureShowed_Notification);
    }
}
