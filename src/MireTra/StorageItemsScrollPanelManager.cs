/*
 * Scroll list manager that binds StorageItemData entries to StorageItemUI cells.
 */
using MyBeautyFactory;
namespace MireTra
{
    public class StorageItemsScrollPanelManager : AbstractScrollUIManager<StorageItemData, StorageItemUI>
    {
    
    }
}
