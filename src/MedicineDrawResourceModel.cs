/*
 * Holds the draw settings for a medicine reward as read-only fields set once in the constructor on
 * top of the base resource model: amount range, percent chance, repeat count and the medicine
 * itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class MedicineDrawResourceModel : BaseResourceModel {

    public readonly int min;
    public readonly int max;
    public readonly int chance;
    public readonly int repeat;
    public readonly MedicineRef med;

    public MedicineDrawResourceModel(Resource resourceType, int min, int max, int chance, int repeat, MedicineRef med) 
        :base(resourceType)
    {
        this.min = min;
        this.max = max;
        this.chance = chance;
        this.repeat = repeat;
        this.med = med;
    }

    public override List<GiftReward> Rewards()
    {
        Debug.LogError("TODO!!!");
        return null;
    }
}
