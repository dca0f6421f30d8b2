/*
 * Shows one medicine's sprite and its stored count from the game state. Both are read once per
 * call, so a caller must call it again after stock changes.
 */
using Hospital;
using TMPro;
using UnityEngine;

public class ProductionInMagazine : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI Capacity;
    [SerializeField]
    private UnityEngine.UI.Image MedImage;

    public void UpdateMagazineInformation(MedicineDatabaseEntry med)
    {
        MedImage.sprite = ResourcesHolder.Get().GetSpriteForCure(med.GetMedicineRef());
        Capacity.text = GameState.Get().GetCureCount(med.GetMedicineRef()).ToString();
    }
}
