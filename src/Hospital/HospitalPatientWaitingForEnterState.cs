/*
 * Handles the tutorial's first patient, who stands at the entrance until the player taps them. On
 * entry it enables the patient's collider, places them on the entrance spot in pajamas and plays a
 * sex-specific tutorial pose. It also shows a pointing indicator over the patient and, when a step
 * is active, aims the camera at it. The first InteractedWithTutorialArea notification queues the
 * patient at reception and advances the tutorial. Exit disables the collider again.
 */
using IsoEngine;
using MovementEffects;

namespace Hospital
{
    public class HospitalPatientWaitingForEnterState : HospitalPatientMainState
    {
        public HospitalPatientWaitingForEnterState(IHospitalPatient parent) : base(parent)
        {
        }

        public override string SaveToString()
        {
            return "WFES";
        }

        /// <summary>
        /// Makes sure only the first tutorial interaction queues the patient and advances the step;
        /// later interactions are ignored.
        /// </summary>
        bool patientAdded;
        public override void OnEnter()
        {
            // The collider is enabled so the player can tap the patient. OnExit disables it again.
            parent.SetCollider(true);
            base.OnEnter();
            IsoObjectPrefabData.SpotData enteranceSpot = TutorialValues_MBF.GetEntranceSpot();
            parent.TeleportTo(new Vector2i(enteranceSpot.x, enteranceSpot.y));
            parent.GetAnimator().Play(parent.GetHospitalCharacterInfo().Sex == (int)CharacterGenerator.Sex.Male ? AnimHash.TutorialFirstClientMale : AnimHash.TutorialFirstClientFemale);
            parent.GetHospitalCharacterInfo().characterBodyPartsManager.ChangeToPajama();
            TutorialUIController_MBF.Instance.ShowIndictator(parent.GetAI().gameObject, new UnityEngine.Vector3(0.3f, 0f, -0.07f), true, false, TutorialUIController_MBF.HandAnimType.point_down);
            HospitalTutorialStep currentStep = TutorialController_MBF.Instance.CurrentStep;
            if (currentStep != null)
            {
                TutorialUIController_MBF.Instance.TargetCameraToVector(currentStep, true);
            }
        }

        void AddPatientToReception()
        {
            // Takes the last free reception spot and marks it as occupied before queueing. If no
            // spot is free, the patient is not queued.
            IsoObjectPrefabData.SpotData lobbyUpSpot = HospitalAreasMapController.Map.reception.GetLastFreeSpotInReception();
            if (lobbyUpSpot != null)
            {
                lobbyUpSpot.isEmpty = false;
                ReferenceHolder.Get().ReceptionSpawner.AddClientToQueue(new ClientQueue(
                                                                       parent,
                                                                       new Vector2i(lobbyUpSpot.x, lobbyUpSpot.y)));
            }
        }
        public override void Notify(int id, object parameters)
        {
            base.Notify(id, parameters);
            switch ((StateNotifications)id)
            {
                case StateNotifications.InteractedWithTutorialArea:
                    if (!patientAdded)
                    {
                        AddPatientToReception();
                        patientAdded = true;
                        TutorialUIController_MBF.Instance.HideIndicator();
                        TutorialController_MBF.Instance.LinearTutorialSet.SetNextStep();
                    }
                    break;
            }
        }

        public override void OnExit()
        {
            base.OnExit();
            parent.SetCollider(false);
        }
    }
}
