/*
 * Repairs an area's saved layout so that rotatables sit in free spots, moving what cannot be
 * placed into stored-item counts. The three-argument constructor runs Init, which parses the
 * area's saved objects into areaRotatables and the stored-item string into storedObjects. Init
 * then places rotatables through FindPosition and CheckPositionAvailability, calls the expansion
 * step for more room, stores leftover decorations, frees room by storing placed decorations and
 * retrying, and finally stores the rest along with production medicines. Placements clear covered
 * obstacle IDs from save.UnRemovedObstacleIds, and every move counts into RecalcedObjects.
 * UpdateObjectsInSave writes areaRotatables, storedObjects and resources back into the save.
 */
using Hospital;
using IsoEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

public class RecalcRotatablePositionAdapter : GameAreaAdapter {

    private const string MED_ITEM_INDEX_START_CHARACTER = "(";
    private const string MED_ITEM_INDEX_END_CHARACTER = ")";

    /// <summary>
    /// Tag whose rotatables RecalcRotatables moves; it is set only by the three-argument
    /// constructor.
    /// </summary>
    protected string rotatableTag;
    /// <summary>
    /// Parsed rotatables of AreaType that occupy the map. Placed items are added and stored items
    /// removed, and the rawData of each entry is what UpdateObjectsInSave writes back.
    /// </summary>
    protected List<BaseRotatableSaveData> areaRotatables;
    /// <summary>
    /// Stored-item counts keyed by tag, parsed from save.StoredItems and written back to it.
    /// </summary>
    private Dictionary<string, int> storedObjects;
    /// <summary>
    /// Medicine counts keyed by 100 * type + id; this stays null unless the final storage step runs
    /// with items left, and only then does UpdateObjectsInSave rewrite save.Elixirs from it.
    /// </summary>
    private Dictionary<int, int> resources;

    /// <summary>
    /// Counts every relocation and every move to storage, for the log line in UpdateObjectsInSave.
    /// </summary>
    protected int RecalcedObjects;

    /// <summary>
    /// Does not call Init, so areaRotatables and storedObjects stay null and UpdateObjectsInSave
    /// writes neither back unless a subclass fills them.
    /// </summary>
    public RecalcRotatablePositionAdapter(Save save, HospitalArea area) : base(save, area) {
    }

    public RecalcRotatablePositionAdapter(Save save, HospitalArea area, string tag) : base(save, area) {
        rotatableTag = tag;
        Init();
    }

    /// <summary>
    /// Order matters: the first pass and the expansion step try to keep objects on the map before
    /// anything is stored. Unplaced decorations are stored next, then placed decorations are stored
    /// in batches to free room, and whatever is still unplaced is stored last.
    /// </summary>
    protected virtual void Init()
    {
        areaRotatables = GetAllBaseRotatableData(AreaType);
        storedObjects = GetAllStoredObjects(save.StoredItems);
        List<BaseRotatableSaveData> rotatableWithoutNewPosition = RecalcRotatables();
        RecalcRotatablesInWithoutNewPositionsInNewExpands(rotatableWithoutNewPosition);
        MoveAllDecorationsWithoutNewPositionsToStorage(rotatableWithoutNewPosition);
        // Each pass stores up to cap + 1 placed decorations and retries placement. The loop stops
        // once nothing is left unplaced or no placed decoration remains to store.
        while (MovePartOfDecorationsToRotatableStorage(rotatableWithoutNewPosition) > 0)
        {
            RecalcRotatablesWithoutPositions(rotatableWithoutNewPosition);
        }
        MoveProductionRotatablesWithoutNewPositionToStorage(rotatableWithoutNewPosition);
    }

