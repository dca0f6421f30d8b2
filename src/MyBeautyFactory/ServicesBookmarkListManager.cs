/*
 * Scroll list of service bookmarks; all behaviour comes from the SmartUI base class.
 */
using SmartUI;

namespace MyBeautyFactory
{
    public class ServicesBookmarkListManager : AbstractScrollUIManager<ServiceBookmarkData, ServiceBookmarkUI>
    {
       
    }
}
