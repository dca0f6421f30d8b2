/*
 * Fills a scroll content transform with instances of a list element prefab, each exposing an
 * IItemViewHolder<T, P>, and keeps them in a linked list in insertion order. AddView instantiates
 * the prefab, appends the view, then calls SetData, which sets the model before OnViewCreate.
 * ClearScroll destroys every tracked view before emptying the list. GetView finds a view by
 * walking the list from the front.
 */
using System.Collections.Generic;
using SmartUI;
using UnityEngine;

namespace MyBeautyFactory
{
    public abstract class AbstractScrollUIManager<T, P> : MonoBehaviour
    {
        [SerializeField]
        protected Transform content;
        [SerializeField]
        public GameObject listElement;

        public LinkedList<IItemViewHolder<T, P>> views = new LinkedList<IItemViewHolder<T, P>>();

        public void SetScrollPanelActive(bool SetActive)
        {
            gameObject.SetActive(SetActive);
        }

        public void ResetScrollPosition()
        {
        }

        public IItemViewHolder<T, P> AddView(T viewData)
        {
            // The prefab must carry an IItemViewHolder<T, P> component, because the result is used
            // without a null check.
            var controllerComponent = Instantiate(listElement, content).GetComponent<IItemViewHolder<T, P>>();
            views.AddLast(controllerComponent);
            SetData(controllerComponent, viewData);
            return controllerComponent;
        }

        public LinkedList<IItemViewHolder<T, P>> GetViews()
        {
            return views;
        }

        public void SetData(IItemViewHolder<T, P> view, T viewData)
        {
            // The model must be set first, because view holders such as AdGuyPopupController read
            // their data inside OnViewCreate.
            view.SetModel(viewData);
            view.OnViewCreate();
        }

        public void ClearScroll()
        {
            if (views != null && views.Count > 0)
            {
                for (var iterator = views.First; iterator != null; iterator = iterator.Next)
                {
                    iterator.Value.DestroyGameObject();
                }

                views.Clear();
            }
        }

        public IItemViewHolder<T, P> GetView(int ID)
        {
            var iterator = views.First;
            // Advances ID nodes from the head, so ID 2 gives the third view added. A negative ID
            // gives the first. ID must stay below GetViewSize().
            for (var i = 0; i < ID && iterator != null; iterator = iterator.Next, i++) ;

            return iterator.Value;
        }

        public int GetViewSize()
        {
            return views.Count;
        }
    }
}
