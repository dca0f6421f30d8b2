/*
 * Lobby spawner that turns client waves into patients waiting hidden in the Clients queue.
 * LoadFromString first rebuilds saved patients through the overridden LoadPerson, which queues
 * wave clients and caps how many Diagnose-stage clients return per wave type. It then asks the
 * wave controller to reopen each diagnostic room's wave and subscribes to onWaveSpawn. Each wave
 * spawns either one defined client per tutorial beauty pack or amount random clients, all
 * deactivated at default_spot; OnDestroy clears the event.
 */
using System.Collections.Generic;
using Hospital;
using IsoEngine;
using MyBeautyFactory;
using UnityEngine;

public class LobbyAISpawner : AISpawner
{
    private const int MAX_LOBBY_PATIENTS_AMOUNT = 10;

    /// <summary>
    /// Serialized, so the inspector value overrides this initial tile. Every lobby wave spawn
    /// starts here, and the reception spawner also reads it.
    /// </summary>
    [SerializeField]
    public Vector2i default_spot = new Vector2i(65, 74);

    protected Lobby lobby;
    /// <summary>
    /// Per wave type, one more than the number of Diagnose-stage clients queued during the current
    /// load; cleared at the start of each load.
    /// </summary>
    private Dictionary<DiagRoomType, int> loadedClientsInWave = new Dictionary<DiagRoomType, int>();

    protected override void Set()
    {
        base.Set();
        lobby = ReferenceHolder.Get().Lobby;
    }

    public override void LoadFromString(string str)
    {
        loadedClientsInWave.Clear();
        // Runs after the counts are cleared; the base load calls the LoadPerson override below for
        // every saved record.
        base.LoadFromString(str);
        if (HospitalAreasMapController.Map.drawerDatabase.GetAllDiagRooms() is List<DiagRoomType> allDiagRooms && allDiagRooms.Count > 0)
        {
            for (int i = 0; i < allDiagRooms.Count; i++)
            {
                DiagRoomType diagRoomType = allDiagRooms[i];
                int waveNumber = ClientWaveSynchronizer.Instance.GetWaveNumber(diagRoomType);
                bool isTutorialWave = TutorialController_MBF.Instance.Database.isTutorialWave(diagRoomType, waveNumber);
                // Each room's current wave number selects the tutorial flag passed when its wave
                // is reopened.
                ReferenceHolder.Get().clientWaveController.OpenWaveIfAllConditionAreFullfiled(diagRoomType, isTutorialWave);
            }
        }

        ClientWaveController clientWaveController = ReferenceHolder.Get().clientWaveController;
        // The handler is attached after the loop, so an onWaveSpawn raised during the reopening
        // calls above does not reach it.
        clientWaveController.onWaveSpawn += (DiagRoomType diagRoomType, int amount, int waveNumber) =>
        {
            SpawnWavePersons(diagRoomType, amount, waveNumber);
        };
    }

    public void OnDestroy()
    {
        // Setting the event to null removes every handler on it, not just this spawner's.
        ReferenceHolder.Get().clientWaveController.onWaveSpawn = null;
    }

    /// <summary>
    /// A tutorial wave with beauty packs spawns one defined client per pack and ignores amount; any
    /// other wave spawns amount random clients. In both cases the room's new wave is recorded and
    /// the client controller is passed the original amount.
    /// </summary>
    private void SpawnWavePersons(DiagRoomType diagRoomType, int amount, int waveNumber)
    {
        if (TutorialController_MBF.Instance.Database.GetWaveBeautyPacks(diagRoomType, waveNumber) is List<BeautyPackDataInfo> beautyPackDataInfos && beautyPackDataInfos.Count > 0)
        {
            for (int i = 0; i < beautyPackDataInfos.Count; i++)
            {
                string personExtendedInfo = string.Empty;
                if (i == 0 && waveNumber == 0 && diagRoomType == DiagRoomType.Massage)
                {
                    // The first client of Massage wave 0 gets this fixed character definition
                    // instead of a random one.
                    personExtendedInfo = "NAME_FEMALE_0_66*SURNAME_0_26*CLIENT_OCCUPATION_FEMALE_9*0*46*0*False*False*False*True*True*0*4*5*2*17*0*2*2*0*0*0*1*0*0*0";
                }
                SpawnDefinedWavePerson(beautyPackDataInfos[i], waveNumber, i, personExtendedInfo);
            }
            Debug.LogError("Tutorial Wave nr " + waveNumber + " for " + diagRoomType + " spawned " + beautyPackDataInfos.Count + " clients");
        }
        else
        {
            for (int i = 0; i < amount; i++)
            {
                SpawnWavePerson(diagRoomType, waveNumber, i);
            }
            Debug.LogError("Wave nr " + waveNumber + " for " + diagRoomType + " spawned " + amount + " clients");
        }

        GameState.Get().SetNewWaveForRoom(diagRoomType);
        ReferenceHolder.Get().clientController.InvokeOnClientWaveSucessfullySpawned(diagRoomType, amount, waveNumber);
        BadgeNotificationCenter.onBadgeRefreshDemand.Invoke();
    }

