// Stand-in for the Unity engine's player loop: the one public entry the host and the tests call to step frames.
using System;
using System.Collections.Concurrent;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        static readonly ConcurrentQueue<Action> posted = new ConcurrentQueue<Action>();

        /// <summary>The length of one frame when the caller gives none: thirty frames a second.</summary>
        public const float DefaultDeltaTime = 1f / 30f;

        /// <summary>Raised once a frame after every Update (MEC's Update segment and SDK callbacks run here).</summary>
        public static event Action onUpdate;

        /// <summary>Raised once a frame after every LateUpdate.</summary>
        public static event Action onLateUpdate;

        /// <summary>Queues an action for the next frame's update phase; safe from any thread.</summary>
        public static void Post(Action action)
        {
            posted.Enqueue(action);
        }

        public static void Step()
        {
            Step(1, DefaultDeltaTime);
        }

        public static void Step(int frames)
        {
            Step(frames, DefaultDeltaTime);
        }

        public static void Step(int frames, float deltaTime)
        {
            for (int i = 0; i < frames; i++) StepOne(deltaTime);
        }

        /// <summary>Steps frames of the given length until the time has passed (for timers of minutes or hours).</summary>
        public static void Advance(float seconds, float deltaTime = 1f)
        {
            int frames = (int)Math.Ceiling(seconds / deltaTime);
            Step(frames, deltaTime);
        }

        static void StepOne(float deltaTime)
        {
            Time.Advance(deltaTime);
            SceneManagement.SceneManager.ProcessPendingLoad();
            Lifetime.RunPendingStarts();
            Lifetime.CallOnActive("Update");
            Action action;
            while (posted.TryDequeue(out action)) Run(action);
            Raise(onUpdate);
            Invokes.Tick();
            Coroutines.Tick(false);
            Lifetime.CallOnActive("LateUpdate");
            Raise(onLateUpdate);
            Coroutines.Tick(true);
            Lifetime.ProcessDestroys();
        }

        static void Raise(Action handlers)
        {
            if (handlers == null) return;
            foreach (Action handler in handlers.GetInvocationList()) Run(handler);
        }

        static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        /// <summary>Destroys every object and clears the clocks, as a fresh start of the player does (tests call it between runs).</summary>
        public static void Reset()
        {
            foreach (GameObject root in Lifetime.Roots()) Lifetime.DestroyImmediate(root);
            Lifetime.Reset();
            Coroutines.Clear();
            Invokes.Clear();
            Action action;
            while (posted.TryDequeue(out action)) { }
            Amazon.FrameCallbacks.Clear();
            Time.Reset();
            Input.Reset();
            SceneManagement.SceneManager.Reset();
        }
    }
}
