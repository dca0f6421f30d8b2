namespace Hospital
{
    /// <summary>
    /// Payload of Notify on a resource spawner decoration's state: the decoration is being
    /// dragged, or its resource is being collected.
    /// </summary>
    public enum SpawnerNotifications
    {
        Dragging,
        Collecting
    }
}
