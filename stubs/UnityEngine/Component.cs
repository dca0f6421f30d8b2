// Stand-in for UnityEngine.Component, Behaviour (Unity engine): a part attached to a GameObject.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject attachedTo;

        public GameObject gameObject
        {
            // A destroyed component still returns the GameObject it was on, unlike Unity, where
            // reading gameObject from a destroyed component throws MissingReferenceException.
            get { return attachedTo; }
        }

        public Transform transform
        {
            get { return attachedTo == null ? null : attachedTo.transform; }
        }

        public override string name
        {
            get { return attachedTo == null ? base.name : attachedTo.name; }
            set { if (attachedTo != null) attachedTo.name = value; else base.name = value; }
        }

        public string tag
        {
            get { return gameObject.tag; }
            set { gameObject.tag = value; }
        }

        public bool CompareTag(string tag)
        {
            return gameObject.CompareTag(tag);
        }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
        public Component GetComponent(string type) { return gameObject.GetComponent(type); }
        public bool TryGetComponent<T>(out T component) { return gameObject.TryGetComponent(out component); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return gameObject.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
        public void GetComponentsInChildren<T>(List<T> results) { gameObject.GetComponentsInChildren(results); }
        public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }
        public T[] GetComponentsInParent<T>() { return gameObject.GetComponentsInParent<T>(); }
        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
        public void GetComponents<T>(List<T> results) { gameObject.GetComponents(results); }

        public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }

        /// <summary>Called by the stand-in when the component is copied by Instantiate, after its fields were copied.</summary>
        internal virtual void OnCopied(Component original, Func<object, object> map) { }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                Lifetime.EnabledChanged(this);
            }
        }

        public bool isActiveAndEnabled
        {
            get { return isEnabled && gameObject != null && gameObject.activeInHierarchy; }
        }
    }
}
