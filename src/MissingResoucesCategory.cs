/// <summary>
/// Categories for missing-resource entries, numbered 0 to 15 without gaps; an unset field reads as
/// BeautiqBuy, value 0.
/// </summary>
public enum MissingResoucesCategory
{
    BeautiqBuy = 0,
    Building = 1,
    Collecting = 2,
    Removing = 3,
    Production = 4,
    Seeding = 5,
    Treatment = 6,
    Concierge = 7,
    UpgradeStorage = 8,
    UpgradeTank = 9,
    BubbleBoy = 10,
    ExternalRoomRenovation = 11,
    MasterShipUpgrade = 12,
    MapExpansion = 13,
    QuestDonation = 14,
    ExpandLand = 15,
}
