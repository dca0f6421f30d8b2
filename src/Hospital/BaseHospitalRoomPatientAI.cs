using System;
using System.Globalization;
using System.Text;
using IsoEngine;
using UnityEngine;

namespace Hospital
{
    /// <summary>
    /// The AI of a client: it walks the map (BasePatientAI) and runs one patient state at a time
    /// (HospitalPatient*State), which the rooms, the bed system and the client controller change.
    /// A wave client has no room; a premium client has its relax hut, whose bed it lies in
    /// between its treatments. A client sent to a treatment room waits in that room's queue
    /// (HospitalDataHolder) until the room takes it, then walks in (GoToDiagRoom) and stays for
    /// the treatment (Healing). Saved as "type!position!exit" followed by the fields of the
    /// subclass; a loaded client's state is set up once the whole map is loaded, as the rooms it
    /// names may come later in the save.
    /// </summary>
    public class BaseHospitalRoomPatientAI : BasePatientAI, IHospitalPatient, IDiagnosePatient
    {
        public enum SpawnMode
        {
            Default,
            TutorialClientWalkingToEntrance,
            TutorialClientWaitingInEntrance
        }

        protected const char SEPARATOR = '!';

        /// <summary>
        /// What the client is doing (saved with it).
        /// </summary>
        protected CharacterStatus state = CharacterStatus.Default;

        /// <summary>
        /// Place of the client in the queue it waits in; -1 when it waits in none.
        /// </summary>
        protected int queueID = -1;

        private IState currentState;
        private HospitalRoom room;
        private HospitalCharacterInfo characterInfo;
        private Animator animator;
        private Vector2i exitPosition;
        private bool goHome;
        private bool isInBed;
        private int progressBarID;
        private GameObject happyEffect;

        /// <summary>
        /// The treatment room the client was sent to, until its treatment there is over.
        /// </summary>
        private DiagnosticRoom sentToRoom;

        /// <summary>
        /// A loaded client's saved fields, kept until the map is loaded.
        /// </summary>
        private string[] pendingLoad;
        private bool pendingQueue;

        #region Spawning and loading

        public void InitializeOnSpawn(Vector2i startPos, Vector2i destPos, SpawnMode spawnMode = SpawnMode.Default)
        {
            exitPosition = startPos;
            TeleportTo(startPos);
            switch (spawnMode)
            {
                case SpawnMode.TutorialClientWalkingToEntrance:
                    SetState(new HospitalPatientGoingToEntranceState(this, destPos));
                    break;
                case SpawnMode.TutorialClientWaitingInEntrance:
                    SetState(new HospitalPatientWaitingForEnterState(this));
                    break;
                default:
                    // A new client waits where it is sent (a wave client waits, hidden, in the
                    // lobby) until its AI is given something else to do.
                    WaitState(destPos);
                    break;
            }
        }

        /// <summary>
        /// Restores a saved client (the SaveToString text without the BIO) for its hut, or for no
        /// room.
        /// </summary>
        public void Initialize(RotatableObject room, string info)
        {
            this.room = room as HospitalRoom;
            string[] fields = info.Split(SEPARATOR);
            position = fields.Length > 1 ? Vector2i.Parse(fields[1]) : Vector2i.zero;
            exitPosition = fields.Length > 2 ? Vector2i.Parse(fields[2]) : position;
            TeleportTo(position);
            if (fields.Length > 3)
            {
                CharacterStatus status;
                if (Enum.TryParse(fields[3], out status))
                {
                    state = status;
                }
            }
            pendingQueue = fields.Length > 4 && bool.Parse(fields[4]);
            if (fields.Length > 5)
            {
                queueID = int.Parse(fields[5], CultureInfo.InvariantCulture);
            }
            if (fields.Length > 6)
            {
                GetHospitalCharacterInfo().FromString(fields[6]);
                GetHospitalCharacterInfo().isEmpty = false;
            }
            pendingLoad = fields;
            if (HospitalAreasMapController.Map != null && HospitalAreasMapController.Map.Reconstructed)
            {
                FinishLoading();
            }
        }

        /// <summary>
        /// The client's state and its place in a queue, once the rooms they name are on the map.
        /// </summary>
        private void FinishLoading()
        {
            string[] fields = pendingLoad;
            pendingLoad = null;
            HospitalCharacterInfo info = GetHospitalCharacterInfo();
            if (pendingQueue && info.BeautyPack != null)
            {
                DiagRoomType queueType = info.GetCurrentDiagRoomQueueForPatient();
                if (queueType != DiagRoomType.Default)
                {
                    HospitalDataHolder.Instance.AddPatientToQueue(queueType, this);
                    sentToRoom = HospitalDataHolder.Instance.ReturnDiagRoom(queueType);
                }
            }
            pendingQueue = false;
            LoadState(fields);
            if (room != null && GetState() == null)
            {
                SetState(new HospitalPatientInBedState(this));
            }
        }

