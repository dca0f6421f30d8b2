// Stand-in for TMPro.TextMeshPro (TextMesh Pro): a text placed in the world; nothing is drawn.
namespace TMPro
{
    public class TextMeshPro : TMP_Text
    {
    }
}
