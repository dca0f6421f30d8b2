/*
 * One prerequisite row: its icon, the required amount and the amount the player has.
 */
using UnityEngine;

public class PrerequisitesToolTipItemData
{
    public Sprite iconSprite;
    public int requiredAmountOfPrerequisite;
    public int possessAmountOfPrerequisite;
}