        /// <summary>
        /// Sets the saved state; the subclass knows the state tags.
        /// </summary>
        protected virtual void LoadState(string[] str)
        {
        }

        /// <summary>
        /// "type!position!exit": the AI type the spawner adds on load, the tile the client stands
        /// on and the tile it leaves the spa by.
        /// </summary>
        public virtual string SaveToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append(GetType().ToString());
            builder.Append(SEPARATOR);
            builder.Append(position.ToString());
            builder.Append(SEPARATOR);
            builder.Append(exitPosition.ToString());
            return builder.ToString();
        }

        #endregion

        #region State

        public IState GetState()
        {
            return currentState;
        }

        /// <summary>
        /// Leaves the current state and enters the new one. Entering a cheer ends the treatment the
        /// client was sent for.
        /// </summary>
        public void SetState(IState iState)
        {
            IState previous = currentState;
            currentState = iState;
            if (previous != null)
            {
                previous.OnExit();
            }
            if (iState is HospitalPatientHurrayState)
            {
                sentToRoom = null;
                queueID = -1;
                HospitalCharacterInfo info = GetHospitalCharacterInfo();
                state = info.BeautyPack != null && info.HasCompletedAllBeautyPackElements() ? CharacterStatus.Healed : CharacterStatus.Diagnose;
            }
            if (iState != null && currentState == iState)
            {
                iState.OnEnter();
            }
        }

        protected override void Update()
        {
            if (pendingLoad != null)
            {
                if (HospitalAreasMapController.Map != null && HospitalAreasMapController.Map.Reconstructed)
                {
                    FinishLoading();
                }
                return;
            }
            base.Update();
            // The room took the client from its queue: it walks in.
            if (sentToRoom != null && sentToRoom.currentPatient == (IDiagnosePatient)this
                && !(currentState is HospitalPatientGoToDiagRoomState) && !(currentState is HospitalPatientHealingState) && !(currentState is HospitalPatientGoHomeState))
            {
                SetState(new HospitalPatientGoToDiagRoomState(this, sentToRoom));
            }
            if (currentState != null)
            {
                currentState.OnUpdate();
            }
        }

        protected override void OnFinishedMoving()
        {
            IState walking = currentState;
            if (walking == null)
            {
                return;
            }
            walking.Notify((int)StateNotifications.FinishedMoving, null);
            if (currentState == walking)
            {
                walking.Notify((int)StateNotifications.WalkingAnimationEnded, null);
            }
        }

        protected override void PlayWalk()
        {
            GetAnimator().Play(AnimHash.Walk);
        }

        public virtual Component GetAI()
        {
            return this;
        }

        BasePatientAI IDiagnosePatient.GetAI()
        {
            return this;
        }

        /// <summary>
        /// True once the client is done with the treatment it was sent for.
        /// </summary>
        public virtual bool IsHealingDone()
        {
            return !(currentState is HospitalPatientHealingState);
        }

        #endregion

        #region Sending to treatment

