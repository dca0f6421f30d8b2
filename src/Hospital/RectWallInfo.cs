/*
 * Describes one rectangular walled area: its placement rectangle, its wall data, its obstacles and
 * an id. The wall data can be built from an Area or from separate parameters. The wall data is
 * always built with a (0,0) origin, so its coordinates are local to the rectangle, while rect
 * carries the placement. Helper methods turn the rectangle into Unity world positions on the y = 0
 * plane.
 */
using System;
using System.Collections.Generic;
using IsoEngine;
using UnityEngine;

namespace Hospital
{
	[Serializable]
	public class RectWallInfo
	{
		public IsoWallData data;
		public List<ObstacleData> obstacles;
		public Rectangle rect;
		public int id;

		public RectWallInfo(int id, Rectangle Rect, IsoWallData Data, List<ObstacleData> obstacles)
		{
			this.rect = Rect;
			this.data = Data;
			this.obstacles = obstacles;
			this.id = id;
		}

		public RectWallInfo(int id, Area area, WallType innerWall, WallType outerWall)
		{
			this.rect = new Rectangle(area.position, area.size);
			// Areas with no door list fall back to the single doorPosition, wrapped in a one-item
			// list so IsoWallData always receives a list.
			if (area.doorPositions.Count == 0)
			{
				List<int> list = new List<int>();
				list.Add(area.doorPosition);
				// The area's windowType is passed for both the inner and the outer window.
				this.data = new IsoWallData(new Vector2i(0, 0), area.size, innerWall, outerWall, area.windowType, area.windowType, area.doorType, list, area.windowPositions, area.doorPathTypes);
			}
			else
			{
				this.data = new IsoWallData(new Vector2i(0, 0), area.size, innerWall, outerWall, area.windowType, area.windowType, area.doorType, area.doorPositions, area.windowPositions, area.doorPathTypes);
			}
			this.obstacles = area.obstacles;
			this.id = id;
		}

		/// <summary>
		/// Always yields id 0 and passes null for door path types.
		/// </summary>
		public static RectWallInfo GenerateRectWallInfo(Vector2i position, Vector2i size, int doorID, List<int> doorPosition, WallType innerWallID, WallType outerWallID, int innerWindowID, int outerWindowID, List<int> windowPositions, List<ObstacleData> obstacles = null)
		{
			Rectangle Rect = new Rectangle(position, size);
			IsoWallData Data = new IsoWallData(new Vector2i(0, 0), size, innerWallID, outerWallID, innerWindowID, outerWindowID, doorID, doorPosition, windowPositions, null);
			return new RectWallInfo(0, Rect, Data, obstacles);
		}

		public UnityEngine.Vector3 GetPosition()
		{
			return new UnityEngine.Vector3((float)this.rect.x, 0f, (float)this.rect.y);
		}

		public UnityEngine.Vector3 GetRectMidPos()
		{
			// Centre of the rectangle, for example x = 2 and xSize = 5 give 2 + 5 / 2 = 4.5.
			return new UnityEngine.Vector3((float)this.rect.x + (float)this.rect.xSize / 2f, 0f, (float)this.rect.y + (float)this.rect.ySize / 2f);
		}
	}
}
