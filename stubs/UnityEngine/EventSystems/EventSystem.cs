// Stand-in for UnityEngine.EventSystems.EventSystem (Unity UI): the current event system, its selection and whether the pointer is over the UI.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> enabledSystems = new List<EventSystem>();

        // The current selection: not serialized, so a copy starts with none.
        [System.NonSerialized] GameObject selected;
        [System.NonSerialized] bool selecting;

        /// <summary>The first enabled event system, or null when none is enabled.</summary>
        public static EventSystem current
        {
            get { return enabledSystems.Count > 0 ? enabledSystems[0] : null; }
        }

        public GameObject currentSelectedGameObject
        {
            get { return selected; }
        }

        /// <summary>True while a selection change is sending its deselect and select events.</summary>
        public bool alreadySelecting
        {
            get { return selecting; }
        }

        /// <summary>
        /// Selects the object (null: none): the object selected before gets OnDeselect, the new one OnSelect (their
        /// active and enabled handlers); selecting the selected object again, or during a change, does nothing.
        /// </summary>
        public void SetSelectedGameObject(GameObject selected)
        {
            if (selecting || selected == this.selected) return;
            selecting = true;
            BaseEventData data = new BaseEventData(this);
            if (this.selected != null)
            {
                foreach (IDeselectHandler handler in this.selected.GetComponents<IDeselectHandler>())
                {
                    if (((Behaviour)handler).isActiveAndEnabled) handler.OnDeselect(data);
                }
            }
            this.selected = selected;
            if (selected != null)
            {
                foreach (ISelectHandler handler in selected.GetComponents<ISelectHandler>())
                {
                    if (((Behaviour)handler).isActiveAndEnabled) handler.OnSelect(data);
                }
            }
            selecting = false;
        }

        /// <summary>Whether the pointer is over a UI object.</summary>
        public bool IsPointerOverGameObject()
        {
            return IsPointerOverGameObject(-1);
        }

        /// <summary>
        /// Whether the held pointer (the one finger, or the mouse's button) is over a UI object: an active graphic that
        /// takes raycasts, on a screen-space canvas (laid out in screen pixels), whose rect holds the pointer. With no
        /// pointer down, no pointer is over anything.
        /// </summary>
        public bool IsPointerOverGameObject(int pointerId)
        {
            if (!Input.GetMouseButton(0)) return false;
            Vector3 pointer = Input.mousePosition;
            Vector3[] corners = new Vector3[4];
            foreach (UI.Graphic graphic in FindObjectsOfType<UI.Graphic>())
            {
                Canvas canvas = graphic.GetComponentInParent<Canvas>();
                if (!graphic.raycastTarget || canvas == null || canvas.renderMode == RenderMode.WorldSpace) continue;
                graphic.rectTransform.GetWorldCorners(corners);
                if (pointer.x >= corners[0].x && pointer.x <= corners[2].x && pointer.y >= corners[0].y && pointer.y <= corners[2].y) return true;
            }
            return false;
        }

        void OnEnable()
        {
            if (!enabledSystems.Contains(this)) enabledSystems.Add(this);
        }

        void OnDisable()
        {
            enabledSystems.Remove(this);
        }
    }
}
