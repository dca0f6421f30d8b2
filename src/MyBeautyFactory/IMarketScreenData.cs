/*
 * Data contract for a market screen: a title, toggle-button data for the player and global market
 * tabs, and an exit callback.
 */
using UnityEngine.Events;
using MireTra;

namespace MyBeautyFactory
{
    public interface IMarketScreenData
    {
        string                        ScreenTitle             { get; set; }
        TogglableButtonData           PlayerMarketButtonData  { get; set; }
        TogglableButtonData           GlobalMarketButtonData  { get; set; }
        UnityAction                   OnButtonExit            { get; set; }
    }
}
