/*
 * Keeps client animators in step on a shared IsWorking flag. SwitchClientAnimation checks the
 * first active animator and, only when its flag differs from the request, sets the flag on every
 * animator in the list, active or not.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class IncomeClientsBehaviourController : MonoBehaviour
{
    public List<Animator> clientAnimators;

    public IncomeClientsBehaviourController()
    {
    }

    public void SwitchClientAnimation(bool triggerWorking)
    {
        int activeClient = 
            CheckActiveClients();

        if (triggerWorking)
        {
            if(!clientAnimators[activeClient].GetBool("IsWorking"))
            {
                foreach (var client in clientAnimators)
                {
                    client.SetBool("IsWorking", true);
                }
            }
        }
        else
        {
            if(clientAnimators[activeClient].GetBool("IsWorking"))
            {
                foreach (var client in clientAnimators)
                {
                    client.SetBool("IsWorking", false);
                }
            }
        }
    }

    /// <summary>
    /// Returns the index of the first animator whose GameObject is active in the hierarchy. If none
    /// is active, it logs an error and falls back to 0.
    /// </summary>
    int CheckActiveClients()
    {
        for(int i = 0; i < clientAnimators.Count(); i++)
        {
            if(clientAnimators[i].gameObject.activeInHierarchy)
            {
                return i;
            }
        }

        Debug.LogError("no active animator found");
        return 0;
    }
}
