// Stand-in for UnityEngine.LineRenderer (Unity engine): holds the points of the line it would draw.
using System;

namespace UnityEngine
{
    public sealed class LineRenderer : Renderer
    {
        // A new line renderer has two points, as in Unity.
        Vector3[] points = { new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, 1f) };

        public int positionCount
        {
            get { return points.Length; }
            set { Array.Resize(ref points, Math.Max(0, value)); }
        }

        /// <summary>Fills the first points; as in Unity, positionCount is not changed by this.</summary>
        public void SetPositions(Vector3[] positions)
        {
            Array.Copy(positions, points, Math.Min(positions.Length, points.Length));
        }

        public Vector3 GetPosition(int index)
        {
            return points[index];
        }

        internal override void OnCopied(Component original, Func<object, object> map)
        {
            base.OnCopied(original, map);
            points = (Vector3[])points.Clone();
        }
    }
}
