// Stand-in for UnityEngine.UI.VerticalLayoutGroup (Unity UI): a column of children; nothing is laid out.
namespace UnityEngine.UI
{
    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
    }
}
