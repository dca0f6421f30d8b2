/*
 * Stores, queries and deletes GiftModel records in DynamoDB through the inherited Context, and
 * reports every outcome through callbacks rather than return values. A scene object registers
 * itself as the shared instance in Awake. DeleteAllGifts chains GetGifts into DeleteGifts, which
 * counts down per-item deletions to decide when to report.
 */
using Amazon;
using Amazon.DynamoDBv2;
using Amazon.DynamoDBv2.DataModel;
using Amazon.DynamoDBv2.DocumentModel;
using Hospital;
using System.Collections.Generic;
using UnityEngine;

public class GiftsDynamoConnector : AWSConnector
{

    public delegate void OnSuccess();
    public delegate void OnFailure(System.Exception e);
    public delegate void OnSuccessGiftsGet(List<GiftModel> gifts);

    private static GiftsDynamoConnector instance;
    /// <summary>
    /// Returns null, with a warning, until some object's Awake has run; the last object to wake
    /// becomes the instance.
    /// </summary>
    public static GiftsDynamoConnector Instance
    {
        get
        {
            if (instance == null)
                Debug.LogWarning("No instance of GiftsDynamoConnector was found on scene!");

            return instance;
        }
    }

    private void Awake()
    {
        if (instance != null && instance != this)
            Debug.LogWarning("Multiple instances of GiftsDynamoConnector entrypoint were found!");

        instance = this;
    }

    #region Methods

    public void PostGift(GiftModel giftModel, OnSuccess onSuccess, OnFailure onFailure)
    {
        Context.SaveAsync(giftModel, (result) =>
        {
            if (result.Exception == null)
            {
                if (onSuccess != null) onSuccess();
            }
            else
            {
                if (onFailure != null) onFailure(result.Exception);
            }
        });
    }

    public void DeleteGifts(List<GiftModel> gifts, OnSuccess onSuccess = null, OnFailure onFailure = null)
    {
        // Counter tracks outstanding deletions, and failed keeps the failure callback to at most
        // one call; every callback closure below shares both.
        int Counter = gifts.Count;
        bool failed = false;
        // An empty list reports success at once, since no callback would ever bring the counter to
        // zero.
        if (Counter == 0)
        {
            OnSuccessGiftDelete(Counter, onSuccess);
            return;
        }
        foreach (var gift in gifts)
        {
            Context.DeleteAsync(gift, (result) =>
            {
                // With three gifts the counter goes 3, 2, 1, 0, and success fires only on the
                // callback that reaches 0; after any failure, success is never reported.
                Counter--;
                if (result.Exception != null)
                {
                    if (!failed && onFailure != null) onFailure(result.Exception);
                    failed = true;
                }
                else if (!failed)
                    OnSuccessGiftDelete(Counter, onSuccess);
            });

        }
    }

    public void DeleteAllGifts(string SaveID, OnSuccess onSuccess, OnFailure onFailure)
    {
        GetGifts(SaveID, (gifts) =>
        {
            DeleteGifts(gifts, onSuccess, onFailure);
        }, onFailure);
    }

    public void GetGifts(string SaveID, OnSuccessGiftsGet onSuccess, OnFailure onFailure)
    {
        // Queries with SaveID as the key value, then GetRemainingAsync gathers all matching
        // results into one list before onSuccess receives them.
        Context.QueryAsync<GiftModel>(SaveID, results =>
        {
            if (results.Exception != null)
            {
                if (onFailure != null) onFailure(results.Exception);
                return;
            }
            results.Result.GetRemainingAsync(result =>
            {
                if (result.Exception == null)
                {
                    if (onSuccess != null) onSuccess(result.Result);
                }
                else
                {
                    if (onFailure != null) onFailure(result.Exception);
                }
            });
        });
    }

    #endregion Methods

    /// <summary>
    /// Calls onSuccess only when no deletions remain outstanding.
    /// </summary>
    private void OnSuccessGiftDelete(int Counter, OnSuccess onSuccess)
    {
        if (Counter > 0)
            return;
        else
        {
            if (onSuccess != null) onSuccess();
        }
    }

}
