/*
 * Experience variant of the slot view strategy: it hides every icon, sets amount and reward type,
 * and shows the experience icon; it sets no pointer-down action.
 */
namespace MyBeautyFactory
{
    public class ExpLootboxRewardSlotViewStrategy : LootboxRewardSlotViewStrategy
    {
        public override void SetView(LootboxRewardSlotData data, LootboxRewardSlotUI panel)
        {
            ClearPanel(panel);
            panel.SetAmountText(data.amount);
            panel.SetGiftType(data.giftRewardType);
            panel.SetExpIconActive(true);
        }
    }
}
