/*
 * Walks a patient to a target tile and has them wait there. If the patient is already on the
 * target at entry, the waiting animation starts at once. Otherwise they walk with GoHomePath, and
 * the waiting animation starts when a WalkingAnimationEnded notification arrives. OnUpdate starts
 * a new walk and the waiting animation whenever the patient is idle but off the target.
 */
using MovementEffects;
using UnityEngine;

namespace Hospital
{
    public class HospitalPatientWaitState : HospitalPatientMainState
    {
        Coroutine _waitingCoroutine;
        float delay;
        bool isWalking;
        IsoEngine.Vector2i destPosition = IsoEngine.Vector2i.zero;

        public HospitalPatientWaitState(IHospitalPatient parent, IsoEngine.Vector2i destPosition, float delay = 0)
            : base(parent)
        {
            this.delay = delay;
            this.destPosition = destPosition;
        }

        public override string SaveToString()
        {
            // Saved as "WS!" followed by the target's string form, so the target can be stored
            // with the state.
            return "WS!" + destPosition;
        }

        public override void OnEnter()
        {
            base.OnEnter();
            HospitalCharacterInfo hci = parent.GetHospitalCharacterInfo();
            // Turns off the patient's medicine badge hint as soon as they start waiting.
            hci.SetMedicineBadgeHintData(false);
            if (destPosition != parent.GetAI().GetComponent<BasePatientAI>().position)
            {
                parent.GetAI().GetComponent<BasePatientAI>().GoTo(destPosition, PathType.GoHomePath);
                isWalking = true;
            }
            else
            {
                parent.StartWaitingAnimation();
            }
        }
        public override void OnUpdate()
        {
            // isWalking stops GoTo from being called again every frame while a walk is already in
            // progress.
            if (!isWalking && destPosition != parent.GetAI().GetComponent<BasePatientAI>().position)
            {
                parent.GetAI().GetComponent<BasePatientAI>().GoTo(destPosition, PathType.GoHomePath);
                isWalking = true;
                parent.StartWaitingAnimation();
            }
        }

        public override void Notify(int id, object parameters)
        {
            base.Notify(id, parameters);
            switch ((StateNotifications)id)
            {
                case StateNotifications.WalkingAnimationEnded:
                    // Plays standing idle before the waiting animation is started.
                    parent.GetAnimator().Play(AnimHash.Stand_Idle);
                    isWalking = false;
                    parent.StartWaitingAnimation();
                    break;
            }
        }
    }
}
