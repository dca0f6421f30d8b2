/// <summary>
/// Quest identifiers with explicit integer values. Values 5, 6 and 7 are skipped, so the range 0 to
/// 19 has gaps and casting an arbitrary int may give no named member.
/// </summary>
public enum QuestType
{
    JoshChapter2HarvestHorseTail = 0,
    JoshChapter2HarvestAloeVera = 1,
    JoshChapter2ProduceShampoo = 2,
    DiahChapter2TreatPremiumClient = 3,
    DiahChapter2BuildPlantFields = 4,
    DiahChapter4BuyInBeautique = 8,
    OilPress = 9,
    InfographicsCarousel = 10,
    FirstPremiumClientCompleted = 11,
    MiaChapter1TreatGuest = 12,
    MiaChapter1ProduceNaturalNail = 13,
    MiaChapter1BuildNailMaker = 14,
    ServiceHoverInfoGraphic = 15,
    MineralClay = 16,
    Orchard = 17,
    Bridge = 18,
    Concierge = 19,
}
