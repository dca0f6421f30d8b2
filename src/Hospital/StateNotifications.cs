namespace Hospital
{
    /// <summary>
    /// Ids sent to a patient's current state through Notify((int)id, parameters): the walk or
    /// the wait it was doing has ended, the office it heads for was picked up or put down, or the
    /// player touched the tutorial area.
    /// </summary>
    public enum StateNotifications
    {
        FinishedMoving,
        FinishedWaiting,
        WalkingAnimationEnded,
        OfficeUnAnchored,
        OfficeAnchored,
        InteractedWithTutorialArea
    }
}
