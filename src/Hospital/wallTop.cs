/*
 * Set of corner and junction prefabs for wall tops. The indexer returns the prefab for a
 * CornerType, so callers can pick a piece from a corner classification without their own switch.
 */
using System;
using UnityEngine;

namespace Hospital
{
	[Serializable]
	public struct wallTop
	{
		public GameObject leftCorner;
		public GameObject rightCorner;
		public GameObject topCorner;
		public GameObject bottonCorner;
		public GameObject tripleNoSouth;
		public GameObject tripleNoNorth;
		public GameObject tripleNoWest;
		public GameObject tripleNoEast;
		public GameObject quadruple;

		public GameObject this[CornerType type]
		{
			get
			{
				switch (type)
				{
					case CornerType.cornerLeft:
						return this.leftCorner;
					case CornerType.cornerRight:
						return this.rightCorner;
					case CornerType.cornerTop:
						return this.topCorner;
					case CornerType.cornerBotton:
						return this.bottonCorner;
					case CornerType.tripleNoNorth:
						return this.tripleNoNorth;
					case CornerType.tripleNoSouth:
						return this.tripleNoSouth;
					case CornerType.tripleNoWest:
						return this.tripleNoWest;
					case CornerType.tripleNoEast:
						return this.tripleNoEast;
					case CornerType.quadruple:
						return this.quadruple;
				}
				// Any CornerType not listed above gets null, so callers must handle a missing
				// prefab.
				return null;
			}
		}
	}
}
