using System;
using System.Collections.Generic;
using Hospital;
using MovementEffects;
using UnityEngine;

/// <summary>
/// Sends the street cars out, one at a time: after a random wait a car that is not on the road
/// gets a random body from the database and a cloud (a Facebook friend's avatar when the player
/// is connected and has friends who play, else the invitation to connect when the config shows
/// it), and drives its route. The car ends its ride itself (CarController.EndRide), which frees
/// the road and starts the wait for the next one.
/// </summary>
public class CarsManager : MonoBehaviour
{
    /// <summary>
    /// In the order of the cars' blinker objects.
    /// </summary>
    public enum CarType
    {
        van,
        sedan,
        pickup
    }

    public enum CloudType
    {
        none,
        avatar,
        facebook
    }

    public CarsDatabase carsDatabase;

    [SerializeField]
    private CarController[] cars;

    /// <summary>
    /// Seconds between two cars, drawn between these bounds (set in the scene).
    /// </summary>
    [SerializeField]
    private float minWaitTime = 20f;

    [SerializeField]
    private float maxWaitTime = 60f;

    /// <summary>
    /// A car is on the road.
    /// </summary>
    [HideInInspector]
    public bool carBusy;

    private IEnumerator<float> waiting;

    private void Start()
    {
        if (cars == null || cars.Length == 0)
        {
            cars = GetComponentsInChildren<CarController>(true);
        }
        foreach (CarController car in cars)
        {
            if (car != null)
            {
                car.gameObject.SetActive(false);
            }
        }
        carBusy = false;
        StartCarWaiting();
    }

    private void OnDestroy()
    {
        StopCarWaiting();
    }

    /// <summary>
    /// Starts the wait for the next car, unless one is running already.
    /// </summary>
    public void StartCarWaiting()
    {
        if (waiting != null)
        {
            return;
        }
        waiting = Timing.RunCoroutine(WaitForNextCar());
    }

    public void StopCarWaiting()
    {
        if (waiting != null)
        {
            Timing.KillCoroutine(waiting);
            waiting = null;
        }
    }

    private IEnumerator<float> WaitForNextCar()
    {
        yield return Timing.WaitForSeconds(UnityEngine.Random.Range(minWaitTime, Mathf.Max(minWaitTime, maxWaitTime)));
        waiting = null;
        SendCar();
    }

    /// <summary>
    /// Puts a free car on the road; with the road taken or no car or body to use, waits again.
    /// </summary>
    private void SendCar()
    {
        if (this == null)
        {
            return;
        }
        List<CarController> free = new List<CarController>();
        if (cars != null)
        {
            foreach (CarController car in cars)
            {
                if (car != null && !car.gameObject.activeSelf)
                {
                    free.Add(car);
                }
            }
        }
        List<CarType> types = new List<CarType>();
        if (carsDatabase != null)
        {
            foreach (CarType type in Enum.GetValues(typeof(CarType)))
            {
                if (carsDatabase.GetCarOfType(type) != null)
                {
                    types.Add(type);
                }
            }
        }
        if (carBusy || free.Count == 0 || types.Count == 0)
        {
            StartCarWaiting();
            return;
        }

        CarController vehicle = free[UnityEngine.Random.Range(0, free.Count)];
        carBusy = true;
        vehicle.gameObject.SetActive(true);
        vehicle.SetCarType(types[UnityEngine.Random.Range(0, types.Count)]);
        vehicle.SetVehicleDirection();
        vehicle.SetCloudOfType(PickCloud());
        vehicle.StartRunAt(0, 0);
    }

    /// <summary>
    /// A friend's avatar when connected with friends who play; the invitation to connect when not
    /// connected and MiscConfig shows it; else nothing.
    /// </summary>
    private static CloudType PickCloud()
    {
        AccountManager account = AccountManager.Instance;
        if (account != null && account.IsFacebookConnected)
        {
            return account.FbFriends.Count > 0 ? CloudType.avatar : CloudType.none;
        }
        bool showConnect = MiscConfig.MiscConfigValues != null ? MiscConfig.MiscConfigValues.isCarBadgeVisible : MiscConfig.isShowingCarBadgeFallback;
        return showConnect ? CloudType.facebook : CloudType.none;
    }
}
