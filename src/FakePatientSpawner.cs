/*
 * Keeps a line of decorative fake patients on fixed queue tiles once the player's level reaches
 * the configured unlock level. The static actions onSpawnerInit, onLevelUp and onTreatmentStart
 * trigger filling the line, filling it late after an unlock, and advancing it. On advance, the
 * front patient walks to a fixed end tile, the rest move up one slot, and empty slots are refilled
 * from random spawn points. Clients holds the line in order, and _patientsContainer holds the
 * spawned patients so that they can be destroyed. Static delegates expose tutorial spawning and
 * the spawn and end positions to other code.
 */
using System;
using System.Collections.Generic;
using CharacterGenerator;
using Hospital;
using I2.Loc;
using IsoEngine;
using UnityEngine;
using System.Linq;

[DefaultExecutionOrder(95)]
public class FakePatientSpawner : MonoBehaviour
{
    public class FakeClientQueue
    {
        public FakeClientQueue(BaseHospitalRoomPatientAI patient)
        {
            Patient = patient;
        }
        public BaseHospitalRoomPatientAI Patient { get; private set; }
    }

    [SerializeField] private AISpawner _aiSpawner;
    [SerializeField] private LobbyAISpawner _lobbyAiSpawner;
    [SerializeField] private NewCharacterCreator _newCharacterCreator;
    [SerializeField] private List<Vector2i> _queuePos;
    /// <summary>
    /// Tracks the patients this spawner has created. Init destroys them all, and GetPatient
    /// destroys at most one that has left the fake state.
    /// </summary>
    [SerializeField] private List<BaseHospitalRoomPatientAI> _patientsContainer;

    private int _queuedPatients;

    public LinkedList<FakeClientQueue> Clients { get; private set; }

    public static Action onLevelUp = () => { };
    public static Action onSpawnerInit = () => { };
    public static Action onPatientQueued = () => { };
    public static Action onTreatmentStart = () => { };

    /// <summary>
    /// Falls back to a queue size of 4 and an unlock level of 4 while FakePatientSpawnerConfig has
    /// no parsed values.
    /// </summary>
    private FakePatientSpawnerConfig.FakePatientConfigValueData _config
    {
        get
        {
            if (FakePatientSpawnerConfig.FakePatientConfigValues == null)
            {
                return new FakePatientSpawnerConfig.FakePatientConfigValueData(4, 4);
            }
            return FakePatientSpawnerConfig.FakePatientConfigValues;
        }
    }

    private readonly Vector2i _targetPos = new Vector2i(74, 82);
    private DateTime _lastPatientSpawnTime = DateTime.MinValue;

    private Vector2i SpawnPosition
    {
        // Each read picks a new random spawn point, so two reads can return different tiles.
        get { return ResourcesHolder.Get().SpawnPoints[GameState.RandomNumber(0, ResourcesHolder.Get().SpawnPoints.Count)]; }
    }

    private Vector2i EndPosition
    {
        get { return _targetPos; }
    }

    private int QueueSize
    {
        // The size is kept between 1 and the number of queue tiles. For example, a configured 6
        // with 4 tiles gives 4, and a configured 0 gives 1.
        get { return Mathf.Clamp(_config.fakePatientQueueSize, 1, _queuePos.Count); }
    }

    private Vector2i SpawnPositionForTutorial
    {
        get { return TutorialValues_MBF.GetSpawnPos(); }
    }

    Queue<float> _patientsToShowTimeQueue = new Queue<float>();

    public static Func<BaseHospitalRoomPatientAI> spawnPatientForTutorial;
    public static Func<Vector2i> getSpawnPos;
    public static Func<Vector2i> getEndPos;

    private Vector2i _getSpawnPos()
    {
        return SpawnPosition;
    }

    private Vector2i _getEndPos()
    {
        return EndPosition;
    }

