/*
 * Pads a grid with placeholder slots. Each call destroys the placeholders from the previous call.
 * It then instantiates enough prefab copies under the grid to finish the last, partly filled row,
 * plus a fixed number of extra full rows.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EmptySlotsSpawner : MonoBehaviour
{
    [SerializeField] int additionalRows;
    [SerializeField] GameObject emptySlotPrefab;
    [SerializeField] GridLayoutGroup layout;
    List<GameObject> emptySlots = new List<GameObject>();

    public void AddEmptySlots(int actualItemsCount)
    {
        for (int i = 0; i < emptySlots.Count; i++)
        {
            Destroy(emptySlots[i]);
        }
        
        // Example with 3 columns: 7 items leave 7 % 3 = 1 in the last row, so 3 - 1 = 2 slots are
        // added. 6 items or 0 items add no slots.
        int lastRowSlotsCount = (actualItemsCount == 0 || actualItemsCount % layout.constraintCount == 0) ? 0 : (layout.constraintCount - (actualItemsCount % layout.constraintCount));

        int countOfSlotsToAdd = lastRowSlotsCount + (additionalRows * layout.constraintCount);

        emptySlots.Clear();
        for (int i = 0; i < countOfSlotsToAdd; i++)
        {
            emptySlots.Add(Instantiate(emptySlotPrefab, layout.transform));
        }
    }
}
