using System.Collections.Generic;
using IsoEngine;
using UnityEngine;

namespace Hospital
{
    /// <summary>
    /// Tells whether an area for sale can be walked to: a chain of open rectangles, each sharing a
    /// border with the next, must lead from the area to the rectangle holding the start tile (the
    /// spa's entrance).
    /// </summary>
    public static class HospitalAreaExpandPathFinder
    {
        /// <summary>
        /// Shortest-chain search (distances between rectangle middles) from the area over the open
        /// rectangles; true once a rectangle holding start is reached.
        /// </summary>
        public static bool IsAreaAvailable(IMapArea area, Vector2i start, List<RectWallInfo> availableAreas)
        {
            SingleRectArea rectArea = area as SingleRectArea;
            if (rectArea == null || availableAreas == null || availableAreas.Count == 0)
            {
                return false;
            }

            Dictionary<int, RectWallInfoNodeData> nodes = RectWallInfoNodeData.GetRectWallInfoNodeDatas(availableAreas);
            RectWallInfoNodeData origin = new RectWallInfoNodeData(rectArea.RectWallInfo) { distance = 0f, id = 0 };
            if (origin.rectWallInfo.rect.Contains(start))
            {
                return true;
            }
            foreach (KeyValuePair<int, RectWallInfoNodeData> pair in nodes)
            {
                pair.Value.id = pair.Key;
            }

            RectWallInfoNodeData current = origin;
            while (current != null)
            {
                current.closed = true;
                if (current != origin && current.rectWallInfo.rect.Contains(start))
                {
                    return true;
                }
                Vector3 from = current.rectWallInfo.GetRectMidPos();
                foreach (RectWallInfoNodeData next in nodes.Values)
                {
                    if (next.closed || !current.rectWallInfo.rect.Touches(next.rectWallInfo.rect))
                    {
                        continue;
                    }
                    float distance = current.distance + Vector3.Distance(from, next.rectWallInfo.GetRectMidPos());
                    if (distance < next.distance)
                    {
                        next.distance = distance;
                        next.previousId = current.id;
                    }
                }

                current = null;
                foreach (RectWallInfoNodeData candidate in nodes.Values)
                {
                    if (!candidate.closed && candidate.distance < (float)int.MaxValue && (current == null || candidate.distance < current.distance))
                    {
                        current = candidate;
                    }
                }
            }
            return false;
        }
    }
}
