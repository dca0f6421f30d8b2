/*
 * A ScriptableObject asset holding per-level default tables for services, packages, clients,
 * treatments and enhancements, plus lookup methods that turn a player level, tag or index into
 * concrete values. Most level lookups share one pattern: scan the whole list and keep the last
 * entry whose threshold the level reaches, so entries are expected in ascending threshold order.
 * Package amounts and capacities are then drawn through GameState.RandomNumber from the chosen
 * entry's MinValue and MaxValue + 1. The gift and client-wave configs are turned into
 * name-to-string dictionaries, and a null result signals that no default is set.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class AlgorithmHolderValuesDatabase : ScriptableObject
{
	/// <summary>
	/// One level band for the production-time and spawn-time tables; the lookups treat x1 as the
	/// band's starting level as well as a returned value.
	/// </summary>
	[System.Serializable()]
	public class LevelParamsXY
	{
		public int x1;	
		public int x2;
		public int y1;	
		public int y2;
	}

	[System.Serializable()]
	public class LevelParams
	{
		public int MaxValue;
		public int MinLevel;
		public int MinValue;		
	}

	[System.Serializable()]
	public class LevelParam
	{
		public int MinLevel;
		public float Value;		
	}

	[System.Serializable()]
	public class ConstParams
	{
		public float Value;
	}

	[System.Serializable()]
	public class TagParams
	{
		public string tag;
		public List<ConstParams> Values;
	}

	[System.Serializable()]
	public class DeltaParsedConfig
	{		
		public List<DeltaParsedSingleParam> parsedParams;		
	}

	[System.Serializable()]
	public class DeltaParsedSingleParam
	{
		public string name;
		public string value;
	}

	[System.Serializable()]
	public class EnhancementsServiceParams
	{
		public string tag;
		public List<EnhancementsServiceTierParams> packsValues;
	}

	[System.Serializable()]
	public class EnhancementsServiceTierParams
	{
		public List<float> values;
	}


	public List<ConstParams> DefaultSerivceItemConst;
	public List<ConstParams> DefaultSerivceItemConstWavClients;

	public List<LevelParams> DefaultServiceDedicatedItemCapInPackage;
	public List<LevelParams> DefaultServiceDedicatedItemCapInPackageForWaveClients;

	public List<LevelParams> DefaultServiceItemAmountInPackage;
	public List<LevelParams> DefaultServiceItemAmountInPackageWavClients;

	public List<LevelParams> DefaultAutoDiscardTime;

	public List<LevelParamsXY> DefaultServiceItemProductionTime;
	public List<LevelParamsXY> DefaultServiceItemProductionTimeWavClients;

	public List<LevelParamsXY> DefaultClientTimeSpawnWhenDiscard;

	public List<LevelParams> DefaultServiceUniversalItemCapInPackage;
	public List<LevelParams> DefaultServiceUniversalItemCapInPackageForWaveClient;
	public List<int> DefaultAdGuyOffferCoolDownWhenPreviousUsed;

	public List<LevelParam> DefaultServiceTimeBoundFactorMin;
	public List<LevelParam> DefaultServiceTimeBoundFactorMax;
	public List<TagParams> DefaultTreatmentTimes;

	public DeltaParsedConfig DefaultGiftConfig;
	public DeltaParsedConfig DefaultClientWaveConfig;

	public List<float> DefaultEnhancementsCost;
	public List<EnhancementsServiceParams> DefaultServiceRequiredEnhancements;

	/// <summary>
	/// Copies every pair into a new dictionary with values kept as strings; Dictionary.Add throws
	/// on a duplicate name, so names must be unique.
	/// </summary>
	public Dictionary<string, object> GetDefaultGiftConfigFallback()
	{
		var result = new Dictionary<string, object>();

		if (DefaultGiftConfig.parsedParams != null && DefaultGiftConfig.parsedParams.Count > 0)
		{
			for (int i = 0; i < DefaultGiftConfig.parsedParams.Count; i++)
			{
				result.Add(DefaultGiftConfig.parsedParams[i].name, DefaultGiftConfig.parsedParams[i].value);			
			}
			return result;
		}
		else
		{
			// Null rather than an empty dictionary tells the caller there is no default to fall
			// back to.
			return null;
		}		
	}

	/// <summary>
	/// Picks the last entry whose MinLevel is at or below the level, e.g. MinLevels 1, 5, 10 and
	/// level 7 give index 1; below every MinLevel it falls back to index 0.
	/// </summary>
	public float GetDefaultServiceTimeBoundFactorMin (int level) {
		int factorIndex = 0;
		for (int i = 0; i < DefaultServiceTimeBoundFactorMin.Count; i++)
		{
			if (level >= DefaultServiceTimeBoundFactorMin [i].MinLevel)
			{				
				factorIndex = i;
			}
		}
		return DefaultServiceTimeBoundFactorMin [factorIndex].Value;
	}

	public float GetDefaultServiceTimeBoundFactorMax (int level) {
		int factorIndex = 0;
		for (int i = 0; i < DefaultServiceTimeBoundFactorMax.Count; i++)
		{
			if (level >= DefaultServiceTimeBoundFactorMax [i].MinLevel)
			{				
				factorIndex = i;
			}
		}
		return DefaultServiceTimeBoundFactorMax [factorIndex].Value;
	}

	public Dictionary<string, object> GetDefaultClientWaveConfigFallback()
	{
		var result = new Dictionary<string, object>();

		if (DefaultClientWaveConfig.parsedParams != null && DefaultClientWaveConfig.parsedParams.Count > 0)
		{
			for (int i = 0; i < DefaultClientWaveConfig.parsedParams.Count; i++)
			{
				result.Add(DefaultClientWaveConfig.parsedParams[i].name, DefaultClientWaveConfig.parsedParams[i].value);
			}
			return result;
		}
		else
		{
			return null;
		}
	}

	/// <summary>
	/// Same last-match scan but keyed on x1; if no entry's x1 is at or below the level, the entry
	/// at index 1 is returned, so the list needs at least two entries.
	/// </summary>
	public void GetProductionTimeValuesForLevel (int level, out int x1, out int x2, out int y1, out int y2) {

		int productionTimeIndex = 1;

		for (int i = 0; i < DefaultServiceItemProductionTime.Count; i++)
		{
			if (level >= DefaultServiceItemProductionTime [i].x1)
			{				
				productionTimeIndex = i;
			}
		}

		x1 = DefaultServiceItemProductionTime [productionTimeIndex].x1;		
		y1 = DefaultServiceItemProductionTime [productionTimeIndex].y1;
		x2 = DefaultServiceItemProductionTime [productionTimeIndex].x2;
		y2 = DefaultServiceItemProductionTime [productionTimeIndex].y2;
	}

	/// <summary>
	/// Wave-client variant of the production-time lookup, with the same x1 scan and index-1
	/// starting point.
	/// </summary>
	public void GetProductionTimeValuesForLevelAndWaveClients (int level, out int x1, out int x2, out int y1, out int y2)
	{
		int productionTimeIndex = 1;

		for (int i = 0; i < DefaultServiceItemProductionTimeWavClients.Count; i++)
		{
			if (level >= DefaultServiceItemProductionTimeWavClients [i].x1)
			{
				productionTimeIndex = i;
			}
		}

		x1 = DefaultServiceItemProductionTimeWavClients [productionTimeIndex].x1;
		y1 = DefaultServiceItemProductionTimeWavClients [productionTimeIndex].y1;
		x2 = DefaultServiceItemProductionTimeWavClients [productionTimeIndex].x2;
		y2 = DefaultServiceItemProductionTimeWavClients [productionTimeIndex].y2;
	}

	/// <summary>
	/// Spawn-time lookup on a discard, using the same x1 scan with index 1 as the starting point.
	/// </summary>
	public void GetDefaultClientTimeSpawnWhenDiscard (int level, out int x1, out int x2, out int y1, out int y2) {
	
		int timeIndex = 1;

		for (int i = 0; i < DefaultClientTimeSpawnWhenDiscard.Count; i++)
		{
			if (level >= DefaultClientTimeSpawnWhenDiscard [i].x1)
			{				
				timeIndex = i;
			}
		}

		x1 = DefaultClientTimeSpawnWhenDiscard [timeIndex].x1;		
		y1 = DefaultClientTimeSpawnWhenDiscard [timeIndex].y1;
		x2 = DefaultClientTimeSpawnWhenDiscard [timeIndex].x2;
		y2 = DefaultClientTimeSpawnWhenDiscard [timeIndex].y2;

	}

	/// <summary>
	/// Selects the band by MinLevel as above, then draws a count with GameState.RandomNumber using
	/// MinValue and MaxValue + 1 as bounds.
	/// </summary>
	public int GetItemsAmountInPackageForLevel (int level)
	{
		int amountIndex = 0;

		for (int i = 0; i < DefaultServiceItemAmountInPackage.Count; i++)
		{
			if (level >= DefaultServiceItemAmountInPackage [i].MinLevel)
			{				
				amountIndex = i;
			}
		}

		return GameState.RandomNumber(DefaultServiceItemAmountInPackage [amountIndex].MinValue, DefaultServiceItemAmountInPackage [amountIndex].MaxValue + 1);
	}

	public int GetItemsAmountInPackageForLevelAndWaveClient (int level)
	{
		int amountIndex = 0;

		for (int i = 0; i < DefaultServiceItemAmountInPackageWavClients.Count; i++)
		{
			if (level >= DefaultServiceItemAmountInPackageWavClients [i].MinLevel)
			{
				amountIndex = i;
			}
		}

		return GameState.RandomNumber(DefaultServiceItemAmountInPackageWavClients [amountIndex].MinValue, DefaultServiceItemAmountInPackageWavClients [amountIndex].MaxValue + 1);
	}

	/// <summary>
	/// Unlike the package lookups this returns the band's MaxValue directly, with no random draw.
	/// </summary>
	public int GetAutoDiscardTimeForLevel(int level)
	{
		int discardIndex = 0;

		for (int i = 0; i < DefaultAutoDiscardTime.Count; i++)
		{
			if (level >= DefaultAutoDiscardTime [i].MinLevel)
			{				
				discardIndex = i;
			}
		}		

		return DefaultAutoDiscardTime [discardIndex].MaxValue;
	}

	/// <summary>
	/// Uses a strict comparison, so a level equal to an entry's MinLevel still selects the previous
	/// band; with MinLevels 0 and 5, level 5 picks index 0 and level 6 picks index 1.
	/// </summary>
	public int GetMaxDedicatedItemCapacityPremiumClients(int level)
	{
		int capIndex = 0;

		for (int i = 0; i < DefaultServiceDedicatedItemCapInPackage.Count; i++)
		{
			if (level > DefaultServiceDedicatedItemCapInPackage [i].MinLevel)
			{				
				capIndex = i;
			}
		}

		return GameState.RandomNumber(DefaultServiceDedicatedItemCapInPackage [capIndex].MinValue, DefaultServiceDedicatedItemCapInPackage [capIndex].MaxValue + 1);
	}

	/// <summary>
	/// Same strict-threshold band selection as the premium version, over the wave-client table.
	/// </summary>
	public int GetMaxDedicatedItemCapacityWaveClients (int level)
	{
		int capIndex = 0;

		for (int i = 0; i < DefaultServiceDedicatedItemCapInPackageForWaveClients.Count; i++)
		{
			if (level > DefaultServiceDedicatedItemCapInPackageForWaveClients [i].MinLevel)
			{
				capIndex = i;
			}
		}

		return GameState.RandomNumber(DefaultServiceDedicatedItemCapInPackageForWaveClients [capIndex].MinValue, DefaultServiceDedicatedItemCapInPackageForWaveClients [capIndex].MaxValue + 1);
	}

	/// <summary>
	/// Universal-item cap for premium clients, with the strict level threshold and a random draw
	/// from the band.
	/// </summary>
	public int GetMaxUnversalItemCapacityPremiumClient (int level)
	{
		int capIndex = 0;

		for (int i = 0; i < DefaultServiceUniversalItemCapInPackage.Count; i++)
		{
			if (level > DefaultServiceUniversalItemCapInPackage [i].MinLevel)
			{				
				capIndex = i;
			}
		}

		return GameState.RandomNumber (DefaultServiceUniversalItemCapInPackage [capIndex].MinValue, DefaultServiceUniversalItemCapInPackage [capIndex].MaxValue + 1);
	}

	/// <summary>
	/// Universal-item cap for wave clients, with the strict level threshold and a random draw from
	/// the band.
	/// </summary>
	public int GetMaxUnversalItemCapacityWaveClient (int level)
	{
		int capIndex = 0;

		for (int i = 0; i < DefaultServiceUniversalItemCapInPackageForWaveClient.Count; i++)
		{
			if (level > DefaultServiceUniversalItemCapInPackageForWaveClient [i].MinLevel)
			{
				capIndex = i;
			}
		}

		return GameState.RandomNumber(DefaultServiceUniversalItemCapInPackageForWaveClient [capIndex].MinValue, DefaultServiceUniversalItemCapInPackageForWaveClient [capIndex].MaxValue + 1);
	}

	/// <summary>
	/// Reads the cooldown by position; an index at or past the end of the list yields -1.
	/// </summary>
	public int GetDefaultAdGuyOffferCoolDownWhenPreviousUsed (int index) {
		
		var time = -1;

		if (index < DefaultAdGuyOffferCoolDownWhenPreviousUsed.Count)
		{
			return  DefaultAdGuyOffferCoolDownWhenPreviousUsed [index];				
		}

		return time;
	}

	/// <summary>
	/// Returns the values of the first tag that matches exactly and has a non-empty list; a
	/// matching tag with no values is skipped and the search goes on.
	/// </summary>
	public int [] GetTreatmentTimes(string tag)
	{
		if (DefaultTreatmentTimes != null && DefaultTreatmentTimes.Count > 0)
		{
			for (int i = 0; i < DefaultTreatmentTimes.Count; i++)
			{
				if (string.Equals(tag, DefaultTreatmentTimes[i].tag) && DefaultTreatmentTimes[i].Values != null && DefaultTreatmentTimes[i].Values.Count > 0)
				{
					int [] fallbackTimes = new int [DefaultTreatmentTimes[i].Values.Count];

					for (int j = 0; j < fallbackTimes.Length; j++)
					{
						// The cast truncates toward zero, so 12.9 becomes 12.
						fallbackTimes[j] = (int)DefaultTreatmentTimes[i].Values[j].Value;
					}					
					return fallbackTimes;
				}					
			}
		
		}
		return null;
	}

	/// <summary>
	/// Returns the first matching tag's values for the given pack as a new array; the pack ID is
	/// used directly as an index into packsValues, and null means no tag matched.
	/// </summary>
	public float [] GetRequiredEnhancementsValues (string roomTag, int beautyPackElementID)
	{
		for (int i = 0; i < DefaultServiceRequiredEnhancements.Count; i++)
		{
			if (string.Equals (DefaultServiceRequiredEnhancements [i].tag, roomTag))
			{
				for (int j = 0; j < DefaultServiceRequiredEnhancements [i].packsValues [beautyPackElementID].values.Count; j++)
				{					
					return DefaultServiceRequiredEnhancements [i].packsValues [beautyPackElementID].values.ToArray();
				}
			}
		}
		return null;
	}	
}
