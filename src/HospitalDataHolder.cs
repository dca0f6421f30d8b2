using System.Collections.Generic;
using Hospital;
using Hospital.Story;
using UnityEngine;

/// <summary>
/// What is on the spa right now: the treatment rooms by type, the production machines in the
/// order they were built, the clients, and one queue of clients per treatment type. Rooms,
/// machines and clients are read from the live scene objects (a destroyed one drops out by
/// itself); the queues are kept here: a room's queue holds the client being treated first, then
/// the waiting ones, and is changed with AddPatientToQueue and RemovePatientFromQueue.
/// </summary>
public class HospitalDataHolder
{
    /// <summary>
    /// Most slots a queue can be enlarged to: one per entry of the queue slot price table
    /// (MiscConfig queueSlotCostInDiamonds, nine values).
    /// </summary>
    private const int MAX_QUEUE_SIZE = 9;

    private static HospitalDataHolder instance;

    private readonly Dictionary<DiagRoomType, LinkedList<IDiagnosePatient>> queues = new Dictionary<DiagRoomType, LinkedList<IDiagnosePatient>>();
    private Dictionary<DiagRoomType, List<DiagnosticRoom>> rooms = new Dictionary<DiagRoomType, List<DiagnosticRoom>>();
    private readonly List<MedicineProductionMachine> productionMachines = new List<MedicineProductionMachine>();

