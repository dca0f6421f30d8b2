/*
 * Runs one boat through a status cycle and fires the matching Animator trigger at each step: free,
 * driving in, waiting for a client at the dock, driving out, and free again. DriveIn stores a
 * callback. That callback runs only when InvokeEndOfDriveInAction reports the end of the drive-in,
 * and a dock-completed notification carrying the boat's type goes out with it. Each end-of-drive
 * method acts only from its matching driving status, so a call out of order changes nothing.
 */
using System;
using UnityEngine;

public class Boat : MonoBehaviour
{
    public enum BoatStatus
    {
        boatDriveIn,
        boatDriveOut,
        boatWaitForClient,
        boatFree,
        boatAtSea
    }

    public BoatStatus BoatCurrentStatus { get; private set; }
    /// <summary>
    /// Optional. When it is unassigned, every trigger call is skipped, but the status still
    /// changes.
    /// </summary>
    [SerializeField] private Animator animator;
    [SerializeField] private BoatsController.BoatType boatType;

    /// <summary>
    /// Set by DriveIn, replaced by each later DriveIn and cleared by Reset.
    /// </summary>
    private Action onBoatInDock;

    public const string DRIVE_IN_TRIGGER = "DriveIn";
    public const string DRIVE_OUT_TRIGGER = "DriveOut";
    public const string DOCK_TRIGGER = "Dock";
    public const string RESET_TRIGGER = "Reset";
    
    
    public void Reset()
    {
        if (animator != null)
        {
            // Pending triggers are cleared first, so a drive or dock trigger set before the reset
            // cannot still fire after it.
            animator.ResetTrigger(DRIVE_IN_TRIGGER);
            animator.ResetTrigger(DRIVE_OUT_TRIGGER);
            animator.ResetTrigger(DOCK_TRIGGER);
            animator.SetTrigger(RESET_TRIGGER);
        }
        onBoatInDock = null;
        BoatCurrentStatus = BoatStatus.boatFree;
    }

    public void DriveIn(Action onBoatInDock = null)
    {
        this.onBoatInDock = onBoatInDock;
        
        BoatCurrentStatus = BoatStatus.boatDriveIn;
        Debug.LogError(name + " " + BoatCurrentStatus);
        if (animator != null)
        {
            animator.SetTrigger(DRIVE_IN_TRIGGER);
        }
    }

    public void DriveOut()
    {
        BoatCurrentStatus = BoatStatus.boatDriveOut;
        Debug.LogError(name + " " + BoatCurrentStatus);
        if (animator != null)
        {
            animator.SetTrigger(DRIVE_OUT_TRIGGER);
        }
    }

    public void Dock()
    {
        // Docking goes straight to waiting for a client, without running the drive-in callback or
        // raising the dock event.
        BoatCurrentStatus = BoatStatus.boatWaitForClient;
        Debug.LogError(name + " " + BoatCurrentStatus);
        if (animator != null)
        {
            animator.SetTrigger(DOCK_TRIGGER);
        }
    }

    /// <summary>
    /// Acts only while driving in, so a repeat call, or one after Reset, runs no callback. The dock
    /// event reports this boat's type.
    /// </summary>
    public void InvokeEndOfDriveInAction()
    {
        if (BoatCurrentStatus == BoatStatus.boatDriveIn)
        {
            BoatCurrentStatus = BoatStatus.boatWaitForClient;
            Debug.LogError(name + " " + BoatCurrentStatus);
            onBoatInDock?.Invoke();
            NotificationCenter.Instance.BoatDockCompleted.Invoke(new BoatDockEventArgs(boatType));
        }
    }

    public void InvokeEndOfDriveOutAction()
    {
        // Only a boat that is driving out becomes free again. BoatsController checks for this free
        // status before it starts another drive-in.
        if (BoatCurrentStatus == BoatStatus.boatDriveOut)
        {
            BoatCurrentStatus = BoatStatus.boatFree;
        }
    }
}
