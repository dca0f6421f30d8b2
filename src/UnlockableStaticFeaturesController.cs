/*
 * Reads and writes per-feature unlock data held in the dictionary of the
 * UnlockableStaticFeaturesSynchronizer singleton, so every controller instance sees and changes
 * the same state. Each method first checks that the feature key is present; a missing key yields
 * locked, int.MaxValue, a new empty list, or a silent no-op for the setters. The tag-based methods
 * first build an enum name from the tag and parse it with LockedFeaturesDataHolder.ToEnum before
 * doing the same lookup.
 */
using System.Collections.Generic;

public class UnlockableStaticFeaturesController {

	public UnlockableStaticFeaturesController()
	{

	}

	/// <summary>
	/// An absent feature is reported as locked instead of throwing a KeyNotFoundException.
	/// </summary>
	public UnlockableData.FeatureStatus GetFeatureUnlockingStatus(MyBeautyFactory.LockedFeature lockedFeature)
	{
		if (!UnlockableStaticFeaturesSynchronizer.Instance.GetFeaturesDictionary().ContainsKey (lockedFeature)) {
			return UnlockableData.FeatureStatus.locked;
		}
		return UnlockableStaticFeaturesSynchronizer.Instance.GetFeaturesDictionary()[lockedFeature].status;
	}

	/// <summary>
	/// The indexer assignment changes the shared entry in place, so the new status is what
	/// SaveToString writes out next.
	/// </summary>
	public void SetFeatureStatus(MyBeautyFactory.LockedFeature feature, UnlockableData.FeatureStatus status)
	{
		if (!UnlockableStaticFeaturesSynchronizer.Instance.GetFeaturesDictionary().ContainsKey (feature)) {
			return;
		}
		UnlockableStaticFeaturesSynchronizer.Instance.GetFeaturesDictionary () [feature].status = status;
	}

	/// <summary>
	/// unlockingTime is the stored total; GetUnlockTimeLeft reads the separate remaining-time
	/// field, which is the only time that LoadFromString and SaveToString persist.
	/// </summary>
	public int GetUnlockTime(MyBeautyFactory.LockedFeature feature)
	{
		if (!UnlockableStaticFeaturesSynchronizer.Instance.GetFeaturesDictionary().ContainsKey (feature)) {
			return int.MaxValue;
		}
		return UnlockableStaticFeaturesSynchronizer.Instance.GetFeaturesDictionary()[feature].unlockingTime;
	}

	public int GetUnlockTimeLeft(MyBeautyFactory.LockedFeature feature)
	{
		if (!UnlockableStaticFeaturesSynchronizer.Instance.GetFeaturesDictionary().ContainsKey (feature)) {
			return int.MaxValue;
		}
		return UnlockableStaticFeaturesSynchronizer.Instance.GetFeaturesDictionary()[feature].timeToUnlockLeft;
	}

	/// <summary>
	/// Like SetFeatureStatus, this edits the shared entry, and the value is saved by SaveToString.
	/// </summary>
	public void SetUnlockTimeLeft(MyBeautyFactory.LockedFeature feature, int time)
	{
		if (!UnlockableStaticFeaturesSynchronizer.Instance.GetFeaturesDictionary().ContainsKey (feature)) {
			return;
		}
		UnlockableStaticFeaturesSynchronizer.Instance.GetFeaturesDictionary () [feature].timeToUnlockLeft = time;
	}

	/// <summary>
	/// Returns the stored list itself rather than a copy, so a caller that edits it alters the
	/// shared data; only the missing-key case gets a new list.
	/// </summary>
	public List<NeededResource> GetNeededResources(MyBeautyFactory.LockedFeature lockedFeature)
	{
		if (!UnlockableStaticFeaturesSynchronizer.Instance.GetFeaturesDictionary().ContainsKey (lockedFeature)) {
			return new List<NeededResource>();
		}
		return UnlockableStaticFeaturesSynchronizer.Instance.GetFeaturesDictionary()[lockedFeature].neededResources;
	}

	public List<NeededResource> GetRelaxResources(string tag)
	{
		// The name is relaxRoom plus the tag with every RelaxRoom removed, e.g. tag RelaxRoom2
		// gives relaxRoom2; Replace is case-sensitive, so a tag like relaxroom2 is kept whole.
		MyBeautyFactory.LockedFeature feature = LockedFeaturesDataHolder.ToEnum<MyBeautyFactory.LockedFeature> (string.Format("{0}{1}",
			MyBeautyFactory.LockedFeature.relaxRoom.ToString(), 
			tag.Replace("RelaxRoom", string.Empty)
		));

		if (!UnlockableStaticFeaturesSynchronizer.Instance.GetFeaturesDictionary().ContainsKey (feature)) {
			return new List<NeededResource>();
		}
		return UnlockableStaticFeaturesSynchronizer.Instance.GetFeaturesDictionary()[feature].neededResources;
	}

	public int GetRelaxBuildTime(string tag)
	{
		// Builds the same name as GetRelaxResources but returns the unlocking time instead of the
		// resource list.
		MyBeautyFactory.LockedFeature feature = LockedFeaturesDataHolder.ToEnum<MyBeautyFactory.LockedFeature> (string.Format("{0}{1}",
			MyBeautyFactory.LockedFeature.relaxRoom.ToString(), 
			tag.Replace("RelaxRoom", string.Empty)
		));

		if (!UnlockableStaticFeaturesSynchronizer.Instance.GetFeaturesDictionary().ContainsKey (feature)) {
			return int.MaxValue;
		}
		return UnlockableStaticFeaturesSynchronizer.Instance.GetFeaturesDictionary()[feature].unlockingTime;
	}

	public List<NeededResource> GetIncomesResources(string tag)
	{
		// Unlike the relax methods, this joins with an underscore and keeps the tag unchanged,
		// e.g. tag A gives incomeStation_A.
		MyBeautyFactory.LockedFeature feature = LockedFeaturesDataHolder.ToEnum<MyBeautyFactory.LockedFeature> (string.Format ("{0}_{1}",
			MyBeautyFactory.LockedFeature.incomeStation.ToString(), 
			tag
		));

		if (!UnlockableStaticFeaturesSynchronizer.Instance.GetFeaturesDictionary().ContainsKey (feature)) {
			return new List<NeededResource>();
		}
		return UnlockableStaticFeaturesSynchronizer.Instance.GetFeaturesDictionary()[feature].neededResources;
	}

	public int GetIncomesBuildTime(string tag)
	{
		// Builds the same name as GetIncomesResources and returns unlockingTime, or int.MaxValue
		// when the entry is absent.
		MyBeautyFactory.LockedFeature feature = LockedFeaturesDataHolder.ToEnum<MyBeautyFactory.LockedFeature> (string.Format ("{0}_{1}",
			MyBeautyFactory.LockedFeature.incomeStation.ToString(), 
			tag
		));

		if (!UnlockableStaticFeaturesSynchronizer.Instance.GetFeaturesDictionary().ContainsKey (feature)) {
			return int.MaxValue;
		}
		return UnlockableStaticFeaturesSynchronizer.Instance.GetFeaturesDictionary()[feature].unlockingTime;
	}
}
