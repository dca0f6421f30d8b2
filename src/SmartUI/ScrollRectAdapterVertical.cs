using System;
using UnityEngine;

namespace SmartUI
{
    /// <summary>
    /// Vertical recycler; one view moves per item the index changes by.
    /// </summary>
    public class ScrollRectAdapterVertical<T, P> : AbstractScrollAdapter<T, P>
    {
        /// <summary>
        /// Top-centre pivot so a card's y position is its top edge.
        /// </summary>
        private Vector2 CARD_PIVOT = new Vector2(0.5f, 1f);

        public ScrollRectAdapterVertical(UnityEngine.UI.ScrollRect scrollRect, ScrollSettings settings) : base(scrollRect,
            settings, null)
        {
        }

        public void OnDestroy()
        {
            this.scrollRect.onValueChanged.RemoveListener(this.OnUpdate);
            models.Clear();
        }

        protected override Vector2 GetContentSize()
        {
            return new Vector2(this.scrollRect.content.sizeDelta.x, GetTotalSize());
        }

        protected override void CalculateNumberOfViews()
        {
            // scroll size - width или heigh
            this.scrollSize = this.scrollRect.gameObject.GetComponent<RectTransform>().rect.height;

            // Вычисляем необходимое количество элментов для создания
            this.numberOfPopulatedViews = (int) (scrollSize / GetItemHeight()) + 2;
        }

        protected override void OnUpdate(Vector2 value)
        {
            // normalized position of scroll view (from 0.0 to 1.0)
            float normValue = Mathf.Clamp01(value.y);
            int index = this.GetIndexByNormalizedValue(normValue);

            // Clamp so the window of pooled views never runs past the last item, even with fewer
            // items than views.
            if (index > GetLength() - Math.Min(GetLength(), this.numberOfPopulatedViews))
            {
                index = GetLength() - Math.Min(GetLength(), this.numberOfPopulatedViews);
            }

            if (previousIndex != index)
            {
                // Scrolling down moves top views to the bottom, one per item scrolled, binding
                // each to the item just below the current window.
                if (index > previousIndex)
                {
                    Debug.LogError("move to bottom: " + index);
                    for (int step = this.previousIndex; step < index && views.Count > 0; step++)
                    {
                        var first = views.First;
                        first.Value.OnViewDestroy();
                        this.views.RemoveFirst();

                        IItemViewHolder<T, P> view = first.Value;
                        this.views.AddLast(view);

                        var traf = view.GetComponent<RectTransform>();
                        traf.localPosition = new Vector3(traf.localPosition.x,
                            GetYByIndex(step + this.numberOfPopulatedViews),
                            traf.localPosition.z);
                        // Index is step + view count, one past the current window.
                        view.SetModel(this.models[step + this.numberOfPopulatedViews]);
                        first.Value.OnViewCreate();
                    }
                }
                else
                {
                    Debug.LogError("move to top: " + index);
                    // At most one pass over the views: after ForceUpdate (previousIndex is
                    // int.MaxValue) each view is rebound once, to the window starting at index.
                    for (int step = Math.Min(this.previousIndex, index + views.Count) - 1; step >= index && views.Count > 0; step--)
                    {
                        var last = views.Last;

                        last.Value.OnViewDestroy();
                        this.views.RemoveLast();

                        IItemViewHolder<T, P> view = last.Value;
                        this.views.AddFirst(view);

                        var traf = view.GetComponent<RectTransform>();
                        traf.localPosition = new Vector3(traf.localPosition.x,
                            GetYByIndex(step),
                            traf.localPosition.z);
                        view.SetModel(this.models[step]);
                        last.Value.OnViewCreate();
                    }
                }
            }

            this.previousIndex = index;
        }

        protected virtual int GetIndexByNormalizedValue(float value)
        {
            // Т.к. у вертикального скрол инвертирован. то инвертируем
            value = 1f - value;

            value -= value * (scrollSize / GetTotalSize());
            return Math.Max(0, (int) (GetTotalSize() * value / GetItemHeight()));
        }

        protected override float GetTotalSize()
        {
            return GetLength() * GetItemHeight();
        }

        private float GetYByIndex(int index)
        {
           // Negative because content grows downward from its top.
           return -(index * GetItemHeight());
        }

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
