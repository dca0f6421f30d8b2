/*
 * Base MonoBehaviour that owns a lazily built horizontal scroll adapter over the serialized
 * scrollRect and scrollSettings, and exposes data setting, clearing and view access. The adapter
 * is created on the first SetData call or Lenght read, and it routes every view recycle back to
 * the subclass through OnRecycleView. GetViewSize, GetViews and ClearScroll do not create it, so
 * before then they report 0, return null or do nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SmartUI
{
    public abstract class RecycledViewManager<T, P> : MonoBehaviour
    {
        protected AbstractScrollAdapter<T, P> adapter;
        public ScrollRect scrollRect;

        public ScrollSettings scrollSettings;

        public int Lenght
        {
            get
            {
                CreateAdapterIfNotExist();
                return adapter.GetLength();
            }
        }

        protected virtual void Start()
        {
        }

        #region API

        public virtual void SetData(List<T> items)
        {
            CreateAdapterIfNotExist();
            // An empty list leaves the current items in place; ClearScroll is the path that
            // empties the view.
            if (items.Count > 0)
            {
                adapter.SetData(items, true);
            }
        }

        public void ClearScroll()
        {
            if (adapter != null)
            {
                adapter.ClearView();
                adapter.SetData(new List<T>(), true);
            }
        }

        public int GetViewSize()
        {
            return this.adapter == null ? 0 : this.adapter.GetLength();
        }

        public LinkedList<IItemViewHolder<T, P>> GetViews()
        {
            return this.adapter == null ? null : this.adapter.GetViews();
        }

        #endregion

        private void CreateAdapterIfNotExist()
        {
            if (adapter == null)
            {
                // The delegate forwards each recycle to the subclass override, so subclasses never
                // touch the adapter to react to rebinds.
                adapter = new ScrollRectAdapterHorizontal<T, P>(scrollRect, scrollSettings, delegate (IItemViewHolder<T, P> holder, T model)
                {
                    OnRecycleView(holder, model);
                });
            }
        }

        protected abstract void OnRecycleView(IItemViewHolder<T, P> holder, T model);
    }
}
