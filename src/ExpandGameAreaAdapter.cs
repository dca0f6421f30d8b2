/*
 * Builds a game area adapter and then buys up to the requested number of expandable areas, one per
 * pass, after the base constructor has loaded the area from config and save.
 */
using UnityEngine;
using Hospital;
using static Hospital.BaseUpgradeUseCase;

public class ExpandGameAreaAdapter : GameAreaAdapter
{
    int areaToExpandAmount;

    public ExpandGameAreaAdapter(Save save, HospitalArea area, int areaToExpandAmount) : base(save, area)
    {
        this.areaToExpandAmount = areaToExpandAmount;
        if (this.areaToExpandAmount > 0)
        {
            Init();
        }
    }

    public virtual void Init()
    {
        for (int i = 0; i < areaToExpandAmount; i++) 
        {
            var result = ExpandSingleExpandableToBuy();

            // Stops early once no area can be bought, so fewer than requested may be added.
            if (result == null)
            {
                return;
            }
        }
    }
}
