/*
 * Relocates every rotatable in an area whose current rectangle is either unavailable or covers
 * obstacles, rather than only the rotatables of one tag. Passing an empty tag to the base
 * constructor starts the base Init pipeline, which calls the overridden RecalcRotatables as its
 * first placement pass. Rotatables it cannot place then go through the base class's expansion,
 * storage and retry steps.
 */
using Hospital;
using IsoEngine;
using System.Collections.Generic;

public class RecalcAllRotatablesPositionInAreaAdapter : RecalcRotatablePositionAdapter {

    public RecalcAllRotatablesPositionInAreaAdapter(Save save, HospitalArea area) : base(save, area, string.Empty) {
    }

    /// <summary>
    /// After the first rotatable that FindPosition cannot place, no further placements are tried.
    /// That rotatable and every later one that needs relocating go straight into the returned list
    /// and are removed from areaRotatables, with i stepped back so the shifted next element is not
    /// skipped.
    /// </summary>
    protected override List<BaseRotatableSaveData> RecalcRotatables()
    {

        List<BaseRotatableSaveData> rotatableWithoutNewPosition = new List<BaseRotatableSaveData>();

        bool reassignPosition = true;

        for (int i = 0; i < areaRotatables.Count; i++)
        {
            if (IsRotatableNeededToBeRelocated(areaRotatables[i], areaRotatables))
            {
                if (reassignPosition)
                {
                    GetPositionData positionData = FindPosition(areaRotatables[i], areaRotatables);
                    if (positionData != null)
                    {
                        Vector2i currentPos = new Vector2i(areaRotatables[i].rect.x, areaRotatables[i].rect.y);
                        areaRotatables[i].rect.x = positionData.position.x;
                        areaRotatables[i].rect.y = positionData.position.y;
                        areaRotatables[i].rawData = areaRotatables[i].rawData.Replace(currentPos.ToString(), positionData.position.ToString());
                        if (positionData.obstaclesIDs != null && positionData.obstaclesIDs.Count > 0 && save.UnRemovedObstacleIds != null && save.UnRemovedObstacleIds.Count > 0)
                        {
                            for (int j = 0; j < positionData.obstaclesIDs.Count; j++)
                            {
                                if (save.UnRemovedObstacleIds.Contains(positionData.obstaclesIDs[j]))
                                {
                                    save.UnRemovedObstacleIds.Remove(positionData.obstaclesIDs[j]);
                                }
                            }
                        }
                        RecalcedObjects++;
                    }
                    else
                    {
                        reassignPosition = false;
                    }
                }
                if (!reassignPosition)
                {
                    rotatableWithoutNewPosition.Add(areaRotatables[i]);
                    areaRotatables.RemoveAt(i);
                    i--;
                }
            }
        }
        return rotatableWithoutNewPosition;
    }

    /// <summary>
    /// A rotatable stays where it is only when its current rectangle passes
    /// CheckPositionAvailability with no obstacle IDs; an unavailable spot or any obstacle marks it
    /// for relocation.
    /// </summary>
    private bool IsRotatableNeededToBeRelocated(BaseRotatableSaveData currentRotatable, List<BaseRotatableSaveData> allRotatableData) {
        GetPositionData newPosition = CheckPositionAvailability(currentRotatable, currentRotatable.rect, allRotatableData);
        if (newPosition != null && newPosition.obstaclesIDs.Count == 0) {
            return false;
        }
        return true;
    }
}
