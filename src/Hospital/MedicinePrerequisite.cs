/*
 * Serializable pairing of a medicine entry with a required amount.
 */
using System;

namespace Hospital
{
    [Serializable]
    public class MedicinePrerequisite
    {
        public int amount;
        public MedicineDatabaseEntry medicine;
    }
}
