/*
 * Asset storing hospital flag entries; GetFlagInfo returns the first entry whose flagName compares
 * equal, case-sensitively, to the given name, or null when none does.
 */
using Hospital;
using System.Collections.Generic;
using UnityEngine;

public class CustomizableHospitalFlagDatabase : ScriptableObject {
	public enum FlagType
	{
        Default = 0,
        Free = 1,
        Premium = 2,
    }

    public List<HospitalFlagInfo> flags;

    public HospitalFlagInfo GetFlagInfo(string flagName)
	{
        foreach(var flag in flags)
		{
            if(string.Compare(flag.flagName, flagName) == 0)
                return flag;
		}
        return null;
	}	
}
