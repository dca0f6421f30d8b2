/*
 * Plain data for one tooltip entry: an icon, and the amount owned against the amount required.
 */
using UnityEngine;

public class ClientToolTipItemData
{
    public Sprite iconSprite;
    public int possessAmountOfPrerequisite;
    public int requiredAmountOfPrerequisite;
}
