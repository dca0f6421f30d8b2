/*
 * One treatment row: icon, owned versus required amount, and whether it belongs in the enhancement
 * section.
 */
using UnityEngine;

public class TreatmentToolTipItemData
{
    public Sprite iconSprite;
    public int possessAmountOfPrerequisite;
    public int requiredAmountOfPrerequisite;
    public bool isEnhancementMed;
}
