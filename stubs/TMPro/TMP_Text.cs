// Stand-in for TMPro.TMP_Text (TextMesh Pro): the text, font, size, style and font material of a text; nothing is drawn.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        static Material s_DefaultFontMaterial;

        [SerializeField] protected string m_text = string.Empty;
        [SerializeField] protected TMP_FontAsset m_fontAsset;
        [SerializeField] protected Material m_sharedMaterial;
        [SerializeField] protected float m_fontSize = 36f;
        [SerializeField] protected FontStyles m_fontStyle = FontStyles.Normal;
        [SerializeField] protected bool m_isRichText = true;

        // The per-text material copy is made on first use, so a copied text makes its own.
        [NonSerialized] protected Material m_fontMaterial;

        public virtual string text
        {
            get { return m_text; }
            set { m_text = value; }
        }

        /// <summary>Sets the text as it is.</summary>
        public void SetText(string sourceText)
        {
            text = sourceText;
        }

        /// <summary>The font; setting it makes the font's material the shared material.</summary>
        public TMP_FontAsset font
        {
            get { return m_fontAsset; }
            set
            {
                if (m_fontAsset == value) return;
                m_fontAsset = value;
                if (value != null && value.material != null) m_sharedMaterial = value.material;
            }
        }

        /// <summary>The material shared with other texts: the one set, else the font's, else the default font material.</summary>
        public virtual Material fontSharedMaterial
        {
            get
            {
                if (m_sharedMaterial != null) return m_sharedMaterial;
                if (m_fontAsset != null && m_fontAsset.material != null) return m_fontAsset.material;
                return DefaultFontMaterial;
            }
            set { m_sharedMaterial = value; }
        }

        /// <summary>This text's own copy of the shared material, made on first use; changing it changes this text only.</summary>
        public virtual Material fontMaterial
        {
            get
            {
                Material shared = fontSharedMaterial;
                if (m_fontMaterial == null || m_fontMaterial != shared)
                {
                    m_fontMaterial = new Material(shared);
                    m_fontMaterial.name = shared.name + " (Instance)";
                    m_sharedMaterial = m_fontMaterial;
                }
                return m_fontMaterial;
            }
            set
            {
                m_sharedMaterial = value;
                m_fontMaterial = value;
            }
        }

        static Material DefaultFontMaterial
        {
            get
            {
                if (s_DefaultFontMaterial == null)
                {
                    s_DefaultFontMaterial = new Material(Shader.Find("TextMeshPro/Distance Field")) { name = "Default Font Material" };
                }
                return s_DefaultFontMaterial;
            }
        }

        public float fontSize
        {
            get { return m_fontSize; }
            set { m_fontSize = value; }
        }

        public FontStyles fontStyle
        {
            get { return m_fontStyle; }
            set { m_fontStyle = value; }
        }

        /// <summary>Whether tags such as &lt;b&gt; in the text are read as markup.</summary>
        public bool richText
        {
            get { return m_isRichText; }
            set { m_isRichText = value; }
        }

        /// <summary>Whether any of the text is bold: by the font style, or by a &lt;b&gt; tag when rich text is on.</summary>
        public bool isUsingBold
        {
            get
            {
                if ((m_fontStyle & FontStyles.Bold) == FontStyles.Bold) return true;
                return m_isRichText && m_text != null && m_text.IndexOf("<b>", StringComparison.OrdinalIgnoreCase) >= 0;
            }
        }
    }
}
