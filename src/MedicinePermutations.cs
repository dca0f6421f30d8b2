using System.Collections.Generic;
using Hospital;

/// <summary>
/// One set of medicines that a generated disease may ask for together. The set keeps its own
/// copy of the list it is made from, so the caller may clear or reuse that list.
/// </summary>
public class MedicinePermutations
{
    private readonly List<MedicineRef> medicines;

    public MedicinePermutations(List<MedicineRef> medicines)
    {
        this.medicines = medicines != null ? new List<MedicineRef>(medicines) : new List<MedicineRef>();
    }

    public int PermutationSize
    {
        get { return medicines.Count; }
    }

    /// <summary>
    /// True when a medicine of the set unlocks exactly at the player's current level.
    /// </summary>
    public bool HasMedicineOnActualLevel
    {
        get
        {
            int level = GameState.Get().actualLevel;
            ResourcesHolder holder = ResourcesHolder.Get();
            for (int i = 0; i < medicines.Count; i++)
            {
                MedicineDatabaseEntry entry = holder.GetMedicineInfos(medicines[i]);
                if (entry != null && entry.minimumLevel == level)
                {
                    return true;
                }
            }

            return false;
        }
    }

    public bool Contains(MedicineRef medicine)
    {
        return medicines.Contains(medicine);
    }

    /// <summary>
    /// True when the given list holds the same medicines as this set, in any order.
    /// </summary>
    public bool Contains(List<MedicineRef> other)
    {
        if (other == null || other.Count != medicines.Count)
        {
            return false;
        }

        for (int i = 0; i < other.Count; i++)
        {
            if (!medicines.Contains(other[i]))
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Every way to choose k of the numbers 1..n, each as a sorted array of 1-based indices, in
    /// lexicographic order. For example k = 2 and n = 3 gives {1,2}, {1,3}, {2,3}. Nothing is
    /// yielded when k is below 1 or above n.
    /// </summary>
    public static IEnumerable<int[]> Combinations(int k, int n)
    {
        if (k < 1 || k > n)
        {
            yield break;
        }

        int[] current = new int[k];
        for (int i = 0; i < k; i++)
        {
            current[i] = i + 1;
        }

        while (true)
        {
            yield return (int[])current.Clone();

            int position = k - 1;
            while (position >= 0 && current[position] == n - k + position + 1)
            {
                position--;
            }

            if (position < 0)
            {
                yield break;
            }

            current[position]++;
            for (int i = position + 1; i < k; i++)
            {
                current[i] = current[i - 1] + 1;
            }
        }
    }
}
