using System.Collections.Generic;
using IsoEngine;

namespace Hospital
{
    /// <summary>
    /// One terrain of the map as the player owns it: the rectangles that are open
    /// (temporaryAvailableAreas), the ids of the bought ones (boughtAreas) and the areas still for
    /// sale (AreasToBuy). A temporary GameArea is a working copy, as built while a save is
    /// upgraded, and ignores the state of the live map.
    /// </summary>
    public class GameArea
    {
        /// <summary>
        /// The open rectangles: the terrain's default areas and every area bought.
        /// </summary>
        public List<RectWallInfo> temporaryAvailableAreas = new List<RectWallInfo>();

        /// <summary>
        /// Ids of the areas bought, or null for a terrain whose purchases are not kept.
        /// </summary>
        public List<int> boughtAreas;

        public List<SingleRectArea> AreasToBuy = new List<SingleRectArea>();

        public GameArea(HospitalArea areaType, bool isTemporary)
        {
            AreaType = areaType;
            IsTemporary = isTemporary;
        }

        internal HospitalArea AreaType { get; private set; }

        internal bool IsTemporary { get; private set; }

        /// <summary>
        /// Opens a rectangle; one already open (same id and place) is not added twice.
        /// </summary>
        public void AddRect(RectWallInfo rectWallInfo)
        {
            if (rectWallInfo == null || rectWallInfo.rect == null)
            {
                return;
            }
            foreach (RectWallInfo open in temporaryAvailableAreas)
            {
                if (open.id == rectWallInfo.id && open.rect.x == rectWallInfo.rect.x && open.rect.y == rectWallInfo.rect.y)
                {
                    return;
                }
            }
            temporaryAvailableAreas.Add(rectWallInfo);
        }

        public void AddAreaToBuy(SingleRectArea area)
        {
            if (area != null && !AreasToBuy.Contains(area))
            {
                AreasToBuy.Add(area);
            }
        }

        /// <summary>
        /// Marks an area bought while a save is being upgraded: it leaves the list for sale and its
        /// id is recorded. Opening its rectangle is left to the caller (AddRect).
        /// </summary>
        public void BuyForSaveUpgrade(IMapArea area)
        {
            if (area == null)
            {
                return;
            }
            AreasToBuy.RemoveAll(x => x.GetID() == area.GetID());
            if (boughtAreas == null)
            {
                boughtAreas = new List<int>();
            }
            if (!boughtAreas.Contains(area.GetID()))
            {
                boughtAreas.Add(area.GetID());
            }
        }

        /// <summary>
        /// The ids of the obstacles (written "Obst_x_y" with map tile coordinates) that the open
        /// rectangles place inside rect.
        /// </summary>
        public List<string> GetObstaclesIdsInRectangle(Rectangle rect)
        {
            List<string> ids = new List<string>();
            if (rect == null)
            {
                return ids;
            }
            foreach (RectWallInfo open in temporaryAvailableAreas)
            {
                if (open.obstacles == null)
                {
                    continue;
                }
                foreach (ObstacleData obstacle in open.obstacles)
                {
                    Vector2i tile = ObstacleTile(open, obstacle);
                    if (rect.Contains(tile))
                    {
                        ids.Add(ObstacleId(tile));
                    }
                }
            }
            return ids;
        }

