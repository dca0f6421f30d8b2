/*
 * Guides the player to start producing the elixir named by the step's target machine tag on a
 * probe table. After the step shows, it picks a table and points a hand indicator at it, unless a
 * hover or draggable miniature is already open. ShowIndicator runs only from PostShowStep, so
 * hover and miniature events here only hide the indicator. Each ProductionStarted whose medicine
 * matches the tag counts down AmountToSeed; at zero, the listeners are removed and the set moves
 * on.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Hospital;

public class SeedElixirChapterStep : BaseTutorialStep
{
	/// <summary>
	/// Table chosen in PostShowStep and targeted by ShowIndicator; null means no indicator is
	/// shown.
	/// </summary>
	private ProbeTable probeTable;	
	private readonly Vector2 arrowPosition = new Vector2(10f, -60f);
	/// <summary>
	/// Compared with each medicine's ToString, so the tag must match that text exactly.
	/// </summary>
	private string medicineTag;
	/// <summary>
	/// Matching productions still required; starting at 1 means one matching start completes the
	/// step.
	/// </summary>
	private int AmountToSeed = 1;

	public SeedElixirChapterStep() : base()
	{
	}

	protected override void SubscribeToCompleteNotification()
	{
		medicineTag = stepInfo.TargetMachineTag;
		// A non-positive count advances the step without subscribing to anything.
		if (AmountToSeed <= 0)
		{
			set.SetNextStep();
			return;
		}
		NotificationCenter.Instance.ProductionStarted.Notification += ProductionStarted_Notification;
        // Hover open and close each trigger two handlers: one hides the indicator unconditionally,
        // the other hides it when a hover is active.
        NotificationCenter.Instance.ProbeTableDraggableMiniatureClosed.Notification += HideIndicator;
        NotificationCenter.Instance.ProbeTableHoverClosed.Notification += HideIndicator;
        NotificationCenter.Instance.ProbeTableHoverOpened.Notification += HideIndicator;
        NotificationCenter.Instance.ProbeTableHoverClosed.Notification += ProbeTable_Notification;
        NotificationCenter.Instance.ProbeTableHoverOpened.Notification += ProbeTable_Notification;
	}

    private void ProbeTable_Notification(ProbeTableHoverEventArgs eventArgs)
    {
        ProbeTableHover hover = ProbeTableHover.GetActive();
        if (hover != null)
        {
            HideIndicator();
        }
    }

	private void ProbeTableHoverClosed_Notification(BaseNotificationEventArgs eventArgs)
	{
		ProbeTableHover hover = ProbeTableHover.GetActive();
		if (hover != null)
		{
			HideIndicator();
		}
	}

	private void HideIndicator(BaseNotificationEventArgs eventArgs)
	{
		HideIndicator();
	}

	protected override void PostShowStep()
	{
		// Outside quest sets, the first empty table is used. In a quest set the choice is replaced
		// in turn by a table whose producedElixir matches the tag, then one that also reports
		// Producing, then an empty one.
		List<ProbeTable> table = GetAllEmptyProbeTables();
		probeTable = table.Count > 0 ? table[0] : null;
		if (set is QuestTutorialSet)
		{
			table = GetAllFullProbeTables();
			probeTable = table.Count > 0 ? table[0] : null;
			if (probeTable == null)
			{
				table = GetAllProducingProbeTables();
				probeTable = table.Count > 0 ? table[0] : null;
			}
			if (probeTable == null)
			{
				table = GetAllEmptyProbeTables();
				probeTable = table.Count > 0 ? table[0] : null;
			}
		}

		ShowIndicator();
	}

	private void ShowIndicator()
	{
		// Hides instead of showing when there is no table or when a probe-table hover or draggable
		// miniature is open.
		if (probeTable == null || IsDraggableMiniatureActive() || ProbeTableHover.GetActive() != null)
		{
			HideIndicator();
			return;
		}

		TutorialUIController_MBF.Instance.ShowIndictator(probeTable,
		                                                 TutorialUIController_MBF.HandAnimType.point_down);
	}

	private bool IsDraggableMiniatureActive()
	{
		// Scene-wide search, so any draggable miniature counts, not only one tied to probeTable.
		return UnityEngine.Object.FindObjectOfType<ProbeTableDraggableMiniature>() != null;
	}

	private void HideIndicator()
	{
		HideInGameIndicator();
	}

	private void ProductionStarted_Notification(ProductionStartedEventArgs eventArgs)
	{
		// Non-matching productions leave the count alone but still reach the zero check.
		if (eventArgs.medicine.ToString() == medicineTag)
		{
			AmountToSeed--;
		}
		if (AmountToSeed <= 0)
		{
			// Listeners are removed before advancing, so later production events cannot decrement
			// again.
			RemoveListeners();
			HideIndicator();
			set.SetNextStep();
		}
	}

	private List<ProbeTable> GetAllFullProbeTables()
	{
		List<ProbeTable> result = new List<ProbeTable>();
		ProbeTable[] tables = UnityEngine.Object.FindObjectsOfType<ProbeTable>();
		for (int i = 0; i < tables.Length; i++)
		{
			if (tables[i].producedElixir != null && 
			    tables[i].producedElixir.ToString() == medicineTag)
			{
				result.Add(tables[i]);
			}
		}
		return result;
	}

	private List<ProbeTable> GetAllEmptyProbeTables()
	{
		List<ProbeTable> result = new List<ProbeTable>();
		ProbeTable[] tables = UnityEngine.Object.FindObjectsOfType<ProbeTable>();
		for (int i = 0; i < tables.Length; i++)
		{
			// A table with no producedElixir counts as empty.
			if (tables[i].producedElixir == null)
			{
				result.Add(tables[i]);
			}
		}
		return result;
	}

	private List<ProbeTable> GetAllProducingProbeTables()
	{
		List<ProbeTable> result = new List<ProbeTable>();
		ProbeTable[] tables = UnityEngine.Object.FindObjectsOfType<ProbeTable>();
		for (int i = 0; i < tables.Length; i++)
		{
			if (tables[i].producedElixir != null && 
			    tables[i].producedElixir.ToString() == medicineTag &&
			    tables[i].Producing())
			{
				result.Add(tables[i]);
			}
		}
		return result;
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		HideIndicator();
		// Runs RemoveListeners again even if completion already did; removing an absent delegate
		// from a C# event has no effect.
		RemoveListeners();
	}

	private void RemoveListeners()
	{
		NotificationCenter.Instance.ProductionStarted.Notification -= ProductionStarted_Notification;
        NotificationCenter.Instance.ProbeTableDraggableMiniatureClosed.Notification -= HideIndicator;
        NotificationCenter.Instance.ProbeTableHoverClosed.Notification -= HideIndicator;
        NotificationCenter.Instance.ProbeTableHoverOpened.Notification -= HideIndicator;

        NotificationCenter.Instance.ProbeTableHoverClosed.Notification -= ProbeTable_Notification;
        NotificationCenter.Instance.ProbeTableHoverOpened.Notification -= ProbeTable_Notification;
	}
}
