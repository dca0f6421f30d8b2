using System;
using System.Globalization;

namespace IsoEngine
{
    /// <summary>
    /// A tile coordinate on the iso map: x runs along world X and y along world Z. ToString writes
    /// "(x,y)" and Parse reads that form back, which is how positions sit inside save strings.
    /// </summary>
    [Serializable]
    public struct Vector2i : IEquatable<Vector2i>
    {
        public int x;
        public int y;

        /// <summary>
        /// The tile (0,0).
        /// </summary>
        public static readonly Vector2i zero = new Vector2i(0, 0);

        /// <summary>
        /// "No tile": no map tile has negative coordinates, so (-1,-1) never names a real one.
        /// </summary>
        public static readonly Vector2i empty = new Vector2i(-1, -1);

        public Vector2i(int x, int y)
        {
            this.x = x;
            this.y = y;
        }

        /// <summary>
        /// Reads "(x,y)"; spaces and the brackets are optional, so "3,4" and "( 3, 4 )" also work.
        /// Throws FormatException for anything else.
        /// </summary>
        public static Vector2i Parse(string text)
        {
            if (text == null)
            {
                throw new FormatException("Vector2i.Parse: null text");
            }
            string trimmed = text.Trim().TrimStart('(').TrimEnd(')');
            string[] parts = trimmed.Split(',');
            if (parts.Length != 2)
            {
                throw new FormatException("Vector2i.Parse: expected \"(x,y)\" but got \"" + text + "\"");
            }
            return new Vector2i(int.Parse(parts[0].Trim(), CultureInfo.InvariantCulture), int.Parse(parts[1].Trim(), CultureInfo.InvariantCulture));
        }

        public override string ToString()
        {
            return "(" + x.ToString(CultureInfo.InvariantCulture) + "," + y.ToString(CultureInfo.InvariantCulture) + ")";
        }

        public bool Equals(Vector2i other)
        {
            return x == other.x && y == other.y;
        }

        public override bool Equals(object obj)
        {
            return obj is Vector2i && Equals((Vector2i)obj);
        }

        public override int GetHashCode()
        {
            return (x * 73856093) ^ (y * 19349663);
        }

        public static bool operator ==(Vector2i a, Vector2i b)
        {
            return a.x == b.x && a.y == b.y;
        }

        public static bool operator !=(Vector2i a, Vector2i b)
        {
            return a.x != b.x || a.y != b.y;
        }

        public static Vector2i operator +(Vector2i a, Vector2i b)
        {
            return new Vector2i(a.x + b.x, a.y + b.y);
        }

        public static Vector2i operator -(Vector2i a, Vector2i b)
        {
            return new Vector2i(a.x - b.x, a.y - b.y);
        }

        public static Vector2i operator *(Vector2i a, int factor)
        {
            return new Vector2i(a.x * factor, a.y * factor);
        }
    }
}
