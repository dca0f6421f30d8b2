// Stand-in for TMPro.TMP_FontAsset (TextMesh Pro): a font asset and the material its text is drawn with.
using UnityEngine;

namespace TMPro
{
    public class TMP_FontAsset : ScriptableObject
    {
        /// <summary>The font's default material, shared by every text using the font.</summary>
        public Material material;
    }
}
