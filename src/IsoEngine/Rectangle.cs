using System;

namespace IsoEngine
{
    /// <summary>
    /// A block of tiles: (x, y) is the corner with the smallest coordinates and xSize by ySize the
    /// extent, so the tiles x..x+xSize-1 and y..y+ySize-1 belong to it. A class, so a rectangle
    /// kept in a save record is changed in place by whoever holds it.
    /// </summary>
    [Serializable]
    public class Rectangle
    {
        public int x;
        public int y;
        public int xSize;
        public int ySize;

        public Rectangle()
        {
        }

        public Rectangle(int x, int y, int xSize, int ySize)
        {
            this.x = x;
            this.y = y;
            this.xSize = xSize;
            this.ySize = ySize;
        }

        public Rectangle(Vector2i position, Vector2i size) : this(position.x, position.y, size.x, size.y)
        {
        }

        internal Vector2i Position
        {
            get { return new Vector2i(x, y); }
        }

        internal Vector2i Size
        {
            get { return new Vector2i(xSize, ySize); }
        }

        /// <summary>
        /// True when the other rectangle shares at least one tile with this one, which is what
        /// keeps two objects from being placed over each other.
        /// </summary>
        public bool Contains(Rectangle other)
        {
            if (other == null)
            {
                return false;
            }
            return other.x < x + xSize && x < other.x + other.xSize && other.y < y + ySize && y < other.y + other.ySize;
        }

        /// <summary>
        /// True when the tile lies inside this rectangle.
        /// </summary>
        public bool Contains(Vector2i tile)
        {
            return tile.x >= x && tile.x < x + xSize && tile.y >= y && tile.y < y + ySize;
        }

        /// <summary>
        /// True when every tile of the other rectangle lies inside this one.
        /// </summary>
        internal bool Encloses(Rectangle other)
        {
            return other != null && other.x >= x && other.y >= y && other.x + other.xSize <= x + xSize && other.y + other.ySize <= y + ySize;
        }

        /// <summary>
        /// True when the two rectangles share a stretch of border (not only a corner), so a walker
        /// can step from one into the other.
        /// </summary>
        internal bool Touches(Rectangle other)
        {
            if (other == null)
            {
                return false;
            }
            bool overlapX = other.x < x + xSize && x < other.x + other.xSize;
            bool overlapY = other.y < y + ySize && y < other.y + other.ySize;
            bool adjacentX = other.x == x + xSize || x == other.x + other.xSize;
            bool adjacentY = other.y == y + ySize || y == other.y + other.ySize;
            return (adjacentX && overlapY) || (adjacentY && overlapX) || (overlapX && overlapY);
        }

        public override string ToString()
        {
            return "[" + x + "," + y + " " + xSize + "x" + ySize + "]";
        }
    }
}
