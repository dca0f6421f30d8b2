/*
 * The two ways an isometric tile can be represented: sprites or quads.
 */
namespace IsoEngine
{
    public enum IsoTileType
    {
        Sprites,
        Quads
    }
}
