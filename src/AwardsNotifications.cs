/*
 * Event argument types for notifications. Each passes an optional message to
 * BaseNotificationEventArgs and adds a payload, such as a finished rotatable object or a progress
 * amount.
 */
using UnityEngine;

public class FinishedBuildingEventArgs : BaseNotificationEventArgs
{
    public readonly Hospital.RotatableObject Obj;

    public FinishedBuildingEventArgs(Hospital.RotatableObject rObj, string message = null) : base(message)
    {
        Obj = rObj;
    }
}

public class PlantPickedEventArgs : BaseNotificationEventArgs
{
    /// <summary>
    /// Building this object has side effects. It logs, then raises MedicalPlantsPicked with a
    /// progress of 1, so every construction counts one plant.
    /// </summary>
    public PlantPickedEventArgs(string message = null) : base(message)
    {
        Debug.Log("Plant Picked");
        AchievementNotificationCenter.Instance.MedicalPlantsPicked.Invoke(new AchievementProgressEventArgs(1));
    }
}

public class TimedAchievementProgressEventArgs : BaseNotificationEventArgs
{
    public readonly int amount;
    public readonly int occurred;

    /// <summary>
    /// Both values are stored exactly as given, with no range checks.
    /// </summary>
    public TimedAchievementProgressEventArgs(int amount, int occurred, string message = null) : base(message)
    {
        this.amount = amount;
        this.occurred = occurred;
    }
}

public class AchievementProgressEventArgs : BaseNotificationEventArgs
{
    public readonly int amount;

    public AchievementProgressEventArgs(int amount, string message = null) : base(message)
    {
        this.amount = amount;
    }
}