    /// <summary>
    /// Only rotatables whose tag equals rotatableTag are handled, and each one is moved to the spot
    /// FindPosition picks, even if its current spot is free. Once one cannot be placed,
    /// reassignPosition stays false, so it and every later matching rotatable are removed from
    /// areaRotatables into the returned list without a search.
    /// </summary>
    protected virtual List<BaseRotatableSaveData> RecalcRotatables()
    {

        List<BaseRotatableSaveData> rotatableWithoutNewPosition = new List<BaseRotatableSaveData>();

        bool reassignPosition = true;

        for (int i = 0; i < areaRotatables.Count; i++)
        {
            if (string.Equals(areaRotatables[i].tag, rotatableTag))
            {
                if (reassignPosition)
                {
                    GetPositionData positionData = FindPosition(areaRotatables[i], areaRotatables);
                    if (positionData != null)
                    {
                        Vector2i currentPos = new Vector2i(areaRotatables[i].rect.x, areaRotatables[i].rect.y);
                        areaRotatables[i].rect.x = positionData.position.x;
                        areaRotatables[i].rect.y = positionData.position.y;
                        // Keeps rawData in step with rect by text replacement; String.Replace
                        // changes every occurrence of the old Vector2i text to the new one.
                        areaRotatables[i].rawData = areaRotatables[i].rawData.Replace(currentPos.ToString(), positionData.position.ToString());
                        // When FindPosition accepted a spot that has obstacles, those obstacle IDs
                        // are taken out of save.UnRemovedObstacleIds.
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
                    // Steps back so the element shifted into index i by RemoveAt is not skipped.
                    i--;
                }
            }
        }
        return rotatableWithoutNewPosition;
    }

    /// <summary>
    /// Each outer pass calls ExpandSingleExpandableToBuy; while it returns non-null, unplaced
    /// rotatables are tried in order until one fails, and placed ones move from the argument list
    /// into areaRotatables. The method returns when the list is empty or the call returns null.
    /// </summary>
    protected virtual void RecalcRotatablesInWithoutNewPositionsInNewExpands(List<BaseRotatableSaveData> rotatableWithoutNewPosition)
    {
        while (rotatableWithoutNewPosition.Count > 0)
        {
            if (ExpandSingleExpandableToBuy() != null)
            {
                for (int i = 0; i < rotatableWithoutNewPosition.Count; i++)
                {
                    GetPositionData positionData = FindPosition(rotatableWithoutNewPosition[i], areaRotatables);
                    if (positionData != null)
                    {
                        Vector2i currentPos = new Vector2i(rotatableWithoutNewPosition[i].rect.x, rotatableWithoutNewPosition[i].rect.y);
                        rotatableWithoutNewPosition[i].rect.x = positionData.position.x;
                        rotatableWithoutNewPosition[i].rect.y = positionData.position.y;
                        rotatableWithoutNewPosition[i].rawData = rotatableWithoutNewPosition[i].rawData.Replace(currentPos.ToString(), positionData.position.ToString());
                        areaRotatables.Add(rotatableWithoutNewPosition[i]);
                        // Removing here and stepping i back means the next unplaced rotatable is
                        // tried at the same index.
                        rotatableWithoutNewPosition.RemoveAt(i);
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
                        i--;
                    }
                    else
                    {
                        break;
                    }
                }
            }
            else
            {
                return;
            }
        }
    }

    protected virtual void MoveProductionRotatablesWithoutNewPositionToStorage(List<BaseRotatableSaveData> rotatableWithoutNewPosition)
    {
        if (rotatableWithoutNewPosition.Count > 0)
        {
            resources = GetAllResources(save.Elixirs);
            // The increment i--, i++ leaves i at 0, and each pass removes element 0, so the loop
            // empties the list and adds every remaining rotatable, production or not, to
            // storedObjects by tag.
            for (int i = 0; i < rotatableWithoutNewPosition.Count; i--, i++)
            {
                BaseRotatableSaveData temp = rotatableWithoutNewPosition[i];
                // Only ProbeTable and MedicineProductionMachine rotatables have medicines read
                // from their raw text.
                if (temp.controller != null && (temp.controller is ProbeTable || temp.controller is MedicineProductionMachine))
                {
                    List<MedicineRef> medicines = ExtractAllMedicinesFormString(temp.rawData);
                    if (medicines != null && medicines.Count > 0)
                    {
                        for (int j = 0; j < medicines.Count; j++)
                        {
                            MedicineRef tempRef = medicines[j];
                            // Each medicine found adds 1 under key 100 * type + id, so type value
                            // 2 with id 5 counts under 205; a key not yet present starts at 0.
                            if (!resources.ContainsKey(100 * (int)tempRef.type + tempRef.id))
                            {
                                resources.Add(100 * (int)tempRef.type + tempRef.id, 0);
                            }
                            resources[100 * (int)tempRef.type + tempRef.id] += 1;
                        }
                    }
                }
                if (storedObjects.ContainsKey(temp.tag))
                {
                    storedObjects[temp.tag] = storedObjects[temp.tag] + 1;
                }
                else
                {
                    storedObjects.Add(temp.tag, 1);
                }
                rotatableWithoutNewPosition.RemoveAt(i);
                RecalcedObjects++;
            }
        }
    }

    /// <summary>
    /// Takes decorations other than ResourceSpawnerDecoration off the map into storedObjects to
    /// make room. The break runs only once tmpCount exceeds cap, so one call moves up to cap + 1
    /// items (11 with the default). It returns 0 when either list is empty or no such decoration is
    /// left.
    /// </summary>
    protected virtual int MovePartOfDecorationsToRotatableStorage(List<BaseRotatableSaveData> rotatableWithoutNewPosition, int cap = 10)
    {
        int tmpCount = 0;
        if (areaRotatables.Count > 0 && rotatableWithoutNewPosition.Count > 0)
        {
            for (int i = 0; i < areaRotatables.Count; i++)
            {
                BaseRotatableSaveData temp = areaRotatables[i];
                if (temp.controller != null)
                {
                    if (temp.controller is Decoration && !(temp.controller is ResourceSpawnerDecoration))
                    {
                        if (storedObjects.ContainsKey(temp.tag))
                        {
                            storedObjects[temp.tag] = storedObjects[temp.tag] + 1;
                        }
                        else
                        {
                            storedObjects.Add(temp.tag, 1);
                        }
                        areaRotatables.RemoveAt(i);
                        RecalcedObjects++;
                        tmpCount++;
                        i--;
                        if (tmpCount > cap)
                        {
                            break;
                        }
                    }
                }
            }
        }
        return tmpCount;
    }

    /// <summary>
    /// Stores every unplaced decoration except ResourceSpawnerDecoration by tag and drops it from
    /// the unplaced list; other kinds stay for later placement retries or the final storage step.
    /// </summary>
    protected virtual void MoveAllDecorationsWithoutNewPositionsToStorage(List<BaseRotatableSaveData> rotatableWithoutNewPosition)
    {
        if (rotatableWithoutNewPosition.Count > 0)
        {
            for (int i = 0; i < rotatableWithoutNewPosition.Count; i++)
            {
                BaseRotatableSaveData temp = rotatableWithoutNewPosition[i];
                if (temp.controller != null)
                {
                    if (temp.controller is Decoration && !(temp.controller is ResourceSpawnerDecoration))
                    {
                        if (storedObjects.ContainsKey(temp.tag))
                        {
                            storedObjects[temp.tag] = storedObjects[temp.tag] + 1;
                        }
                        else
                        {
                            storedObjects.Add(temp.tag, 1);
                        }
                        rotatableWithoutNewPosition.RemoveAt(i);
                        RecalcedObjects++;
                        i--;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Places the remaining rotatables in order into the room freed by storing decorations. On the
    /// first failure it logs an error and returns, leaving that rotatable and the later ones in the
    /// list for the next round in Init.
    /// </summary>
    protected virtual void RecalcRotatablesWithoutPositions(List<BaseRotatableSaveData> rotatableWithoutNewPosition)
    {
        if (rotatableWithoutNewPosition.Count > 0)
        {
            for (int i = 0; i < rotatableWithoutNewPosition.Count; i++)
            {
                GetPositionData positionData = FindPosition(rotatableWithoutNewPosition[i], areaRotatables);
                if (positionData != null)
                {
                    Vector2i currentPos = new Vector2i(rotatableWithoutNewPosition[i].rect.x, rotatableWithoutNewPosition[i].rect.y);
                    rotatableWithoutNewPosition[i].rect.x = positionData.position.x;
                    rotatableWithoutNewPosition[i].rect.y = positionData.position.y;
                    rotatableWithoutNewPosition[i].rawData = rotatableWithoutNewPosition[i].rawData.Replace(currentPos.ToString(), positionData.position.ToString());
                    areaRotatables.Add(rotatableWithoutNewPosition[i]);
                    rotatableWithoutNewPosition.RemoveAt(i);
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
                    i--;
                }
                else
                {
                    Debug.LogError("Cant fill all rotatables");
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Area data is rewritten from areaRotatables only for the six listed areas. Stored objects
    /// become "tag/count" pairs joined by ';', so tags a with 2 and b with 1 give "a/2;b/1", and
    /// resources become "key+count" entries such as "205+3". An empty or null storedObjects or
    /// resources leaves the existing save value untouched.
    /// </summary>
    public override void UpdateObjectsInSave()
    {
        base.UpdateObjectsInSave();
        if (areaRotatables != null)
        {
            switch (AreaType)
            {
                case HospitalArea.Field:
                    save.FieldObjectsData.Clear();
                    for (int i = 0; i < areaRotatables.Count; i++)
                    {
                        save.FieldObjectsData.Add(areaRotatables[i].rawData);
                    }
                    break;
                case HospitalArea.Mud:
                    save.MudObjectsData.Clear();
                    for (int i = 0; i < areaRotatables.Count; i++)
                    {
                        save.MudObjectsData.Add(areaRotatables[i].rawData);
                    }
                    break;
                case HospitalArea.Sea:
                    save.SeaObjectsData.Clear();
                    for (int i = 0; i < areaRotatables.Count; i++)
                    {
                        save.SeaObjectsData.Add(areaRotatables[i].rawData);
                    }
                    break;
                case HospitalArea.Lobby:
                    save.LobbyObjectsData.Clear();
                    for (int i = 0; i < areaRotatables.Count; i++)
                    {
                        save.LobbyObjectsData.Add(areaRotatables[i].rawData);
                    }
                    break;
                case HospitalArea.Orchard:
                    save.OrchardObjectsData.Clear();
                    for (int i = 0; i < areaRotatables.Count; i++)
                    {
                        save.OrchardObjectsData.Add(areaRotatables[i].rawData);
                    }
                    break;
                case HospitalArea.RelaxSpace:
                    save.RelaxSpaceObjectsData.Clear();
                    for (int i = 0; i < areaRotatables.Count; i++)
                    {
                        save.RelaxSpaceObjectsData.Add(areaRotatables[i].rawData);
                    }
                    break;
                default:
                    break;
            }
        }
        if (storedObjects != null && storedObjects.Count > 0)
        {
            StringBuilder tmpbuilder = new StringBuilder();
            for (int i = 0; i < storedObjects.Count; i++)
            {
                string tmpKeyStr = storedObjects.ElementAt(i).Key;
                tmpbuilder.Append(tmpKeyStr);
                tmpbuilder.Append('/');
                tmpbuilder.Append(storedObjects[tmpKeyStr].ToString());
                if (i < storedObjects.Count - 1) {
                    tmpbuilder.Append(';');
                }
            }
            save.StoredItems = tmpbuilder.ToString();
        }
        if (resources != null && resources.Count > 0)
        {
            save.Elixirs = new List<string>();
            for (int i = 0; i < resources.Count; i++)
            {
                save.Elixirs.Add(resources.ElementAt(i).Key + "+" + resources.ElementAt(i).Value);
            }
        }
        // The total includes both relocations and items moved to storage.
        Debug.LogError(string.Format("Relocated {0} objects in {1} area", RecalcedObjects, AreaType));
    }

    /// <summary>
    /// Parses the area's raw strings with BaseRotatableSaveData.Parse and gives each result an ID
    /// equal to its index in the save list. Strings that fail to parse are skipped, so IDs can have
    /// gaps, and an unlisted area gives an empty list.
    /// </summary>
    protected List<BaseRotatableSaveData> GetAllBaseRotatableData(HospitalArea areaType) {
        List<string> tmp = null;
        List<BaseRotatableSaveData> baseRotatables = new List<BaseRotatableSaveData>();
        switch (areaType) {
            case HospitalArea.Field:
                tmp = save.FieldObjectsData;
                break;
            case HospitalArea.Lobby:
                tmp = save.LobbyObjectsData;
                break;
            case HospitalArea.Mud:
                tmp = save.MudObjectsData;
                break;
            case HospitalArea.Sea:
                tmp = save.SeaObjectsData;
                break;
            case HospitalArea.Orchard:
                tmp = save.OrchardObjectsData;
                break;
            case HospitalArea.RelaxSpace:
                tmp = save.RelaxSpaceObjectsData;
                break;
            default:
                return baseRotatables;
        }
        if (tmp != null && tmp.Count > 0) {
            for (int i = 0; i < tmp.Count; i++)
            {
                BaseRotatableSaveData tempRot = BaseRotatableSaveData.Parse(tmp[i]);
                if (tempRot != null)
                {
                    tempRot.ID = i;
                    baseRotatables.Add(tempRot);
                }
            }
        }
        return baseRotatables;
    }

    /// <summary>
    /// Clamps the start to the map, then checks square rings of growing radius i around it: the row
    /// at y - i from x - i across 2i + 1 cells, the row at y + i, and the columns at x - i and x +
    /// i running down from y - i. Radius 0 checks the start itself. The first spot with no
    /// obstacles is returned at once; otherwise the first available spot with obstacles is
    /// returned, or null if no spot was available.
    /// </summary>
    protected GetPositionData FindPosition(BaseRotatableSaveData currentRotatable, List<BaseRotatableSaveData> allRotatableData) {
        Rectangle buildingRect = currentRotatable.rect;
        Vector2i mapSize = HospitalAreasMapController.Map.mapConfig.MapSize;

        if (buildingRect.x < 0) {
            buildingRect.x = 0;
        }
        if (buildingRect.x > mapSize.x) {
            buildingRect.x = mapSize.x;
        }
        if (buildingRect.y < 0) {
            buildingRect.y = 0;
        }
        if (buildingRect.y > mapSize.y) {
            buildingRect.y = mapSize.y;
        }

        // The radius limit is the largest distance from the clamped start to a map edge: on a 50
        // by 50 map, a start at (10, 40) gives max(max(10, 40), max(40, 10)) = 40 rings.
        int maxCircleDistance = Math.Max(Math.Max(buildingRect.x, mapSize.x - buildingRect.x), Math.Max(buildingRect.y, mapSize.y - buildingRect.y));

        Vector2i tempBuildingStartPos;

        int tempPosX = 0;
        int tempPosY = 0;

        GetPositionData firstAvailablePositionWithoutObstacles = null;

        for (int i = 0; i < maxCircleDistance; i++) {

            tempBuildingStartPos = new Vector2i(buildingRect.x - i, buildingRect.y - i);

            tempPosY = tempBuildingStartPos.y;

            for (tempPosX = tempBuildingStartPos.x; tempPosX < tempBuildingStartPos.x + (1 + i * 2); tempPosX++) {
                GetPositionData result = CheckPositionAvailability(currentRotatable, new Rectangle(tempPosX, tempPosY, buildingRect.xSize, buildingRect.ySize), allRotatableData);
                if (result != null)
                {
                    if (result.obstaclesIDs.Count == 0)
                    {
                        return result;
                    }
                    else if (firstAvailablePositionWithoutObstacles == null)
                    {
                        firstAvailablePositionWithoutObstacles = result;
                    }
                }
            }

            tempPosY = tempBuildingStartPos.y + i * 2;

            for (tempPosX = tempBuildingStartPos.x; tempPosX < tempBuildingStartPos.x + (1 + i * 2); tempPosX++) {
                GetPositionData result = CheckPositionAvailability(currentRotatable, new Rectangle(tempPosX, tempPosY, buildingRect.xSize, buildingRect.ySize), allRotatableData);
                if (result != null) {
                    if (result.obstaclesIDs.Count == 0) {
                        return result;
                    } else if (firstAvailablePositionWithoutObstacles == null) {
                        firstAvailablePositionWithoutObstacles = result;
                    }
                }
            }

            tempPosX = tempBuildingStartPos.x;
            tempPosY = tempBuildingStartPos.y;

            for (tempPosY = tempBuildingStartPos.y; tempPosY <= buildingRect.y + ( 1 + i * 2); tempPosY++) {
                GetPositionData result = CheckPositionAvailability(currentRotatable, new Rectangle(tempPosX, tempPosY, buildingRect.xSize, buildingRect.ySize), allRotatableData);
                if (result != null) {
                    if (result.obstaclesIDs.Count == 0) {
                        return result;
                    } else if (firstAvailablePositionWithoutObstacles == null) {
                        firstAvailablePositionWithoutObstacles = result;
                    }
                }
            }

            tempPosX = tempBuildingStartPos.x + i * 2;
            tempPosY = tempBuildingStartPos.y;

            for (tempPosY = tempBuildingStartPos.y; tempPosY <= buildingRect.y + ( 1 + i * 2); tempPosY++) {
                GetPositionData result = CheckPositionAvailability(currentRotatable, new Rectangle(tempPosX, tempPosY, buildingRect.xSize, buildingRect.ySize), allRotatableData);
                if (result != null) {
                    if (result.obstaclesIDs.Count == 0) {
                        return result;
                    } else if (firstAvailablePositionWithoutObstacles == null) {
                        firstAvailablePositionWithoutObstacles = result;
                    }
                }
            }
        }
        if (firstAvailablePositionWithoutObstacles != null)
        {
            return firstAvailablePositionWithoutObstacles;
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Returns null when CanAreaContainObject rejects the rectangle, or when another rotatable with
    /// a different ID has a rect that Contains it and is not equal to the current rotatable's rect.
    /// Otherwise it returns the position together with the obstacle IDs inside the rectangle, which
    /// may be an empty list.
    /// </summary>
    protected GetPositionData CheckPositionAvailability(BaseRotatableSaveData currentRotatable, Rectangle newRect, List<BaseRotatableSaveData> allRotatableData) {

        if (!CanAreaContainObject(newRect)) {
            return null;
        }

        if (allRotatableData != null && allRotatableData.Count > 0) {

            for (int i = 0; i < allRotatableData.Count; i++)
            {

                if (allRotatableData[i].ID != currentRotatable.ID)
                {
                    if (allRotatableData[i].rect.Contains(newRect) && allRotatableData[i].rect != currentRotatable.rect)
                    {
                        return null;
                    }
                }
            }
        }
        return new GetPositionData() { obstaclesIDs = GetObstaclesIdsInRectangle(newRect), position = new Vector2i(newRect.x, newRect.y) };
    }

    /// <summary>
    /// Finds medicines in raw text by repeatedly taking the MedicineType name that appears earliest
    /// and reading the integer between the first '(' and the first ')' after that point, when ')'
    /// comes after '('. The search then continues just past that name, so for a type name followed
    /// by "(4)" it yields that type with id 4. The loop ends when no type name remains; ids that do
    /// not parse are skipped, but the search still advances.
    /// </summary>
    private List<MedicineRef> ExtractAllMedicinesFormString(string str)
    {
        List<MedicineRef> list = new List<MedicineRef>();
        if (!string.IsNullOrEmpty(str))
        {
            bool search = true;
            string workString = str;
            while (search)
            {
                search = false;
                int firstTypeIndex = FirstMedicineTypeIndex(workString);
                foreach (MedicineType tmpType in Enum.GetValues(typeof(MedicineType)))
                {
                    string tmpTypeString = tmpType.ToString();
                    // If two names start at the same index, the one earlier in enum order is
                    // taken.
                    if (workString.Contains(tmpTypeString) && workString.IndexOf(tmpTypeString) == firstTypeIndex)
                    {
                        string tmpStr = workString.Substring(workString.IndexOf(tmpTypeString));
                        var startIndx = tmpStr.IndexOf(MED_ITEM_INDEX_START_CHARACTER);
                        var endIndx = tmpStr.IndexOf(MED_ITEM_INDEX_END_CHARACTER);
                        if (startIndx != -1 && endIndx != -1)
                        {
                            startIndx++;
                            if (endIndx >= startIndx)
                            {
                                var tmpId = tmpStr.Substring(startIndx, endIndx - startIndx);
                                int tmpIntId = 0;
                                if (Int32.TryParse(tmpId, out tmpIntId))
                                {
                                    MedicineRef tmpMed = new MedicineRef(tmpType, tmpIntId);
                                    list.Add(tmpMed);
                                }
                            }
                        }
                        workString = tmpStr.Substring(tmpTypeString.Length);
                        search = true;
                        break;
                    }
                }
            }

        }
        return list;
    }

    /// <summary>
    /// Parses "tag/count" entries joined by ';' into a dictionary, where a repeated tag keeps its
    /// last count; int.Parse throws on a count that is not an integer.
    /// </summary>
    private Dictionary<string, int> GetAllStoredObjects(string storedItems)
    {
        Dictionary<string, int> tmpSaveObjects = new Dictionary<string, int>();
        if (!string.IsNullOrEmpty(storedItems))
        {
            string[] allData = storedItems.Split(';');
            for (int i = 0; i < allData.Length; i++)
            {

                string[] singleData = allData[i].Split('/');

                if (tmpSaveObjects.ContainsKey(singleData[0]))
                {
                    tmpSaveObjects[singleData[0]] = int.Parse(singleData[1]);
                }
                else
                {
                    tmpSaveObjects.Add(singleData[0], int.Parse(singleData[1]));
                }
            }
        }
        return tmpSaveObjects;
    }

    /// <summary>
    /// The argument is only checked for null or empty; the entries are read from save.Elixirs.
    /// Dictionary.Add throws if a key repeats, and int.Parse throws on non-numeric parts.
    /// </summary>
    private Dictionary<int, int> GetAllResources(List<string> allResources)
    {
        Dictionary<int, int> tmpResources = new Dictionary<int, int>();
        if (allResources != null && allResources.Count > 0)
        {
            save.Elixirs.ForEach(x => 
            {
                var tmpData = x.Split('+');
                tmpResources.Add(int.Parse(tmpData[0]), int.Parse(tmpData[1]));
            });
        }

        return tmpResources;
    }

    /// <summary>
    /// Returns the lowest index at which any MedicineType name occurs in str, or -1 when none does.
    /// </summary>
    private static int FirstMedicineTypeIndex(string str)
    {
        int first = -1;
        foreach (MedicineType t in Enum.GetValues(typeof(MedicineType)))
        {
            int idx = str.IndexOf(t.ToString());
            if (idx != -1 && (first == -1 || idx < first))
            {
                first = idx;
            }
        }
        return first;
    }

    /// <summary>
    /// Result of one spot check: the top-left cell and the IDs of obstacles under the rectangle.
    /// </summary>
    protected class GetPositionData {
        public Vector2i position;
        public List<string> obstaclesIDs;
    }

}
