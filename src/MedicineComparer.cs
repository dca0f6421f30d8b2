/*
 * Orders medicine entries by minimumLevel descending, so the higher level sorts first and equal
 * levels compare as 0.
 */
using Hospital;
using System.Collections.Generic;

public class MedicineComparer : IComparer<MedicineDatabaseEntry>
{
    public int Compare(MedicineDatabaseEntry x, MedicineDatabaseEntry y)
    {
        // Compare y and x in reverse order.
        if (x.minimumLevel > y.minimumLevel)
            return -1;
        else if (x.minimumLevel < y.minimumLevel)
            return 1;
        else
            return 0;
    }
}
