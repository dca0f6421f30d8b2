using System.Text;
using UnityEngine;

/// <summary>
/// The level-up gift table: Gifts[level] is given on reaching that level. Levels past the end of
/// the table get generated gifts (see GameState.ShowLevelUpGifts and the level-up screen).
/// </summary>
public class LevelUpGifts : ScriptableObject
{
    public LevelUpGift[] Gifts = new LevelUpGift[0];

    /// <summary>
    /// Writes the whole table to the log, one line per level.
    /// </summary>
    public void LogGiftsToString()
    {
        StringBuilder builder = new StringBuilder();
        for (int level = 0; level < Gifts.Length; level++)
        {
            builder.Append("Level ");
            builder.Append(level);
            builder.Append(':');

            LevelUpGift gift = Gifts[level];
            if (gift != null && gift.resources != null)
            {
                foreach (GiftedResources resource in gift.resources)
                {
                    if (resource != null)
                    {
                        builder.Append(' ');
                        builder.Append(resource.type);
                        builder.Append(" x");
                        builder.Append(resource.amount);
                    }
                }
            }

            if (gift != null && gift.medicines != null)
            {
                foreach (LevelUpGift.GiftedMedicine medicine in gift.medicines)
                {
                    if (medicine != null)
                    {
                        builder.Append(' ');
                        builder.Append(medicine.medRef);
                        builder.Append(" x");
                        builder.Append(medicine.amount);
                    }
                }
            }

            builder.AppendLine();
        }

        Debug.Log(builder.ToString());
    }
}
