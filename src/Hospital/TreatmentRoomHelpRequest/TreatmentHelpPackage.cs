using System.Collections.Generic;

namespace Hospital.TreatmentRoomHelpRequest
{
    /// <summary>
    /// A treatment help request: the player with SaveID asks friends (FriendsSavesIDs) for the
    /// medicines one patient (HelpID, the patient's id) needs, and holds the donations (Cures) made
    /// so far.
    /// </summary>
    public class TreatmentHelpPackage
    {
        public long HelpID { get; private set; }
        public string SaveID { get; private set; }
        public List<MedicineAmount> MedicinesGoals { get; private set; }
        public List<TreatmentHelpCure> Cures { get; private set; }
        public List<string> FriendsSavesIDs { get; private set; }

        public TreatmentHelpPackage(long helpID, string saveID, List<MedicineAmount> medicinesGoals, List<TreatmentHelpCure> cures, List<string> friendsSavesIDs)
        {
            HelpID = helpID;
            SaveID = saveID;
            MedicinesGoals = medicinesGoals ?? new List<MedicineAmount>();
            Cures = cures ?? new List<TreatmentHelpCure>();
            FriendsSavesIDs = friendsSavesIDs ?? new List<string>();
        }

        /// <summary>
        /// The amount of each medicine donated so far.
        /// </summary>
        public Dictionary<MedicineRef, int> GetDonatedMedicines()
        {
            Dictionary<MedicineRef, int> donated = new Dictionary<MedicineRef, int>();
            foreach (TreatmentHelpCure cure in Cures)
            {
                if (cure.MedicineInfo == null || cure.MedicineInfo.medicine == null)
                {
                    continue;
                }
                int amount;
                donated.TryGetValue(cure.MedicineInfo.medicine, out amount);
                donated[cure.MedicineInfo.medicine] = amount + cure.MedicineInfo.amount;
            }
            return donated;
        }

        /// <summary>
        /// Every medicine asked for has been donated in full.
        /// </summary>
        public bool IsFulfilled()
        {
            Dictionary<MedicineRef, int> donated = GetDonatedMedicines();
            foreach (MedicineAmount goal in MedicinesGoals)
            {
                int amount;
                if (goal.medicine != null && (!donated.TryGetValue(goal.medicine, out amount) || amount < goal.amount))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
