// Stand-in for UnityEngine.Gizmos (Unity engine): editor scene gizmos; the colour is kept, nothing is drawn.
namespace UnityEngine
{
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;

        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }
    }
}
