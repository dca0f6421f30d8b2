/*
 * ScriptableObject holding one CureTypeInfo per MedicineType value, each with its list of
 * medicines. InitializeDatabase stamps every medicine with its type and list index, then checks
 * that every prerequisite medicine is initialized. GetMedicineDatabaseEntry finds an entry by that
 * same type and index.
 */
using System;
using System.Collections.Generic;
using Hospital;
using UnityEngine;

[Serializable]
public class CureTypeInfo
{
    public List<MedicineDatabaseEntry> medicines;
    public ShopRoomInfo ProducedBy;
    public MedicineType type;

    public CureTypeInfo(MedicineType type)
    {
        this.type = type;
        medicines = new List<MedicineDatabaseEntry>();
    }

    public string name
    {
        get { return type.ToString(); }
    }
}

public class MedicineDatabase : ScriptableObject
{
    public List<CureTypeInfo> cures;


    public MedicineDatabase()
    {
        cures = new List<CureTypeInfo>();

        // Casting the loop index to MedicineType assumes the enum's values run from 0 to count-1
        // without gaps.
        for (int i = 0; i < Enum.GetValues(typeof (MedicineType)).Length; i++)
        {
            cures.Add(new CureTypeInfo((MedicineType) i));
        }
    }

    /// <summary>
    /// Initializes the database. Meaning making ids, making cross references, etc.
    /// </summary>
    /// <returns></returns>
    public bool InitializeDatabase()
    {
        // References are set for all medicines first, so the prerequisite check below does not
        // depend on list order.
        foreach (var cure in cures)
        {
            for (var index = 0; index < cure.medicines.Count; index++)
            {
                var med = cure.medicines[index];
                med.SetRef(cure.type, index);
            }
        }
        foreach (var cure in cures)
        {
            foreach (var med in cure.medicines)
            {
                foreach (var preq in med.Prerequisities)
                {
                    if (preq.medicine != null && !preq.medicine.IsInitialized())
                    {
                        return false;
                    }
                }
            }
        }
        return true;
    }

    public MedicineDatabaseEntry GetMedicineDatabaseEntry(MedicineType medicineType, int id)
    {
        foreach (var cure in cures)
        {
            if (cure.type == medicineType)
            {
                // The id is a list index, so an id outside the list throws; null comes back only
                // when no cure has the type.
                return cure.medicines[id];
            }
        }
        return null;
    }
}
