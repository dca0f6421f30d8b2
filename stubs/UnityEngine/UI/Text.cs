// Stand-in for UnityEngine.UI.Text (Unity UI): a legacy UI text holding its string and size; nothing is drawn.
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        [SerializeField] string m_Text = string.Empty;
        [SerializeField] int m_FontSize = 14;

        /// <summary>The string shown; null is stored as empty.</summary>
        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? string.Empty; }
        }

        public int fontSize
        {
            get { return m_FontSize; }
            set { m_FontSize = value; }
        }
    }
}
