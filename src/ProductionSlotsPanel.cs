/*
 * Fills a fixed array of production slots from a machine's medicine list and resets the
 * information panel. The first unlocked medicines take slots in list order, up to the one whose
 * name matches firstLocked. That entry takes the next slot as locked, and the remaining slots are
 * deactivated. ActualizeInformation refreshes the panel for activatedMedicine when one is set, and
 * it refreshes every slot's badge.
 */
using System.Collections.Generic;
using Hospital;
using UnityEngine;

public class ProductionSlotsPanel : MonoBehaviour
{
    [SerializeField] private ProductionInformationPanel informationPanel;
    [SerializeField] private GameObject miniaturePrefab;
    [SerializeField] private GameObject medicinesList;
    [SerializeField] private ProductionQueuePanel queuePanel;

    [SerializeField] private ProductionSlot[] slots;

    private List<MedicineDatabaseEntry> meds;
    private MedicineProductionMachine machine;
    private MedicineDatabaseEntry activatedMedicine;

    public void SetSlots(List<MedicineDatabaseEntry> meds, MedicineDatabaseEntry firstLocked,
        MedicineProductionMachine machine)
    {
        activatedMedicine = null;

        this.meds = meds;
        this.machine = machine;

        var i = 0;

        foreach (var med in meds)
        {
            // Medicines are matched by name, not by reference, and the loop stops at the locked
            // one, so later entries get no slot.
            if (firstLocked != null && med.name == firstLocked.name) break;

            slots[i].SetMedicine(med);
            i++;
        }

        if (firstLocked != null)
        {
            // The slots array must have room for the unlocked entries plus this one, or indexing
            // throws.
            slots[i].SetMedicine(firstLocked, true);
            i++;
        }

        for (var j = i; j < slots.Length; j++)
        {
            slots[j].gameObject.SetActive(false);
        }

        informationPanel.Restart();
    }

    public void ActualizeInformation(int number)
    {
        if (activatedMedicine != null)
        {
            informationPanel.UpdateInformation(activatedMedicine);
        }

        // Badges are refreshed on every call, even when no medicine is active.
        for (var i = 0; i < slots.Length; i++) slots[i].UpdateBadgeText();
    }
}
