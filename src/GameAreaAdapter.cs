/*
 * Builds an in-memory game area from the map config section for one hospital area type, with areas
 * listed in the save marked as owned and the rest offered for purchase. Subclasses can then query
 * obstacles, placement and the centre, or buy buyable areas one at a time. UpdateObjectsInSave
 * writes the owned list back to the save for fields and orchards. Area types without a config case
 * leave the area null, and every query then returns an empty or default result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Hospital;
using static Hospital.BaseUpgradeUseCase;
using IsoEngine;


public class GameAreaAdapter : BaseAdapter
{
    /// <summary>
    /// Null when the area type has no config case; each method checks this before use.
    /// </summary>
    private GameArea area;
    private List<SingleRectArea> ExpandablesToBuy = new List<SingleRectArea>();
    /// <summary>
    /// Config section the area was built from, reused to add the rect of an area once it is bought.
    /// </summary>
    private Section source;

    public HospitalArea AreaType { get; private set; }

    public GameAreaAdapter(Save save, HospitalArea area) : base(save) 
    {
        AreaType = area;
        Init();
    }

    private void Init()
    {
        // Stays null for types whose owned list is not kept in the save, so every non-default area
        // of those types is offered for purchase.
        List<int> boughtAreas = null;

        switch (AreaType)
        {
            case HospitalArea.Field:
                source = Hospital.HospitalAreasMapController.Map.mapConfig.Field;
                boughtAreas = save.UnlockedFieldsAreas;
                break;
            case HospitalArea.Lobby:
                source = Hospital.HospitalAreasMapController.Map.mapConfig.Lobby;
                break;
            case HospitalArea.Mud:
                source = Hospital.HospitalAreasMapController.Map.mapConfig.Mud;
                break;
            case HospitalArea.Sea:
                source = Hospital.HospitalAreasMapController.Map.mapConfig.Sea;
                break;
            case HospitalArea.Orchard:
                source = Hospital.HospitalAreasMapController.Map.mapConfig.Orchard;
                boughtAreas = save.UnlockedOrchardAreas;
                break;
            case HospitalArea.RelaxSpace:
                source = Hospital.HospitalAreasMapController.Map.mapConfig.RelaxSpace;
                break;
            default:
                return;
        }

        area = new GameArea(AreaType, true);
        // The path finder later reads this list when checking whether a buyable area is reachable.
        area.temporaryAvailableAreas.Clear();

        // Default areas are owned whatever the save holds.
        foreach (var defaultArea in source.defaultAreas)
        {
            area.AddRect(new RectWallInfo(defaultArea.areaID, defaultArea, source.wallType, source.outsideWallType));
        }

        var allArea = source.areas;
        for (int i = 0; i < allArea.Count; i++)
        {
            if (boughtAreas != null && boughtAreas.Contains(allArea[i].areaID))
            {
                area.AddRect(new RectWallInfo(allArea[i].areaID, allArea[i], source.wallType, source.outsideWallType));
            }
            else
            {
                area.AddAreaToBuy(new SingleRectArea(new RectWallInfo(allArea[i].areaID, allArea[i], source.wallType, source.outsideWallType), allArea[i].areaID, allArea[i].areaname, area, allArea[i].expansionType, allArea[i].signOffset));
            }
        }

        // For types without a saved list this stores null.
        area.boughtAreas = boughtAreas;
    }

    protected override void Initialize()
    {
    }

    public virtual void UpdateObjectsInSave()
    {
        if (area != null)
        {
            // Only fields and orchards keep their owned areas in the save; other types are not
            // written back.
            switch (AreaType)
            {
                case HospitalArea.Field:
                    save.UnlockedFieldsAreas = area.boughtAreas;
                    break;
                case HospitalArea.Orchard:
                    save.UnlockedOrchardAreas = area.boughtAreas;
                    break;
            }
        }
    }

    protected List<string> GetObstaclesIdsInRectangle(Rectangle rect)
    {
        if (area != null)
        {
            return area.GetObstaclesIdsInRectangle(rect);
        } 
        else
        {
            return new List<string>();
        }
    }

    protected bool CanAreaContainObject(Rectangle rect)
    {
        if (area != null)
        {
            return area.CanAreaContainObject(rect.x, rect.y, rect.xSize, rect.ySize, true);
        } 
        else
        {
            return false;
        }
    }

    protected Vector2i GetCenterOfArea()
    {
        if (area != null)
        {
            return area.GetCenterOfArea(true);
        }
        else
        {
            return Vector2i.zero;
        }
    }
    
    protected virtual IMapArea ExpandSingleExpandableToBuy()
    {
        if (area != null)
        {
            // Picks the buyable area with the smallest start x among those that can be bought and
            // are reachable from the fixed point given to the path finder. The strict comparison
            // keeps the first on ties, so starts at x 10, 4, 4 select index 1.
            int selectionIndex = -1;
            int xPos = Int32.MaxValue;
            int i = 0;
            foreach (var expandable in area.AreasToBuy)
            {
                if (expandable.CanBuy(true) && HospitalAreaExpandPathFinder.IsAreaAvailable(expandable, new Vector2i(89, 83), area.temporaryAvailableAreas))
                {
                    var pos = expandable.GetRectStartPoint();
                    if (pos.x < xPos)
                    {
                        xPos = (int)pos.x;
                        selectionIndex = i;
                    }
                }

                i++;
            }

            if (selectionIndex >= 0)
            {
                var buyableArea = area.AreasToBuy[selectionIndex];
                area.BuyForSaveUpgrade(buyableArea);

                // The bought area's rect is added from its config entry matched by ID; if no entry
                // matches, null is returned.
                for (int j = 0; j < source.areas.Count; j++)
                {
                    if (source.areas[j].areaID == buyableArea.GetID())
                    {
                        area.AddRect(new RectWallInfo(buyableArea.GetID(), source.areas[j], source.wallType, source.outsideWallType));
                        return buyableArea;
                    }
                }
            }
        }

        // Null tells the caller nothing was bought or the area was never built.
        return null;
    }
}
