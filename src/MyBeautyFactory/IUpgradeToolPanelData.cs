/*
 * Data for an upgrade tool panel: the tool sprite with its current and required amounts.
 */
using UnityEngine;

namespace MyBeautyFactory
{
    public interface IUpgradeToolPanelData
    {
        Sprite ToolSprite { get; set; }
        int    CurrentToolAmount { get; set; }
        int    RequiredToolAmount { get; set; }
    }
}
