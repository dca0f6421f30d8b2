/*
 * Decides whether the elixir tank or the elixir store can be upgraded. It checks that the player
 * owns, of each of three Special items, at least as many as the building's current level.
 */
using MyBeautyFactory;

public static class StorageUpgradePossibleChecker
{
    /// <summary>
    /// Indexes 0 to 2 (IDs 0, 1, 2) serve the store, and indexes 3 to 5 (IDs 4, 5, 6) serve the
    /// tank; ID 3 is not listed.
    /// </summary>
    private static MedicineRef[] upgradeItemRefs = new MedicineRef[]
    {
        new MedicineRef(MedicineType.Special, 0),
        new MedicineRef(MedicineType.Special, 1),
        new MedicineRef(MedicineType.Special, 2),
        new MedicineRef(MedicineType.Special, 4),
        new MedicineRef(MedicineType.Special, 5),
        new MedicineRef(MedicineType.Special, 6)
    };

    public static bool IsUpgradePossible(bool isElixirTank)
    {
        if (isElixirTank)
        {
            return IsElixirTankUpgradePossible();
        }
        else
        {
            return IsElixirStoreUpgradePossible();
        }
    }

    private static bool IsElixirTankUpgradePossible()
    {
        var state = GameState.Get(false);
        int maxLevel = state.ElixirTank.actualLevel;
        // For example, with level 3 and counts 3, 5 and 2, the third check gives 3 - 2 = 1 > 0, so
        // the result is false.
        for (int i = 3; i < 6; i++)
        {
            /// if there is a missing item, upgrade is not possible
            if ((maxLevel - state.GetCureCount(upgradeItemRefs[i])) > 0)
            {
                return false;
            }
        }

        return true;
    }

    private static bool IsElixirStoreUpgradePossible()
    {
        var state = GameState.Get(false);
        int maxLevel = state.ElixirStore.actualLevel;
        for (int i = 0; i < 3; i++)
        {
            /// if there is a missing item, upgrade is not possible
            if ((maxLevel - state.GetCureCount(upgradeItemRefs[i])) > 0)
            {
                return false;
            }
        }

        return true;
    }
}
