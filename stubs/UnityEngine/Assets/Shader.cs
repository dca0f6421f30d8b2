// Stand-in for UnityEngine.Shader (Unity engine): shaders by name and stable property ids.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        static readonly Dictionary<string, int> propertyIds = new Dictionary<string, int>();
        static readonly Dictionary<string, Shader> shadersByName = new Dictionary<string, Shader>();

        readonly HashSet<int> declared = new HashSet<int>();

        Shader(string name)
        {
            this.name = name;
            // Every shader the game draws with (sprite, UI, line and text shaders) declares a main texture and a tint.
            declared.Add(PropertyToID("_MainTex"));
            declared.Add(PropertyToID("_Color"));
        }

        /// <summary>The shader of that name; the same object for the same name. No shader files exist here, so every name is found.</summary>
        public static Shader Find(string name)
        {
            if (name == null) return null;
            Shader shader;
            if (!shadersByName.TryGetValue(name, out shader) || shader == null)
            {
                shader = new Shader(name);
                shadersByName[name] = shader;
            }
            return shader;
        }

        /// <summary>A unique id per property name, the same for the whole run.</summary>
        public static int PropertyToID(string name)
        {
            lock (propertyIds)
            {
                int id;
                if (!propertyIds.TryGetValue(name, out id))
                {
                    id = propertyIds.Count + 1;
                    propertyIds.Add(name, id);
                }
                return id;
            }
        }

        internal bool Declares(int nameId)
        {
            return declared.Contains(nameId);
        }
    }
}
