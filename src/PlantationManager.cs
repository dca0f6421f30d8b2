using System.Collections;
using System.Collections.Generic;
using Hospital;
using UnityEngine;

/// <summary>
/// Keeps checking a player's plantation help requests while some are still open: every
/// CHECK_INTERVAL seconds the requests are read again and handed to every bound callback, until
/// the callbacks are unbound. Reached through Instance, which makes the object when the scene has
/// none.
/// </summary>
public class PlantationManager : MonoBehaviour
{
    /// <summary>
    /// Seconds between two reads of the help requests.
    /// </summary>
    private const float CHECK_INTERVAL = 30f;

    private static PlantationManager instance;

    private readonly List<HelpDynamoConnector.OnHelpRequestsGet> onSuccessCallbacks = new List<HelpDynamoConnector.OnHelpRequestsGet>();
    private readonly List<HelpDynamoConnector.OnFailure> onFailureCallbacks = new List<HelpDynamoConnector.OnFailure>();
    private string checkedSaveID;
    private Coroutine checkCoroutine;

    public static PlantationManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<PlantationManager>();
            }
            if (instance == null)
            {
                instance = new GameObject("PlantationManager").AddComponent<PlantationManager>();
            }
            return instance;
        }
    }

    private void Awake()
    {
        if (instance != null && instance != this)
        {
            Debug.LogWarning("There are possibly multiple instances of PlantationManager on scene!");
        }
        instance = this;
    }

    /// <summary>
    /// True while callbacks are bound and the requests are checked.
    /// </summary>
    public bool isRefreshing()
    {
        return checkCoroutine != null;
    }

    /// <summary>
    /// Binds the callbacks to the checks of this player's requests and starts checking.
    /// </summary>
    public void bindCheckingForHelpCallback(string saveID, HelpDynamoConnector.OnHelpRequestsGet onSuccess, HelpDynamoConnector.OnFailure onFailure)
    {
        if (checkedSaveID != saveID)
        {
            unbindAllCallbacks();
            checkedSaveID = saveID;
        }
        if (onSuccess != null)
        {
            onSuccessCallbacks.Add(onSuccess);
        }
        if (onFailure != null)
        {
            onFailureCallbacks.Add(onFailure);
        }
        if (checkCoroutine == null)
        {
            checkCoroutine = StartCoroutine(CheckForHelp());
        }
    }

    /// <summary>
    /// Stops checking and forgets every bound callback.
    /// </summary>
    public void unbindAllCallbacks()
    {
        if (checkCoroutine != null)
        {
            StopCoroutine(checkCoroutine);
            checkCoroutine = null;
        }
        onSuccessCallbacks.Clear();
        onFailureCallbacks.Clear();
        checkedSaveID = null;
    }

    private IEnumerator CheckForHelp()
    {
        while (true)
        {
            yield return new WaitForSeconds(CHECK_INTERVAL);
            if (HelpDynamoConnector.Instance == null)
            {
                continue;
            }
            HelpDynamoConnector.Instance.GetUserRequests(checkedSaveID, OnRequestsGet, OnRequestsFailure);
        }
    }

    private void OnRequestsGet(List<HelpRequest> requests)
    {
        // A copy: a callback may unbind everything while the list is walked.
        foreach (HelpDynamoConnector.OnHelpRequestsGet callback in onSuccessCallbacks.ToArray())
        {
            callback(requests);
        }
    }

    private void OnRequestsFailure(System.Exception ex)
    {
        foreach (HelpDynamoConnector.OnFailure callback in onFailureCallbacks.ToArray())
        {
            callback(ex);
        }
    }

    private void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }
}
