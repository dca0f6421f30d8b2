using System.Collections.Generic;
using UnityEngine;

namespace Hospital
{
    /// <summary>
    /// Tells how many of each product the clients still need, for the badges on production slots
    /// and offers. A client's treatment counts while it is in the hint system (its pack puts it
    /// there, see BeautyPack.SetAllMedicineBadgeHintData); what the player has in storage and what
    /// is being made do not need making again. A product counts as being made from the moment it
    /// goes into a machine (MedicineProductionStarted) until it is collected (RemoveMedInProduction).
    /// </summary>
    public class MedicineBadgeHintsController
    {
        private static MedicineBadgeHintsController instance;

        private readonly List<MedicineBadgeHintInfo> medsInProduction = new List<MedicineBadgeHintInfo>();

        private MedicineBadgeHintsController()
        {
            NotificationCenter.Instance.MedicineProductionStarted.Notification += OnMedicineProductionStarted;
        }

        public static MedicineBadgeHintsController Get()
        {
            if (instance == null)
            {
                instance = new MedicineBadgeHintsController();
            }
            return instance;
        }

        /// <summary>
        /// Units of the product the clients still need beyond storage and production; with
        /// withEnhancements the enhancements they asked for count too.
        /// </summary>
        public int GetMedicineNeededToHealCount(MedicineRef medicine, bool withEnhancements = false)
        {
            if (medicine == null)
            {
                return 0;
            }
            int required;
            GetRequiredMedicines(withEnhancements).TryGetValue(medicine, out required);
            return Missing(medicine, required);
        }

        /// <summary>
        /// The products (enhancements included) the clients still need.
        /// </summary>
        public List<MedicineRef> GetNeededMedicines()
        {
            List<MedicineRef> needed = new List<MedicineRef>();
            foreach (KeyValuePair<MedicineRef, int> required in GetRequiredMedicines(true))
            {
                if (Missing(required.Key, required.Value) > 0)
                {
                    needed.Add(required.Key);
                }
            }
            return needed;
        }

        /// <summary>
        /// Units of enhancements of this tier the clients still need.
        /// </summary>
        public int GetMedicineWithTier(int tier)
        {
            int count = 0;
            foreach (KeyValuePair<MedicineRef, int> required in GetRequiredMedicines(true))
            {
                if (required.Key.type != MedicineType.Enhanced)
                {
                    continue;
                }
                MedicineDatabaseEntry entry = ResourcesHolder.Get().GetMedicineInfos(required.Key);
                if (entry != null && entry.tier == tier)
                {
                    count += Missing(required.Key, required.Value);
                }
            }
            return count;
        }

        /// <summary>
        /// One unit of the product is no longer being made (it was collected into storage).
        /// </summary>
        public void RemoveMedInProduction(MedicineRef medicine)
        {
            MedicineBadgeHintInfo info = FindInProduction(medicine);
            if (info == null)
            {
                return;
            }
            info.count--;
            if (info.count <= 0)
            {
                medsInProduction.Remove(info);
            }
        }

        private void OnMedicineProductionStarted(BluePotionsCollectedEventArgs eventArgs)
        {
            if (eventArgs == null || eventArgs.medicine == null)
            {
                return;
            }
            MedicineBadgeHintInfo info = FindInProduction(eventArgs.medicine);
            if (info == null)
            {
                MedicineDatabaseEntry entry = ResourcesHolder.Get().GetMedicineInfos(eventArgs.medicine);
                info = new MedicineBadgeHintInfo(eventArgs.medicine.id, 0, eventArgs.medicine.type, entry != null ? entry.producedIn : null);
                medsInProduction.Add(info);
            }
            info.count++;
        }

        private MedicineBadgeHintInfo FindInProduction(MedicineRef medicine)
        {
            if (medicine == null)
            {
                return null;
            }
            return medsInProduction.Find(x => x.type == medicine.type && x.id == medicine.id);
        }

        private int Missing(MedicineRef medicine, int required)
        {
            if (required <= 0)
            {
                return 0;
            }
            MedicineBadgeHintInfo inProduction = FindInProduction(medicine);
            int covered = GameState.Get().GetCureCount(medicine) + (inProduction != null ? inProduction.count : 0);
            return Mathf.Max(0, required - covered);
        }

        /// <summary>
        /// Units of each product asked for by the treatments in the hint system.
        /// </summary>
        private Dictionary<MedicineRef, int> GetRequiredMedicines(bool withEnhancements)
        {
            Dictionary<MedicineRef, int> required = new Dictionary<MedicineRef, int>();
            foreach (HospitalCharacterInfo patient in HospitalDataHolder.Instance.Patients)
            {
                foreach (BeautyPackElement element in patient.BeautyPack.GetAllBeautyPackElements())
                {
                    if (element == null || !element.IsAddedToMedicineHintSystem)
                    {
                        continue;
                    }
                    AddRequired(required, element.requiredCures);
                    if (withEnhancements)
                    {
                        AddRequired(required, element.requiredEnhancements);
                    }
                }
            }
            return required;
        }

        private static void AddRequired(Dictionary<MedicineRef, int> required, List<BeautyPackElementRequiredCure> cures)
        {
            if (cures == null)
            {
                return;
            }
            foreach (BeautyPackElementRequiredCure cure in cures)
            {
                if (cure == null || cure.Med == null || cure.Amount <= 0)
                {
                    continue;
                }
                MedicineRef medicine = cure.Med.GetMedicineRef();
                int amount;
                required.TryGetValue(medicine, out amount);
                required[medicine] = amount + cure.Amount;
            }
        }
    }
}
