// Stand-in for UnityEngine.UI.RawImage (Unity UI): a texture shown in the UI with a UV rectangle; nothing is drawn.
namespace UnityEngine.UI
{
    public class RawImage : MaskableGraphic
    {
        [SerializeField] Texture m_Texture;
        [SerializeField] Rect m_UVRect = new Rect(0f, 0f, 1f, 1f);

        public Texture texture
        {
            get { return m_Texture; }
            set { m_Texture = value; }
        }

        /// <summary>The part of the texture shown, in texture coordinates (0..1 covers it once).</summary>
        public Rect uvRect
        {
            get { return m_UVRect; }
            set { m_UVRect = value; }
        }

        /// <summary>The texture, or the material's texture, or Unity's white texture.</summary>
        public override Texture mainTexture
        {
            get
            {
                if (m_Texture != null) return m_Texture;
                Material mat = material;
                if (mat != null && mat.mainTexture != null) return mat.mainTexture;
                return Texture2D.whiteTexture;
            }
        }
    }
}
