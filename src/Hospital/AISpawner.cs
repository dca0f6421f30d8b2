/*
 * Spawns patient characters as children of this object and keeps an ordered queue of ClientQueue
 * entries, each pairing a patient with a spot. Start calls the virtual Set, which creates the
 * queue and fetches the character creator, so spawning before Start would hit a null creator;
 * subclasses extend Set. SpawnPerson and SpawnDefiniedPerson build new patients. LoadFromString
 * rebuilds saved patients through the virtual LoadPerson, so subclasses decide which loaded
 * patients go back into the queue. SaveToString writes the queued patients in queue order.
 */
using I2.Loc;
using IsoEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

namespace Hospital
{
    public class AISpawner : MonoBehaviour
    {
        public enum PatientType
        {
            Default,
            VIP
        }

        #region FIELDS

        /// <summary>
        /// Spawn counter used only to keep object names distinct. It grows by one after every spawn
        /// or load and is never reset here, not even by Reset.
        /// </summary>
        protected int count = 0;
        protected CharacterGenerator.NewCharacterCreator creator;

        #endregion
        #region PROPERTIES

        public LinkedList<ClientQueue> Clients { get; private set; }

        #endregion
        #region METHODS - POSITIONS

        private void Start()
        {
            Set();
        }

        protected virtual void Set()
        {
            Clients = new LinkedList<ClientQueue>();
            creator = ReferenceHolder.Get().PersonCreator;
        }

        /// <summary>
        /// Destroys the AI of every queued patient that still holds one, then empties the queue.
        /// LoadFromString runs this first so loaded patients do not pile on top of existing ones.
        /// </summary>
        private void Reset()
        {
            if (Clients != null && Clients.Count > 0)
            {
                for (LinkedListNode<ClientQueue> node = Clients.First; node != null; node = node.Next)
                {
                    if (node.Value.patient != null)
                        node.Value.patient.GetAI().GetComponent<BasePatientAI>().IsoDestroy();
                }
                Clients.Clear();
            }
        }

        /// <summary>
        /// Joins each queued patient's own save string with '?' in queue order, so three patients
        /// give "a?b?c". A missing or empty queue gives an empty string. No entry is skipped, so
        /// every entry must hold a patient.
        /// </summary>
        public virtual string SaveToString()
        {
            StringBuilder bld = new StringBuilder();
            if (Clients != null)
            {
                for (int i = 0; i < Clients.Count; i++)
                {
                    bld.Append(Clients.ElementAt(i).patient.SaveToString());
                    if (i < Clients.Count - 1)
                        bld.Append("?");
                }
            }
            return bld.ToString();
        }

        public virtual void LoadFromString(string str)
        {
            Reset();
            if (!string.IsNullOrEmpty(str))
            {
                // Each '?'-separated record is split on '^' and needs at least two parts: the
                // first goes to LoadPerson as info, the second as extendedInfo. Shorter records
                // are dropped silently, and parts past the second are ignored.
                string[] strPersonInfo = str.Split('?');
                if (strPersonInfo != null && strPersonInfo.Length > 0)
                {
                    for (int i = 0; i < strPersonInfo.Length; i++)
                    {
                        string[] strPerson = strPersonInfo[i].Split('^');
                        if (strPerson != null && strPerson.Length > 1)
                        {
                            // The base class discards the result; overrides of LoadPerson decide
                            // whether the patient joins the queue.
                            IHospitalPatient person = LoadPerson(strPerson[0], strPerson[1]);
                        }
                    }
                }
            }
        }

        #endregion
        #region METHODS - PERSONS

        /// <summary>
        /// Creates a random character through the creator, attaches a HospitalRoomPatientAI and
        /// starts it at startPos heading for destPos. The object name joins the spawner type, the
        /// AI type and count, so the fourth spawn of a ReceptionAISpawner is
        /// "Hospital.ReceptionAISpawner_Hospital.HospitalRoomPatientAI_3". The patient is not added
        /// to Clients here; callers queue it themselves.
        /// </summary>
        public virtual IHospitalPatient SpawnPerson(Vector2i startPos, Vector2i destPos, BaseHospitalRoomPatientAI.SpawnMode mode = BaseHospitalRoomPatientAI.SpawnMode.Default, bool forceFemale = false)
        {
            GameObject obj = creator.SpawnRandomPatient(mode, forceFemale);

            IHospitalPatient patient = obj.AddComponent(typeof(HospitalRoomPatientAI)) as IHospitalPatient;
            obj.name = GetType() + "_" + typeof(HospitalRoomPatientAI).ToString() + "_" + count;
            patient.InitializeOnSpawn(startPos, destPos, mode);

            IDiagnosePatient aiInterface = patient.GetAI() as IDiagnosePatient;
            aiInterface.SetCharacterStatus(CharacterStatus.Default);

            // Parenting under the spawner keeps every spawned character under this object;
            // activation follows, and the look is refreshed only after that.
            patient.GetAI().gameObject.transform.SetParent(transform);
            patient.GetAI().gameObject.SetActive(true);
            count++;
            HospitalCharacterInfo info = obj.GetComponent<HospitalCharacterInfo>();
            info.characterBodyPartsManager.RefreshLook();

            return patient;
        }

