using IsoEngine;

namespace Hospital
{
    /// <summary>
    /// Something a collecting tool can be dragged over: it takes its produce when the tool passes
    /// one of its tiles, and says whether it did.
    /// </summary>
    public interface ICollectable
    {
        bool Collect(Vector2i position);
    }
}
