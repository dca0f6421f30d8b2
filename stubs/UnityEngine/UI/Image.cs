// Stand-in for UnityEngine.UI.Image (Unity UI): a sprite shown in the UI, with its fill settings; nothing is drawn.
namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        public enum Type
        {
            Simple = 0,
            Sliced = 1,
            Tiled = 2,
            Filled = 3
        }

        public enum FillMethod
        {
            Horizontal = 0,
            Vertical = 1,
            Radial90 = 2,
            Radial180 = 3,
            Radial360 = 4
        }

        const float ReferencePixelsPerUnit = 100f;

        [SerializeField] Sprite m_Sprite;
        [System.NonSerialized] Sprite m_OverrideSprite;
        [SerializeField] Type m_Type = Type.Simple;
        [SerializeField] bool m_PreserveAspect;
        [SerializeField] FillMethod m_FillMethod = FillMethod.Radial360;
        [SerializeField] float m_FillAmount = 1f;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        /// <summary>The sprite shown in place of sprite while set; reads back the sprite actually shown.</summary>
        public Sprite overrideSprite
        {
            get { return activeSprite; }
            set { m_OverrideSprite = value; }
        }

        Sprite activeSprite
        {
            get { return m_OverrideSprite != null ? m_OverrideSprite : sprite; }
        }

        public Type type
        {
            get { return m_Type; }
            set { m_Type = value; }
        }

        public bool preserveAspect
        {
            get { return m_PreserveAspect; }
            set { m_PreserveAspect = value; }
        }

        public FillMethod fillMethod
        {
            get { return m_FillMethod; }
            set { m_FillMethod = value; }
        }

        /// <summary>How much of a filled image shows, kept between 0 and 1.</summary>
        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }

        /// <summary>The shown sprite's texture; without a sprite, the material's texture or Unity's white texture.</summary>
        public override Texture mainTexture
        {
            get
            {
                Sprite shown = activeSprite;
                if (shown != null) return shown.texture;
                Material mat = material;
                if (mat != null && mat.mainTexture != null) return mat.mainTexture;
                return Texture2D.whiteTexture;
            }
        }

        /// <summary>Sizes the element to the shown sprite's pixel size at the canvas reference of 100 pixels per unit.</summary>
        public void SetNativeSize()
        {
            Sprite shown = activeSprite;
            RectTransform rt = rectTransform;
            if (shown == null || rt == null) return;
            float scale = ReferencePixelsPerUnit / shown.pixelsPerUnit;
            rt.anchorMax = rt.anchorMin;
            rt.sizeDelta = new Vector2(shown.rect.width * scale, shown.rect.height * scale);
        }
    }
}
