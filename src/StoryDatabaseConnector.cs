/*
 * Downloads the story configuration JSON for one language and version in a coroutine on a scene
 * singleton. Unlike the dynamic quests connector, it builds the path from GetVersion and
 * GetLanguageCode instead of Parse. It deserializes with Newtonsoft, using StoryJsonConverter for
 * int fields.
 */
using System;
using Newtonsoft.Json;
using Hospital;

/// <summary>
/// Mono base class for api connection component.
/// Handles connection to API and passes responses to concrete receivers.
/// </summary>
public class StoryDatabaseConnector : Hospital.AWSConnector
{
	#region singleton

	private static StoryDatabaseConnector instance;

	public static StoryDatabaseConnector Instance
	{
		get
		{
			if (instance == null)
			{
				UnityEngine.Debug.LogWarning("No instance of StoryDatabaseConnector was found on scene!");
			}
			return instance;
		}
	}

	private void Awake()
	{
		// The first instance to wake stays registered; later ones only log a warning.
		if (instance != null && instance != this)
		{
			UnityEngine.Debug.LogWarning("Multiple instances of StoryDatabaseConnector were found!");
		}
		else
		{
			instance = this;
		}
    }

    #endregion

    /// <summary>
    /// Test story version
    /// </summary>
    public int storyVersionTest = 35;

	#region public methods

	public delegate void OnSuccessStoryDatabaseConnector(StoryDataModel.StoryData data, bool hasChanged);
    public void GetStoryDatabase(IConnectionHeader header, OnSuccessStoryDatabaseConnector onSucces, OnFailure onFailure)
    {
        StartCoroutine(WaitForResponse(header, onSucces, onFailure));
    }

	#endregion

	#region private methods

	private System.Collections.IEnumerator WaitForResponse(IConnectionHeader header, OnSuccessStoryDatabaseConnector onSucces, OnFailure onFailure)
    {
        // Version 35 and language "en" give the base URL followed by "35/story_config_en_35.json";
        // a null language code is concatenated as an empty string.
        UnityEngine.WWW storyDataRequest = new UnityEngine.WWW(BundleManager.StoryDatabaseURL_S3() + header.GetVersion() + "/" + "story_config_" + header.GetLanguageCode() + "_" + header.GetVersion() + ".json");

		yield return storyDataRequest;
			
		bool isSucces = false;

		// The try also covers onSucces: if that callback throws, onFailure is called with its
		// exception even though success was already reported.
		try 
        {
			if(!String.IsNullOrEmpty(storyDataRequest.text))
			{
				StoryDataModel responseModel = JsonConvert.DeserializeObject<StoryDataModel>(storyDataRequest.text, new StoryJsonConverter());
				if (responseModel != null)
				{
					if (responseModel.IsOk())
					{
						onSucces(responseModel.data, responseModel.HasChanged());
						isSucces = true;
					}
				}
			}
			// An empty body, a null model and a status other than "OK" all end here with the same
			// generic failure.
			if(!isSucces)
			{
				onFailure(new Exception("Failed to synchronize StoryDatabase"));
			}
		}
		catch (Exception ex)
        {
			onFailure(ex);
        }
    }

	#endregion
}