        /// <summary>
        /// The client was put in the queue of the room (ClientController.SendClientToBeautyRoom):
        /// a client in a hut waits in its bed, any other one comes out of the lobby, walks to the
        /// room's door and waits there, until the room takes it.
        /// </summary>
        public void WaitForDiagRoom(DiagnosticRoom diagRoom)
        {
            sentToRoom = diagRoom;
            state = CharacterStatus.Sending;
            queueID = diagRoom != null ? HospitalDataHolder.Instance.ReturnPatientInQueueSize(diagRoom.RoomType) - 1 : -1;
            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }
            if (room == null && diagRoom != null && diagRoom.currentPatient != (IDiagnosePatient)this)
            {
                SetState(new HospitalPatientWaitingInLobby(this, GetDoorTile(diagRoom)));
            }
        }

        /// <summary>
        /// The map was loaded again: a client whose treatment waits in a queue takes its place in
        /// the queue of the room now standing there.
        /// </summary>
        public void RequeueAfterReload()
        {
            HospitalCharacterInfo info = GetHospitalCharacterInfo();
            if (info == null || info.BeautyPack == null || goHome)
            {
                return;
            }
            DiagRoomType queueType = info.GetCurrentDiagRoomQueueForPatient();
            DiagnosticRoom diagRoom = queueType != DiagRoomType.Default ? HospitalDataHolder.Instance.ReturnDiagRoom(queueType) : null;
            if (diagRoom == null)
            {
                return;
            }
            HospitalDataHolder.Instance.AddPatientToQueue(queueType, this);
            WaitForDiagRoom(diagRoom);
        }

        /// <summary>
        /// The tile in front of the room, where its clients wait and come in.
        /// </summary>
        public static Vector2i GetDoorTile(RotatableObject rotatable)
        {
            int width = Mathf.Max(1, rotatable.actualData != null ? rotatable.actualData.tilesX : 1);
            return new Vector2i(rotatable.position.x + width / 2, rotatable.position.y - 1);
        }

        /// <summary>
        /// The middle tile of the room, where its client stands or lies.
        /// </summary>
        public static Vector2i GetCenterTile(RotatableObject rotatable)
        {
            int width = Mathf.Max(1, rotatable.actualData != null ? rotatable.actualData.tilesX : 1);
            int depth = Mathf.Max(1, rotatable.actualData != null ? rotatable.actualData.tilesY : 1);
            return new Vector2i(rotatable.position.x + width / 2, rotatable.position.y + depth / 2);
        }

        /// <summary>
        /// The room treating the client (its walk in or its treatment began).
        /// </summary>
        public void SetSentToRoom(DiagnosticRoom diagRoom)
        {
            sentToRoom = diagRoom;
            queueID = -1;
        }

        /// <summary>
        /// The treatment room the client waits for or is treated in; null when none.
        /// </summary>
        public DiagnosticRoom GetSentToRoom()
        {
            return sentToRoom;
        }

        public float GetCurrentDiagnoseTime()
        {
            if (sentToRoom != null && sentToRoom.currentPatient == (IDiagnosePatient)this)
            {
                return sentToRoom.TreatmentTimePassed;
            }
            return 0f;
        }

        public CharacterStatus GetCharacterStatus()
        {
            return state;
        }

        public void SetCharacterStatus(CharacterStatus status)
        {
            state = status;
        }

        public int GetProgresBarID()
        {
            return progressBarID;
        }

        public void SetProgresBarID(int id)
        {
            progressBarID = id;
        }

        public void EmulateAutoDiscardTime(float time)
        {
            GetHospitalCharacterInfo().EmulateAutoDiscardTime(time);
        }

        #endregion

        #region Room and bed

        public HospitalRoom GetRoom()
        {
            return room;
        }

        public void GoToRoom(HospitalRoom room)
        {
            this.room = room;
            state = CharacterStatus.Default;
            SetState(new HospitalPatientGoToRoomsState(this, GetSpotID()));
        }

        /// <summary>
        /// A hut has one bed: its spot is 0; -1 without a hut.
        /// </summary>
        public int GetSpotID()
        {
            return room != null ? 0 : -1;
        }

        public int GetBedID()
        {
            HospitalAreasMapController map = HospitalAreasMapController.Map;
            if (room == null || map == null || map.hospitalBedSystem == null)
            {
                return -1;
            }
            return map.hospitalBedSystem.GetBedIdForPatient(GetHospitalCharacterInfo());
        }

        /// <summary>
        /// The client lies in its hut's bed (at once, or where its walk ends).
        /// </summary>
        public void LayInBed(bool whileMoving = false)
        {
            isInBed = true;
            if (!whileMoving && room != null)
            {
                TeleportTo(GetCenterTile(room));
            }
            GetHospitalCharacterInfo().characterBodyPartsManager.ChangeToPajama();
            GetAnimator().Play(AnimHash.Bed_Idle);
        }

        public void GetOutOfBed()
        {
            if (!isInBed)
            {
                return;
            }
            isInBed = false;
            GetAnimator().Play(AnimHash.Stand_Idle);
        }

        /// <summary>
        /// The client is back in its hut's bed in the bed system.
        /// </summary>
        public void UnCoverBed()
        {
            HospitalAreasMapController map = HospitalAreasMapController.Map;
            if (room != null && map != null && map.hospitalBedSystem != null)
            {
                map.hospitalBedSystem.UnCoverBed(room, GetSpotID(), this);
            }
        }

        public void TeleportToSpot(HospitalRoom hospRoom = null)
        {
            HospitalRoom target = hospRoom != null ? hospRoom : room;
            if (target != null)
            {
                TeleportTo(GetCenterTile(target));
            }
        }

        /// <summary>
        /// The client leaves its hut for good: the bed is freed (with the wait of a client that was
        /// served, or of one that left unserved) and the client walks out of the spa.
        /// </summary>
        public void FreePatient(bool discharge)
        {
            HospitalAreasMapController map = HospitalAreasMapController.Map;
            if (room != null && map != null && map.hospitalBedSystem != null)
            {
                if (discharge)
                {
                    map.hospitalBedSystem.DischargePatientFromBed(room, GetSpotID());
                }
                else
                {
                    map.hospitalBedSystem.FreePatientFromBed(room, GetSpotID());
                }
            }
            LeaveSpa(!discharge);
        }

        /// <summary>
        /// The client leaves its queue, its treatment room and its hut, and walks out of the spa
        /// (cured, or not).
        /// </summary>
        public void LeaveSpa(bool cured)
        {
            ReleaseFromRooms();
            GetOutOfBed();
            room = null;
            SetGoHome(true);
            SetState(new HospitalPatientGoHomeState(this, cured));
        }

        #endregion

        #region Walking out

        public void WaitState(Vector2i desPos, float delay = 0f)
        {
            SetState(new HospitalPatientWaitState(this, desPos, delay));
        }

        public void SetGoHome(bool goHome)
        {
            this.goHome = goHome;
        }

        /// <summary>
        /// True once the client is on its way out.
        /// </summary>
        public bool IsGoingHome()
        {
            return goHome;
        }

        /// <summary>
        /// The tile the client came in by and leaves by.
        /// </summary>
        public Vector2i GetExitPosition()
        {
            return exitPosition;
        }

        /// <summary>
        /// Removes the client: out of every queue and off the map.
        /// </summary>
        public override void IsoDestroy()
        {
            ForgetClient();
            base.IsoDestroy();
        }

        private void OnDestroy()
        {
            ForgetClient();
        }

        /// <summary>
        /// Out of every queue, and out of the treatment room that treats it (the room is free for
        /// its next client).
        /// </summary>
        private void ReleaseFromRooms()
        {
            HospitalDataHolder.Instance.RemovePatientFromQueue(this);
            if (sentToRoom != null && sentToRoom.currentPatient == (IDiagnosePatient)this)
            {
                sentToRoom.currentPatient = null;
                sentToRoom.isTaken = false;
                sentToRoom.InvokeOnQueueRefresh();
            }
            sentToRoom = null;
            queueID = -1;
        }

        private void ForgetClient()
        {
            ReleaseFromRooms();
            ReferenceHolder holder = ReferenceHolder.Get(true);
            if (holder == null)
            {
                return;
            }
            ClientQueue entry = new ClientQueue(this, Vector2i.empty);
            if (holder.LobbySpawner != null && holder.LobbySpawner.Clients != null)
            {
                holder.LobbySpawner.RemoveClientFromQueue(entry);
            }
            if (holder.ReceptionSpawner != null && holder.ReceptionSpawner.Clients != null)
            {
                holder.ReceptionSpawner.RemoveClientFromQueue(entry);
            }
            if (holder.DefaultSpawner != null && holder.DefaultSpawner.Clients != null)
            {
                holder.DefaultSpawner.RemoveClientFromQueue(entry);
            }
        }

        #endregion

        #region Look and effects

        public HospitalCharacterInfo GetHospitalCharacterInfo()
        {
            if (characterInfo == null)
            {
                characterInfo = GetComponent<HospitalCharacterInfo>();
            }
            return characterInfo;
        }

        public BaseCharacterInfo GetBaseCharacterInfo()
        {
            return GetHospitalCharacterInfo();
        }

        /// <summary>
        /// The client's animator; a client model without one gets one.
        /// </summary>
        public Animator GetAnimator()
        {
            if (animator == null)
            {
                animator = GetComponentInChildren<Animator>();
                if (animator == null)
                {
                    animator = gameObject.AddComponent<Animator>();
                }
            }
            return animator;
        }

        public void StartWaitingAnimation()
        {
            GetAnimator().Play(GameState.RandomNumber(0, 2) == 0 ? AnimHash.Stand_Idle_Waiting : AnimHash.Stand_Idle_Phone);
        }

        public void StartFollowing()
        {
            ReferenceHolder.Get().engine.MainCamera.FollowGameObject(transform);
        }

        /// <summary>
        /// Particles over the client after its treatment, for the given seconds.
        /// </summary>
        public void GenerateAfterHealingParticles(GameObject particle, Vector3 offset, int duration)
        {
            if (particle == null)
            {
                return;
            }
            RemoveHappyEffect();
            happyEffect = Instantiate(particle, transform);
            happyEffect.transform.position = transform.position + offset;
            Destroy(happyEffect, Mathf.Max(0, duration));
        }

        public void RemoveHappyEffect()
        {
            if (happyEffect != null)
            {
                Destroy(happyEffect);
                happyEffect = null;
            }
            if (GetHospitalCharacterInfo().heartsCured != null)
            {
                GetHospitalCharacterInfo().heartsCured.SetActive(false);
            }
        }

        /// <summary>
        /// The client can be tapped (the tutorial's first client) or not.
        /// </summary>
        public void SetCollider(bool active)
        {
            Collider collider = GetComponent<Collider>();
            if (collider == null && active)
            {
                collider = gameObject.AddComponent<CapsuleCollider>();
            }
            if (collider != null)
            {
                collider.enabled = active;
            }
        }

        #endregion
    }
}
