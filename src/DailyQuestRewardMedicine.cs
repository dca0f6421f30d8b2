/// <summary>
/// A medicine reward that keeps the given medicine and exposes it through GetMedicineRef. On
/// Collect it adds its amount to GameState, passing true where CollectableCollector passes its
/// canOverFlow flag.
/// </summary>
public class DailyQuestRewardMedicine : DailyQuestReward
{
    private MedicineRef medicineAsReward;

    public DailyQuestRewardMedicine(MedicineRef medicine, int amount) : base(amount) 
    {
        rewardType = DailyQuestRewardType.Medicine;
        medicineAsReward = medicine;
    }

    public override void Collect()
    {
        GameState.Get().AddResource(medicineAsReward, amount, true, EconomySource.DailyQuestReward);

    }

    public MedicineRef GetMedicineRef()
    {
        return medicineAsReward;
    }
}
