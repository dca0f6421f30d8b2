using System;
using UnityEngine;

/// <summary>
/// Names one item of the medicine database: its category and its index in that category's list.
/// Two refs are equal when both parts match, so a ref works as a dictionary key. The string form
/// is "Type(id)", for example "BaseElixir(10)"; ToString writes it and Parse reads it back.
/// </summary>
[Serializable]
public class MedicineRef
{
    public MedicineType type;
    public int id;

    /// <summary>
    /// For the serializers; leaves the ref at BaseElixir(0).
    /// </summary>
    public MedicineRef()
    {
    }

    public MedicineRef(MedicineType type, int id)
    {
        this.type = type;
        this.id = id;
    }

    /// <summary>
    /// Reads the "Type(id)" form. The type may be written by name or by number. Anything else,
    /// including null, an empty string, an unknown type or a negative id, gives null.
    /// </summary>
    public static MedicineRef Parse(string str)
    {
        if (string.IsNullOrEmpty(str))
        {
            return null;
        }

        string text = str.Trim();
        int open = text.IndexOf('(');
        int close = text.LastIndexOf(')');

        if (open <= 0 || close != text.Length - 1 || close <= open + 1)
        {
            Debug.LogWarning("MedicineRef.Parse: not a medicine: " + str);
            return null;
        }

        string typeText = text.Substring(0, open).Trim();
        string idText = text.Substring(open + 1, close - open - 1).Trim();

        MedicineType medicineType;
        int medicineId;
        if (!Enum.TryParse(typeText, false, out medicineType) || !Enum.IsDefined(typeof(MedicineType), medicineType)
            || !int.TryParse(idText, out medicineId) || medicineId < 0)
        {
            Debug.LogWarning("MedicineRef.Parse: not a medicine: " + str);
            return null;
        }

        return new MedicineRef(medicineType, medicineId);
    }

    /// <summary>
    /// Like Parse, and the ref must also name an entry of the medicine database; otherwise null.
    /// Used for save data that may hold items removed from the database.
    /// </summary>
    public static MedicineRef ParseWithCheck(string str)
    {
        MedicineRef medicine = Parse(str);
        if (medicine == null)
        {
            return null;
        }

        ResourcesHolder holder = ResourcesHolder.Get();
        if (holder != null && holder.medicines != null && holder.medicines.cures != null)
        {
            int typeIndex = (int)medicine.type;
            if (typeIndex >= holder.medicines.cures.Count || holder.medicines.cures[typeIndex].medicines == null
                || medicine.id >= holder.medicines.cures[typeIndex].medicines.Count)
            {
                Debug.LogWarning("MedicineRef.ParseWithCheck: no such medicine in the database: " + str);
                return null;
            }
        }

        return medicine;
    }

    /// <summary>
    /// True for the items kept in the tank (plants) rather than in the storage, as the database
    /// entry says.
    /// </summary>
    public bool IsMedicineForTankElixir()
    {
        return ResourcesHolder.Get().GetIsTankStorageCure(this);
    }

    /// <summary>
    /// Production time in seconds from the database entry.
    /// </summary>
    public float GetMedicineProductionTime()
    {
        return ResourcesHolder.Get().GetMedicineInfos(this).ProductionTime;
    }

    public override string ToString()
    {
        return type.ToString() + "(" + id + ")";
    }

    public override bool Equals(object obj)
    {
        MedicineRef other = obj as MedicineRef;
        if ((object)other == null)
        {
            return false;
        }

        return type == other.type && id == other.id;
    }

    public override int GetHashCode()
    {
        return ((int)type * 397) ^ id;
    }

    public static bool operator ==(MedicineRef a, MedicineRef b)
    {
        if (ReferenceEquals(a, b))
        {
            return true;
        }

        if ((object)a == null || (object)b == null)
        {
            return false;
        }

        return a.type == b.type && a.id == b.id;
    }

    public static bool operator !=(MedicineRef a, MedicineRef b)
    {
        return !(a == b);
    }
}
