/*
 * Drives a card's UI: sets its label text, either directly or from the localized FRIENDS_CONNECT
 * term, and shows or hides its loading and reward objects, logging an error instead of acting when
 * a reference is null.
 */
using UnityEngine;
using TMPro;
using I2.Loc;

public class ConnectFbCardController : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI connectText;

    [SerializeField]
    private GameObject loadingObject;

    [SerializeField]
    private GameObject rewardObject;

    public ConnectFbCardController()
    {
    }

    public void SetConnectText(string connectText)
    {
        // The parameter shadows the field, so this null check is on the passed string, and
        // this.connectText below is the serialized label.
        if(connectText != null)
        {
            this.connectText.text = connectText;
        }
        else
        {
            Debug.LogError("connectText is null");
        }
    }

    public void SetRewardObjectActive(bool setActive)
    {
        if(rewardObject != null)
        {
            rewardObject.SetActive(setActive);
        }
        else
        {
            Debug.LogError("rewardObject is null");
        }
    }

    public void SetLoadingObjectActive(bool setActive)
    {
        if(loadingObject != null)
        {
            loadingObject.SetActive(setActive);
        }
        else
        {
            Debug.LogError("loadingObject is null");
        }
    }

    public void UpdateConnectText()
    {
        if(connectText != null)
        {
            // Reads the term's translation at call time, so calling this again after a language
            // change refreshes the label.
            connectText.text = ScriptLocalization.Get("FRIENDS_CONNECT");
        }
        else
        {
            Debug.LogError("connectText is null");
        }
    }
}
