/*
 * Restores a patient's original look, walks it to a destination tile and then hands it to the
 * waiting-for-enter state. The walk starts in OnEnter, or in OnUpdate if it has not started yet;
 * arrival is detected by the FinishedMoving notification or by OnUpdate finding the patient
 * already on the tile. On exit, the main camera stops following.
 */
using IsoEngine;
using UnityEngine;

namespace Hospital
{
    public class HospitalPatientGoingToEntranceState : HospitalPatientMainState
    {
        /// <summary>
        /// Keeps OnUpdate from reissuing GoTo every frame while a path is being walked.
        /// </summary>
        private bool isWalking = false;
        private Vector2i destPosition = Vector2i.zero;

        public HospitalPatientGoingToEntranceState(IHospitalPatient parent , Vector2i destPosition) : base(parent)
        {
            this.destPosition = destPosition;
        }

        public override string SaveToString()
        {
            return "GTES";
        }

        public override void OnEnter()
        {
            base.OnEnter();

            parent.GetHospitalCharacterInfo().characterBodyPartsManager.ChangeToOriginalLook();
            // If the patient already stands on the destination, no path starts, and the first
            // OnUpdate switches straight to waiting.
            if (destPosition != parent.GetAI().GetComponent<BasePatientAI>().position)
            {
                parent.GetAI().GetComponent<BasePatientAI>().GoTo(destPosition, PathType.GoHomePath);
                isWalking = true;
            }
        }
        
        public override void OnUpdate()
        {
            // This covers a patient that is not walking and is off the destination, for example
            // after a path ended without reaching it.
            if (!isWalking && destPosition != parent.GetAI().GetComponent<BasePatientAI>().position)
            {
                parent.GetAI().GetComponent<BasePatientAI>().GoTo(destPosition, PathType.GoHomePath);
                isWalking = true;
            }
            else if (!isWalking)
            {
                parent.GetAnimator().Play(AnimHash.Stand_Idle);
                parent.SetState(
                    new HospitalPatientWaitingForEnterState(parent));
            }
        }

        public override void Notify(int id, object parameters)
        {
            base.Notify(id, parameters);
            switch ((StateNotifications)id)
            {
                case StateNotifications.FinishedMoving:
                    parent.GetAnimator().Play(AnimHash.Stand_Idle);
                    // The flag is cleared before the state changes, matching what OnUpdate expects
                    // of a patient that has stopped.
                    isWalking = false;
                    parent.SetState(
                        new HospitalPatientWaitingForEnterState(parent));
                    break;
                default:
                    break;
            }
        }

        public override void OnExit()
        {
            base.OnExit();

            // This runs on every exit, whichever path led to the state change.
            ReferenceHolder.Get().engine.MainCamera.StopFollowing();
        }
    }
}
