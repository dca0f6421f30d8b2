// Stand-in for UnityEngine.UI.Graphic (Unity UI): colour, material and raycast settings of a UI element; nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        static Material s_DefaultUI;

        [SerializeField] protected Material m_Material;
        [SerializeField] Color m_Color = new Color(1f, 1f, 1f, 1f);
        [SerializeField] bool m_RaycastTarget = true;

        /// <summary>Unity's shared default UI material, used when no material is set.</summary>
        public static Material defaultGraphicMaterial
        {
            get
            {
                if (s_DefaultUI == null)
                {
                    s_DefaultUI = new Material(Shader.Find("UI/Default")) { name = "Default UI Material" };
                }
                return s_DefaultUI;
            }
        }

        public virtual Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        public virtual bool raycastTarget
        {
            get { return m_RaycastTarget; }
            set { m_RaycastTarget = value; }
        }

        public virtual Material defaultMaterial
        {
            get { return defaultGraphicMaterial; }
        }

        /// <summary>The material set on the element, or the default UI material when none (or null) is set.</summary>
        public virtual Material material
        {
            get { return m_Material != null ? m_Material : defaultMaterial; }
            set { m_Material = value; }
        }

        /// <summary>The texture the element shows: Unity's white texture for a plain graphic.</summary>
        public virtual Texture mainTexture
        {
            get { return Texture2D.whiteTexture; }
        }

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }
    }
}
