/*
 * Contract for objects that take an inter-level path result through SetPath.
 */
namespace IsoEngine
{
    public interface IPathRequester
    {
        void SetPath(InterLevelPathInfo Path);
    }
}
