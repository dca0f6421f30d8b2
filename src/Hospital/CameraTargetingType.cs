namespace Hospital
{
    /// <summary>
    /// What a tutorial step points the camera at: a fixed world position or a map object found by
    /// its tag.
    /// </summary>
    public enum CameraTargetingType
    {
        TargetVector3Position,
        TargetRotatableObject,
        NoCameraTarget
    }
}