        /// <summary>
        /// Whether an object of xSize by ySize tiles at (x, y) stands on open ground. With
        /// acrossAreas its tiles may spread over several adjoining open rectangles; without it
        /// they must all lie in one.
        /// </summary>
        public bool CanAreaContainObject(int x, int y, int xSize, int ySize, bool acrossAreas)
        {
            Rectangle objectRect = new Rectangle(x, y, xSize, ySize);
            if (!acrossAreas)
            {
                foreach (RectWallInfo open in temporaryAvailableAreas)
                {
                    if (open.rect.Encloses(objectRect))
                    {
                        return true;
                    }
                }
                return false;
            }
            for (int tileX = x; tileX < x + xSize; tileX++)
            {
                for (int tileY = y; tileY < y + ySize; tileY++)
                {
                    if (!ContainsTile(new Vector2i(tileX, tileY)))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// The middle tile of the open ground, or with includeForSale of the open ground and the
        /// areas for sale together; (0,0) when the terrain has nothing.
        /// </summary>
        public Vector2i GetCenterOfArea(bool includeForSale)
        {
            bool any = false;
            int minX = int.MaxValue, minY = int.MaxValue, maxX = int.MinValue, maxY = int.MinValue;
            List<Rectangle> rects = new List<Rectangle>();
            foreach (RectWallInfo open in temporaryAvailableAreas)
            {
                rects.Add(open.rect);
            }
            if (includeForSale)
            {
                foreach (SingleRectArea forSale in AreasToBuy)
                {
                    rects.Add(forSale.RectWallInfo.rect);
                }
            }
            foreach (Rectangle rect in rects)
            {
                any = true;
                minX = System.Math.Min(minX, rect.x);
                minY = System.Math.Min(minY, rect.y);
                maxX = System.Math.Max(maxX, rect.x + rect.xSize);
                maxY = System.Math.Max(maxY, rect.y + rect.ySize);
            }
            if (!any)
            {
                return Vector2i.zero;
            }
            return new Vector2i((minX + maxX) / 2, (minY + maxY) / 2);
        }

        internal bool ContainsTile(Vector2i tile)
        {
            foreach (RectWallInfo open in temporaryAvailableAreas)
            {
                if (open.rect.Contains(tile))
                {
                    return true;
                }
            }
            return false;
        }

        internal bool IsBought(int areaId)
        {
            if (boughtAreas != null && boughtAreas.Contains(areaId))
            {
                return true;
            }
            foreach (RectWallInfo open in temporaryAvailableAreas)
            {
                if (open.id == areaId && !IsForSale(areaId))
                {
                    return true;
                }
            }
            return false;
        }

        internal bool TouchesOwnedGround(Rectangle rect)
        {
            foreach (RectWallInfo open in temporaryAvailableAreas)
            {
                if (open.rect.Touches(rect))
                {
                    return true;
                }
            }
            return false;
        }

        internal bool IsAnyAreaUnlocking()
        {
            foreach (SingleRectArea forSale in AreasToBuy)
            {
                if (forSale.IsUnlocking)
                {
                    return true;
                }
            }
            return false;
        }

        internal SingleRectArea GetAreaToBuy(int areaId)
        {
            foreach (SingleRectArea forSale in AreasToBuy)
            {
                if (forSale.GetID() == areaId)
                {
                    return forSale;
                }
            }
            return null;
        }

        internal SingleRectArea GetAreaToBuyAt(Vector2i tile)
        {
            foreach (SingleRectArea forSale in AreasToBuy)
            {
                if (forSale.RectWallInfo.rect.Contains(tile))
                {
                    return forSale;
                }
            }
            return null;
        }

        /// <summary>
        /// Opens a bought area on the live map: its rectangle joins the open ground and its id the
        /// bought list.
        /// </summary>
        internal void CompletePurchase(SingleRectArea area)
        {
            AreasToBuy.Remove(area);
            AddRect(area.RectWallInfo);
            if (boughtAreas != null && !boughtAreas.Contains(area.GetID()))
            {
                boughtAreas.Add(area.GetID());
            }
        }

        internal static Vector2i ObstacleTile(RectWallInfo rectWallInfo, ObstacleData obstacle)
        {
            return new Vector2i(rectWallInfo.rect.x + obstacle.Position.x, rectWallInfo.rect.y + obstacle.Position.y);
        }

        internal static string ObstacleId(Vector2i tile)
        {
            return "Obst_" + tile.x + "_" + tile.y;
        }

        private bool IsForSale(int areaId)
        {
            return GetAreaToBuy(areaId) != null;
        }
    }
}