    private IHospitalPatient SpawnWavePerson(DiagRoomType diagRoomType, int waveNumber, int clientInWaveNumber)
    {
        Vector2i spawnPos = default_spot;
        IHospitalPatient person = SpawnPerson(spawnPos, spawnPos);
        if (person != null)
        {
            HospitalCharacterInfo info = person.GetHospitalCharacterInfo();
            info.RandomizeToDiagRoom(diagRoomType, waveNumber, clientInWaveNumber);
            info.SetMedicineBadgeHintData(true);
            // The patient waits hidden in the queue with Vector2i.empty as its spot.
            person.GetAI().gameObject.SetActive(false);
            AddClientToQueue(new ClientQueue(person, Vector2i.empty));
        }
        return person;
    }

    /// <summary>
    /// Same as SpawnWavePerson, but the client receives the given beauty pack, and a non-empty
    /// personExtendedInfo builds a defined character instead of a random one.
    /// </summary>
    private IHospitalPatient SpawnDefinedWavePerson(BeautyPackDataInfo beautyPackDataInfo, int waveNumber, int clientInWaveNumber, string personExtendedInfo = "")
    {
        Vector2i spawnPos = default_spot;
        IHospitalPatient person;
        if (string.IsNullOrEmpty(personExtendedInfo))
        {
            person = SpawnPerson(spawnPos, spawnPos);
        }
        else
        {
            person = SpawnDefiniedPerson(personExtendedInfo, spawnPos, spawnPos);
        }
        if (person != null)
        {
            HospitalCharacterInfo info = person.GetHospitalCharacterInfo();
            info.SetBeautyPack(beautyPackDataInfo, waveNumber, clientInWaveNumber);
            info.SetMedicineBadgeHintData(true);
            person.GetAI().gameObject.SetActive(false);
            AddClientToQueue(new ClientQueue(person, Vector2i.empty));
        }
        return person;
    }

    /// <summary>
    /// Wave clients are queued again after loading, and a client still in the wait state is hidden.
    /// In the Diagnose stage, at most GetMaxCurrentWaveClients per wave type are kept: with a
    /// maximum of 3, the first three are queued as the count goes from 1 to 4, and the fourth sees
    /// 4 &gt; 3 and is destroyed. Clients in other stages are queued without counting.
    /// </summary>
    public override IHospitalPatient LoadPerson(string info, string extendedInfo, HospitalRoom room = null)
    {
        IHospitalPatient patient = base.LoadPerson(info, extendedInfo, room);
        if (patient != null)
        {
            HospitalCharacterInfo characterInfo = patient.GetHospitalCharacterInfo();
            if (characterInfo != null)
            {
                DiagRoomType waveType = characterInfo.GetClientWaveType();
                if (waveType != DiagRoomType.None)
                {
                    DiagnoseStage diagnoseStage = characterInfo.GetDiagnoseStageForClientInWave();

                    if (patient.GetState() is HospitalPatientWaitState)
                    {
                        patient.GetAI().gameObject.SetActive(false);
                    }
                    if (diagnoseStage == DiagnoseStage.Diagnose)
                    {
                        if (!loadedClientsInWave.ContainsKey(waveType))
                        {
                            loadedClientsInWave.Add(waveType, 1);
                        }

                        int clientsInWaveSize = ReferenceHolder.Get().clientWaveController.GetMaxCurrentWaveClients(waveType);
                        if (loadedClientsInWave[waveType] <= clientsInWaveSize)
                        {
                            AddClientToQueue(new ClientQueue(patient, Vector2i.empty));
                            loadedClientsInWave[waveType]++;
                            return patient;
                        }
                        else
                        {
                            patient.GetAI().GetComponent<BasePatientAI>().IsoDestroy();
                            return null;
                        }
                    }
                    else
                    {
                        AddClientToQueue(new ClientQueue(patient, Vector2i.empty));
                        return patient;
                    }
                }
            }
        }
        // Patients without character info or a wave type get null here while their loaded object
        // stays in the scene; the base loader ignores the result.
        return null;
    }
}
