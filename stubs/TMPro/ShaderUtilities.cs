// Stand-in for TMPro.ShaderUtilities (TextMesh Pro): ids of the text shader's properties and names of its keywords.
using UnityEngine;

namespace TMPro
{
    public static class ShaderUtilities
    {
        /// <summary>
        /// These ids are set when the class loads here; in TextMesh Pro they are writable fields
        /// that GetShaderPropertyIDs fills in.
        /// </summary>
        public static readonly int ID_FaceDilate = Shader.PropertyToID("_FaceDilate");
        public static readonly int ID_OutlineColor = Shader.PropertyToID("_OutlineColor");
        public static readonly int ID_OutlineWidth = Shader.PropertyToID("_OutlineWidth");
        public static readonly int ID_UnderlayColor = Shader.PropertyToID("_UnderlayColor");
        public static readonly int ID_UnderlayDilate = Shader.PropertyToID("_UnderlayDilate");
        public static readonly int ID_UnderlayOffsetX = Shader.PropertyToID("_UnderlayOffsetX");
        public static readonly int ID_UnderlayOffsetY = Shader.PropertyToID("_UnderlayOffsetY");

        public static readonly string Keyword_Outline = "OUTLINE_ON";
        public static readonly string Keyword_Underlay = "UNDERLAY_ON";
    }
}
