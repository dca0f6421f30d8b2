/*
 * Serializable wrapper holding a list of wallItemPrefab entries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Hospital
{
	[Serializable]
	public class LongWallItemPrefab
	{
		public List<wallItemPrefab> list;
	}
}
