// Stand-in for UnityEngine.Transform (Unity engine): position, rotation, scale and the parent/child tree.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        internal Transform() { }

        /// <summary>Hands the tree place and pose to the component that replaces this one (Transform to RectTransform).</summary>
        internal virtual void MoveTo(Transform replacement)
        {
            replacement.localPosition = localPosition;
            replacement.localRotation = localRotation;
            replacement.localScale = localScale;
            replacement.children.AddRange(children);
            foreach (Transform child in children) child.parentTransform = replacement;
            children.Clear();
            if (parentTransform != null)
            {
                int index = parentTransform.children.IndexOf(this);
                parentTransform.children[index] = replacement;
                replacement.parentTransform = parentTransform;
            }
        }

        internal virtual void CopyPoseTo(Transform copy)
        {
            copy.localPosition = localPosition;
            copy.localRotation = localRotation;
            copy.localScale = localScale;
        }

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get { return parentTransform == null ? this : parentTransform.root; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }

        public void SetParent(Transform newParent)
        {
            SetParent(newParent, true);
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (newParent == parentTransform) return;
            Vector3 world = position;
            Vector3 scale = lossyScale;
            bool wasActive = gameObject != null && gameObject.activeInHierarchy;
            if (parentTransform != null) parentTransform.children.Remove(this);
            else Lifetime.RootRemoved(gameObject);
            parentTransform = newParent;
            if (newParent != null) newParent.children.Add(this);
            else Lifetime.RootAdded(gameObject);
            // With worldPositionStays this stub restores the world position and scale but not the
            // world rotation, which keeps its old local value; Unity keeps the world rotation too.
            if (worldPositionStays)
            {
                position = world;
                Vector3 parentScale = newParent == null ? Vector3.one : newParent.lossyScale;
                localScale = new Vector3(Divide(scale.x, parentScale.x), Divide(scale.y, parentScale.y), Divide(scale.z, parentScale.z));
            }
            if (gameObject != null && wasActive != gameObject.activeInHierarchy)
            {
                Lifetime.HierarchyActiveChanged(gameObject, wasActive);
            }
        }

        static float Divide(float a, float b)
        {
            return b == 0 ? a : a / b;
        }

        internal void DetachForDestroy()
        {
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = null;
        }

        public Vector3 position
        {
            get
            {
                if (parentTransform == null) return localPosition;
                return parentTransform.TransformPoint(localPosition);
            }
            set
            {
                localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value);
            }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 localEulerAngles
        {
            get { return localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale
        {
            get
            {
                if (parentTransform == null) return localScale;
                return Vector3.Scale(parentTransform.lossyScale, localScale);
            }
        }

        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public Vector3 TransformPoint(Vector3 point)
        {
            return position + rotation * Vector3.Scale(lossyScale, point);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 local = Quaternion.Inverse(rotation) * (point - position);
            Vector3 scale = lossyScale;
            return new Vector3(Divide(local.x, scale.x), Divide(local.y, scale.y), Divide(local.z, scale.z));
        }

        public Vector3 TransformDirection(Vector3 direction)
        {
            return rotation * direction;
        }

        public void Translate(Vector3 translation)
        {
            position = position + rotation * translation;
        }

        public void Translate(Vector3 translation, Space relativeTo)
        {
            if (relativeTo == Space.World) position = position + translation;
            else Translate(translation);
        }

        public void Rotate(Vector3 eulers)
        {
            localRotation = localRotation * Quaternion.Euler(eulers);
        }

        public int GetSiblingIndex()
        {
            return parentTransform == null ? Lifetime.RootIndex(gameObject) : parentTransform.children.IndexOf(this);
        }

        public void SetSiblingIndex(int index)
        {
            // On a root transform this stub does nothing; Unity's SetSiblingIndex also reorders
            // the root objects of the scene.
            if (parentTransform == null) return;
            parentTransform.children.Remove(this);
            index = Math.Max(0, Math.Min(index, parentTransform.children.Count));
            parentTransform.children.Insert(index, this);
        }

        public void SetAsFirstSibling()
        {
            SetSiblingIndex(0);
        }

        public void SetAsLastSibling()
        {
            if (parentTransform == null) return;
            SetSiblingIndex(parentTransform.children.Count);
        }

        public Transform Find(string path)
        {
            Transform current = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in current.children)
                {
                    if (child.name == part)
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null) return null;
                current = next;
            }
            return current;
        }

        public Transform FindChild(string name)
        {
            return Find(name);
        }

        public bool IsChildOf(Transform other)
        {
            for (Transform t = this; t != null; t = t.parentTransform)
            {
                if (t == other) return true;
            }
            return false;
        }

        public void DetachChildren()
        {
            foreach (Transform child in children.ToArray()) child.SetParent(null);
        }
    }

    public enum Space
    {
        World = 0,
        Self = 1
    }
}
