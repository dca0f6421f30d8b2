/*
 * Fills the row of treatment slots on a client card. When its view is created, the panel
 * controller passes its CCV3TreatmentSlotsPanelData to the single view strategy, which hands the
 * slot data array to CCV3TreatmentSlotsPanelUI. The UI hides every slot controller in its
 * serialized list, then initializes and shows one slot per data entry, in order.
 */
using SmartUI;

namespace MyBeautyFactory
{
    public class CCV3TreatmentSlotsPanelController : IItemViewHolder<CCV3TreatmentSlotsPanelData, CCV3TreatmentSlotsPanelUI>
    {
        public override void OnViewCreate()
        {
            gameObject.SetActive(true);
            SetCardData(data);
        }

        public override void OnViewDestroy()
        {
            gameObject.SetActive(false);
        }

        protected virtual void SetCardData(CCV3TreatmentSlotsPanelData data)
        {
            var content = GetPopupUI();
            
            this.data.viewStrategy.SetView(data, content);
        }
    }
    
    public class CCV3TreatmentSlotsPanelData
    {
        public CCV3TreatmentSlotsPanelViewStrategy viewStrategy;
        /// <summary>
        /// One entry per slot to show, in display order; there must be no more entries than the UI
        /// has slots.
        /// </summary>
        public CCV3TreatmentSlotData[] slotsData;
    }

    public class CCV3TreatmentSlotsPanelUI : UnityEngine.MonoBehaviour
    {
        [UnityEngine.SerializeField] private System.Collections.Generic.List<CCV3TreatmentSlotController> treatmentSlots;

        /// <summary>
        /// Too many entries leaves the panel untouched rather than half filled. Otherwise, with 3
        /// slots and 2 entries for example, all three are hidden, slots 0 and 1 get their data and
        /// are shown, and slot 2 stays hidden. An empty array hides every slot.
        /// </summary>
        public void SetTreatmentSlots(CCV3TreatmentSlotData[] slotsData)
        {
            if (slotsData.Length > treatmentSlots.Count)
                return;

            for (int i = 0; i < treatmentSlots.Count; i++)
                treatmentSlots[i].gameObject.SetActive(false);

            for (int i = 0; i < slotsData.Length; i++)
            {
                treatmentSlots[i].Initialize(slotsData[i]);
                treatmentSlots[i].gameObject.SetActive(true);
            }
        }
    }
    
    public class CCV3TreatmentSlotsPanelViewStrategy
    {
        public void SetView(CCV3TreatmentSlotsPanelData data, CCV3TreatmentSlotsPanelUI panel)
        {
            panel.SetTreatmentSlots(data.slotsData);
        }
    }
}
