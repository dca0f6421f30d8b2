namespace IsoEngine
{
    /// <summary>
    /// What a popup asks the camera to do when it opens or moves between targets.
    /// </summary>
    public enum CameraMoveType
    {
        move,
        zoomIn,
        zoomOut
    }
}
