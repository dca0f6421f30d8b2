/*
 * Extends the patient spawner for the reception. It spawns the tutorial client walking in from the
 * tutorial spawn point, and spawns patients for rooms at boat-specific positions.
 * boatSpawnPositions, set in the inspector, maps each boat type to a spawn tile and a destination
 * tile; every lookup takes the first entry whose type matches. Set adds a reception reference to
 * the base setup. Patients made here are returned to callers, not added to the Clients queue.
 */
using System.Collections.Generic;
using UnityEngine;
using Hospital;
using IsoEngine;

namespace Hospital
{
    public class ReceptionAISpawner : AISpawner
    {
        [System.Serializable]
        public class BoatSpawnPosition
        {
            public BoatsController.BoatType boatType;
            public Vector2i spawnPos;
            public Vector2i destPos;
        }

        #region FIELDS

        [SerializeField]
        private List<BoatSpawnPosition> boatSpawnPositions;

        /// <summary>
        /// Set once any non-Default spawn mode goes through SpawnPersonToReception; never reset
        /// here.
        /// </summary>
        [HideInInspector]
        public bool TutorialClientSpawned = false;

        public IHospitalPatient tutorialPatient;

        private int temp = 0;
        private float delay;
        private Reception reception;

        private System.Collections.Generic.IEnumerator<float> fillPatientInReceptionSpotsCoroutines;

        #endregion
        #region METHODS - SPAWNING

        protected override void Set()
        {
            base.Set();
            reception = ReferenceHolder.Get().Reception;
        }

        public void SpawnTutorialClient(BaseHospitalRoomPatientAI.SpawnMode spawnMode = BaseHospitalRoomPatientAI.SpawnMode.TutorialClientWalkingToEntrance)
        {
            // Stores the spawned patient in tutorialPatient and sends it toward the tutorial
            // entrance spot.
            tutorialPatient = SpawnPersonToReception(TutorialValues_MBF.GetEntranceSpot(), typeof(HospitalRoomPatientAI),  spawnMode);
        }

        private IHospitalPatient SpawnPersonToReception(IsoObjectPrefabData.SpotData spot, System.Type patientType, BaseHospitalRoomPatientAI.SpawnMode spawnMode = BaseHospitalRoomPatientAI.SpawnMode.Default)
        {
            if (spawnMode != BaseHospitalRoomPatientAI.SpawnMode.Default)
            {
                TutorialClientSpawned = true;
            }

            // Default mode starts at the lobby spawner's default_spot; any other mode starts at
            // the tutorial spawn point. The destination always comes from the spot's x and y.
            Vector2i spawnPos = spawnMode == BaseHospitalRoomPatientAI.SpawnMode.Default ? ReferenceHolder.Get().LobbySpawner.default_spot : TutorialValues_MBF.GetSpawnPos();
            IHospitalPatient person = SpawnPerson(spawnPos, new Vector2i(spot.x, spot.y), spawnMode);
            HospitalCharacterInfo info = person.GetHospitalCharacterInfo();
            info.SetMedicineBadgeHintData(true);
            return person;
        }

        #endregion
        #region METHODS - ADDING TO ROOM

        /// <summary>
        /// Spawns a random patient that starts and ends on the spawn tile of the first entry
        /// matching boatType, or on Vector2i.zero when no entry matches. The patient is then
        /// randomized for destinationRoomTag.
        /// </summary>
        public IHospitalPatient GetPatientFromReception(string destinationRoomTag, BoatsController.BoatType boatType)
        {
            Vector2i spawnPos = Vector2i.zero;

            for (int i = 0; i < boatSpawnPositions.Count; i++)
            {
                if (boatSpawnPositions[i].boatType == boatType)
                {
                    spawnPos = boatSpawnPositions[i].spawnPos;
                    break;
                }
            }

            IHospitalPatient patientFromReception = SpawnPerson(spawnPos, spawnPos);
            patientFromReception.GetHospitalCharacterInfo().Randomize(destinationRoomTag, 2);

            HospitalCharacterInfo info = patientFromReception.GetHospitalCharacterInfo();
            info.SetMedicineBadgeHintData(true);
            return patientFromReception;
        }

        /// <summary>
        /// Builds the patient from extendedInfo at the lobby spawner's default_spot. Unlike
        /// GetPatientFromReception, it does not set the medicine badge hint.
        /// </summary>
        public IHospitalPatient GetDefinedPatientFromReception(string destinationRoomTag, string extendedInfo)
        {
            Vector2i spawnPos = ReferenceHolder.Get().LobbySpawner.default_spot;
            IHospitalPatient patientFromReception = SpawnDefiniedPerson(extendedInfo, spawnPos, spawnPos);
            patientFromReception.GetHospitalCharacterInfo().Randomize(destinationRoomTag, 2);
            return patientFromReception;
        }
        #endregion
        #region POSITION

        /// <summary>
        /// Returns the first entry for the room's boat type, or null when the room is null, its
        /// boat type is Default, or no entry has that type.
        /// </summary>
        public BoatSpawnPosition GetBoatSpawnPositionsForRoom(HospitalRoom room)
        {
            
            if (room != null)
            {
                if (room.GetRoomBoatType() is BoatsController.BoatType boatType && boatType != BoatsController.BoatType.Default)
                {
                    for (int i = 0; i < boatSpawnPositions.Count; i++)
                    {
                        if (boatSpawnPositions[i].boatType == boatType)
                        {
                            return boatSpawnPositions[i];
                        }
                    }
                }
            }

            return null;
        }

        #endregion
    }
}
