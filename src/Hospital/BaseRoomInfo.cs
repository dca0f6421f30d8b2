using System;
using UnityEngine;

namespace Hospital
{
    /// <summary>
    /// Data every map object type carries: its tag, the prefab for each facing, the controller
    /// component its objects are built with, and how many of it the player may own per level.
    /// </summary>
    public class BaseRoomInfo : ScriptableObject
    {
        public string Tag;

        public GameObject NorthPrefab;
        public GameObject SouthPrefab;
        public GameObject WestPrefab;
        public GameObject EastPrefab;

        /// <summary>
        /// A component of the object type this info builds; the map adds a component of the same
        /// runtime type to every new object.
        /// </summary>
        public RotatableObject roomController;

        /// <summary>
        /// False for items the player may own only once.
        /// </summary>
        public bool multiple = true;

        /// <summary>
        /// Amount limits by level, sorted by level.
        /// </summary>
        public ObjectLevelAmount[] MaxAmountOnLVL = new ObjectLevelAmount[0];

        /// <summary>
        /// The amount of the last entry whose level is reached. The table is sorted by level, so
        /// the walk stops at the first higher level. Zero means no limit applies.
        /// </summary>
        public int GetMaxAmountOnLvl(int level)
        {
            int result = 0;
            if (MaxAmountOnLVL == null)
            {
                return result;
            }
            foreach (ObjectLevelAmount entry in MaxAmountOnLVL)
            {
                if (entry.Level <= level)
                {
                    result = entry.Amount;
                }
                else
                {
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// The prefab for a facing; a missing one falls back to the north prefab.
        /// </summary>
        public GameObject GetPrefab(Rotation rotation)
        {
            GameObject prefab = null;
            switch (rotation)
            {
                case Rotation.North:
                    prefab = NorthPrefab;
                    break;
                case Rotation.South:
                    prefab = SouthPrefab;
                    break;
                case Rotation.West:
                    prefab = WestPrefab;
                    break;
                case Rotation.East:
                    prefab = EastPrefab;
                    break;
            }
            return prefab != null ? prefab : NorthPrefab;
        }
    }
}
