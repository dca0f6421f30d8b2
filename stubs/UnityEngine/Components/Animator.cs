// Stand-in for UnityEngine.Animator (Unity engine): a parameter store and the state each layer was last told to play.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Of the state machine only the exit-time transitions run: time passes in the state a layer
    /// plays, over its clip's length, and a state whose transition's exit time is reached moves on;
    /// otherwise a layer stays in the state last played, and triggers stay set until ResetTrigger.
    /// Behaviours of the controller's states hear OnStateExit/OnStateEnter when the state of an
    /// active animator changes.
    /// </summary>
    public class Animator : Behaviour
    {
        internal const string BaseLayerName = "Base Layer";

        static readonly Dictionary<int, string> namesByHash = new Dictionary<int, string>();

        sealed class LayerState
        {
            public AnimatorStateInfo info;
            public RuntimeAnimatorController.State state;
        }

        RuntimeAnimatorController controller;
        Dictionary<int, bool> bools = new Dictionary<int, bool>();
        Dictionary<int, int> ints = new Dictionary<int, int>();
        Dictionary<int, float> floats = new Dictionary<int, float>();
        Dictionary<int, LayerState> layers = new Dictionary<int, LayerState>();

        public AnimatorCullingMode cullingMode { get; set; }

        /// <summary>Setting another controller starts over: parameters at their defaults, the default state.</summary>
        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return controller; }
            set
            {
                if (ReferenceEquals(controller, value)) return;
                controller = value;
                ResetToDefaults();
            }
        }

        /// <summary>The parameters the controller declares (copies), empty without a controller.</summary>
        public AnimatorControllerParameter[] parameters
        {
            get
            {
                if (controller == null) return new AnimatorControllerParameter[0];
                return controller.Parameters.Select(p => p.Copy()).ToArray();
            }
        }

        /// <summary>32-bit FNV-1a of the UTF-8 name: the same name always gives the same hash.</summary>
        public static int StringToHash(string name)
        {
            uint hash = 2166136261;
            foreach (byte b in Encoding.UTF8.GetBytes(name ?? ""))
            {
                hash ^= b;
                hash *= 16777619;
            }
            int result = unchecked((int)hash);
            lock (namesByHash)
            {
                namesByHash[result] = name ?? "";
            }
            return result;
        }

        public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }
        public void SetTrigger(int id) { bools[id] = true; }
        public void ResetTrigger(string name) { ResetTrigger(StringToHash(name)); }
        public void ResetTrigger(int id) { bools[id] = false; }

        /// <summary>Also reads a trigger, as in Unity.</summary>
        public bool GetBool(string name) { return GetBool(StringToHash(name)); }
        public bool GetBool(int id) { bool value; return bools.TryGetValue(id, out value) && value; }
        public void SetBool(string name, bool value) { SetBool(StringToHash(name), value); }
        public void SetBool(int id, bool value) { bools[id] = value; }

        public int GetInteger(string name) { return GetInteger(StringToHash(name)); }
        public int GetInteger(int id) { int value; return ints.TryGetValue(id, out value) ? value : 0; }
        public void SetInteger(string name, int value) { SetInteger(StringToHash(name), value); }
        public void SetInteger(int id, int value) { ints[id] = value; }

        public float GetFloat(string name) { return GetFloat(StringToHash(name)); }
        public float GetFloat(int id) { float value; return floats.TryGetValue(id, out value) ? value : 0f; }
        public void SetFloat(string name, float value) { SetFloat(StringToHash(name), value); }
        public void SetFloat(int id, float value) { floats[id] = value; }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            Play(StringToHash(stateName), layer, normalizedTime);
        }

        /// <summary>
        /// Puts the layer in the state at once. The hash may be a full path or a short name hash.
        /// Without a time, replaying the current state leaves it as it is (Unity does not restart it).
        /// </summary>
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            if (layer < 0) layer = 0;
            RuntimeAnimatorController.State state = layer == 0 && controller != null ? controller.FindState(stateNameHash) : null;
            float time = float.IsInfinity(normalizedTime) || float.IsNaN(normalizedTime) ? 0f : normalizedTime;

            LayerState next = new LayerState { state = state };
            if (state != null)
            {
                next.info = new AnimatorStateInfo(state.fullPathHash, state.shortNameHash, state.tagHash, time);
            }
            else
            {
                int fullPath, shortName;
                HashesFor(stateNameHash, layer, out fullPath, out shortName);
                next.info = new AnimatorStateInfo(fullPath, shortName, StringToHash(""), time);
            }

            LayerState previous;
            layers.TryGetValue(layer, out previous);
            if (previous != null && float.IsNegativeInfinity(normalizedTime) && previous.info.fullPathHash == next.info.fullPathHash)
            {
                return;
            }
            layers[layer] = next;

            if (!isActiveAndEnabled) return;
            if (previous != null && previous.state != null)
            {
                foreach (StateMachineBehaviour b in previous.state.behaviours) Notify(b, previous.info, layer, false);
            }
            if (state != null)
            {
                foreach (StateMachineBehaviour b in state.behaviours) Notify(b, next.info, layer, true);
            }
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            LayerState current;
            return layers.TryGetValue(layerIndex, out current) ? current.info : default(AnimatorStateInfo);
        }

        /// <summary>The clip of the current state (after overrides), or none.</summary>
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            LayerState current;
            if (controller == null || !layers.TryGetValue(layerIndex, out current) || current.state == null || current.state.clip == null)
            {
                return new AnimatorClipInfo[0];
            }
            return new[] { new AnimatorClipInfo(controller.MapClip(current.state.clip), 1f) };
        }

        /// <summary>Evaluates the animator at once, the given seconds passing in each layer's state.</summary>
        public void Update(float deltaTime)
        {
            Advance(deltaTime);
        }

        void Update()
        {
            Advance(Time.deltaTime);
        }

        // Time passes in each layer's state; at its transition's exit time the layer moves on.
        void Advance(float deltaTime)
        {
            foreach (KeyValuePair<int, LayerState> layer in layers.ToArray())
            {
                RuntimeAnimatorController.State state = layer.Value.state;
                AnimationClip clip = state == null || state.clip == null ? null : controller.MapClip(state.clip);
                if (clip == null || clip.length <= 0f) continue;
                AnimatorStateInfo info = layer.Value.info;
                float time = info.normalizedTime + deltaTime / clip.length;
                layer.Value.info = new AnimatorStateInfo(info.fullPathHash, info.shortNameHash, info.tagHash, time);
                if (state.exit != null && time >= state.exitTime) Play(state.exit.fullPathHash, layer.Key, 0f);
            }
        }

        // A copy made by Instantiate starts from the controller's defaults, with stores of its own.
        internal override void OnCopied(Component original, Func<object, object> map)
        {
            bools = new Dictionary<int, bool>();
            ints = new Dictionary<int, int>();
            floats = new Dictionary<int, float>();
            layers = new Dictionary<int, LayerState>();
            ResetToDefaults();
        }

        // Unity resets an animator that is turned off (keepAnimatorControllerStateOnDisable is false).
        void OnDisable()
        {
            ResetToDefaults();
        }

        void ResetToDefaults()
        {
            bools.Clear();
            ints.Clear();
            floats.Clear();
            layers.Clear();
            if (controller == null) return;
            foreach (AnimatorControllerParameter p in controller.Parameters)
            {
                switch (p.type)
                {
                    case AnimatorControllerParameterType.Float: floats[p.nameHash] = p.defaultFloat; break;
                    case AnimatorControllerParameterType.Int: ints[p.nameHash] = p.defaultInt; break;
                    case AnimatorControllerParameterType.Bool: bools[p.nameHash] = p.defaultBool; break;
                    case AnimatorControllerParameterType.Trigger: bools[p.nameHash] = false; break;
                }
            }
            RuntimeAnimatorController.State first = controller.States.FirstOrDefault();
            if (first != null)
            {
                layers[0] = new LayerState
                {
                    state = first,
                    info = new AnimatorStateInfo(first.fullPathHash, first.shortNameHash, first.tagHash, 0f)
                };
            }
        }

        /// <summary>Full path and short name hashes of a state known only by a hash, from the names hashed so far.</summary>
        static void HashesFor(int hash, int layer, out int fullPath, out int shortName)
        {
            fullPath = shortName = hash;
            string name;
            lock (namesByHash)
            {
                if (!namesByHash.TryGetValue(hash, out name)) return;
            }
            int dot = name.LastIndexOf('.');
            if (dot >= 0)
            {
                shortName = StringToHash(name.Substring(dot + 1));
            }
            else if (layer == 0)
            {
                fullPath = StringToHash(BaseLayerName + "." + name);
            }
        }

        void Notify(StateMachineBehaviour behaviour, AnimatorStateInfo info, int layer, bool enter)
        {
            if (behaviour == null) return;
            try
            {
                if (enter) behaviour.OnStateEnter(this, info, layer);
                else behaviour.OnStateExit(this, info, layer);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
}
