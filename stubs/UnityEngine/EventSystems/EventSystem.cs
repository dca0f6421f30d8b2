// Stand-in for UnityEngine.EventSystems.EventSystem (Unity UI): the current event system and its selection.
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

        /// <summary>Whether the mouse pointer is over a UI object; no pointer ever is, since nothing is drawn or raycast.</summary>
        public bool IsPointerOverGameObject()
        {
            return IsPointerOverGameObject(-1);
        }

        public bool IsPointerOverGameObject(int pointerId)
        {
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
