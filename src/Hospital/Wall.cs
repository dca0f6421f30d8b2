/*
 * Keeps one wall GameObject together with a priority, a door flag and a wall type, and toggles or
 * destroys that object.
 */
using System;
using UnityEngine;

namespace Hospital
{
	internal class Wall
	{
		public readonly int priority;

		private GameObject obj;

		public bool isDoor;

		private static GameObject temp;

		public WallType wallID;

		public Wall(int Priority, GameObject Obj, WallType wallID, bool IsDoor = false)
		{
			this.obj = Obj;
			this.priority = Priority;
			this.isDoor = IsDoor;
			this.wallID = wallID;
		}

		public void SetDoors(bool val)
		{
		}

		public void SetActive(bool value)
		{
			if (this.obj != null)
			{
				this.obj.SetActive(value);
			}
		}

		public void Destroy()
		{
			if (this.obj != null)
			{
				// Clearing obj before destroying it turns later Destroy or SetActive calls into
				// no-ops.
				Wall.temp = this.obj;
				this.obj = null;
				UnityEngine.Object.Destroy(Wall.temp);
			}
		}
	}
}
