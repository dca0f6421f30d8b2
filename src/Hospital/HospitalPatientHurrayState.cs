/*
 * Runs the celebration a patient plays after treatment, then sends the patient on to the next
 * state. On entry it sets the patient's clothing, optionally teleports them, and picks hurray
 * animation data by whether the patient has a room and by sex. The animation, voice sound, effect
 * sound and particles each start on their own delay coroutine. A separate waiter coroutine watches
 * the animator and, once the hurray animation is over, notifies the state itself. Leaving the
 * state stops all of these coroutines.
 */
using IsoEngine;
using MovementEffects;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Hospital
{
    public class HospitalPatientHurrayState : HospitalPatientMainState
    {
        System.Random _random;
        AnimationClip _randomAnim = null;
        int _randomClip;

        int _randomSFX;
        float _animationLength;
        /// <summary>
        /// Only read by Notify; it stays false until the waiter coroutine sees the hurray animation
        /// finish.
        /// </summary>
        bool _shouldGoHomeAfter;
        bool _hasAnimationEnded;
        IEnumerator<float> waitCoroutine;
        /// <summary>
        /// Vector2i.empty means "no teleport"; only the two-argument constructor sets a real
        /// target.
        /// </summary>
        Vector2i _desiredPositon = Vector2i.empty;

        public HospitalPatientHurrayState(IHospitalPatient parent) : base(parent)
        {
        }

        public HospitalPatientHurrayState(IHospitalPatient parent, Vector2i desiredPosition) : base(parent)
        {
            _desiredPositon = desiredPosition;
        }

        public override void OnEnter()
        {
            base.OnEnter();
            // A patient with no room gets their own clothes back, and one with a room wears
            // pajamas.
            if (parent.GetRoom() == null)
            {
                parent.GetHospitalCharacterInfo().characterBodyPartsManager.ChangeToOriginalLook();
            }
            else
            {
                parent.GetHospitalCharacterInfo().characterBodyPartsManager.ChangeToPajama();
            }

            if (_desiredPositon != Vector2i.empty)
            {
                parent.GetAI().GetComponent<BasePatientAI>().TeleportTo(_desiredPositon);
            }
            _hasAnimationEnded = false;
            StartRandomHurrayEffects();

            // Tells listeners that service for this patient has ended. The second event argument
            // is null.
            NotificationCenter.Instance.ServiceEneded.Invoke(new PatientCardOpenedEventArgs(parent.GetHospitalCharacterInfo(), null));
        }

        public override void OnExit()
        {
            // The coroutines are stopped before base.OnExit so that no delayed sound, particle or
            // state switch fires after the patient has left this state.
            if (waitCoroutine != null)
            {
                Timing.KillCoroutine(waitCoroutine);
                waitCoroutine = null;
            }
            KillEffectsCoroutines();
            base.OnExit();
        }

        public override string SaveToString()
        {
            // Short token that identifies this state in the saved string.
            return "HA";
        }

        /// <summary>
        /// Animator state hash that the waiter polls. The animation is treated as running while
        /// layer 0 reports this hash.
        /// </summary>
        int currentHash = -1;
        void StartRandomHurrayEffects()
        {
            currentHash = AnimHash.HurrayAnim;
            HospitalCharacterInfo hci = parent.GetHospitalCharacterInfo();
            StateAnimationControllerDatabase.AnimationsAIState hurrayStateAnimInfo;

            // The clip set depends on where the patient celebrates: RelaxClient when they have a
            // room, LobbyClient when they do not.
            if (parent.GetRoom() != null)
            {
                hurrayStateAnimInfo = ResourcesHolder.Get().stateAnimationController.GetHurrayForCient(
                      StateAnimationControllerDatabase.HurrayClientType.RelaxClient,
                      (CharacterGenerator.Sex)hci.Sex);
            }
            else
            {
                hurrayStateAnimInfo = ResourcesHolder.Get().stateAnimationController.GetHurrayForCient(
                     StateAnimationControllerDatabase.HurrayClientType.LobbyClient,
                     (CharacterGenerator.Sex)hci.Sex);
            }
            // The default poll interval for the waiter, used when no animation data is found.
            float hurrayAnimDelay = 0.1f;

            if (hurrayStateAnimInfo != null)
            {
                // Each effect runs on its own timer. The callbacks check parent and the data again
                // because they run later, after this method has returned.
                DelayEffect(hurrayStateAnimInfo.anim_delay, () =>
                {
                    if (parent != null && hurrayStateAnimInfo != null)
                        AnimationClipRandomizer.Randomize(parent.GetAnimator(), hurrayStateAnimInfo.anims, currentHash);
                });
                DelayEffect(hurrayStateAnimInfo.clientSound_delay, () =>
                {
                    if (hurrayStateAnimInfo != null && hurrayStateAnimInfo.clientSoundID != null && hurrayStateAnimInfo.clientSoundID.Count > 0)
                    {
                        SoundsController.Instance.PlayAnySound(hurrayStateAnimInfo.clientSoundID[GameState.RandomNumber(0, hurrayStateAnimInfo.clientSoundID.Count)]);
                    }
                });
                DelayEffect(hurrayStateAnimInfo.sfx_delay, () =>
                {
                    if (hurrayStateAnimInfo != null && hurrayStateAnimInfo.sfxID != null && hurrayStateAnimInfo.sfxID.Count > 0)
                    {
                        SoundsController.Instance.PlayAnySound(hurrayStateAnimInfo.sfxID[GameState.RandomNumber(0, hurrayStateAnimInfo.sfxID.Count)]);
                    }
                });
                DelayEffect(hurrayStateAnimInfo.particles_delay, () =>
                {
                    if (parent != null && hurrayStateAnimInfo != null)
                    {
                        if (hurrayStateAnimInfo.particles != null && hurrayStateAnimInfo.particles.Count > 0)
                        {
                            StateAnimationControllerDatabase.StateParticles particleInfo = hurrayStateAnimInfo.particles[GameState.RandomNumber(0, hurrayStateAnimInfo.particles.Count)];
                            // Assumes the AI object has a BaseHospitalRoomPatientAI component,
                            // since GetComponent is used directly on the result.
                            parent.GetAI().GetComponent<BaseHospitalRoomPatientAI>().GenerateAfterHealingParticles(particleInfo.particle, particleInfo.offset, particleInfo.duration);
                        }
                    }
                });

                // This delay becomes the waiter's poll interval. For example, 0.5 means the
                // animator is checked every 0.5 s after the first 1 s wait.
                hurrayAnimDelay = hurrayStateAnimInfo.switchAIStateDelay;
            }
            else
            {
                // Without animation data, the base hurray state is played at once and no sounds or
                // particles are scheduled.
                parent.GetAnimator().Play(currentHash);
            }
            waitCoroutine = Timing.RunCoroutine(_waiter(hurrayAnimDelay));
        }

        int GetRandomListEntry(List<Motion> list)
        {
            if (_random == null)
            {
                _random = new System.Random();
            }
            return _random.Next(list.Count);
        }

        public override void Notify(int id, object parameters)
        {
            // Every notification is dropped until the animation has ended, including the base
            // handling. Walking or other events sent during the hurray do nothing.
            if (_hasAnimationEnded == false) return;
            base.Notify(id, parameters);

            switch ((StateNotifications)id)
            {
                case StateNotifications.FinishedWaiting:
                    // A patient with no room goes home and is flagged with SetGoHome(true). A
                    // patient with a room goes back to bed.
                    if (parent.GetRoom() == null)
                    {
                        parent.SetState(new HospitalPatientGoHomeState(parent, true));
                        parent.SetGoHome(true);
                    }
                    else
                    {
                        parent.SetState(new HospitalPatientReturnToBedState(parent, false));
                    }
                    break;
            }
        }
        List<IEnumerator<float>> effectCoroutines = new List<IEnumerator<float>>();
        /// <summary>
        /// Keeps a handle to each started coroutine so that KillEffectsCoroutines can stop any
        /// timer still pending when the state exits.
        /// </summary>
        void DelayEffect(float time, UnityAction oneEnd)
        {
            var co = Timing.RunCoroutine(DelayCoroutine(time, oneEnd));
            effectCoroutines.Add(co);
        }

        void KillEffectsCoroutines()
        {
            // Each handle is killed and set to null before the list is cleared, so the list is
            // empty when the next set of effects is scheduled.
            if (effectCoroutines != null && effectCoroutines.Count > 0)
            {
                for (int i = 0; i < effectCoroutines.Count; i++)
                {
                    if (effectCoroutines[i] != null)
                    {
                        Timing.KillCoroutine(effectCoroutines[i]);
                        effectCoroutines[i] = null;
                    }
                }
                effectCoroutines.Clear();
            }
        }

        IEnumerator<float> DelayCoroutine(float time, UnityAction onEnd)
        {
            yield return Timing.WaitForSeconds(time);
            if (onEnd != null)
                onEnd.Invoke();
        }

        IEnumerator<float> _waiter(float switchStateDelay = 0.1f)
        {
            // The fixed 1 s wait gives the animator time to enter the hurray state before the hash
            // check starts. A check made too early could end the loop straight away.
            yield return Timing.WaitForSeconds(1f);
            while (parent.GetAnimator().GetCurrentAnimatorStateInfo(0).fullPathHash == currentHash)
            {
                yield return Timing.WaitForSeconds(switchStateDelay);
            }
            _hasAnimationEnded = true;

            // The flag is set first, because Notify ignores every call while _hasAnimationEnded is
            // false.
            Notify((int)StateNotifications.FinishedWaiting, null);
        }

    }
}
