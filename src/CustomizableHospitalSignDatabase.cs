using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The signs the spa can put up, as HospitalSignInfo assets; the sign counterpart of
/// CustomizableHospitalFlagDatabase.
/// </summary>
public class CustomizableHospitalSignDatabase : ScriptableObject
{
    public enum SignType
    {
        Default = 0,
        Free = 1,
        Premium = 2,
    }

    public List<HospitalSignInfo> signs;
}
