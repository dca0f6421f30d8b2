using System;

/// <summary>
/// What the player gets on reaching one level: currencies and database items.
/// </summary>
[Serializable]
public class LevelUpGift
{
    /// <summary>
    /// An amount of one database item.
    /// </summary>
    [Serializable]
    public class GiftedMedicine
    {
        public MedicineRef medRef;
        public int amount;
    }

    public GiftedResources[] resources = new GiftedResources[0];
    public GiftedMedicine[] medicines = new GiftedMedicine[0];
}
