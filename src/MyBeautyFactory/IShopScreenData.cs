/*
 * Data contract for a shop screen: a title and an exit callback.
 */
using UnityEngine.Events;

namespace MyBeautyFactory
{
    public interface IShopScreenData
    {
        string ScreenTitle { get; set; }
        UnityAction OnButtonExit { get; set; }
    }
}
