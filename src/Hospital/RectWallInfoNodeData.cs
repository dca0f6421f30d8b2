/*
 * Wraps RectWallInfo entries as search nodes that carry a distance, a previous-node id and a
 * closed flag. The factory keys nodes from 1 upward, and StartNode builds a separate id-0 node at
 * distance 0.
 */
using System.Collections.Generic;

namespace Hospital
{
	public class RectWallInfoNodeData
	{
		public RectWallInfo rectWallInfo;

		public bool closed;

		/// <summary>
		/// Starts effectively unreached until a search lowers it.
		/// </summary>
		public float distance = (float)int.MaxValue;

		public int previousId = -1;

		public int id = -1;

		public RectWallInfoNodeData(RectWallInfo rectWallInfo)
		{
			this.rectWallInfo = rectWallInfo;
		}

		public static Dictionary<int, RectWallInfoNodeData> GetRectWallInfoNodeDatas(List<RectWallInfo> rectWallInfos)
		{
			Dictionary<int, RectWallInfoNodeData> dictionary = new Dictionary<int, RectWallInfoNodeData>();
			if (rectWallInfos != null)
			{
				for (int i = 0; i < rectWallInfos.Count; i++)
				{
					// Keys are list index + 1, so key 0 never appears here.
					dictionary.Add(i + 1, new RectWallInfoNodeData(rectWallInfos[i]));
				}
			}
			return dictionary;
		}

		/// <summary>
		/// Returns null when no area in the section matches the area's ID.
		/// </summary>
		public static RectWallInfoNodeData StartNode(IMapArea area, Section section)
		{
			for (int i = 0; i < section.areas.Count; i++)
			{
				if (section.areas[i].areaID == area.GetID())
				{
					return new RectWallInfoNodeData(new RectWallInfo(0, section.areas[i], section.wallType, section.outsideWallType))
					{
						distance = 0f
					};
				}
			}
			return null;
		}
	}
}
