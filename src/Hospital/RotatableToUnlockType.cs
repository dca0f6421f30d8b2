namespace Hospital
{
    /// <summary>
    /// How a locked map object opens: a brush opens it at once, the other goes through the build
    /// timer first.
    /// </summary>
    public enum RotatableToUnlockType
    {
        brush,
        brushWithBuildingState
    }
}
