/*
 * Drives a detail panel for one medicine. When unlocked, it shows the medicine's name, its
 * production time, its stored count and one counter row per prerequisite. When locked, it shows an
 * unlock-level message. Restart brings back only the starting text. UpdateInformation first hides
 * every section and destroys earlier rows, then shows one branch. The spawned rows are kept in a
 * linked list, so each refresh can destroy exactly what the previous one created.
 */
using System.Collections.Generic;
using System.Linq;
using Hospital;
using TMPro;
using UnityEngine;

public class ProductionInformationPanel : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI CureText;
    [SerializeField]
    private ProductionInMagazine InMagazine;

    [SerializeField]
    private GameObject RequiredItems;
    [SerializeField]
    private GameObject RequiredPrefab;
    [SerializeField]
    private TextMeshProUGUI StartingText;
    [SerializeField]
    private TextMeshProUGUI UnlockText;

    private LinkedList<GameObject> spawnedObject = new LinkedList<GameObject>();

    public void Restart()
    {
        ClearSpawned();
        HideAll(true);
    }

    public void UpdateInformation(MedicineDatabaseEntry med, bool locked = false)
    {
        // These run before either branch, so a locked view never keeps cure text, magazine info or
        // rows left from an earlier medicine.
        HideAll(false);
        ClearSpawned();

        if (!locked)
        {
            CureText.gameObject.SetActive(true);
            UpdateSpawned(med);
            // ProductionTime is truncated to whole units by the int cast before formatting, and it
            // goes on the line below the name.
            CureText.text = med.name + "\n" + UIController.GetFormattedTime((int) med.ProductionTime);
            InMagazine.gameObject.SetActive(true);
            InMagazine.UpdateMagazineInformation(med);
        }
        else
        {
            // The localized prefix and the level are joined with a space. For example, a
            // minimumLevel of 5 yields the prefix followed by " 5".
            UnlockText.text = I2.Loc.ScriptLocalization.Get("UNLOCK_AT_LEVEL") + " " +
                              med.minimumLevel;
            UnlockText.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Restart passes true to show the starting text. UpdateInformation passes false, so the
    /// starting text is hidden while a medicine is displayed.
    /// </summary>
    private void HideAll(bool showStarting)
    {
        StartingText.gameObject.SetActive(showStarting);
        CureText.gameObject.SetActive(false);
        InMagazine.gameObject.SetActive(false);
        UnlockText.gameObject.SetActive(false);
    }

    private void ClearSpawned()
    {
        // Destroys the newest row first and drops its node, looping until the list is empty. It
        // does nothing when no rows exist.
        while (spawnedObject.Count != 0)
        {
            Destroy(spawnedObject.Last());
            spawnedObject.RemoveLast();
        }
    }

    private void UpdateSpawned(MedicineDatabaseEntry med)
    {
        ClearSpawned();

        var curePrerequisiteList = med.Prerequisities;
        foreach (var prerequisite in curePrerequisiteList)
        {
            // Each row is parented under RequiredItems and recorded at once, so the next clear
            // destroys it.
            var requiredItem = Instantiate(RequiredPrefab);
            spawnedObject.AddLast(requiredItem);
            requiredItem.transform.SetParent(RequiredItems.transform);
            requiredItem.SetActive(true);
            var inMagazine = GameState.Get().GetCureCount(prerequisite.medicine.GetMedicineRef());
            // For example, 2 stored against 3 required shows "2/3" in red. With 3 or more stored,
            // the text uses the starting text's color.
            if (inMagazine < prerequisite.amount)
            {
                requiredItem.GetComponentInChildren<TextMeshProUGUI>().color = Color.red;
            }
            else
            {
                requiredItem.GetComponentInChildren<TextMeshProUGUI>().color = StartingText.color;
            }

            var cureAmountString = inMagazine + "/" + prerequisite.amount;

            requiredItem.GetComponentInChildren<TextMeshProUGUI>().text = cureAmountString;

            requiredItem.GetComponentInChildren<UnityEngine.UI.Image>().sprite =
                ResourcesHolder.Get().GetSpriteForCure(prerequisite.medicine.GetMedicineRef());
        }
    }
}
