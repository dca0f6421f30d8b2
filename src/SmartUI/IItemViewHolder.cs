/*
 * Base component for a reusable list item view. It stores the bound data and lazily caches a
 * PopupUI-typed component from the same GameObject. Subclasses supply OnViewCreate and
 * OnViewDestroy, which the adapters call around each rebinding of the view to a new model.
 */
using UnityEngine;

namespace SmartUI
{
    public abstract class IItemViewHolder<DataType, PopupUI> : MonoBehaviour
    {
        public DataType data;

        private PopupUI _popupUI;

        public PopupUI popupUI
        {
            get
            {
                if(this.gameObject == null) { return default(PopupUI); }

                // Looked up on first access and cached; later calls reuse the stored component.
                if (this._popupUI == null)
                {
                    this._popupUI = this.gameObject.GetComponent<PopupUI>();
                }

                return this._popupUI;
            }
        }

        public void SetModel(DataType model)
        {
            this.data = model;
        }

        public virtual void DestroyGameObject()
        {
            GameObject.Destroy(this.gameObject);
        }

        protected PopupUI GetPopupUI()
        {
            return popupUI;
        }

        public PopupUI GetPopup()
        {
            return GetPopupUI();
        }

        /// <summary>
        /// Unlike SetModel, this also runs OnViewCreate once the data is stored.
        /// </summary>
        public virtual void Initialize(DataType dataType)
        {
            this.data = dataType;
            OnViewCreate();
        }

        public abstract void OnViewDestroy();

        public abstract void OnViewCreate();
    }
}
