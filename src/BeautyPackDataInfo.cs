/*
 * Unity asset holding one treatment's settings: duration, coin and experience rewards, required
 * medicines, a Hospital.DiagRoomType, collectable count, and flags for buttons, tooltip and
 * speed-up options.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BeautyPackDataInfo : ScriptableObject
{
    public int TreatmentTime = -1;
    public int CoinReward;
    public int ExpReward = 0;
    public List<CureAmount> RequiredItems = new List<CureAmount>();
    public bool IsEndlessTreatment = false;
    public bool EnlargeButtonActive     = true;
    public bool ClientTooltipActive     = true;
    public bool StoryButtonActive       = true;
    public bool MakerButtonActive       = true;
    public Hospital.DiagRoomType TreatmentType;
    public int CollectablesCount = 1;
    public bool CanSpeedUpService = false;
    public bool IsSpeedUpServiceForFree = false;

    /// <summary>
    /// Marked Serializable so that Unity can store each RequiredItems entry, which pairs a medicine
    /// database entry with a count, inside the asset.
    /// </summary>
    [Serializable]
    public class CureAmount
    {
        [SerializeField] public int amount;
        [SerializeField] public Hospital.MedicineDatabaseEntry med;
    }

    public bool BlinkingSpeedUpButton = false;
}
