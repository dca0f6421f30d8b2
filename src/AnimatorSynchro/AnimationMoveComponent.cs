/*
 * Moves the target's local position toward the marker's local position at _moveSpeed units per
 * second, one step per frame. The step finishes once the target is within 0.05 units.
 */
using System.Collections;
using UnityEngine;

namespace AnimatorSynchro
{
    public class AnimationMoveComponent : BaseAnimationSynchronizerComponent
    {
        [SerializeField] private Transform _endPos;
        [SerializeField] private float _moveSpeed;
        private Coroutine _moveCoroutine;

        protected override void Animate()
        {
            _moveCoroutine = StartCoroutine(MoveCoroutine());
        }

        private IEnumerator MoveCoroutine()
        {
            // Starting above the threshold guarantees the loop runs at least once.
            float distance = 1f;
            while (distance >= 0.05f)
            {
                var currentPosition = _targetObject.transform.localPosition;
                _targetObject.transform.localPosition =
                    Vector3.MoveTowards(currentPosition, _endPos.localPosition, _moveSpeed * Time.deltaTime);
                // The distance is measured from the position before this frame's move. For
                // example, at 0.02 units per frame, 0.06 moves to 0.04 and the loop goes on; the
                // next frame measures 0.04 and finishes.
                distance = Vector3.Distance(currentPosition, _endPos.localPosition);
                if (distance < 0.05f)
                {
                    onAnimationEnd();
                }
                yield return new WaitForEndOfFrame();
            }
        }

        public override void ResetState()
        {
            base.ResetState();
            if (_moveCoroutine != null)
            {
                // Stopping the coroutine leaves the target wherever it reached.
                StopCoroutine(_moveCoroutine);
            }
        }
    }
}
