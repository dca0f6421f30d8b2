// Stand-in for UnityEngine.Material (Unity engine): a shader with property values and keywords, kept by property id.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        static readonly int MainTexId = Shader.PropertyToID("_MainTex");
        static readonly int ColorId = Shader.PropertyToID("_Color");

        readonly Dictionary<int, float> floats = new Dictionary<int, float>();
        readonly Dictionary<int, Color> colors = new Dictionary<int, Color>();
        readonly Dictionary<int, Texture> textures = new Dictionary<int, Texture>();
        readonly Dictionary<int, Vector2> textureScales = new Dictionary<int, Vector2>();
        readonly Dictionary<int, Vector2> textureOffsets = new Dictionary<int, Vector2>();
        readonly HashSet<string> keywords = new HashSet<string>();

        public Material(Shader shader)
        {
            this.shader = shader;
            name = string.Empty;
        }

        /// <summary>A copy of the source: same shader, values and keywords.</summary>
        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            foreach (KeyValuePair<int, float> p in source.floats) floats[p.Key] = p.Value;
            foreach (KeyValuePair<int, Color> p in source.colors) colors[p.Key] = p.Value;
            foreach (KeyValuePair<int, Texture> p in source.textures) textures[p.Key] = p.Value;
            foreach (KeyValuePair<int, Vector2> p in source.textureScales) textureScales[p.Key] = p.Value;
            foreach (KeyValuePair<int, Vector2> p in source.textureOffsets) textureOffsets[p.Key] = p.Value;
            keywords.UnionWith(source.keywords);
        }

        public Shader shader { get; set; }

        public Color color
        {
            // This always reads _Color here, whereas Unity uses the color property the shader
            // marks [MainColor] and falls back to _Color only without one.
            get { return GetColor(ColorId); }
            set { SetColor(ColorId, value); }
        }

        public Texture mainTexture
        {
            // This is also always _MainTex here, whereas Unity prefers the shader's [MainTexture]
            // property.
            get { return GetTexture(MainTexId); }
            set { SetTexture(MainTexId, value); }
        }

        public Vector2 mainTextureScale
        {
            get { Vector2 v; return textureScales.TryGetValue(MainTexId, out v) ? v : new Vector2(1f, 1f); }
            set { textureScales[MainTexId] = value; }
        }

        public Vector2 mainTextureOffset
        {
            get { Vector2 v; return textureOffsets.TryGetValue(MainTexId, out v) ? v : new Vector2(0f, 0f); }
            set { textureOffsets[MainTexId] = value; }
        }

        /// <summary>Whether the shader declares the property or a value was set under it.</summary>
        public bool HasProperty(string name)
        {
            return HasProperty(Shader.PropertyToID(name));
        }

        public bool HasProperty(int nameID)
        {
            if (shader != null && shader.Declares(nameID)) return true;
            return floats.ContainsKey(nameID) || colors.ContainsKey(nameID) || textures.ContainsKey(nameID);
        }

        public void SetFloat(string name, float value) { SetFloat(Shader.PropertyToID(name), value); }
        public void SetFloat(int nameID, float value) { floats[nameID] = value; }
        public float GetFloat(string name) { return GetFloat(Shader.PropertyToID(name)); }

        public float GetFloat(int nameID)
        {
            float v;
            // An unset value reads as 0 here, even where the shader declares the property; Unity
            // starts a material with the defaults from the shader's Properties block.
            return floats.TryGetValue(nameID, out v) ? v : 0f;
        }

        public void SetColor(string name, Color value) { SetColor(Shader.PropertyToID(name), value); }
        public void SetColor(int nameID, Color value) { colors[nameID] = value; }
        public Color GetColor(string name) { return GetColor(Shader.PropertyToID(name)); }

        public Color GetColor(int nameID)
        {
            Color v;
            // An unset color likewise reads as transparent black here, where Unity gives the
            // shader's declared default.
            return colors.TryGetValue(nameID, out v) ? v : new Color(0f, 0f, 0f, 0f);
        }

        public void SetTexture(string name, Texture value) { SetTexture(Shader.PropertyToID(name), value); }
        public void SetTexture(int nameID, Texture value) { textures[nameID] = value; }
        public Texture GetTexture(string name) { return GetTexture(Shader.PropertyToID(name)); }

        public Texture GetTexture(int nameID)
        {
            Texture v;
            return textures.TryGetValue(nameID, out v) ? v : null;
        }

        public void EnableKeyword(string keyword) { keywords.Add(keyword); }
        public void DisableKeyword(string keyword) { keywords.Remove(keyword); }
        public bool IsKeywordEnabled(string keyword) { return keywords.Contains(keyword); }
    }
}
