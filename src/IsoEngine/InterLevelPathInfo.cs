using System.Collections.Generic;
using Hospital;

namespace IsoEngine
{
    /// <summary>
    /// A walking route handed to an IPathRequester: the tiles to pass through, in order, and
    /// the kind of route it is.
    /// </summary>
    public class InterLevelPathInfo
    {
        public List<Vector2i> points = new List<Vector2i>();
        public PathType pathType;

        public InterLevelPathInfo(List<Vector2i> points, PathType pathType)
        {
            if (points != null)
            {
                this.points = points;
            }
            this.pathType = pathType;
        }
    }
}
