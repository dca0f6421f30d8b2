/*
 * Holds shared read-only settings: base addresses for content bundles in production and
 * development, the two store pages, and friend-service endpoints, plus a list of device identifier
 * strings.
 */
using System.Collections.Generic;
using UnityEngine;

public static class ConfigParams
{
	public static readonly string BundleURLDir = "https://bundles.example/";

	public static readonly string DevelopBundleURLDir = "https://develop-bundles.example/";

	public static readonly string AppleStoreAppUrl = "https://appstore.example/app/id0000000000";

	public static readonly string GooglePlayAppUrl = "https://playstore.example/store/apps/details?id=com.example.mybeautyfactory";

	/// <summary>
	/// Both friend endpoints end in an open query key, so callers append the level or save id.
	/// </summary>
	public static readonly string RandomFriendsURL = "https://friends-api.example/prod/random-friends-proposal?level=";

	public static readonly string FriendCodeURL = "https://friendcode-api.example/prod/get-friend-code-by-save-id?saveId=";

	/// <summary>
	/// Entries are matched as exact strings, such as "iPad4,1".
	/// </summary>
	public static readonly List<string> DEVICES_NOT_SUPPORTED_LIST = new List<string>
	{
		"iPhone6,2",
		"iPhone6,1",
		"iPad4,9",
		"iPad4,8",
		"iPad4,7",
		"iPad4,9",
		"iPad4,8",
		"iPad4,7",
		"iPad4,6",
		"iPad4,5",
		"iPad4,4",
		"iPad4,3",
		"iPad4,2",
		"iPad4,1"
	};
}