    public static HospitalDataHolder Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new HospitalDataHolder();
            }

            return instance;
        }
    }

    public int MaxQueueSize
    {
        get { return MAX_QUEUE_SIZE; }
    }

    /// <summary>
    /// The treatment rooms on the map by type, types in enum order.
    /// </summary>
    public Dictionary<DiagRoomType, List<DiagnosticRoom>> diagRooms
    {
        get
        {
            RefreshRooms();
            return rooms;
        }
    }

    /// <summary>
    /// The production machines on the map, in the order they appeared.
    /// </summary>
    public List<MedicineProductionMachine> BuiltProductionMachines
    {
        get
        {
            productionMachines.RemoveAll(machine => machine == null);
            foreach (MedicineProductionMachine machine in Object.FindObjectsOfType<MedicineProductionMachine>())
            {
                if (!productionMachines.Contains(machine))
                {
                    productionMachines.Add(machine);
                }
            }

            // A copy, so a caller walking it is not disturbed when a machine comes or goes.
            return new List<MedicineProductionMachine>(productionMachines);
        }
    }

    /// <summary>
    /// The clients in the spa that have a treatment pack.
    /// </summary>
    public List<HospitalCharacterInfo> Patients
    {
        get
        {
            List<HospitalCharacterInfo> patients = new List<HospitalCharacterInfo>();
            foreach (HospitalCharacterInfo info in Object.FindObjectsOfType<HospitalCharacterInfo>())
            {
                if (!info.isEmpty && info.BeautyPack != null)
                {
                    patients.Add(info);
                }
            }

            return patients;
        }
    }

    public bool IsDiagRoomExist(DiagRoomType diagRoomType)
    {
        RefreshRooms();
        return rooms.ContainsKey(diagRoomType) && rooms[diagRoomType].Count > 0;
    }

    /// <summary>
    /// True when the treatment room of the story character is on the map.
    /// </summary>
    public bool isDiagRoomExist(StoryCharacter.StoryCharacterTag characterTag)
    {
        DiagnosticRoomInfo info = HospitalAreasMapController.Map.drawerDatabase.GetDiagRoomWithCharacterTag(characterTag);
        return info != null && IsDiagRoomExist(info.TypeOfDiagRoom);
    }

    /// <summary>
    /// The first room of the type, or null when there is none.
    /// </summary>
    public DiagnosticRoom ReturnDiagRoom(DiagRoomType diagRoomType)
    {
        RefreshRooms();
        List<DiagnosticRoom> list;
        if (rooms.TryGetValue(diagRoomType, out list) && list.Count > 0)
        {
            return list[0];
        }

        return null;
    }

    public DiagnosticRoom GetDiagRoom(DiagRoomType diagRoomType)
    {
        return ReturnDiagRoom(diagRoomType);
    }

    /// <summary>
    /// Position of the type among the room types on the map, -1 when it has no room.
    /// </summary>
    public int GetDiagRoomIndex(DiagRoomType diagRoomType)
    {
        RefreshRooms();
        int index = 0;
        foreach (DiagRoomType type in rooms.Keys)
        {
            if (type == diagRoomType)
            {
                return index;
            }

            index++;
        }

        return -1;
    }

    /// <summary>
    /// Number of room types on the map.
    /// </summary>
    public int GetDiagRoomsAmount()
    {
        RefreshRooms();
        return rooms.Count;
    }

    /// <summary>
    /// Slots of the room's queue; 0 when there is no room of the type.
    /// </summary>
    public int GetQueueSize(DiagRoomType diagRoomType)
    {
        DiagnosticRoom room = ReturnDiagRoom(diagRoomType);
        return room != null ? room.QueueSize : 0;
    }

    /// <summary>
    /// The queue of the treatment type; an empty one is made on first use.
    /// </summary>
    public LinkedList<IDiagnosePatient> ReturnDiseaseQueue(DiagRoomType diagRoomType)
    {
        LinkedList<IDiagnosePatient> queue;
        if (!queues.TryGetValue(diagRoomType, out queue))
        {
            queue = new LinkedList<IDiagnosePatient>();
            queues.Add(diagRoomType, queue);
        }

        return queue;
    }

    public int ReturnPatientInQueueSize(DiagRoomType diagRoomType)
    {
        return ReturnDiseaseQueue(diagRoomType).Count;
    }

    /// <summary>
    /// The queue that holds the client and its type; null and Default when the client is in no
    /// queue.
    /// </summary>
    public LinkedList<IDiagnosePatient> ReturnPatientQueue(IDiagnosePatient patient, out DiagRoomType diagRoomType)
    {
        foreach (KeyValuePair<DiagRoomType, LinkedList<IDiagnosePatient>> pair in queues)
        {
            if (patient != null && pair.Value.Contains(patient))
            {
                diagRoomType = pair.Key;
                return pair.Value;
            }
        }

        diagRoomType = DiagRoomType.Default;
        return null;
    }

    public bool QueueContainsPatient(IDiagnosePatient patient)
    {
        DiagRoomType diagRoomType;
        return ReturnPatientQueue(patient, out diagRoomType) != null;
    }

    /// <summary>
    /// The room treating the client, or else the room of the queue the client waits in; null
    /// when neither.
    /// </summary>
    public DiagnosticRoom ReturnPatientDiagnosisRoom(IDiagnosePatient patient)
    {
        if (patient == null)
        {
            return null;
        }

        RefreshRooms();
        foreach (List<DiagnosticRoom> list in rooms.Values)
        {
            foreach (DiagnosticRoom room in list)
            {
                if (room.currentPatient == patient)
                {
                    return room;
                }
            }
        }

        DiagRoomType diagRoomType;
        if (ReturnPatientQueue(patient, out diagRoomType) != null)
        {
            return ReturnDiagRoom(diagRoomType);
        }

        return null;
    }

    /// <summary>
    /// Puts the client at the end of the type's queue, unless it is in a queue already. False when
    /// it was not added.
    /// </summary>
    public bool AddPatientToQueue(DiagRoomType diagRoomType, IDiagnosePatient patient)
    {
        if (patient == null || QueueContainsPatient(patient))
        {
            return false;
        }

        ReturnDiseaseQueue(diagRoomType).AddLast(patient);
        return true;
    }

    /// <summary>
    /// Takes the client out of whatever queue holds it. False when it was in none.
    /// </summary>
    public bool RemovePatientFromQueue(IDiagnosePatient patient)
    {
        DiagRoomType diagRoomType;
        LinkedList<IDiagnosePatient> queue = ReturnPatientQueue(patient, out diagRoomType);
        if (queue == null)
        {
            return false;
        }

        return queue.Remove(patient);
    }

    /// <summary>
    /// Empties every queue (a new map is being loaded).
    /// </summary>
    public void ClearQueues()
    {
        queues.Clear();
    }

    /// <summary>
    /// Clients still waiting for this treatment and not queued anywhere.
    /// </summary>
    public int GetPatientCounterForDiagnoseRoom(DiagRoomType diagRoomType)
    {
        int counter = 0;
        foreach (HospitalCharacterInfo info in Patients)
        {
            IDiagnosePatient patient = info.GetComponent<IDiagnosePatient>();
            if (patient != null && QueueContainsPatient(patient))
            {
                continue;
            }

            foreach (BeautyPackElement element in info.BeautyPack.GetAllBeautyPackElements())
            {
                if (element.DiagRoom == diagRoomType && element.diagnoseStage == DiagnoseStage.Diagnose)
                {
                    counter++;
                    break;
                }
            }
        }

        return counter;
    }

    public Sprite GetGfxRoomSymbol(DiagRoomType diagRoomType)
    {
        DiagnosticRoomInfo info = HospitalAreasMapController.Map.drawerDatabase.GetDiagRoomWithType(diagRoomType);
        return info != null ? info.roomGfxSymbol : null;
    }

    public Sprite GetGfxRoomSymbol(StoryCharacter.StoryCharacterTag characterTag)
    {
        DiagnosticRoomInfo info = HospitalAreasMapController.Map.drawerDatabase.GetDiagRoomWithCharacterTag(characterTag);
        return info != null ? info.roomGfxSymbol : null;
    }

    public Sprite GetStoryGfxRoomSymbol(DiagRoomType diagRoomType)
    {
        DiagnosticRoomInfo info = HospitalAreasMapController.Map.drawerDatabase.GetDiagRoomWithType(diagRoomType);
        return info != null ? info.roomGfxSymbolForQuests : null;
    }

    public Sprite GetStoryGfxRoomSymbol(StoryCharacter.StoryCharacterTag characterTag)
    {
        DiagnosticRoomInfo info = HospitalAreasMapController.Map.drawerDatabase.GetDiagRoomWithCharacterTag(characterTag);
        return info != null ? info.roomGfxSymbolForQuests : null;
    }

    /// <summary>
    /// The first treatment of the client's pack that still waits (Diagnose stage) and whose
    /// required items the player has in full; Default when there is none.
    /// </summary>
    public static DiagRoomType GetTreatmentReadyToStart(IDiagnosePatient patient)
    {
        BeautyPack pack = GetPack(patient);
        if (pack == null)
        {
            return DiagRoomType.Default;
        }

        foreach (BeautyPackElement element in pack.GetAllBeautyPackElements())
        {
            if (element.diagnoseStage == DiagnoseStage.Diagnose && HasRequiredCures(element))
            {
                return element.DiagRoom;
            }
        }

        return DiagRoomType.Default;
    }

    /// <summary>
    /// Like GetTreatmentReadyToStart, and the treatment's room must also be on the map with a
    /// free place in its queue.
    /// </summary>
    public static DiagRoomType GetTreatmentReadyToStartAndIsFree(IDiagnosePatient patient)
    {
        BeautyPack pack = GetPack(patient);
        if (pack == null)
        {
            return DiagRoomType.Default;
        }

        foreach (BeautyPackElement element in pack.GetAllBeautyPackElements())
        {
            if (element.diagnoseStage != DiagnoseStage.Diagnose || !HasRequiredCures(element))
            {
                continue;
            }

            DiagnosticRoom room = Instance.ReturnDiagRoom(element.DiagRoom);
            if (room != null && Instance.ReturnDiseaseQueue(element.DiagRoom).Count < room.QueueSize)
            {
                return element.DiagRoom;
            }
        }

        return DiagRoomType.Default;
    }

    private static BeautyPack GetPack(IDiagnosePatient patient)
    {
        if (patient == null)
        {
            return null;
        }

        HospitalCharacterInfo info = patient.GetHospitalCharacterInfo();
        return info != null ? info.BeautyPack : null;
    }

    private static bool HasRequiredCures(BeautyPackElement element)
    {
        if (element.requiredCures == null)
        {
            return true;
        }

        foreach (BeautyPackElementRequiredCure cure in element.requiredCures)
        {
            if (cure == null || cure.Med == null)
            {
                continue;
            }

            if (GameState.Get().GetCureCount(cure.Med.GetMedicineRef()) < cure.Amount)
            {
                return false;
            }
        }

        return true;
    }

    private void RefreshRooms()
    {
        Dictionary<DiagRoomType, List<DiagnosticRoom>> current = new Dictionary<DiagRoomType, List<DiagnosticRoom>>();
        List<DiagnosticRoom> found = new List<DiagnosticRoom>(Object.FindObjectsOfType<DiagnosticRoom>());
        found.Sort((a, b) => a.RoomType != b.RoomType ? ((int)a.RoomType).CompareTo((int)b.RoomType) : a.GetInstanceID().CompareTo(b.GetInstanceID()));
        foreach (DiagnosticRoom room in found)
        {
            List<DiagnosticRoom> list;
            if (!current.TryGetValue(room.RoomType, out list))
            {
                list = new List<DiagnosticRoom>();
                current.Add(room.RoomType, list);
            }

            list.Add(room);
        }

        // A new dictionary each time, so a caller still walking the previous one is not disturbed.
        rooms = current;
    }
}
