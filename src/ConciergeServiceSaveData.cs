/*
 * Default save state for the concierge service: an empty order pack, a zero start timer and an
 * order counter of zero for each of the three tiers, keyed 1 to 3.
 */
using System.Collections.Generic;

public class ConciergeServiceSaveData
{
    public const int TIERS_NUMBER = 3;

    public ConciergeServiceOrderedPack orderedPack;
    public Dictionary<int, int> orderCounter;
    public int currentServiceTimer = 0;

    public ConciergeServiceSaveData()
    {
        this.orderedPack = ConciergeServiceOrderedPack.GenerateDefault();

        this.orderCounter = new Dictionary<int, int>();
        for (int i = 1; i <= TIERS_NUMBER ; i++)
        {
            orderCounter.Add(i, 0);
        }

        this.currentServiceTimer = 0;
    }
}
