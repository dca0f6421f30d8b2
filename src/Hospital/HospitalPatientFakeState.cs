/*
 * A patient state that places the patient on a start tile, or back on its current position, and
 * walks it to a target tile along a GoHomePath. When the walk finishes, the patient either returns
 * to the plain main state or stays idle where it stands, depending on the reset flag. Office
 * anchor notifications pause the walk and then restart it toward the same target. On exit with the
 * reset flag set, it raises the reached-destination event and teleports the patient to the fake
 * spawner's position.
 */
using UnityEngine;

namespace Hospital
{
    public class HospitalPatientFakeState : HospitalPatientMainState
    {
        private IsoEngine.Vector2i _posToStart;
        private IsoEngine.Vector2i _desiredPosition;
        /// <summary>
        /// Chooses the arrival behaviour: true swaps back to the main state and makes OnExit
        /// teleport the patient; false leaves it idling at the target.
        /// </summary>
        private bool _resetStateAtEnd;
        bool waitTillPositionBeFree;

        public HospitalPatientFakeState(IHospitalPatient parent, IsoEngine.Vector2i posToGo, IsoEngine.Vector2i posToStart, bool resetStateAtEnd = true) : base(
            parent)
        {
            _desiredPosition = posToGo;
            _posToStart = posToStart;
            _resetStateAtEnd = resetStateAtEnd;
        }

        public override void OnEnter()
        {
            base.OnEnter();
            // Movement is stopped and any old path dropped first, so the GoTo in MoveToPos starts
            // from the repositioned tile rather than continuing a previous route.
            parent.GetAI().GetComponent<BasePatientAI>().StopMovement();
            parent.GetAI().GetComponent<BasePatientAI>().abortPath();
            MoveToPos();
        }

        private void MoveToPos()
        {
            // Vector2i.empty means no start tile was given, so the AI's own room position is
            // reapplied instead of teleporting.
            if (_posToStart != IsoEngine.Vector2i.empty)
            {
                parent.GetAI().GetComponent<BasePatientAI>().SetPosition(_posToStart);
                // SetPosition alone does not move the transform here; tile x/y map to world x/z at
                // height 0, so tile (3,7) becomes (3,0,7).
                parent.GetAI().GetComponent<BasePatientAI>().transform.position = new Vector3((float) _posToStart.x, 0, (float) _posToStart.y);
            }
            else
            {
                parent.GetAI().GetComponent<BasePatientAI>().SetPosition(parent.GetAI().GetComponent<BaseHospitalRoomPatientAI>().position);
            }
            parent.GetAI().GetComponent<BasePatientAI>().GoTo(_desiredPosition, PathType.GoHomePath);
        }

        public override void Notify(int id, object parameters)
        {
            base.Notify(id, parameters);
            switch ((StateNotifications)id)
            {
                case StateNotifications.FinishedMoving:
                    
                    if (_resetStateAtEnd)
                    {
                        // OnExit tests this same flag, so the event, teleport and path stop happen
                        // only on this branch.
                        parent.SetState(new HospitalPatientMainState(parent));
                    }
                    else
                    {
                        parent.GetAnimator().Play(AnimHash.Stand_Idle);
                        parent.GetAI().GetComponent<BasePatientAI>().StopMovement();
                        parent.GetAI().GetComponent<BasePatientAI>().abortPath();
                        parent.GetAI().GetComponent<BasePatientAI>().SetAnimationDirection(false,true);
                    }
                    break;
                // The walk is dropped, not paused; OfficeAnchored later issues a fresh GoTo to
                // _desiredPosition from wherever the patient stopped.
                case StateNotifications.OfficeUnAnchored:
                    parent.GetAnimator().Play(AnimHash.Stand_Idle);
                    parent.GetAI().GetComponent<BasePatientAI>().StopMovement();
                    parent.GetAI().GetComponent<BasePatientAI>().abortPath();
                    parent.GetAI().GetComponent<BasePatientAI>().SetAnimationDirection(false, true);
                    break;
                case StateNotifications.OfficeAnchored:
                    parent.GetAI().GetComponent<BasePatientAI>().StopMovement();
                    parent.GetAI().GetComponent<BasePatientAI>().abortPath();
                    parent.GetAI().GetComponent<BasePatientAI>().SetAnimationDirection(false, true);
                    parent.GetAI().GetComponent<BasePatientAI>().GoTo(_desiredPosition, PathType.GoHomePath);
                    break;
                default:
                    break;
            }
        }

        public override void OnExit()
        {
            if (_resetStateAtEnd)
            {
                // The event carries the character info, with null as the second argument.
                NotificationCenter.Instance.FakePatientReachedDestiantion.Invoke(
                    new PatientCardOpenedEventArgs(parent.GetHospitalCharacterInfo(), null));
                
                parent.TeleportTo(FakePatientSpawner.getSpawnPos.Invoke());
                parent.GetAI().GetComponent<BasePatientAI>().StopMovement();
                parent.GetAI().GetComponent<BasePatientAI>().abortPath();
            }
            base.OnExit();
        }

        public override string SaveToString()
        {
            // Only a fixed tag is saved, so the target, start tile and reset flag are not part of
            // the string.
            return "GH";
        }
    }
}
