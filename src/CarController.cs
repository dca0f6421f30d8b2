using MovementEffects;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class CarController : MonoBehaviour
{
    #region variables

    [SerializeField] float speed = 1f;

    [SerializeField] RoadMap[] roadMap;

    [SerializeField] GameObject Vehicle;

    [SerializeField] float waitTime;

    [SerializeField] GameObject Avatar;

    [SerializeField] GameObject FacebookButton;

    [SerializeField] float cloudDelay;

    [SerializeField] GameObject[] wheels;

    [SerializeField] SpriteRenderer body;
    [SerializeField] SpriteRenderer cases;
    [SerializeField] SpriteRenderer surfboards;
    [SerializeField] GameObject[] blinkers;
    [SerializeField] SpriteRenderer windows;

    [SerializeField] int wheelCount = 2;

    [SerializeField] VehicleDirection direction;

    [HideInInspector]
    public bool VehicleBusy;

    [HideInInspector]
    public int currSegm;

    [HideInInspector]
    public int actionsPerformed;

    [SerializeField] Animator animator;

    public IEnumerator<float> vehicleCoroutine;

    CarsManager.CarType carType;
    CarsDatabase.Car car;
    CarsDatabase.Wheel wheel;

    bool stopCoroutine;

    [SerializeField] float honkingDistance = 12f;

    [HideInInspector]
    public bool canHonking = true;

    Vector3 baseScale;

    GameObject currentCloud;

    CarsManager.CloudType cloudType;

    IEnumerator<float> showCoroutine;

    float distanceFromCameraCenter;
    Vector3 carPos;
    Vector3 camCenter;
    #endregion

    protected virtual void Awake()
    {
        baseScale = transform.localScale;
    }

    private void OnEnable()
    {
        canHonking = true;
        ChangeColor();

        cases.enabled = false;
        surfboards.enabled = false;
    }

    void ChangeColor()
    {
        GetBody().material.SetFloat("_HueShift", GameState.RandomFloat(0, 330));
    }

    /// <summary>
    /// Stops the running route and resets progress so the next ride starts from segment 0. The
    /// manager's waiting is restarted and it is marked free for another car.
    /// </summary>
    public void EndRide()
    {
        StopRun();
        Timing.KillCoroutine(vehicleCoroutine);

        currSegm = 0;
        actionsPerformed = 0;
        gameObject.SetActive(false);

        Hospital.HospitalAreasMapController.Map.carsManager.StopCarWaiting();
        Hospital.HospitalAreasMapController.Map.carsManager.StartCarWaiting();

        Hospital.HospitalAreasMapController.Map.carsManager.carBusy = false;
    }

    public void SetCloudOfType(CarsManager.CloudType cloudType)
    {
        this.cloudType = cloudType;

        switch (cloudType)
        {
            case CarsManager.CloudType.none:
                FacebookButton.SetActive(false);
                Avatar.SetActive(false);
                break;

            case CarsManager.CloudType.avatar:
                FacebookButton.SetActive(false);
                showCoroutine = Timing.RunCoroutine(ShowCarCloudDelayed(Avatar));
                break;

            case CarsManager.CloudType.facebook:
                Avatar.SetActive(false);
                showCoroutine = Timing.RunCoroutine(ShowCarCloudDelayed(FacebookButton));
                break;
        }
    }

    public void HideCloud()
    {
        if (currentCloud != null)
        {
            currentCloud.GetComponent<ICarCloud>().Hide();
        }
    }

    /// <summary>
    /// Only cars that show a cloud stop; after waitTime the run resumes from the saved segment and
    /// action count.
    /// </summary>
    public void StopCar()
    {
        if (cloudType != CarsManager.CloudType.none)
        {
            StopRun();
            animator.SetTrigger("Stop");
            Timing.RunCoroutine(WaitAndRun(waitTime));
        }
    }

    public void SetVehicleSpeed(int speed)
    {
        if (cloudType != CarsManager.CloudType.none)
            this.speed = speed;
    }

    IEnumerator<float> ShowCarCloudDelayed(GameObject myObject)
    {
        yield return Timing.WaitForSeconds(cloudDelay);

        myObject.SetActive(true);
        currentCloud = myObject;
        currentCloud.GetComponent<ICarCloud>().Show();
    }

    IEnumerator<float> WaitAndRun(float waitTime)
    {
        yield return Timing.WaitForSeconds(waitTime);
        StartRunAt(currSegm, actionsPerformed);
        animator.SetTrigger("Go");
    }

    /// <summary>
    /// Honks only while the car is within honkingDistance of the point the camera is looking at, so
    /// off-screen cars stay quiet.
    /// </summary>
    public void CarStopped()
    {
        if (cloudType != CarsManager.CloudType.none && canHonking) 
        {
            
            distanceFromCameraCenter = 0f;
            carPos = transform.position;
            camCenter = ReferenceHolder.Get().engine.MainCamera.LookingAt; 

            distanceFromCameraCenter = Vector3.Distance(carPos, camCenter);
            if (distanceFromCameraCenter < honkingDistance)
            {
                SoundsController.Instance.PlayFBCarHorn(carType);
            }
        }
    }

    #region roadmap
    /// <summary>
    /// Kills any earlier run first, so two coroutines never move the car at once.
    /// </summary>
    public void StartRunAt(int segm = 0, int performedActions = 0)
    {
        actionsPerformed = performedActions;

        Timing.KillCoroutine(vehicleCoroutine);
        vehicleCoroutine = Timing.RunCoroutine(VehicleRun(segm));
    }

    /// <summary>
    /// For each checkpoint it invokes the remaining actions, then moves the car linearly to the
    /// next checkpoint at the set speed. It resumes mid-segment through actionsPerformed.
    /// </summary>
    IEnumerator<float> VehicleRun(int segm = 0)
    {
        while (true)
        {
            currSegm = segm;
            stopCoroutine = false;

            for (int i = actionsPerformed; i < roadMap[segm].ActionsToDo.Length; i++)
            {
                roadMap[segm].ActionsToDo[i].Invoke();
                actionsPerformed++;
            }

            // The last checkpoint only runs its actions. An action that calls StopRun ends the
            // ride before any movement.
            if (segm == roadMap.Length - 1 || stopCoroutine)
            {
                yield break;
            }

            // Travel time is distance over speed, e.g. 6 units at speed 2 takes 3 seconds.
            float actualSectionTime = (roadMap[segm].checkpoint - roadMap[segm + 1].checkpoint).magnitude / speed;

            float progress = 0;
            while (progress < 1)
            {
                if (stopCoroutine)
                {
                    yield break;
                }

                transform.position = Vector3.Lerp(roadMap[segm].checkpoint, roadMap[segm + 1].checkpoint, progress);

                // Zero-length segments finish at once, which avoids a division by zero.
                if (actualSectionTime > 0f)
                    progress += Time.deltaTime / actualSectionTime;
                else
                    progress = 1f;

                yield return 0;
            }

            segm++;
            // The next segment starts its actions from the beginning.
            actionsPerformed = 0;

            yield return 0;
        }
    }

    public void StopRun()
    {
        stopCoroutine = true;
    }

    #endregion

    public void SetCarType(CarsManager.CarType carType)
    {
        this.carType = carType;

        // Only east counts as horizontal and uses the front wheel and window layout; every other
        // direction uses the rear layout.
        bool isHorizontalVehicle = (direction == VehicleDirection.east);
        car = Hospital.HospitalAreasMapController.Map.carsManager.carsDatabase.GetCarOfType(carType);
        wheel = Hospital.HospitalAreasMapController.Map.carsManager.carsDatabase.GetWheelOfType(car.wheelType);

        body.sprite = car.carSprites[0];
        speed = car.speed;

        for (int i = 0; i < wheelCount; i++)
        {
            // wheels, and the car position arrays, need at least wheelCount entries.
            wheels[i].transform.localPosition = isHorizontalVehicle ? car.wheelsPositionsWhenCarFront[i] : car.wheelsPositionsWhenCarRear[i];

            for (int j = 0; j < wheels[i].transform.childCount; j++)
            {
                // Each wheel child takes the matching state sprite, so wheelStates needs at least
                // as many sprites as a wheel has children.
                wheels[i].transform.GetChild(j).GetComponent<SpriteRenderer>().sprite = wheel.wheelStates[j];
            }
        }

        windows.sprite = car.additionalSprites[isHorizontalVehicle ? 0 : 1];
        windows.gameObject.transform.localPosition = isHorizontalVehicle ? car.windowPositionWhenFront : car.windowPositionWhenRear;

        if (carType == CarsManager.CarType.van)
        {
            RandomizeAdditionalStuff();
        }

        SetBlinkers();
    }

    void RandomizeAdditionalStuff()
    {
        // RandomNumber is called with 0 and 3, and only 0 and 1 show cases or surfboards, so other
        // results leave the van bare. OnEnable clears both on reuse.
        int randomNumber = GameState.RandomNumber(0, 3);

        if (randomNumber == 0)
        {
            cases.enabled = true;
        }
        else if (randomNumber == 1)
        {
            surfboards.enabled = true;
        }
    }

    void SetBlinkers()
    {
        foreach (GameObject go in blinkers)
        {
            go.SetActive(false);
        }

        // Indexed by the car type's integer value, so blinkers must be ordered like
        // CarsManager.CarType.
        blinkers[(int)carType].SetActive(true);
    }

    /// <summary>
    /// Does nothing until SetCarType has loaded the car and wheel data. North and south mirror the
    /// car horizontally, and sprite index 1 faces away.
    /// </summary>
    public void SetVehicleDirection()
    {
        if (car == null || wheel == null) return;

        switch (direction)
        {
            case VehicleDirection.north:
                body.sprite = car.carSprites[1];
                transform.localScale = Vector3.Scale(baseScale, new Vector3(-1f, 1f, 1f));
                break;

            case VehicleDirection.south:
                body.sprite = car.carSprites[0];
                transform.localScale = Vector3.Scale(baseScale, new Vector3(-1f, 1f, 1f));
                break;

            case VehicleDirection.west:
                body.sprite = car.carSprites[1];
                transform.localScale = Vector3.Scale(baseScale, new Vector3(1f, 1f, 1f));
                break;

            case VehicleDirection.east:
                body.sprite = car.carSprites[0];
                transform.localScale = Vector3.Scale(baseScale, new Vector3(1f, 1f, 1f));
                break;
        }
    }

    public SpriteRenderer GetBody()
    {
        return body;
    }

    #region internalClasses

    public enum VehicleDirection
    {
        north, south, west, east
    }

    [System.Serializable]
    class RoadMap
    {
        public UnityEvent[] ActionsToDo;
        public Vector3 checkpoint = Vector3.zero;
    }

    #endregion
}
