/*
 * Shows one of two pre-placed fake patients in a room. Initialize picks the female or male one by
 * the info's Sex, activates it, applies the look and plays teleport stars. It also records that
 * patient's animator and attaches a random healing particle effect at its head. DeactivatePatients
 * plays stars on whichever patient is active, destroys the particles and hides both patients.
 */
using CharacterGenerator;
using Hospital;
using UnityEngine;

namespace CharacterGenerator
{
    public class RoomPatientController : MonoBehaviour
    {
        [SerializeField] private DiagnosticRoomFakePatient _femalePatient;
        [SerializeField] private DiagnosticRoomFakePatient _malePatient;
        [SerializeField] private GameObject _worker;
        [HideInInspector] public Animator anim;
        public Sex currentActivePatientSex;
        /// <summary>
        /// Holds at most one live particle instance, which is replaced on every initialize and
        /// destroyed on deactivation.
        /// </summary>
        private GameObject healingParticles;

        private void OnEnable()
        {
            if (_worker != null)
                _worker.SetActive(true);
        }

        public void Initialize(CharacterLook look, BaseCharacterInfo baseData)
        {
            // Any Sex value other than Female selects the male patient.
            currentActivePatientSex = (Sex) baseData.Sex;
            if (currentActivePatientSex == Sex.Female)
            {
                InitializeProperPatient(_femalePatient, look, baseData);
            }
            else
            {
                InitializeProperPatient(_malePatient, look, baseData);
            }
        }

        private void InitializeProperPatient(DiagnosticRoomFakePatient patient, CharacterLook look, BaseCharacterInfo baseData)
        {
            patient.gameObject.SetActive(true);
            patient.Initialize(look, baseData);
            patient.SetProperLook();
            patient.PlayTeleportStars();
            // If the patient has no animator, anim keeps the one recorded by an earlier
            // initialize.
            if (patient.patientAnimator != null)
                anim = patient.patientAnimator;

            SetHealingParticle(patient);
        }

        private void SetHealingParticle(DiagnosticRoomFakePatient patient)
        {
            Transform headPosition = patient.GetHeadPosition();
            GameObject healingParticlesPrefab = ResourcesHolder.Get().GetRandomHealingParticles();
            // The previous effect is destroyed first, so that repeated initializes do not stack
            // particles on the head.
            if (healingParticles != null)
                Destroy(healingParticles);
            if (healingParticlesPrefab != null)
            {
                healingParticles = Instantiate(healingParticlesPrefab, headPosition);
                // The offset is added in world space after parenting to the head transform.
                healingParticles.transform.position += VariableHolder.Get().healingParticlesOffset;
            }
        }

        public void DeactivatePatients()
        {
            // Stars play only for the patient that is currently visible, before both patients are
            // hidden below.
            if(_malePatient.gameObject.activeSelf)
                _malePatient.PlayTeleportStars();
            if(_femalePatient.gameObject.activeSelf)
                _femalePatient.PlayTeleportStars();

            Destroy(healingParticles);
            _malePatient.gameObject.SetActive(false);
            _femalePatient.gameObject.SetActive(false);
        }
    }
}
