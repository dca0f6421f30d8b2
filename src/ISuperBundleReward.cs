/*
 * Contract for a bundle reward that can be collected, optionally after a delay.
 */
using UnityEngine;

public interface ISuperBundleReward
{
    void Collect(float delay = 0f);
    int GetAmount();
    string GetName();
    Sprite GetSprite();
    string ToString();
}
