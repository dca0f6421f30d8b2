using Hospital;

/// <summary>
/// One entry of the shop's newly unlocked ("most popular") section: the tag of the item, the
/// level it unlocks at (the newest entries come first) and, once looked up, its rotations.
/// </summary>
public class MostPopularData
{
    public string Tag { get; private set; }

    public int UnlockLevel { get; private set; }

    /// <summary>
    /// The item's rotations; null until resolved by tag from the map's catalogue.
    /// </summary>
    public Rotations Rot { get; private set; }

    public MostPopularData(string tag, int unlockLevel)
    {
        Tag = tag;
        UnlockLevel = unlockLevel;
    }

    public void SetRotations(Rotations rotations)
    {
        Rot = rotations;
    }
}
