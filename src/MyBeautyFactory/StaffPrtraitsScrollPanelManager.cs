/*
 * Scroll list of staff portrait views whose vertical ScrollRect can be eased toward a target
 * normalized position over several frames, with only one easing running at a time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace MyBeautyFactory
{
    public class StaffPrtraitsScrollPanelManager : AbstractScrollUIManager<StaffPortraitData, StaffPortraitUI>
	{
        [SerializeField]
		private ScrollRect scrollRect;
		/// <summary>
		/// Multiplier on the per-frame lerp fraction; higher values reach the target sooner.
		/// </summary>
		[SerializeField, Range(0.01f, 10f)]
		private float _scrollSpeed = 1f;
        [SerializeField]
        private ToggleGroup toggleGroup;
        private Coroutine _moveScrollToAvatar;

        public ToggleGroup GetToggleGroup() {
            return toggleGroup;
        }

        public void SetScrollPosition(float scrollAvatarPos)
		{
			if (scrollRect == null)
			{
				return;
			}

            // Stops the previous easing so that two coroutines don't pull the scroll toward
            // different targets.
            if (_moveScrollToAvatar != null)
                StopCoroutine(_moveScrollToAvatar);
            _moveScrollToAvatar = StartCoroutine(MoveScrollToAvatar(Mathf.Clamp01(scrollAvatarPos)));
		}

		IEnumerator MoveScrollToAvatar(float scrollAvatarPos)
		{
            // Targets below 0.2 become 0.01 and targets above 0.8 become 0.99. For example, 0.1
            // eases to 0.01, 0.95 to 0.99 and 0.5 stays at 0.5.
            if (scrollAvatarPos < .2f)
                scrollAvatarPos = 0.01f;

            if (scrollAvatarPos > .8f)
                scrollAvatarPos = 0.99f;

			// Each frame covers the fraction deltaTime*_scrollSpeed of the remaining distance
			// (about 0.016 at 60 fps with speed 1) and stops once within 0.001 of the target.
			while (Mathf.Abs(scrollRect.verticalNormalizedPosition - scrollAvatarPos) > .001f)
			{
				scrollRect.verticalNormalizedPosition = Mathf.Lerp((float)scrollRect.verticalNormalizedPosition,
					scrollAvatarPos,
					Time.deltaTime * _scrollSpeed);

                yield return null;
			}
        }
    }
}
