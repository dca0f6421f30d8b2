/*
 * Reads and writes per-event contributor records in DynamoDB through the inherited Context, and
 * reports results through callbacks. GetContributors chains two asynchronous steps: GetSearch
 * queries the event's index, then GetTopContributorsDB fetches one page and hands back a list.
 * UpdateContributonData saves one ContributorModel. Callers reach the connector through the static
 * Instance, which the scene object registers in Awake.
 */
using System;
using System.Collections.Generic;
using Amazon.CognitoIdentity;
using Amazon.DynamoDBv2.DataModel;
using Amazon.DynamoDBv2.DocumentModel;
using UnityEngine;

public class GlobalEventDynamoConnector : Hospital.AWSConnector
{
    private static GlobalEventDynamoConnector instance;

    public delegate void GetSearchSuccess(AsyncSearch<Hospital.ContributorModel> search);

    public delegate void OnFailure(Exception e);

    public delegate void OnSuccess();

    public delegate void OnSuccessContributorsGet(List<Hospital.ContributorModel> contributors);
    
    
    /// <summary>
    /// Saves the whole model; the callback runs when the asynchronous save completes, and on error
    /// the exception goes to onFailure.
    /// </summary>
    public void UpdateContributonData (Hospital.ContributorModel contributionModel, OnSuccess onSuccess, OnFailure onFailure )
	
	{
        Context.SaveAsync(contributionModel , res =>
        {
            if (res.Exception == null)
            {
                onSuccess?.Invoke();
            }
            else
            {
                onFailure?.Invoke(res.Exception);
            }
        });
    }

    /// <summary>
    /// limit caps the returned page, e.g. limit 6 yields at most six contributors for the event.
    /// </summary>
    public void GetContributors (string eventID, int limit, OnSuccessContributorsGet onSuccess, OnFailure onFailure)
    {
	    GetSearch(eventID, onSuccessGetSearch: search =>
	    {
		    GetTopContributorsDB(search , onSuccess , onFailure);
	    } , limit);
	    
    }
    
    
    private void GetSearch (string eventID, GetSearchSuccess onSuccessGetSearch , int limit = 6)
	{
		var searchModel = new DynamoDBOperationConfig
		{
			IndexName = "EventID-amount-index"
		};

		var filter = new Expression ();
		filter.ExpressionAttributeNames["#EVENT_ID"] = "EventID";
		filter.ExpressionAttributeValues[":event_id"] = eventID;
		filter.ExpressionStatement = "#EVENT_ID = :event_id";

		// BackwardSearch reads the index in descending sort-key order, so the largest entries come
		// first.
		var configFilter = new QueryOperationConfig ()
		{
			IndexName = "EventID-amount-index",
			KeyExpression = filter,
			Limit = limit,
			BackwardSearch = true,
		};

		Context.FromQueryAsync<Hospital.ContributorModel>(configFilter, searchModel, res =>
		{
			if (onSuccessGetSearch != null)
			{
				onSuccessGetSearch(res.Result);
			}
		});
	}
    
    private void GetTopContributorsDB(Amazon.DynamoDBv2.DataModel.AsyncSearch<Hospital.ContributorModel> search, OnSuccessContributorsGet onSuccess = null, OnFailure onFailure = null)
	{
		search.GetNextSetAsync(x =>
		{
			if (x.Exception == null)
			{
				// A null page is replaced by an empty list, so onSuccess never receives null.
				onSuccess?.Invoke(x.Result == null ? new List<Hospital.ContributorModel>() : x.Result);
			}
			else
			{
				Debug.LogError(x.Exception.Message);
				onFailure?.Invoke(x.Exception);
			}
		});
	}

    public static GlobalEventDynamoConnector Instance
    {
		get
        {
			if (instance == null)
            {
                Debug.LogWarning("No instance of GlobalEventDynamoConnector was found on scene!");
            }
            return instance;
		}
	}
	
    private void Awake()
	{
		// A later Awake still replaces the stored instance after warning, so the last object to
		// wake wins.
		if (instance != null && instance != this)
        {
			Debug.LogWarning("Multiple instances of GlobalEventDynamoConnector entrypoint were found!");
		}
        instance = this;
    }
}
