/*
 * Scroll list manager specialized for GiftItemData shown through GiftItemUI views; adds no
 * members.
 */
namespace MyBeautyFactory
{
   public class GiftInfoRewardPanelManager : AbstractScrollUIManager<GiftItemData, GiftItemUI>
   {
   }
}
