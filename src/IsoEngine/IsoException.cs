using System;

namespace IsoEngine
{
    /// <summary>
    /// Raised when the iso map or its registries are used in a way they cannot serve (a missing
    /// map, a tile already taken, an unknown prefab id).
    /// </summary>
    public class IsoException : Exception
    {
        public IsoException(string message) : base(message)
        {
        }
    }
}
