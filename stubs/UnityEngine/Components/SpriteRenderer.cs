// Stand-in for UnityEngine.SpriteRenderer (Unity engine): holds the sprite and tint it would draw.
namespace UnityEngine
{
    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }

        public Color color { get; set; } = Color.white;
    }
}
