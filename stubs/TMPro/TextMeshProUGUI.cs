// Stand-in for TMPro.TextMeshProUGUI (TextMesh Pro): a text element of the UI; nothing is drawn.
namespace TMPro
{
    public class TextMeshProUGUI : TMP_Text
    {
    }
}
