/*
 * Downloads dynamic quests data in a coroutine on a scene singleton and hands the result to the
 * caller's callbacks. The request URL is the quests endpoint followed by the header's Parse query
 * string. The body is read as a DynamicQuestsDataModel, and its status chooses between the success
 * and the failure callback.
 */
using UnityEngine;
using System;
using Newtonsoft.Json;
using DeltaDNA;
using MyBeautyFactory;
using System.Collections.Generic;
using Hospital;

/// <summary>
/// Mono base class for api connection component.
/// Handles connection to API and passes responses to concrete receivers.
/// </summary>
public class DynamicQuestsConnector : AWSConnector
{
    public delegate void OnDynamicQuestsConnector(DynamicQuestsDataModel.QuestData data);

	#region singleton

	private static DynamicQuestsConnector instance;

	public static DynamicQuestsConnector Instance
	{
		get
		{
			if (instance == null)
			{
				Debug.LogWarning("No instance of DynamicQuestConnector was found on scene!");
			}
			return instance;
		}
	}

	private void Awake()
	{
		// The first instance to wake stays the singleton; later ones only log a warning and are
		// never registered.
		if (instance != null && instance != this)
		{
			Debug.LogWarning("Multiple instances of DynamicQuestConnector were found!");
		}
		else
		{
			instance = this;
		}
	}

	#endregion

    #region public interface

	public void GetDynamicQuestsConnector(IConnectionHeader header, OnDynamicQuestsConnector onSucces, Hospital.OnFailure onFailure)
	{
		// The coroutine runs on this MonoBehaviour, so destroying it or deactivating its
		// GameObject stops the pending request, and then neither callback is called.
		StartCoroutine(WaitForResponse(header, onSucces, onFailure));
	}

    #endregion

    #region private methods

	private System.Collections.IEnumerator WaitForResponse(IConnectionHeader header, OnDynamicQuestsConnector onSucces, Hospital.OnFailure onFailure)
	{
        WWW storyDataRequest = new WWW(BundleManager.DynamicQuestDatabaseURL() + header.Parse());
		yield return storyDataRequest;
        
        
		// A malformed or non-JSON body leaves the model null, so onFailure is still called.
		DynamicQuestsDataModel responseModel = null;
		try
		{
			responseModel = JsonUtility.FromJson<DynamicQuestsDataModel>(storyDataRequest.text);
		}
		catch (Exception e)
		{
			Debug.LogWarning("Dynamic Quests response could not be parsed: " + e.Message);
		}
		if (responseModel != null)
		{
			// A parsed body whose status is not "OK" passes the server's message as the exception
			// text.
			if (responseModel.IsOk())
			{
				onSucces(responseModel.data);
			}
			else
			{
				onFailure(new Exception(responseModel.message));
			}
		}
		else
		{
			onFailure(new Exception("Failed to download Dynamic Quests"));
		}
    }

	#endregion
}