    /// <summary>
    /// Removing each handler before adding it prevents double subscription if this method runs
    /// again. The static Func delegates are simply overwritten, so the last spawner to wake owns
    /// them.
    /// </summary>
    private void Awake()
    {
        Clients = new LinkedList<FakeClientQueue>();
        onSpawnerInit -= Init;
        onSpawnerInit += Init;
        onLevelUp -= SetLevel;
        onLevelUp += SetLevel;
        onPatientQueued -= PatientQueued;
        onPatientQueued += PatientQueued;
        onTreatmentStart -= TreatmentStart;
        onTreatmentStart += TreatmentStart;

        spawnPatientForTutorial = SpawnPatientForTutorial;
        getSpawnPos = _getSpawnPos;
        getEndPos = _getEndPos;

        hasBeenInit = false;
    }

    /// <summary>
    /// The actions are static and outlive this object, so the handlers must be removed here.
    /// </summary>
    private void OnDestroy()
    {
        onPatientQueued -= PatientQueued;
        onTreatmentStart -= TreatmentStart;
        onSpawnerInit -= Init;
        onLevelUp -= SetLevel;
        Clients.Clear();
        _patientsContainer.Clear();
    }

    private void PatientQueued()
    {
    }

    bool hasBeenInit;
    /// <summary>
    /// Destroys every previously spawned patient and clears both lists. If the level is unlocked,
    /// it fills each slot up to QueueSize with a patient spawned directly on its queue tile, so the
    /// line appears already in place.
    /// </summary>
    private void Init()
    {
        if (_patientsContainer != null && _patientsContainer.Count > 0)
        {
            for (int i = 0; i < _patientsContainer.Count; i++)
            {
                if (_patientsContainer[i] != null)
                {
                    _patientsContainer[i].IsoDestroy();
                    _patientsContainer[i] = null;
                }

            }
        }
        _patientsContainer.Clear();
        Clients.Clear();


        if (_config.fakePatientQueueUnlockLevel > GameState.Get().actualLevel)
        {
            return;
        }

        for (int i = 0; i < _queuePos.Count; i++)
        {
            if (i < QueueSize)
            {
                BaseHospitalRoomPatientAI patient = SpawnPatient(_queuePos[i], _queuePos[i]);
                Clients.AddLast(new FakeClientQueue(patient));
            }
        }
        // Marks the line as built, so that SetLevel does not spawn a second one.
        hasBeenInit = true;
    }

    /// <summary>
    /// Builds the line only when Init did not, for example when Init ran while the level was still
    /// locked. Each slot's patient starts at a random spawn point shifted down by its slot index: a
    /// spawn point (10, 20) for slot 2 gives (10, 18).
    /// </summary>
    private void SetLevel()
    {
        if (!hasBeenInit)
        {
            if (_config.fakePatientQueueUnlockLevel > GameState.Get().actualLevel)
            {
                return;
            }

            for (int i = Clients.Count; i < _queuePos.Count; i++)
            {
                if (i < QueueSize)
                {
                    Vector2i spawnPoint = SpawnPosition;
                    BaseHospitalRoomPatientAI patient = SpawnPatient(_queuePos[i], new Vector2i(spawnPoint.x, spawnPoint.y - i));
                    Clients.AddLast(new FakeClientQueue(patient));
                }
            }
            hasBeenInit = true;
        }
    }

