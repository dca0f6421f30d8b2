// Stand-in for the AWS SDK for Unity's main-thread dispatcher: queued callbacks run on the frame loop.
using System;
using System.Collections.Concurrent;

namespace Amazon
{
    /// <summary>Thread-safe queue of SDK callbacks, drained once per frame from UnityEngine.PlayerLoop.onUpdate.</summary>
    internal static class FrameCallbacks
    {
        static readonly ConcurrentQueue<Action> queue = new ConcurrentQueue<Action>();
        static readonly object subscribeLock = new object();
        static bool subscribed;

        public static void Enqueue(Action callback)
        {
            if (callback == null)
            {
                return;
            }
            queue.Enqueue(callback);
            if (!subscribed)
            {
                lock (subscribeLock)
                {
                    if (!subscribed)
                    {
                        UnityEngine.PlayerLoop.onUpdate += Drain;
                        subscribed = true;
                    }
                }
            }
        }

        /// <summary>The game ended (the player loop was reset): callbacks of its requests go with it, as with a closed process.</summary>
        public static void Clear()
        {
            Action callback;
            while (queue.TryDequeue(out callback)) { }
        }

        // Runs what was queued before this frame's drain began; callbacks queued meanwhile wait for the next frame.
        static void Drain()
        {
            int count = queue.Count;
            for (int i = 0; i < count; i++)
            {
                Action callback;
                if (!queue.TryDequeue(out callback))
                {
                    break;
                }
                try
                {
                    callback();
                }
                catch (Exception ex)
                {
                    // As in Unity, an exception in one callback is reported and the others still run.
                    UnityEngine.Debug.LogException(ex);
                }
            }
        }
    }
}
