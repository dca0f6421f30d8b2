/*
 * Horizontal recycler over a ScrollRect that keeps only enough view instances to cover the
 * viewport plus two. On each scroll change it maps the normalized position to a first index with
 * GetIndexByValue and clamps it. Each view is then moved from one end of the list to the other
 * through GetAndRemove and AddNode, placed at x = index × item width + spacingStart, bound to its
 * model and reported through the onRecycleAction given at construction.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

namespace SmartUI
{
    public class ScrollRectAdapterHorizontal<T, P> : AbstractScrollAdapter<T, P>
    {
        private bool isScrollRight;

        /// <summary>
        /// Left-middle pivot, so localPosition.x marks an item's left edge, matching GetXByIndex.
        /// </summary>
        private readonly Vector2 CARD_PIVOT = new Vector2(0f, 0.5f);

        public ScrollRectAdapterHorizontal(UnityEngine.UI.ScrollRect scrollRect, ScrollSettings settings,
            UnityAction<IItemViewHolder<T, P>, T> onRecycleAction) : base(scrollRect, settings, onRecycleAction)
        {
        }

        public void OnDestroy()
        {
            this.scrollRect.onValueChanged.RemoveListener(this.OnUpdate);
            models.Clear();
        }

        protected override Vector2 GetContentSize()
        {
            return new Vector2(GetTotalSize(), this.scrollRect.content.sizeDelta.y);
        }

        /// <summary>
        /// Example: viewport 1000 wide and item width 300 gives 1000/300 = 3, plus 2 = 5 views,
        /// capped at the item count, so a list of 3 items gets 3 views.
        /// </summary>
        protected override void CalculateNumberOfViews()
        {
            // scroll size - width или heigh
            this.scrollSize = this.scrollRect.gameObject.GetComponent<RectTransform>().rect.width;

            // Вычисляем необходимое количество элментов для создания
            this.numberOfPopulatedViews = (int) (scrollSize / GetItemWidth()) + 2;

            //сли items меньше, чем объекты оторбражаемые на экране, то создаем меньше

            numberOfPopulatedViews = Math.Min(GetLength(), numberOfPopulatedViews);
        }

        protected override void OnUpdate(Vector2 value)
        {
            // With no models there is nothing to bind; it returns before lastPosition is recorded.
            if (models.Count == 0)
                return;

            lastPosition = value;

            // normalized position of scroll view (from 0.0 to 1.0)
            float normValue = Mathf.Clamp01(value.x);

            // position in terms of list items count
            int index = this.GetIndexByValue(normValue);

            // Keeps the window inside the models; with 10 items and 5 views the index caps at 5,
            // covering items 5 to 9.
            if (index > GetLength() - this.numberOfPopulatedViews)
            {
                index = GetLength() - this.numberOfPopulatedViews;
            }

            if (previousIndex != index)
            {
                // Direction decides which end of the view list is taken from and where the view is
                // re-added.
                isScrollRight = index > previousIndex;

                // All views are rebound on any index change, not only those that left the screen,
                // so each change costs numberOfPopulatedViews rebinds.
                for (var i = index; i < index + this.numberOfPopulatedViews; i++)
                {
                    var recyclableView = GetAndRemove(isScrollRight);
                    recyclableView.OnViewDestroy();

                    AddNode(isScrollRight, recyclableView);

                    // Only x moves; y and z keep the prefab's placement.
                    var position = recyclableView.GetComponent<RectTransform>();
                    position.localPosition = new Vector3(GetXByIndex(i), position.localPosition.y, position.localPosition.z);
                    recyclableView.SetModel(models[i]);
                    recyclableView.OnViewCreate();
                    // The recycle callback runs after OnViewCreate, so subclass work starts on a
                    // view already bound to its new model.
                    OnViewRecycle(recyclableView, models[i]);
                }

                this.previousIndex = index;
                this.OnUpdateCall();
            }
        }

        protected virtual void OnViewRecycle(IItemViewHolder<T, P> view, T model)
        {
            if (onRecycleAction != null)
            {
                onRecycleAction(view, model);
            }
        }

        /// <summary>
        /// Removes the viewport's share so a full scroll lands on the last window. Example: 10
        /// items of 300, spacingStart 0, viewport 1000: 1.0 becomes 1 − 1000/3000 ≈ 0.667, × 3000 =
        /// 2000, / 300 = index 6, which OnUpdate then clamps to 5.
        /// </summary>
        protected virtual int GetIndexByValue(float value)
        {
            value -= value * (scrollSize / GetTotalSize());
            // Goes negative when the viewport is wider than the content; clamped to the first
            // item.
            value = value < 0f ? 0f : value;
            return (int) (GetTotalSize() * value / GetItemWidth());
        }

        protected override float GetTotalSize()
        {
            // Also used by GetContentSize as the content width, so the content spans all items
            // plus the leading offset.
            return GetLength() * GetItemWidth() + this.settings.spacingStart;
        }

        private float GetXByIndex(int index)
        {
            return index * GetItemWidth() + settings.spacingStart;
        }

        /// <summary>
        /// New views start inactive with the left-middle pivot and are appended to views.
        /// </summary>
        protected override IItemViewHolder<T, P> InstatiateView()
        {
            IItemViewHolder<T, P> view = GameObject.Instantiate<GameObject>(settings.prefab, this.scrollRect.content).GetComponent<IItemViewHolder<T, P>>();
            view.gameObject.SetActive(false);
            var addedRectTransform = view.GetComponent<RectTransform>();
            addedRectTransform.pivot = CARD_PIVOT;
            this.views.AddLast(view);
            return view;
        }
    }
}
