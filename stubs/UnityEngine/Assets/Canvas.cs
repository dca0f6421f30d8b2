// Stand-in for UnityEngine.Canvas (Unity engine): the root of a UI tree and its sorting settings; nothing is drawn.
namespace UnityEngine
{
    public enum RenderMode
    {
        ScreenSpaceOverlay = 0,
        ScreenSpaceCamera = 1,
        WorldSpace = 2
    }

    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        [SerializeField] RenderMode m_RenderMode = RenderMode.ScreenSpaceOverlay;
        [SerializeField] bool m_OverrideSorting;
        [SerializeField] int m_SortingOrder;
        [SerializeField] bool m_PixelPerfect;
        [SerializeField] float m_ScaleFactor = 1f;

        public RenderMode renderMode
        {
            get { return m_RenderMode; }
            set { m_RenderMode = value; }
        }

        public bool overrideSorting
        {
            get { return m_OverrideSorting; }
            set { m_OverrideSorting = value; }
        }

        public int sortingOrder
        {
            get { return m_SortingOrder; }
            set { m_SortingOrder = value; }
        }

        public bool pixelPerfect
        {
            get { return m_PixelPerfect; }
            set { m_PixelPerfect = value; }
        }

        /// <summary>Screen pixels per canvas unit; values of 0 or less are ignored.</summary>
        public float scaleFactor
        {
            get { return m_ScaleFactor; }
            set { if (value > 0f) m_ScaleFactor = value; }
        }
    }
}
