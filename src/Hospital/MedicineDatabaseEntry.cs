using System.Collections.Generic;
using UnityEngine;

namespace Hospital
{
    /// <summary>
    /// One item of the medicine database: what it costs, where it is made, when it unlocks and how
    /// it looks. MedicineDatabase.InitializeDatabase gives each entry its ref (category and list
    /// index) through SetRef; until then the entry is not initialized.
    /// </summary>
    public class MedicineDatabaseEntry : ScriptableObject
    {
        /// <summary>
        /// Localization key of the item name.
        /// </summary>
        public string Name;
        public Sprite image;
        /// <summary>
        /// Player level that unlocks the item; -2 marks an item that is never offered.
        /// </summary>
        public int minimumLevel;
        /// <summary>
        /// Seconds one unit takes to make.
        /// </summary>
        public float productionTime;
        public ShopRoomInfo producedIn;
        public List<MedicinePrerequisite> Prerequisities = new List<MedicinePrerequisite>();
        public List<DiagRoomType> diagRooms = new List<DiagRoomType>();
        public int EXP;
        public int coinPrice;
        public int DiamondPrice;
        public int defaultPrice;
        public int minPrice;
        public int maxPrice;
        /// <summary>
        /// True for items kept in the tank instead of the storage.
        /// </summary>
        public bool isTankStorageItem;
        /// <summary>
        /// Localization key naming where a special item comes from, for its tooltip.
        /// </summary>
        public string SpecialItemSourceKey;
        /// <summary>
        /// The same for the gift reward screen.
        /// </summary>
        public string SpecialItemKeyForGiftRewardScreen;

        private MedicineRef medicineRef;

        public float ProductionTime
        {
            get { return productionTime; }
        }

        /// <summary>
        /// Tier of an enhanced item (EnhancedResourceInfo keeps its own); 0 for every other item.
        /// Not serialized: the enhanced item's own field holds the value.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public int tier
        {
            get
            {
                EnhancedResourceInfo enhanced = this as EnhancedResourceInfo;
                return enhanced != null ? enhanced.tier : 0;
            }
        }

        public void SetRef(MedicineType type, int id)
        {
            medicineRef = new MedicineRef(type, id);
        }

        public bool IsInitialized()
        {
            return medicineRef != null;
        }

        /// <summary>
        /// A fresh copy each call, so a caller may keep or change it freely.
        /// </summary>
        public MedicineRef GetMedicineRef()
        {
            if (medicineRef == null)
            {
                Debug.LogError("MedicineDatabaseEntry " + name + " has no ref yet; MedicineDatabase.InitializeDatabase has not run.");
                return null;
            }

            return new MedicineRef(medicineRef.type, medicineRef.id);
        }
    }
}
