/*
 * Base for slot view strategies. Subclasses implement SetView and call ClearPanel first, so that
 * after a change of reward type only the icon they enable stays visible.
 */
namespace MyBeautyFactory
{
    public abstract class LootboxRewardSlotViewStrategy
    {
        #region Methods

        public abstract void SetView(LootboxRewardSlotData data, LootboxRewardSlotUI panel);

        public void ClearPanel(LootboxRewardSlotUI panel)
        {
            panel.SetItemIconActive(false);
            panel.SetDiamondIconActive(false);
            panel.SetCoinIconActive(false);
            panel.SetExpIconActive(false);
        }

        #endregion
    }
}
