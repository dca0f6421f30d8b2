/*
 * Shows a patch as closed or open depending on whether the player's level has reached unlockLevel.
 * At load, a patch whose level is already reached opens quietly. A click on an unlocked patch
 * opens it with a particle burst and a notification; a click on a locked patch shows its unlock
 * level through a coroutine that runs a step later. While visiting, the visited save's level
 * drives the view.
 */
using System.Collections.Generic;
using Hospital;
using I2.Loc;
using MovementEffects;
using UnityEngine;

namespace MyBeautyFactory
{
    public class OrchardPatchUnit : MonoBehaviour
    {
        [SerializeField] private int unlockLevel;
        [SerializeField] private GameObject openSprite;
        [SerializeField] private GameObject closeSprite;
        [SerializeField] private Vector3 _particleSpawnPosition;

        private Collider collider;

        /// <summary>
        /// Fetches the component on first use and reuses it. Disabling it is how an opened patch
        /// stops receiving OnMouseDown.
        /// </summary>
        public Collider Collider => collider ?? (collider = GetComponent<Collider>());
        /// <summary>
        /// Handle of the running click coroutine, kept so a new click can kill the previous one.
        /// </summary>
        private IEnumerator<float> mouseDownCoroutine;
        private void Awake()
        {
            // Removing before adding leaves a single subscription even if the handler is already
            // registered.
            VisitingController.Instance.InVisitingState -= RefreshStateOnVisitingOther;
            VisitingController.Instance.InVisitingState += RefreshStateOnVisitingOther;
            RefreshStateOnGameStart();
        }

        private void KillMouseDownCoroutine()
        {
            if (mouseDownCoroutine != null)
            {
                Timing.KillCoroutine(mouseDownCoroutine);
                mouseDownCoroutine = null;
            }
        }
        
        private void RunMouseDownCoroutine()
        {
            KillMouseDownCoroutine();
            mouseDownCoroutine = Timing.RunCoroutine(MouseDownCoroutine());
        }

        private IEnumerator<float> MouseDownCoroutine()
        {
            // Yields once, so the checks below run on a later coroutine step rather than inside
            // OnMouseDown.
            yield return 0;

            if (VisitingController.Instance.IsVisiting)
                yield break;

            if (IsoEngine.BaseCameraController.IsPointerOverInterface())
                yield break;
            
            // With unlockLevel 10 and level 9, the localized text is shown with 10 inserted. At
            // level 10 or more, nothing is shown here, because RefreshStateOnClick opens the patch
            // instead.
            if (GameState.Get().actualLevel < unlockLevel)
            {
                MessageController.instance.ShowMessage(string.Format(ScriptLocalization.Get("UNLOCKS_AT_LEVEL"), unlockLevel));
            }            
        }

        private void OnMouseDown()
        {
            RunMouseDownCoroutine();
            RefreshStateOnClick();
        }

        private void RefreshStateOnClick()
        {
            if (VisitingController.Instance.IsVisiting)
                return;

            if (GameState.Get().actualLevel >= unlockLevel)
            {
                closeSprite.SetActive(false);
                openSprite.SetActive(true);
                // Disabling the collider stops further clicks, so the particles and notification
                // fire once per opening.
                Collider.enabled = false;

                var go = Instantiate(ResourcesHolder.Get().ParticleUnpack, transform.position + _particleSpawnPosition, Quaternion.identity);
                go.transform.localScale = Vector3.one * 1.4f;
                go.SetActive(true);
                NotificationCenter.Instance.OrchardPatchUnitUnlocked.Invoke(new BaseNotificationEventArgs());
            }
        }

        private void RefreshStateOnVisitingOther(bool isVisiting = false, Save visitSave = null)
        {
            // Uses the visited save's level when one is given, otherwise the player's own level.
            // With unlockLevel 5 and a visited Level of 4, the patch shows closed and stays
            // clickable.
            var relevantLevel = visitSave != null ? visitSave.Level : GameState.Get().actualLevel;

            closeSprite.SetActive(relevantLevel < unlockLevel);
            openSprite.SetActive(relevantLevel >= unlockLevel);
            Collider.enabled = relevantLevel < unlockLevel;
        }

        /// <summary>
        /// Sets the same unlocked view as a click, but without particles or a notification.
        /// </summary>
        private void RefreshStateOnGameStart()
        {
            if (VisitingController.Instance.IsVisiting)
                return;

            if (GameState.Get().actualLevel >= unlockLevel)
            {
                closeSprite.SetActive(false);
                openSprite.SetActive(true);
                Collider.enabled = false;
            }            
        }

        private void OnDestroy()
        {
            // Unsubscribes so the singleton's event no longer calls into this destroyed object.
            VisitingController.Instance.InVisitingState -= RefreshStateOnVisitingOther;
        }
    }
}
