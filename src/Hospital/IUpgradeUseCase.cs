namespace Hospital
{
    /// <summary>
    /// One step that moves a save written by an older version of the game to the next format. The
    /// save is changed in place and returned.
    /// </summary>
    public interface IUpgradeUseCase
    {
        Save Upgrade(Save save, bool visitingPurpose);
    }
}
