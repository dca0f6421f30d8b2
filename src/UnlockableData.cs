/*
 * Holds the unlock state of a feature: its status, the time left to unlock, the total unlocking
 * time and the resources the unlock needs.
 */
using System.Collections.Generic;

public class UnlockableData
{
    public enum FeatureStatus
    {
        locked,
        unlockable,
        unlocking,
        readyToUnpack,
        unlocked,
    }
    
    public FeatureStatus status;

    public int timeToUnlockLeft;
    
    public int unlockingTime;
    public List<NeededResource> neededResources;

    /// <summary>
    /// Default constructor
    /// </summary>
    public UnlockableData()
    {
        this.status = FeatureStatus.locked;
        this.timeToUnlockLeft = 0;
        this.unlockingTime = 0;
        this.neededResources = new List<NeededResource>();
    }
    
    /// <summary>
    /// Data constructor
    /// </summary>
    public UnlockableData(int time, List<NeededResource> resources)
    {
        this.unlockingTime = time;
        this.neededResources = resources;
    }
}
