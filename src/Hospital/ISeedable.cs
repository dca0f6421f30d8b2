using IsoEngine;

namespace Hospital
{
    /// <summary>
    /// Something a seed tool can be dragged over: it starts growing the given item when the tool
    /// passes one of its tiles while it is empty, and says whether it did.
    /// </summary>
    public interface ISeedable
    {
        bool Seed(Vector2i position, MedicineRef medicine);
    }
}
