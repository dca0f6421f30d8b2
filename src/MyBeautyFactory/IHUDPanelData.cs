/*
 * Data contract for a HUD panel, holding callbacks for its friends and settings buttons.
 */
using UnityEngine.Events;

namespace MyBeautyFactory
{
    public interface IHUDPanelData
    {
        UnityAction OnFriendsButton     { get; set; }
        UnityAction OnSettingsButton    { get; set; }
    }
}
