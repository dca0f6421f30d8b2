// Stand-in for UnityEngine.Renderer (Unity engine): on/off switch and materials of a renderer; nothing is drawn.
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material shared;
        Material ownInstance;

        /// <summary>Renderers are Components with their own switch, not Behaviours.</summary>
        public bool enabled { get; set; } = true;

        public Material sharedMaterial
        {
            get { return shared; }
            set { shared = value; }
        }

        /// <summary>Reading gives this renderer its own copy of the shared material, once, as Unity does.</summary>
        public Material material
        {
            get
            {
                if (shared != null && !ReferenceEquals(shared, ownInstance))
                {
                    ownInstance = new Material(shared);
                    ownInstance.name = shared.name + " (Instance)";
                    shared = ownInstance;
                }
                return shared;
            }
            set { shared = value; }
        }

        // A copy made by Instantiate shares the material but does not own it.
        internal override void OnCopied(Component original, Func<object, object> map)
        {
            ownInstance = null;
        }
    }
}
