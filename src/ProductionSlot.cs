/*
 * One selectable medicine tile. It shows the sprite, a frame when selected and a badge with the
 * count needed for healing. A locked tile is drawn with a grayscale material at 0.8 alpha, and
 * Locked reports that state to callers. SetMedicine stores the entry, refreshes the badge and
 * activates the tile. Selected and Unselected toggle the frame, and each refreshes the badge so
 * its count stays current.
 */
using Hospital;
using UnityEngine;

public class ProductionSlot : MonoBehaviour
{
    [SerializeField]
    private GameObject activeFrame;
    [SerializeField]
    private GameObject badge;

    private bool locked;

    private MedicineDatabaseEntry med;
    [SerializeField]
    private UnityEngine.UI.Image medImage;

    public MedicineDatabaseEntry Medicine
    {
        get { return med; }
    }

    public bool Locked
    {
        get { return locked; }
    }

    public void SetMedicine(MedicineDatabaseEntry med, bool locked = false)
    {
        // Runs before med is replaced, so its badge refresh uses the previous entry. The call at
        // UpdateBadgeText then redoes it for the new one.
        Unselected();
        medImage.sprite = ResourcesHolder.Get().GetSpriteForCure(med.GetMedicineRef());
        this.med = med;
        UpdateBadgeText();
        this.locked = locked;
        if (locked)
        {
            medImage.material = ResourcesHolder.Get().GrayscaleMaterial;
            // Keeps the RGB values and sets alpha to 0.8 on top of the grayscale material.
            medImage.color = new Color(medImage.color.r, medImage.color.g, medImage.color.b, 0.8f);
        }
        else
        {
            // Clearing the material returns the image to its default rendering. Color is left as
            // it is.
            medImage.material = null;
        }

        ShowImage();
        gameObject.SetActive(true);
    }

    public void ShowImage()
    {
        medImage.gameObject.SetActive(true);
    }

    public void HideImage()
    {
        medImage.gameObject.SetActive(false);
    }

    public void Selected()
    {
        UpdateBadgeText();
        activeFrame.SetActive(true);
    }

    public void Unselected()
    {
        UpdateBadgeText();
        activeFrame.SetActive(false);
    }

    public void UpdateBadgeText()
    {
        // The badge shows only when an entry is set and the hint count is above zero. For example,
        // a count of 3 shows "3", while a count of 0 or a null entry hides it.
        if (med != null && MedicineBadgeHintsController.Get().GetMedicineNeededToHealCount(med.GetMedicineRef()) > 0)
        {
            badge.SetActive(true);
            badge.GetComponentInChildren<TMPro.TextMeshProUGUI>().text =
                MedicineBadgeHintsController.Get().GetMedicineNeededToHealCount(med.GetMedicineRef()).ToString();
        }
        else
        {
            badge.SetActive(false);
        }
    }
}
