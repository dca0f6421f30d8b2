/*
 * Base class for all patient states. It stores the owning patient for subclasses. Entering and
 * leaving any state asks for a badge refresh, while Notify and OnUpdate do nothing. By default a
 * state saves as an empty string.
 */
namespace Hospital
{
    public class HospitalPatientMainState : IState
    {
        protected IHospitalPatient parent;

        public HospitalPatientMainState(IHospitalPatient parent)
        {
            this.parent = parent;
        }

        public virtual void Notify(int id, object parameters)
        {
        }

        public virtual void OnEnter()
        {
            BadgeNotificationCenter.onBadgeRefreshDemand.Invoke();
        }

        public virtual void OnExit()
        {
            BadgeNotificationCenter.onBadgeRefreshDemand.Invoke();
        }

        public virtual void OnUpdate()
        {
        }

        public virtual string SaveToString()
        {
            return string.Empty;
        }
    }
}
