// Stand-in for UnityEngine.Sprite (Unity engine): a rectangle of a texture with a pivot and a pixels-per-unit scale.
namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        Texture2D m_Texture;
        Rect m_Rect;
        Vector2 m_NormalizedPivot;
        float m_PixelsPerUnit;

        Sprite()
        {
        }

        public Texture2D texture
        {
            get { return m_Texture; }
        }

        /// <summary>The sprite's rectangle on its texture, in pixels.</summary>
        public Rect rect
        {
            get { return m_Rect; }
        }

        /// <summary>The pivot in pixels from the rectangle's lower left corner.</summary>
        public Vector2 pivot
        {
            get { return new Vector2(m_NormalizedPivot.x * m_Rect.width, m_NormalizedPivot.y * m_Rect.height); }
        }

        public float pixelsPerUnit
        {
            get { return m_PixelsPerUnit; }
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return Create(texture, rect, pivot, 100f);
        }

        /// <summary>A sprite over the given pixels of the texture; null, with an error logged, when the rectangle is not inside the texture.</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            if (texture == null)
            {
                Debug.LogError("Sprite.Create: texture is null");
                return null;
            }
            if (rect.x < 0 || rect.y < 0 || rect.width <= 0 || rect.height <= 0
                || rect.x + rect.width > texture.width || rect.y + rect.height > texture.height)
            {
                Debug.LogError("Could not create sprite (" + rect.x + ", " + rect.y + ", " + rect.width + ", " + rect.height + ") from a " + texture.width + "x" + texture.height + " texture.");
                return null;
            }
            if (pixelsPerUnit <= 0)
            {
                Debug.LogError("Sprite.Create: pixelsPerUnit must be greater than 0");
                return null;
            }
            Sprite sprite = new Sprite();
            sprite.m_Texture = texture;
            sprite.m_Rect = rect;
            sprite.m_NormalizedPivot = pivot;
            sprite.m_PixelsPerUnit = pixelsPerUnit;
            sprite.name = string.Empty;
            return sprite;
        }
    }
}
