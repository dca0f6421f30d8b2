/*
 * Item variant of the slot view strategy: after hiding every icon it also applies the bonus image
 * flag, the reward sprite and the medicine reference, which the slot later uses to pay out
 * non-currency rewards, and then shows the item icon.
 */
namespace MyBeautyFactory
{
    public class ItemLootboxRewardSlotViewStrategy : LootboxRewardSlotViewStrategy
    {
        public override void SetView(LootboxRewardSlotData data, LootboxRewardSlotUI panel)
        {
            ClearPanel(panel);
            panel.SetAmountText(data.amount);
            panel.SetBonusImageEnable(data.isBonusGift);
            panel.SetItemIcon(data.rewardIcon);
            panel.SetGiftType(data.giftRewardType);
            panel.SetMedicineRef(data.medicineRef);
            panel.SetOnPointerDown(data.onPointerDown);
            panel.SetItemIconActive(true);
        }
    }
}
