using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Class that describes super bundle database structure.
/// </summary>
public class SuperBundleLocalDatabase : ScriptableObject
{
	/// <summary>
	/// List of SuperBundle entities that are stored in local database.
	/// </summary>
	public List<SuperBundleLocalData> localBundles;

	/// <summary>
	/// Retrives package data from local database
	/// </summary>
	/// <returns> Dictionary with bundle key as key and data as value </returns>
	public Dictionary<string, string> GetBundleDictionary()
	{
		// Dictionary.Add throws on a repeated or null key, and a null list throws too. Every key
		// in localBundles must therefore be unique and non-null.
		Dictionary<string, string> output = new Dictionary<string, string>();

		for (int i = 0; i < localBundles.Count; i++)
		{
			output.Add(localBundles[i].key, localBundles[i].value);
		}

		return output;
	}
}

/// <summary>
/// Class that describes structure of SuperBundle entity in database
/// </summary>
[System.Serializable]
public class SuperBundleLocalData
{
	/// <summary>
	/// SuperBundle key
	/// </summary>
	public string key;

	/// <summary>
	/// SuperBundle data
	/// </summary>
	public string value;
}
