// Stand-in for UnityEngine.Texture2D (Unity engine): a 2D image of a given size; nothing is drawn, so no pixels are kept.
namespace UnityEngine
{
    public sealed class Texture2D : Texture
    {
        static Texture2D white;

        public Texture2D(int width, int height)
        {
            m_Width = width;
            m_Height = height;
            name = string.Empty;
        }

        /// <summary>Unity's shared small white texture, used by graphics that have no texture of their own.</summary>
        public static Texture2D whiteTexture
        {
            get
            {
                if (white == null) white = new Texture2D(4, 4) { name = "UnityWhite" };
                return white;
            }
        }
    }
}
