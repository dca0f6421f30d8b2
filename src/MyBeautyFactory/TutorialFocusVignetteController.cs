/*
 * Runs the focus vignette panel. When the view is created it switches its object on and hands its
 * stored data and the cached UI component to the data's view strategy, which starts the vignette
 * moving. Destroying the view only switches the object off.
 */
using UnityEngine;

using SmartUI;

namespace MyBeautyFactory
{
    public class TutorialFocusVignetteController : IItemViewHolder<TutorialFocusVignetteData, TutorialFocusVignetteUI>
    {
        TutorialFocusVignetteUI _focusVignetteUI;

        TutorialFocusVignetteUI focusVignetteUI
        {
            // GetPopupUI is called only on the first access. Later calls reuse the stored
            // component.
            get { return _focusVignetteUI ?? (_focusVignetteUI = GetPopupUI()); }
        }

        public override void OnViewCreate()
        {
            gameObject.SetActive(true);
            SetData(data);
        }

        public override void OnViewDestroy()
        {
            gameObject.SetActive(false);
        }

        protected virtual void SetData(TutorialFocusVignetteData data)
        {
            this.data.tutorialFocusVignetteViewStrategy.SetView(data, focusVignetteUI);
        }

        public TutorialFocusVignetteUI GetTutorialFocusVignetteUI()
        {
            return focusVignetteUI;
        }
    }
}
