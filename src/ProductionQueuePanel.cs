/*
 * Displays a production queue. A single "actual" image stands for the item in production, and
 * queueSize - 1 instantiated slots stand for the waiting items. The waiting list is a LinkedList
 * owned by the caller, and the panel reads its Count each time to decide which slot to fill or
 * blank. InitializeContainer must run first: it stores size and list, destroys old slots and
 * builds new ones. The expand button shows the diamond cost for the current queueSize and is kept
 * as the last sibling, after every slot.
 */
using System.Collections.Generic;
using System.Linq;
using Hospital;
using UnityEngine;
using UnityEngine.UI;

public class ProductionQueuePanel : MonoBehaviour
{
    [SerializeField] private Image actualImage;
    [SerializeField] private TMPro.TextMeshProUGUI actualProductionTime;
    [SerializeField] private GameObject expand;

    /// <summary>
    /// Reference to the caller's list, not a copy, so changes the caller makes show up in later
    /// Count checks.
    /// </summary>
    private LinkedList<MedicineRef> medicines;
    [SerializeField]
    private GameObject prefab;
    /// <summary>
    /// Counts the actual position too, which is why only queueSize - 1 slots exist.
    /// </summary>
    private int queueSize;

    private LinkedList<GameObject> queueSlots = new LinkedList<GameObject>();

    [SerializeField]
    private GameObject speedUp;

    public string SpeeUpText {
        get { return speedUp.GetComponentInChildren<TMPro.TextMeshProUGUI>().text; }
        set
        {
            speedUp.GetComponentInChildren<TMPro.TextMeshProUGUI>().text = value;
            speedUp.SetActive(true);
        }
    }

    public string TimeLeftText
    {
        get { return speedUp.GetComponentInChildren<TMPro.TextMeshProUGUI>().text; }
        set
        {
            actualProductionTime.text = value;
            actualProductionTime.gameObject.SetActive(true);
        }
    }

    public void SetBuyingEnable(bool value)
    {
        expand.SetActive(value);
    }

    /// <summary>
    /// The list must hold at most size - 1 entries, because SetQueueSize fills slots by index. For
    /// example, size 4 builds 3 slots, and a list of 2 fills slots 0 and 1.
    /// </summary>
    public void InitializeContainer(int size, LinkedList<MedicineRef> medicines)
    {
        queueSize = size;
        this.medicines = medicines;
        Clear();
        SetQueueSize(queueSize - 1, medicines);
    }

    /// <summary>
    /// Appends count slots to the existing ones, each with its image enabled but hidden, and then
    /// fills slots from the list in order.
    /// </summary>
    public void SetQueueSize(int count, LinkedList<MedicineRef> medicines)
    {
        for (var i = 0; i < count; i++)
        {
            var slot = Instantiate(prefab);
            slot.transform.SetParent(transform);
            slot.SetActive(true);
            slot.transform.localScale = Vector3.one;
            var slotImage = slot.transform.GetChild(0).gameObject;
            slotImage.GetComponent<Image>().enabled = true;
            queueSlots.AddLast(slot);
            slotImage.SetActive(false);
        }
        ActualizeExpandCost();
        // Moves the expand button after the slots just added.
        expand.transform.SetAsLastSibling();
        this.medicines = medicines;
        for (var i = 0; i < medicines.Count; i++)
        {
            SetupSlot(i, medicines.ElementAt(i));
        }
    }

    public void EnlargeQueue()
    {
        // Incremented before the cost refresh, so the button prices the next slot for the new
        // size.
        queueSize++;
        var slot = Instantiate(prefab);
        slot.transform.SetParent(transform);
        slot.SetActive(true);
        slot.transform.localScale = Vector3.one;
        var slotImage = slot.transform.GetChild(0).gameObject;
        slotImage.GetComponent<Image>().enabled = true;
        queueSlots.AddLast(slot);
        slotImage.SetActive(false);
        ActualizeExpandCost();
        expand.transform.SetAsLastSibling();
    }

    /// <summary>
    /// With nothing in production, the medicine goes to the actual image. Otherwise it fills the
    /// slot indexed by the list's current Count, and only while Count is below queueSize - 1.
    /// </summary>
    public void ShowAdditionalOnList(MedicineRef medicine, MedicineRef actualMedicine)
    {
        if (actualMedicine == null)
        {
            actualImage.gameObject.SetActive(true);
            actualImage.sprite = ResourcesHolder.Get().GetSpriteForCure(medicine);
        }
        else
        {
            if (medicines.Count < queueSize - 1)
            {
                SetupSlot(medicines.Count, medicine);
            }
        }
    }

    /// <summary>
    /// Mirrors ShowAdditionalOnList: it hides the actual image, or blanks the slot at index Count.
    /// </summary>
    public void RemoveAdditionalFromList(MedicineRef actualMedicine)
    {
        if (actualMedicine == null)
        {
            actualImage.gameObject.SetActive(false);
            actualImage.enabled = true;
        }
        else
        {
            if (medicines.Count < queueSize - 1)
            {
                ResetSlot(medicines.Count);
            }
        }
    }

    void ActualizeExpandCost()
    {
        expand.GetComponentInChildren<TMPro.TextMeshProUGUI>().text =
            DiamondCostCalculator.GetQueueSlotCost(queueSize).ToString();
    }

    /// <summary>
    /// Rebuilds the view from the list. Slots 0..Count-1 are filled, and slot Count is blanked when
    /// it exists. For example, queueSize 4 with 1 waiting item fills slot 0 and blanks slot 1.
    /// </summary>
    public void ActualizeList(MedicineRef actualMedicine)
    {
        if (actualMedicine != null)
        {
            actualImage.gameObject.SetActive(true);
            actualImage.sprite = ResourcesHolder.Get().GetSpriteForCure(actualMedicine);
            speedUp.SetActive(true);
        }
        else
        {
            actualProductionTime.text = " ";
            // The actual image and speed-up are hidden only when no waiting items remain.
            if (medicines == null || medicines.Count <= 0)
            {
                actualImage.gameObject.SetActive(false);
                speedUp.SetActive(false);
            }
        }

        if (medicines != null)
        {
            if (medicines.Count > 0)
            {
                for (var i = 0; i < medicines.Count; i++)
                {
                    SetupSlot(i, medicines.ElementAt(i));
                }
            }


            if (medicines.Count < queueSize - 1)
            {
                ResetSlot(medicines.Count);
            }
        }
    }

    private void SetupSlot(int number, MedicineRef medicine)
    {
        // ElementAt walks the linked list, and it throws if number is not below the slot count.
        var image = queueSlots.ElementAt(number).transform.GetChild(0).gameObject;

        image.SetActive(true);
        var actualmedImage = image.GetComponent<Image>();
        actualmedImage.sprite = ResourcesHolder.Get().GetSpriteForCure(medicine);
        actualmedImage.enabled = true;
    }

    private void ResetSlot(int number)
    {
            var image = queueSlots.ElementAt(number).transform.GetChild(0).gameObject;
            image.SetActive(false);
            image.GetComponent<Image>().enabled = false;
    }

    private void Clear()
    {
        if (queueSlots != null)
        {
            while (queueSlots.Count != 0)
            {
                // Destroys the slots from first to last and empties the list, then hides the
                // actual-production widgets.
                var first = queueSlots.First();
                queueSlots.RemoveFirst();
                Destroy(first.gameObject);
            }
        }

        speedUp.SetActive(false);
        actualProductionTime.gameObject.SetActive(false);
        actualImage.gameObject.SetActive(false);
    }
}
