/*
 * Diamond variant of the slot view strategy: it hides every icon, then sets amount, reward type
 * and pointer-down action, and finally shows only the diamond icon.
 */
namespace MyBeautyFactory
{
    public class DiamondLootboxRewardSlotViewStrategy : LootboxRewardSlotViewStrategy
    {
        public override void SetView(LootboxRewardSlotData data, LootboxRewardSlotUI panel)
        {
            ClearPanel(panel);
            panel.SetAmountText(data.amount);
            panel.SetGiftType(data.giftRewardType);
            panel.SetOnPointerDown(data.onPointerDown);
            panel.SetDiamondIconActive(true);
        }
    }
}
