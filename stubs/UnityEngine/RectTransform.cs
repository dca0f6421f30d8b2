// Stand-in for UnityEngine.RectTransform (Unity engine): the UI rectangle, anchors and pivot, with Unity's layout maths.
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        public enum Axis
        {
            Horizontal = 0,
            Vertical = 1
        }

        public enum Edge
        {
            Left = 0,
            Right = 1,
            Top = 2,
            Bottom = 3
        }

        Vector2 anchorMinValue = new Vector2(0.5f, 0.5f);
        Vector2 anchorMaxValue = new Vector2(0.5f, 0.5f);
        Vector2 sizeDeltaValue = new Vector2(100f, 100f);

        public Vector2 anchorMin { get { return anchorMinValue; } set { anchorMinValue = value; } }
        public Vector2 anchorMax { get { return anchorMaxValue; } set { anchorMaxValue = value; } }
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta { get { return sizeDeltaValue; } set { sizeDeltaValue = value; } }

        /// <summary>
        /// This stub stores localPosition and derives anchoredPosition from it. Changing the
        /// anchors, the pivot or the parent's size therefore keeps localPosition and shifts
        /// anchoredPosition. Unity stores anchoredPosition instead, so it keeps anchoredPosition
        /// and moves the rectangle.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x - AnchorReference().x, localPosition.y - AnchorReference().y); }
            set
            {
                Vector2 reference = AnchorReference();
                localPosition = new Vector3(value.x + reference.x, value.y + reference.y, localPosition.z);
            }
        }

        public Vector3 anchoredPosition3D
        {
            get { Vector2 a = anchoredPosition; return new Vector3(a.x, a.y, localPosition.z); }
            set { anchoredPosition = new Vector2(value.x, value.y); localPosition = new Vector3(localPosition.x, localPosition.y, value.z); }
        }

        Rect ParentRect()
        {
            RectTransform parentRect = parent as RectTransform;
            if (parentRect != null) return parentRect.rect;
            return new Rect(0f, 0f, Screen.width, Screen.height);
        }

        /// <summary>The point in the parent's local space that the anchors (weighted by the pivot) stand at.</summary>
        Vector2 AnchorReference()
        {
            Rect p = ParentRect();
            float ax = anchorMinValue.x + (anchorMaxValue.x - anchorMinValue.x) * pivot.x;
            float ay = anchorMinValue.y + (anchorMaxValue.y - anchorMinValue.y) * pivot.y;
            return new Vector2(p.x + p.width * ax, p.y + p.height * ay);
        }

        public Rect rect
        {
            get
            {
                Rect p = ParentRect();
                float width = sizeDeltaValue.x + (anchorMaxValue.x - anchorMinValue.x) * p.width;
                float height = sizeDeltaValue.y + (anchorMaxValue.y - anchorMinValue.y) * p.height;
                return new Rect(-pivot.x * width, -pivot.y * height, width, height);
            }
        }

        public Vector2 offsetMin
        {
            get { return anchoredPosition - Vector2.Scale(sizeDelta, pivot); }
            set
            {
                Vector2 offset = value - (anchoredPosition - Vector2.Scale(sizeDelta, pivot));
                sizeDelta = sizeDelta - offset;
                anchoredPosition = anchoredPosition + Vector2.Scale(offset, Vector2.one - pivot);
            }
        }

        public Vector2 offsetMax
        {
            get { return anchoredPosition + Vector2.Scale(sizeDelta, Vector2.one - pivot); }
            set
            {
                Vector2 offset = value - (anchoredPosition + Vector2.Scale(sizeDelta, Vector2.one - pivot));
                sizeDelta = sizeDelta + offset;
                anchoredPosition = anchoredPosition + Vector2.Scale(offset, pivot);
            }
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            Rect p = ParentRect();
            if (axis == Axis.Horizontal) sizeDelta = new Vector2(size - (anchorMaxValue.x - anchorMinValue.x) * p.width, sizeDelta.y);
            else sizeDelta = new Vector2(sizeDelta.x, size - (anchorMaxValue.y - anchorMinValue.y) * p.height);
        }

        public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float size)
        {
            bool horizontal = edge == Edge.Left || edge == Edge.Right;
            bool far = edge == Edge.Right || edge == Edge.Top;
            float anchor = far ? 1f : 0f;
            if (horizontal)
            {
                anchorMin = new Vector2(anchor, anchorMin.y);
                anchorMax = new Vector2(anchor, anchorMax.y);
                sizeDelta = new Vector2(size, sizeDelta.y);
                float x = far ? -inset - size * (1f - pivot.x) : inset + size * pivot.x;
                anchoredPosition = new Vector2(x, anchoredPosition.y);
            }
            else
            {
                anchorMin = new Vector2(anchorMin.x, anchor);
                anchorMax = new Vector2(anchorMax.x, anchor);
                sizeDelta = new Vector2(sizeDelta.x, size);
                float y = far ? -inset - size * (1f - pivot.y) : inset + size * pivot.y;
                anchoredPosition = new Vector2(anchoredPosition.x, y);
            }
        }

        public void GetLocalCorners(Vector3[] fourCornersArray)
        {
            // A null array, or one with fewer than four elements, throws here, while Unity logs an
            // error and returns without writing anything.
            Rect r = rect;
            fourCornersArray[0] = new Vector3(r.xMin, r.yMin, 0f);
            fourCornersArray[1] = new Vector3(r.xMin, r.yMax, 0f);
            fourCornersArray[2] = new Vector3(r.xMax, r.yMax, 0f);
            fourCornersArray[3] = new Vector3(r.xMax, r.yMin, 0f);
        }

        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            GetLocalCorners(fourCornersArray);
            for (int i = 0; i < 4; i++) fourCornersArray[i] = TransformPoint(fourCornersArray[i]);
        }

        internal override void CopyPoseTo(Transform copy)
        {
            base.CopyPoseTo(copy);
            RectTransform rectCopy = copy as RectTransform;
            if (rectCopy == null) return;
            rectCopy.anchorMinValue = anchorMinValue;
            rectCopy.anchorMaxValue = anchorMaxValue;
            rectCopy.pivot = pivot;
            rectCopy.sizeDeltaValue = sizeDeltaValue;
        }
    }
}
