/*
 * Guides the player to start production of one target medicine on probe tables until a required
 * count is reached, then moves the tutorial set to its next step. At subscription the count is
 * first reduced by matching tables that are already busy, and the step skips ahead if nothing is
 * left to seed. Otherwise it listens to production, hover and draggable-miniature notifications.
 * An in-world pointer marks the first empty table only while no hover or miniature is open. Inside
 * an open hover, a UI arrow marks the target seed instead, with a swipe animation chosen by the
 * table's grid position.
 */
using System.Collections.Generic;
using UnityEngine;

public class SeedElixirStep : BaseTutorialStep
{
    private Hospital.ProbeTable probeTable;
    private string medicineTag;
    /// <summary>
    /// Remaining productions needed; lowered once per matching table that is already busy and once
    /// per matching ProductionStarted, and the step completes at zero or below. Example: one
    /// flagged table already producing leaves 2 to seed.
    /// </summary>
    private int AmountToSeed = 3;

    /// <summary>
    /// Offset of the UI arrow relative to the seed element's RectTransform inside the hover.
    /// </summary>
    private readonly Vector2 arrowPosition = new Vector2(10, -60);

    /// <summary>
    /// Grid positions compared against the hover's table in GetSwipeAnimation: (64,67) gives
    /// swipe_sideways1, (62,67) swipe_sideways2, (60,67) swipe_sideways3, and any other position
    /// falls back to point_down.
    /// </summary>
    IsoEngine.Vector2i PlantFrame3 = new IsoEngine.Vector2i(60, 67);
    IsoEngine.Vector2i PlantFrame2 = new IsoEngine.Vector2i(62, 67);
    IsoEngine.Vector2i PlantFrame1 = new IsoEngine.Vector2i(64, 67);

    public SeedElixirStep()
    {
    }

    protected override void SubscribeToCompleteNotification()
    {
        // The tag is both parsed into a MedicineRef to find the seed and blinking element, and
        // compared as a string with the started medicine in ProductionStarted_Notification.
        medicineTag = stepInfo.TargetMachineTag;

        UpdateAmount();

        // Enough tables are already seeded, so the step advances without registering any listener.
        if (AmountToSeed <= 0)
        {
            set.SetNextStep();
            return;
        }

        NotificationCenter.Instance.ProductionStarted.Notification += this.ProductionStarted_Notification;
        // CheckIndicator is attached to the hover and miniature events next to the specific
        // handlers, so the in-world pointer's visibility is re-evaluated each time one of these
        // panels opens or closes.
        NotificationCenter.Instance.ProbeTableDraggableMiniatureClosed.Notification += this.CheckIndicator;
        NotificationCenter.Instance.ProbeTableHoverClosed.Notification += this.CheckIndicator;
        NotificationCenter.Instance.ProbeTableHoverOpened.Notification += this.CheckIndicator;
        NotificationCenter.Instance.ProbeTableHoverClosed.Notification += this.ProbeTableHoverClosed_Notification;
        NotificationCenter.Instance.ProbeTableHoverOpened.Notification += this.ProbeTableHoverOpened_Notification;
        NotificationCenter.Instance.ProbeTableDraggableMiniatureClosed.Notification += this.ProbeTableDraggableMiniatureClosed_Notification;
        NotificationCenter.Instance.ProbeTableDraggableMiniatureShowed.Notification += this.ProbeTableDraggableMiniatureShowed_Notification;
    }

    /// <summary>
    /// Uses exact flag equality, unlike GetAllEmptyProbeTables where a flag of 0 matches every
    /// table. There is no lower bound, so the count may go negative; callers only test for &lt;= 0.
    /// </summary>
    private void UpdateAmount()
    {
        Hospital.ProbeTable[] tables = GameObject.FindObjectsOfType<Hospital.ProbeTable>();
        foreach (Hospital.ProbeTable item in tables)
        {
            if (item.flag == this.stepInfo.probeTableFlag)
            {
                // A table that is producing or waiting for the user to collect counts as already
                // seeded.
                if (item.GetTableState() == TableState.producing || item.GetTableState() == TableState.waitingForUser)
                {
                    AmountToSeed--;
                }
            }
        }
    }

