/*
 * Makes every image in a serialized list a raycast target so that it starts receiving pointer
 * events; an unassigned list leaves the method with no effect.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LootboxRewardSlotRaycastSwitch : MonoBehaviour
{
    #region Fields

    [SerializeField]
    List<Image> raycastTargets = default;

    #endregion

    #region Methods

    public void ToggleRaycastsOn()
    {
        if (raycastTargets == null)
        {
            return;
        }

        foreach (var raycastTarget in raycastTargets)
        {
            raycastTarget.raycastTarget = true;
        }
    }

    #endregion
}