        /// <summary>
        /// Same steps as SpawnPerson, except the character is built from extendedInfo instead of
        /// being randomized, and gender cannot be forced.
        /// </summary>
        public virtual IHospitalPatient SpawnDefiniedPerson(string extendedInfo, Vector2i startPos, Vector2i destPos, BaseHospitalRoomPatientAI.SpawnMode mode = BaseHospitalRoomPatientAI.SpawnMode.Default)
        {
            GameObject obj = creator.SpawnDefinedPatient(extendedInfo);

            IHospitalPatient patient = obj.AddComponent(typeof(HospitalRoomPatientAI)) as IHospitalPatient;
            obj.name = this.GetType() + "_" + typeof(HospitalRoomPatientAI).ToString() + "_" + count;
            patient.InitializeOnSpawn(startPos, destPos, mode);

            IDiagnosePatient aiInterface = patient.GetAI() as IDiagnosePatient;
            aiInterface.SetCharacterStatus(CharacterStatus.Default);

            patient.GetAI().gameObject.transform.SetParent(transform);
            patient.GetAI().gameObject.SetActive(true);
            count++;

            HospitalCharacterInfo info = obj.GetComponent<HospitalCharacterInfo>();
            info.characterBodyPartsManager.RefreshLook();

            return patient;
        }

        /// <summary>
        /// Rebuilds a saved patient. The first FormatUtils.LOGS_SEPARATOR field of info is a type
        /// name resolved with Type.GetType, and that component type, not necessarily
        /// HospitalRoomPatientAI, is added to a character built from extendedInfo. Initialize
        /// receives the whole info string and the optional room instead of start and destination
        /// tiles.
        /// </summary>
        public virtual IHospitalPatient LoadPerson(string info, string extendedInfo, HospitalRoom room = null)
        {
            string str = info.Split(FormatUtils.LOGS_SEPARATOR)[0];
            Type type = Type.GetType(str);

            GameObject obj = creator.SpawnDefinedPatient(extendedInfo);

            IHospitalPatient patient = obj.AddComponent(type) as IHospitalPatient;
            obj.name = GetType() + "_" + str.ToString() + "_" + count.ToString();
            patient.Initialize(room, info);
            obj.transform.SetParent(transform);
            obj.SetActive(true);
            count++;

            HospitalCharacterInfo personInfo = obj.GetComponent<HospitalCharacterInfo>();
            personInfo.characterBodyPartsManager.RefreshLook();

            return patient;
        }

        /// <summary>
        /// Appends the client unless the same patient object, compared by reference, is already
        /// queued. Spot positions are not compared, so one patient never holds two entries. The
        /// return value is false in both cases.
        /// </summary>
        public bool AddClientToQueue(ClientQueue client)
        {
            if (Clients != null)
            {
                for (LinkedListNode<ClientQueue> node = Clients.First; node != null; node = node.Next)
                {
                    if (node.Value.patient == client.patient)
                        return false;
                }
                Clients.AddLast(client);
            }
            return false;
        }

        /// <summary>
        /// Removes the first entry holding the same patient object; with includePos, that entry's
        /// spotPos must also equal the client's. Returns true only when an entry was removed.
        /// Returning right after Remove keeps the loop from stepping on from a detached node.
        /// </summary>
        public virtual bool RemoveClientFromQueue(ClientQueue client, bool includePos = false)
        {
            if (Clients != null)
            {
                for (LinkedListNode<ClientQueue> node = Clients.First; node != null; node = node.Next)
                {
                    if (node.Value.patient == client.patient)
                    {
                        if (includePos == false || node.Value.spotPos == client.spotPos)
                        {
                            Clients.Remove(node);
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        #endregion
    }

    /// <summary>
    /// Queue entry pairing a patient with a grid spot. The patient is fixed at construction while
    /// spotPos stays writable; lobby wave clients use Vector2i.empty as their spot.
    /// </summary>
    public class ClientQueue
    {
        public IHospitalPatient patient { get; private set; }
        public Vector2i spotPos;

        public ClientQueue(IHospitalPatient patient, Vector2i spotPos)
        {
            this.patient = patient;
            this.spotPos = spotPos;
        }
    }
}
