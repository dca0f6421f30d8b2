/*
 * Counts down the productions of one medicine, named by stepInfo.TargetMachineTag, that the player
 * must finish, starting from three. PostShowStep subtracts the tables already holding that
 * medicine ready to collect. Each matching ProductionEnded notification subtracts one more, and at
 * zero or below the step closes the hover and advances. Meanwhile the on-map hand points at the
 * first table still producing the medicine with the step's probe table flag. It is hidden while a
 * probe table hover is open.
 */
using System.Collections.Generic;
using Hospital;
using UnityEngine;

public class SpeedUpElixirStep : BaseTutorialStep {
    /// <summary>
    /// Set from stepInfo in SubscribeToCompleteNotification and compared with each medicine's
    /// ToString().
    /// </summary>
    private string medicineTag;
    private int AmountToSpeedUp = 3;
    private ProbeTable probeTable;

    protected override void SubscribeToCompleteNotification () {
        medicineTag = stepInfo.TargetMachineTag;
        NotificationCenter.Instance.ProductionEnded.Notification += ProductionEnded_Notification;
        NotificationCenter.Instance.ProbeTableHoverClosed.Notification += CheckIndicator;
        NotificationCenter.Instance.ProbeTableHoverOpened.Notification += CheckIndicator;
    }

    private void CheckIndicator(BaseNotificationEventArgs eventArgs) {
        ShowIndicator();
    }

    protected override void PostShowStep () {
        // Example: one table ready to collect leaves 3 - 1 = 2 productions; three or more ready
        // tables end the step here.
        int countProducedTables = CountProductedTables();
        AmountToSpeedUp -= countProducedTables;
        if (AmountToSpeedUp < 1) {
            RemoveListeners ();
            HideIndicator ();
            if(probeTable != null) probeTable.CloseHover();
            set.SetNextStep ();
            return;
        }
        var list = GetAllProducingProbeTables();
        this.probeTable = list.Count > 0 ? list[0] : null;
        ShowIndicator ();

    }

    private void ShowIndicator () {
        // Having no producing table, or any open probe table hover, hides the hand.
        if (this.probeTable == null || ProbeTableHover.GetActive() != null)
        {
            HideIndicator ();
            return;
        }
        TutorialUIController_MBF.Instance.ShowIndictator (this.probeTable, TutorialUIController_MBF.HandAnimType.point_down);
    }

    private void HideIndicator(){
        HideInGameIndicator ();
    }

    /// <summary>
    /// The remaining count is checked after every production end, matching or not; the target table
    /// is re-picked each time so the hand follows a table that is still producing.
    /// </summary>
    private void ProductionEnded_Notification (BluePotionsCollectedEventArgs eventArgs) {
        if (eventArgs.medicine.ToString() == medicineTag) {
            AmountToSpeedUp--;
        }
        if (AmountToSpeedUp <= 0) {
            // go to the next step
            RemoveListeners ();
            HideIndicator ();
            if(probeTable != null) probeTable.CloseHover(); 
            set.SetNextStep ();
        } else {
            var list = GetAllProducingProbeTables();
            this.probeTable = list.Count > 0 ? list[0] : null;
            ShowIndicator ();
        }
    }

    private int CountProductedTables () {
        int result = 0;
        ProbeTable[] probeTables = FindObjectsOfType<ProbeTable> ();
        for (int i = 0; i < probeTables.Length; i++) {
            if (probeTables[i].producedElixir != null && 
                probeTables[i].producedElixir.ToString() == medicineTag && 
                probeTables[i].IsReadyToCollect()) {
                result++;
            }
        }
        return result;
    }

    /// <summary>
    /// Keeps FindObjectsOfType order; callers use only the first entry.
    /// </summary>
    private List<ProbeTable> GetAllProducingProbeTables()
    {
        List<ProbeTable> result = new List<ProbeTable>();
        ProbeTable[] probeTables = FindObjectsOfType<ProbeTable>();
        for (int i = 0; i < probeTables.Length; i++)
        {
            if (probeTables[i].producedElixir != null && 
                probeTables[i].producedElixir.ToString() == medicineTag && 
                probeTables[i].Producing() && 
                probeTables[i].flag == stepInfo.probeTableFlag)
            {
                result.Add(probeTables[i]);
            }
        }
        return result;
    }

    public override void OnDestroy ()
    {
        base.OnDestroy ();
        HideIndicator ();
        RemoveListeners ();
    }

    void RemoveListeners ()
    {
        NotificationCenter.Instance.ProductionEnded.Notification -= ProductionEnded_Notification;
        NotificationCenter.Instance.ProbeTableHoverClosed.Notification -= CheckIndicator;
        NotificationCenter.Instance.ProbeTableHoverOpened.Notification -= CheckIndicator;
    }
}
