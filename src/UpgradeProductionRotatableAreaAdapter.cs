/*
 * Rewrites the saved objects of the Mud, Sea or Orchard area to a given list of positions and
 * credits coins for objects that no longer fit. The constructor passes that area's object list by
 * ref to UpgradeProductionAreaObjects. That method reuses existing entries for the positions in
 * order, removes surplus entries and appends new entries for leftover positions. Each removed
 * entry adds singleCoinsCost to save.CoinAmount, and any other area leaves the save unchanged.
 */
using Hospital;
using IsoEngine;
using System;
using System.Collections.Generic;
using static Hospital.BaseUpgradeUseCase;

public class UpgradeProductionRotatableAreaAdapter : BaseAdapter {

    private const string MED_ITEM_INDEX_START_CHARACTER = "(";
    private const string MED_ITEM_INDEX_END_CHARACTER = ")";

    private Dictionary<int, int> resources;

    public UpgradeProductionRotatableAreaAdapter(Save save, Hospital.HospitalArea area, UpgradeProductionRotatableAreaAdapterData data) : base(save) {
        int tempCount = 0;
        switch (area)
        {
            case Hospital.HospitalArea.Mud:
                tempCount = UpgradeProductionAreaObjects(ref save.MudObjectsData, data.rotPos, data.strFormat);
                break;
            case Hospital.HospitalArea.Sea:
                tempCount = UpgradeProductionAreaObjects(ref save.SeaObjectsData, data.rotPos, data.strFormat);
                break;
            case Hospital.HospitalArea.Orchard:
                tempCount = UpgradeProductionAreaObjects(ref save.OrchardObjectsData, data.rotPos, data.strFormat);
                break;
            default:
                break;
        }

        // For example, three removed entries with singleCoinsCost 50 add 150 coins.
        save.CoinAmount += tempCount * data.singleCoinsCost;

    }

    protected override void Initialize() {
    }

    public void UpdateObjectsInSave()
    {
    }

    /// <summary>
    /// Each entry with a '$' gets the first '/' field after the '$' replaced by "(x,y)" of the next
    /// position and its second field set to "East". That position is then taken off the front of
    /// objectPositions, which changes the caller's list. Once positions run out, later entries with
    /// '$' are removed and counted, and entries without '$' are kept as they are.
    /// </summary>
    private int UpgradeProductionAreaObjects(ref List<string> objSaveData, List<Vector2i> objectPositions, string singleObjectStringFormatData)
    {

        int returnCount = 0;

        if (objSaveData != null && objSaveData.Count > 0)
        {
            for (int i = 0; i < objSaveData.Count; i++)
            {
                var splitObjData = objSaveData[i].Split('$');
                if (splitObjData != null && splitObjData.Length > 1)
                {
                    var objStrId = splitObjData[0];
                    var objStrData = splitObjData[1];
                    var spitStrData = objStrData.Split('/');
                    if (objectPositions.Count > 0)
                    {
                        if (spitStrData != null && spitStrData.Length > 0)
                        {
                            spitStrData[0] = string.Format("({0},{1})", objectPositions[0].x, objectPositions[0].y);
                            spitStrData[1] = "East";
                            var tmpStrData = string.Join("/", spitStrData);
                            splitObjData[1] = tmpStrData;
                            var tmpIoC = string.Join("$", splitObjData);
                            objSaveData[i] = tmpIoC;
                            objectPositions.RemoveAt(0);
                        }
                    }
                    else
                    {
                        returnCount++;
                        objSaveData.RemoveAt(i);
                        i--;
                    }
                }
            }
        }
        if (objectPositions.Count > 0)
        {
            // Because the list is passed by ref, a null list can be replaced by a new one that the
            // save then holds.
            if (objSaveData == null)
                objSaveData = new List<string>();
            for (int i = 0; i < objectPositions.Count; i++)
            {
                // Positions still left become new entries through string.Format, with {0} as x and
                // {1} as y.
                objSaveData.Add(string.Format(singleObjectStringFormatData, objectPositions[i].x, objectPositions[i].y));
            }
        }
        return returnCount;
    }

    /// <summary>
    /// Parses "key+count" strings from save.Elixirs into a dictionary; a repeated key or a
    /// non-numeric part throws.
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
    /// Unlike ExtractAllMedicinesFormString in RecalcRotatablePositionAdapter, each pass takes the
    /// first MedicineType in enum order whose name appears anywhere in the remaining text, not the
    /// earliest occurrence. It then reads the integer between the first '(' and ')' from there and
    /// continues past the name.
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
                foreach (MedicineType tmpType in Enum.GetValues(typeof(MedicineType)))
                {
                    string tmpTypeString = tmpType.ToString();
                    if (workString.Contains(tmpTypeString))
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
    /// Constructor input: target positions, the format string for new entries, and the coins
    /// credited per removed entry.
    /// </summary>
    public struct UpgradeProductionRotatableAreaAdapterData
    {
        public List<Vector2i> rotPos;
        public string strFormat;
        public int singleCoinsCost;
    }

}