    /// <summary>
    /// While the player drags a miniature, the seed arrow is hidden and the hover stops blinking so
    /// the drag is not obscured.
    /// </summary>
    private void ProbeTableDraggableMiniatureShowed_Notification(BaseNotificationEventArgs eventArgs)
    {
        this.UpdateDragAnim(false);
        Hospital.ProbeTableHover hover = Hospital.ProbeTableHover.GetActive();
        if (hover != null)
        {
            hover.BlinkHoverElement(false);
        }
    }

    /// <summary>
    /// The drop did not start production (the table is still empty), so the arrow and blinking are
    /// restored for another try.
    /// </summary>
    private void ProbeTableDraggableMiniatureClosed_Notification(ProbeTableHoverEventArgs eventArgs)
    {
        Hospital.ProbeTableHover hover = Hospital.ProbeTableHover.GetActive();
        if (hover != null && eventArgs.tableState == TableState.empty)
        {
            this.UpdateDragAnim(true);
            hover.BlinkHoverElement(true);
        }
    }

    /// <summary>
    /// Blinking and the arrow are shown only for an empty table, so opening the hover of a busy
    /// table shows no hints.
    /// </summary>
    private void ProbeTableHoverOpened_Notification(ProbeTableHoverEventArgs eventArgs)
    {
        Hospital.ProbeTableHover hover = Hospital.ProbeTableHover.GetActive();
        if (hover != null && eventArgs.tableState == TableState.empty)
        {
            hover.BlinkMedicine(true, MedicineRef.Parse(medicineTag), false);
            this.UpdateDragAnim(true);

        }
    }

    /// <summary>
    /// Clears the medicine blink and hides the arrow; nothing is done when no hover is reported
    /// active.
    /// </summary>
    private void ProbeTableHoverClosed_Notification(BaseNotificationEventArgs eventArgs)
    {
        Hospital.ProbeTableHover hover = Hospital.ProbeTableHover.GetActive();
        if (hover != null)
        {
            hover.BlinkMedicine(false, null, false);
            UpdateDragAnim(false);
        }

    }

    private TutorialUIController_MBF.HandAnimType GetSwipeAnimation(Hospital.ProbeTable table)
    {
        if (table.position.Equals(PlantFrame1))
        {
            return TutorialUIController_MBF.HandAnimType.swipe_sideways1;
        }
        else if (table.position.Equals(PlantFrame2))
        {
            return TutorialUIController_MBF.HandAnimType.swipe_sideways2;
        }
        else if (table.position.Equals(PlantFrame3))
        {
            return TutorialUIController_MBF.HandAnimType.swipe_sideways3;
        }

        return TutorialUIController_MBF.HandAnimType.point_down;
    }

    /// <summary>
    /// The show path needs both an active hover and a seed element for the target medicine, and
    /// does nothing if either is missing. The hide path always hides the arrow.
    /// </summary>
    private void UpdateDragAnim(bool show)
    {
        if (show)
        {
            Hospital.ProbeTableHover activeProbeTableHover = Hospital.ProbeTableHover.GetActive();
            if (activeProbeTableHover != null)
            {
                ProbeTableHoverElement seed = activeProbeTableHover.GetSeedElement(MedicineRef.Parse(medicineTag));
                if (seed != null)
                {
                    TutorialUIController_MBF.Instance.ShowTutorialArrowUI(seed.GetComponent<RectTransform>(), arrowPosition, stepInfo.uiArrowData.scale, stepInfo.uiArrowData.angle, GetSwipeAnimation(activeProbeTableHover.table));
                }
            }
        }
        else
        {
            TutorialUIController_MBF.Instance.tutorialArrowUI.Hide();
        }
    }

    private void CheckIndicator(BaseNotificationEventArgs eventArgs)
    {
        this.ShowIndicator();
    }