    private void TreatmentStart()
    {
        if (_config.fakePatientQueueUnlockLevel > GameState.Get().actualLevel)
        {
            return;
        }

        var client = Clients.First;

        // If the line is empty, for instance because it was never built, it is filled before the
        // front patient is sent away.
        if (Clients.Count == 0)
        {
            for (int i = 0; i < _queuePos.Count; i++)
            {
                if (i < QueueSize)
                {
                    Vector2i spawnPoint = SpawnPosition;
                    BaseHospitalRoomPatientAI patient = SpawnPatient(_queuePos[i], new Vector2i(spawnPoint.x, spawnPoint.y - i));
                    Clients.AddLast(new FakeClientQueue(patient));

                }
            }
        }

        // The front patient walks to the end tile with the flag set to true and leaves the list.
        if (Clients.First != null)
        {
            BaseHospitalRoomPatientAI firstPatient = Clients.First.Value.Patient;
            firstPatient.SetState(new HospitalPatientFakeState(firstPatient,
                EndPosition, Vector2i.empty, true));
            Clients.RemoveFirst();
        }
        client = Clients.First;
        // The remaining patients are re-targeted to the tiles one slot further forward. For
        // example, a former second patient goes to _queuePos[0].
        for (int i = 0; client != null && i < QueueSize; client = client.Next, i++)
        {
            var patient = client.Value.Patient;
            patient.SetState(new HospitalPatientFakeState(patient, _queuePos[i],
                Vector2i.empty, false));
        }

        // Refills the slots from the current count up to QueueSize with new arrivals, which start
        // at offset spawn points.
        for (int i = Clients.Count; i < _queuePos.Count; i++)
        {
            if (i < QueueSize)
            {
                Vector2i spawnPoint = SpawnPosition;
                BaseHospitalRoomPatientAI patient = SpawnPatient(_queuePos[i], new Vector2i(spawnPoint.x, spawnPoint.y - i));
                Clients.AddLast(new FakeClientQueue(patient));
            }
        }
    }

    // == Tutorial stuff

    private BaseHospitalRoomPatientAI SpawnPatientForTutorial()
    {
        // The tutorial patient gets a re-rolled look and walks from the tutorial spawn tile to the
        // end tile. It is not added to Clients, so it does not occupy a queue slot.
        BaseHospitalRoomPatientAI fakeRandomPatient = GetPatient();

        fakeRandomPatient.gameObject.SetActive(true);

        BaseCharacterInfo info = fakeRandomPatient.GetBaseCharacterInfo();
        // RandomizeCharacterLook reads the creator's current randomSex field, not the sex of this
        // patient's info.
        info = _newCharacterCreator.RandomizeCharacterLook(info);
        ((HospitalCharacterInfo)info).characterBodyPartsManager.RefreshLook();

        fakeRandomPatient.SetState(new HospitalPatientFakeState(fakeRandomPatient,
            EndPosition, SpawnPositionForTutorial, true));

        return fakeRandomPatient;
    }

    // == End of tutorial stuff

    private BaseHospitalRoomPatientAI SpawnPatient(Vector2i destPos, Vector2i spawnPos)
    {
        BaseHospitalRoomPatientAI fakeRandomPatient = GetPatient();

        fakeRandomPatient.gameObject.SetActive(true);

        BaseCharacterInfo info = fakeRandomPatient.GetBaseCharacterInfo();

        // The animation direction is set before the state is assigned, so the patient starts with
        // that facing.
        var clientAnim = fakeRandomPatient.GetAI().GetComponent<BasePatientAI>();
        clientAnim.SetAnimationDirection(false, true);

        fakeRandomPatient.SetState(new HospitalPatientFakeState(fakeRandomPatient,
            destPos, spawnPos ,false));

        return fakeRandomPatient;
    }

    /// <summary>
    /// Destroys at most one tracked patient that is no longer in the fake state, then spawns a new
    /// patient through the AI spawner. The new patient is parented under this spawner and tracked.
    /// </summary>
    private BaseHospitalRoomPatientAI GetPatient(bool forceFemale = false)
    {
        foreach (BaseHospitalRoomPatientAI fakeRandomPatient in _patientsContainer)
        {
            if (fakeRandomPatient != null  && !(fakeRandomPatient.GetState() is HospitalPatientFakeState))
            {
                _patientsContainer.Remove(fakeRandomPatient);
                fakeRandomPatient.IsoDestroy();
                // The break must follow Remove, because continuing to enumerate a List after
                // changing it throws InvalidOperationException.
                break;
            }
        }

        BaseHospitalRoomPatientAI _workerPatient;
        _workerPatient = (BaseHospitalRoomPatientAI)_aiSpawner.SpawnPerson(SpawnPosition, SpawnPosition, BaseHospitalRoomPatientAI.SpawnMode.Default, forceFemale);
        _workerPatient.transform.SetParent(transform);
        _patientsContainer.Add(_workerPatient);

        return _workerPatient;
    }
}
