/*
 * Holds one dictionary of unlock data per LockedFeature in a lazily created singleton and converts
 * its status and remaining time to and from a text save string. Until LoadFromString runs, the
 * dictionary is empty, so controller lookups return their fallbacks. LoadFromString seeds a key
 * for every enum name, passes the dictionary to
 * LockedFeaturesDataHolder.GetLockedFeaturesDataFromDelta, then applies either the saved values or
 * the defaults.
 */
using System.Collections.Generic;
using System.Text;
using System;

public class UnlockableStaticFeaturesSynchronizer {

	private static UnlockableStaticFeaturesSynchronizer instance;
	private Dictionary<MyBeautyFactory.LockedFeature, UnlockableData> unlockableFeatureData = new Dictionary<MyBeautyFactory.LockedFeature, UnlockableData>();
	/// <summary>
	/// Remaining time given to each feature when the save string is null or empty.
	/// </summary>
	private int DEFAULT_UNLOCK_TIME = 3600;


	public UnlockableStaticFeaturesSynchronizer () {

	}

	public Dictionary<MyBeautyFactory.LockedFeature, UnlockableData> GetFeaturesDictionary()
	{
		return unlockableFeatureData;
	}

	public static UnlockableStaticFeaturesSynchronizer Instance {
		get {
			if (instance == null) {
				instance = new UnlockableStaticFeaturesSynchronizer ();
			}
			return instance;
		}
	}

	public void LoadFromString(string saveString)
	{
		// Clearing first makes a reload replace earlier data instead of merging with it.
		unlockableFeatureData.Clear ();

		string[] lockedFeatures = Enum.GetNames (typeof(MyBeautyFactory.LockedFeature));

		foreach(string feature in lockedFeatures) {
			MyBeautyFactory.LockedFeature mbFeature = LockedFeaturesDataHolder.ToEnum<MyBeautyFactory.LockedFeature> (feature);
			if (!unlockableFeatureData.ContainsKey(mbFeature)) {
				unlockableFeatureData.Add (mbFeature, null);
			}
		}

		LockedFeaturesDataHolder.GetLockedFeaturesDataFromDelta (unlockableFeatureData);


		if (!string.IsNullOrEmpty (saveString)) {
			// Entries look like name@status#time, each ended by '!', e.g. relaxRoom@locked#3600!;
			// the trailing '!' leaves an empty last piece, which the check below skips.
			string[] datas = saveString.Split (new char[]{ '!' });
			foreach (string data in datas) {
				if (!data.Equals (string.Empty)) {
					string[] feature_data = data.Split (new char[]{ '@' });
					string[] feature_status_time = feature_data [1].Split (new char[]{ '#' });
					unlockableFeatureData [LockedFeaturesDataHolder.ToEnum<MyBeautyFactory.LockedFeature> (feature_data [0])].status = LockedFeaturesDataHolder.ToEnum<UnlockableData.FeatureStatus> (feature_status_time [0]);
					unlockableFeatureData [LockedFeaturesDataHolder.ToEnum<MyBeautyFactory.LockedFeature> (feature_data [0])].timeToUnlockLeft = System.Int32.Parse (feature_status_time [1]);
				}
			}
		} else {
			foreach (MyBeautyFactory.LockedFeature feature in unlockableFeatureData.Keys) {
				unlockableFeatureData [feature].status = UnlockableData.FeatureStatus.locked;
				unlockableFeatureData [feature].timeToUnlockLeft = DEFAULT_UNLOCK_TIME;
			}
		}
	}

	public string SaveToString()
	{
		StringBuilder sb = new StringBuilder ();

		foreach (KeyValuePair<MyBeautyFactory.LockedFeature, UnlockableData> entry in unlockableFeatureData) {
			// Writes only the status and remaining time of each key, in the format LoadFromString
			// parses; unlockingTime and the resource lists are not saved.
			sb.Append (string.Format("{0}@{1}#{2}!",
				entry.Key.ToString(),
				unlockableFeatureData [entry.Key].status.ToString(),
				unlockableFeatureData[entry.Key].timeToUnlockLeft
			));
		}

		return sb.ToString();
	}
}
