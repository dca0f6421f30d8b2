using System;
using UnityEngine;

namespace Hospital
{
    /// <summary>
    /// One rectangular map area that can be bought. Buying starts a timer; while it runs, every
    /// tick is announced through onCounterUpdate (area id, seconds left), and when it ends the area
    /// joins its GameArea.
    /// </summary>
    public class SingleRectArea : IMapArea
    {
        /// <summary>
        /// (area id, seconds left) on every tick of an opening; 0 seconds once the area is open.
        /// </summary>
        public static event Action<int, float> onCounterUpdate;

        /// <summary>
        /// The progress bar the expansion hover shows for this area (0 until it has one).
        /// </summary>
        public int progressID;

        private readonly RectWallInfo rectWallInfo;
        private readonly int id;
        private readonly string areaName;
        private readonly GameArea parent;
        private readonly ExpansionType expansionType;
        private readonly Vector2 signOffset;

        private float unlockingTime;
        private double unlockingEnd;
        private bool unlocking;

        public SingleRectArea(RectWallInfo rectWallInfo, int id, string areaName, GameArea parent, ExpansionType expansionType, Vector2 signOffset)
        {
            this.rectWallInfo = rectWallInfo;
            this.id = id;
            this.areaName = areaName;
            this.parent = parent;
            this.expansionType = expansionType;
            this.signOffset = signOffset;
        }

        internal RectWallInfo RectWallInfo
        {
            get { return rectWallInfo; }
        }

        internal GameArea Parent
        {
            get { return parent; }
        }

        internal string Name
        {
            get { return areaName; }
        }

        internal Vector2 SignOffset
        {
            get { return signOffset; }
        }

        internal bool IsUnlocking
        {
            get { return unlocking; }
        }

        /// <summary>
        /// Server time (seconds) at which the opening ends.
        /// </summary>
        internal double UnlockingEnd
        {
            get { return unlockingEnd; }
        }

        public int GetID()
        {
            return id;
        }

        public ExpansionType GetExpansionType()
        {
            return expansionType;
        }

        public float GetUnlockingTime()
        {
            return unlockingTime;
        }

        public float GetUnlockingTimLeft()
        {
            if (!unlocking)
            {
                return parent != null && parent.IsBought(id) ? 0f : unlockingTime;
            }
            return Mathf.Max(0f, (float)(unlockingEnd - ServerTime.getTime()));
        }

        /// <summary>
        /// The world point of the area's corner with the smallest coordinates.
        /// </summary>
        public Vector3 GetRectStartPoint()
        {
            return rectWallInfo.GetPosition();
        }

        /// <summary>
        /// Whether the area may be bought now: it is neither open nor being opened and it borders
        /// ground already owned. Unless ignoreMapState is set (as when a save is upgraded), the
        /// live map must also allow buying land: expansion opened by the bridge, the level
        /// reached, and no other area of the same terrain being opened.
        /// </summary>
        public bool CanBuy(bool ignoreMapState)
        {
            if (unlocking || parent == null || parent.IsBought(id))
            {
                return false;
            }
            if (!parent.TouchesOwnedGround(rectWallInfo.rect))
            {
                return false;
            }
            if (ignoreMapState || parent.IsTemporary)
            {
                return true;
            }
            HospitalAreasMapController map = HospitalAreasMapController.Map;
            if (map == null || !map.AreasToBuyAvailable)
            {
                return false;
            }
            if (GameState.Get().actualLevel < HospitalAreasMapController.LAND_EXPAND_LEVEL_UNLOCK)
            {
                return false;
            }
            return !parent.IsAnyAreaUnlocking();
        }

        /// <summary>
        /// Sets how long opening this area takes, for an area not yet being opened.
        /// </summary>
        internal void SetUnlockingTime(float seconds)
        {
            if (!unlocking)
            {
                unlockingTime = Mathf.Max(0f, seconds);
            }
        }

        /// <summary>
        /// Starts (or, from a save, resumes) the opening so it ends at the given server time.
        /// </summary>
        internal void StartUnlocking(float duration, double end)
        {
            unlockingTime = Mathf.Max(0f, duration);
            unlockingEnd = end;
            unlocking = true;
        }

        /// <summary>
        /// Announces the time left; true once the time has run out.
        /// </summary>
        internal bool Tick()
        {
            if (!unlocking)
            {
                return false;
            }
            float left = GetUnlockingTimLeft();
            RaiseCounterUpdate(id, left);
            return left <= 0f;
        }

        /// <summary>
        /// Ends the opening (its time ran out or it was paid off) and says so with a last
        /// counter update of 0.
        /// </summary>
        internal void FinishUnlocking()
        {
            unlocking = false;
            unlockingEnd = 0;
            RaiseCounterUpdate(id, 0f);
        }

        private static void RaiseCounterUpdate(int areaId, float timeLeft)
        {
            if (onCounterUpdate != null)
            {
                onCounterUpdate(areaId, timeLeft);
            }
        }
    }
}
