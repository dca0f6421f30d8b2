// Stand-in for UnityEngine.UI.HorizontalLayoutGroup (Unity UI): a row of children; nothing is laid out.
namespace UnityEngine.UI
{
    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
    }
}
