/*
 * Looks up boats by type in an Inspector-filled list and passes client arrivals and departures on
 * to them, checking each boat's status first. Each lookup uses the first entry whose type matches.
 * A spawn request starts a drive-in only on a free boat. When the list is null or empty, the
 * arrival callback runs at once instead. Declining sends a boat away only while it waits for a
 * client, and Initailize and OnDestroy both reset every listed boat.
 */
using System;
using UnityEngine;

public class BoatsController : MonoBehaviour
{
    public enum BoatType
    {
        Default = 0,
        Boat1 = 1,
        Boat2 = 2,
        Boat3 = 3
    }
    
    [Serializable]
    public class BoatPrefabData
    {
        public Boat boat;
        public BoatType boatType;
    }

    /// <summary>
    /// Each entry pairs a scene boat with its type. Duplicate types are allowed, but only the first
    /// entry of a type is ever used.
    /// </summary>
    [SerializeField] private BoatPrefabData[] boats;

    public void Initailize()
    {
        ResetEvents();
    }

    public void OnDestroy()
    {
        ResetEvents();
    }

    private void ResetEvents()
    {
        if (boats != null && boats.Length > 0)
        {
            for (int i = 0; i < boats.Length; ++i)
            {
                boats[i].boat.Reset();
            }
        }
    }

    public Boat GetBoatByType(BoatType boatType)
    {
        if (boats != null)
        {
            for (int i = 0; i < boats.Length; ++i)
            {
                if (boatType == boats[i].boatType)
                {
                    return boats[i].boat;
                }
            }
        }
        return null;
    }

    public void DockBoat(BoatType boatType)
    {
        if (boats != null && boats.Length > 0)
        {
            for (int i = 0; i < boats.Length; ++i)
            {
                if (boats[i].boatType == boatType)
                {
                    boats[i].boat.Dock();
                    return;
                }
            }
        }
    }

    public void SpawnClientByBoat(BoatType boatType, Action onBoatAction)
    {
        if (boats != null && boats.Length > 0)
        {
            for (int i = 0; i < boats.Length; ++i)
            {
                if (boats[i].boatType == boatType)
                {
                    // A matching boat that is not free ignores the request and the callback is
                    // dropped. A later request made after the boat has become free starts the
                    // drive-in.
                    if (boats[i].boat.BoatCurrentStatus == Boat.BoatStatus.boatFree)
                    {
                        boats[i].boat.DriveIn(onBoatAction);
                    }
                    return;
                }
            }
        }
        else
        {
            // With no boats configured, the client arrives immediately and no animation plays.
            onBoatAction?.Invoke();
        }
    }

    public void DeclineClientByBoat(BoatType boatType)
    {
        if (boats != null && boats.Length > 0)
        {
            for (int i = 0; i < boats.Length; ++i)
            {
                if (boats[i].boatType == boatType)
                {
                    if (boats[i].boat.BoatCurrentStatus == Boat.BoatStatus.boatWaitForClient)
                    {
                        boats[i].boat.DriveOut();
                    }
                    return;
                }
            }
        }
    }
}