    protected override void PostShowStep()
    {
        // Targets the first empty matching table; probeTable stays null when none is empty, which
        // keeps the pointer hidden.
        List<Hospital.ProbeTable> tables = GetAllEmptyProbeTables();

        probeTable = tables.Count > 0 ? tables[0] : null;

        this.ShowIndicator();
    }

    private void ShowIndicator()
    {
        // The in-world pointer is hidden while a hover or draggable miniature is up so it does not
        // overlap the UI arrow.
        if (probeTable == null || IsDraggableMiniatureActive() || Hospital.ProbeTableHover.GetActive() != null)
        {
            this.HideIndicator();
        }
        else
        {
            TutorialUIController_MBF.Instance.ShowIndictator(probeTable, TutorialUIController_MBF.HandAnimType.point_down);
        }
    }

    private bool IsDraggableMiniatureActive()
    {
        // Scans the scene on every call; a non-null result means a miniature exists.
        return GameObject.FindObjectOfType<Hospital.ProbeTableDraggableMiniature>() != null;
    }

    private void HideIndicator()
    {
        HideInGameIndicator();
    }

    private void ProductionStarted_Notification(ProductionStartedEventArgs eventArgs)
    {
        // Production of any other medicine does not lower the count but still falls through to
        // re-targeting below.
        if (eventArgs.medicine.ToString() == medicineTag)
        {
            AmountToSeed--;
        }

        // Example: with 1 left, a matching production brings the count to 0, so listeners are
        // removed and the pointer hidden before advancing.
        if (AmountToSeed <= 0)
        {
            RemoveListeners();
            this.HideIndicator();
            set.SetNextStep();
        }
        else
        {
            // Re-targets because the table just seeded is no longer empty (producedElixir set), so
            // the next empty table gets the pointer.
            List<Hospital.ProbeTable> tables = GetAllEmptyProbeTables();

            probeTable = tables.Count > 0 ? tables[0] : null;

            this.ShowIndicator();
        }
    }

    private List<Hospital.ProbeTable> GetAllEmptyProbeTables()
    {
        // A table is empty when producedElixir is null; a step flag of 0 accepts tables with any
        // flag.
        List<Hospital.ProbeTable> tables = new List<Hospital.ProbeTable>();
        Hospital.ProbeTable[] localTables = GameObject.FindObjectsOfType<Hospital.ProbeTable>();
        for (int i = 0; i < localTables.Length; i++)
        {
            if (localTables[i].producedElixir == null)
            {
                if (this.stepInfo.probeTableFlag == 0 || this.stepInfo.probeTableFlag == localTables[i].flag)
                {
                    tables.Add(localTables[i]);
                }
            }
        }
        return tables;
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        this.HideIndicator();
        // Also runs after the step already removed its listeners on completion, so each handler
        // may be detached twice.
        this.RemoveListeners();
    }
    private void RemoveListeners()
    {
        NotificationCenter.Instance.ProductionStarted.Notification -= this.ProductionStarted_Notification;
        NotificationCenter.Instance.ProbeTableDraggableMiniatureClosed.Notification -= this.CheckIndicator;
        NotificationCenter.Instance.ProbeTableHoverClosed.Notification -= this.CheckIndicator;
        NotificationCenter.Instance.ProbeTableHoverOpened.Notification -= this.CheckIndicator;
        NotificationCenter.Instance.ProbeTableHoverClosed.Notification -= this.ProbeTableHoverClosed_Notification;
        NotificationCenter.Instance.ProbeTableHoverOpened.Notification -= this.ProbeTableHoverOpened_Notification;
        NotificationCenter.Instance.ProbeTableDraggableMiniatureClosed.Notification -= this.ProbeTableDraggableMiniatureClosed_Notification;
        NotificationCenter.Instance.ProbeTableDraggableMiniatureShowed.Notification -= this.ProbeTableDraggableMiniatureShowed_Notification;
    }
}
