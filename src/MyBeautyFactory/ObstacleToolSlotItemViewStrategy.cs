/*
 * Copies a slot item's icon and its owned and required counts onto the slot UI, which then picks
 * the amount colours.
 */
namespace MyBeautyFactory
{
    public class ObstacleToolSlotItemViewStrategy
    {
        public void SetView(
            ObstacleToolSlotItemData obstacleToolSlotItemData,
            ObstacleToolSlotItemUI obstacleToolSlotItemUI)
        {
            obstacleToolSlotItemUI.SetToolIcon(obstacleToolSlotItemData.toolIconSprite);
            obstacleToolSlotItemUI.SetAmountText(
                obstacleToolSlotItemData.currentToolAmount,
                obstacleToolSlotItemData.requiredToolAmount);
        }
    }
}
