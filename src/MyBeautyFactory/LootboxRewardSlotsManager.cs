/*
 * Scroll UI manager specialised to reward slot data and slot UI, adding nothing.
 */
namespace MyBeautyFactory
{
    public class LootboxRewardSlotsManager : AbstractScrollUIManager<LootboxRewardSlotData, LootboxRewardSlotUI>
    {
    }
}
