/*
 * Sends a patient in pajamas to a lobby tile and keeps them there. On entry it starts a GoHomePath
 * walk if the patient is not already on the tile. When a WalkingAnimationEnded notification
 * arrives, it switches them to standing idle. OnUpdate starts a new walk whenever the patient is
 * idle but off the tile. Unlike the wait state, it plays no waiting animation.
 */
namespace Hospital
{
    public class HospitalPatientWaitingInLobby : HospitalPatientMainState
    {
        bool isWalking;
        IsoEngine.Vector2i destPosition = IsoEngine.Vector2i.zero;

        public HospitalPatientWaitingInLobby(IHospitalPatient parent, IsoEngine.Vector2i destPosition)
            : base(parent)
        {
            this.destPosition = destPosition;
        }

        public override string SaveToString()
        {
            // Saved as "HPWIL!" followed by the target's string form.
            return "HPWIL!" + destPosition.ToString();
        }

        public override void OnEnter()
        {
            base.OnEnter();
            parent.GetHospitalCharacterInfo().characterBodyPartsManager.ChangeToPajama();
            if (destPosition != parent.GetAI().GetComponent<BasePatientAI>().position)
            {
                parent.GetAI().GetComponent<BasePatientAI>().GoTo(destPosition, PathType.GoHomePath);
                isWalking = true;
            }
        }

        public override void OnUpdate()
        {
            // The isWalking flag stops a new GoTo on each update while a walk is in progress.
            // Clearing it in Notify lets a new walk start if the patient ends up off the tile.
            if (!isWalking && destPosition != parent.GetAI().GetComponent<BasePatientAI>().position)
            {
                parent.GetAI().GetComponent<BasePatientAI>().GoTo(destPosition, PathType.GoHomePath);
                isWalking = true;
            }
        }

        public override void Notify(int id, object parameters)
        {
            base.Notify(id, parameters);
            switch ((StateNotifications)id)
            {
                case StateNotifications.WalkingAnimationEnded:
                    parent.GetAnimator().Play(AnimHash.Stand_Idle);
                    isWalking = false;
                    break;
            }
        }
    }
}
