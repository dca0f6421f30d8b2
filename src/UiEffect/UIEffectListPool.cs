/*
 * Keeps one static pool of List<T> per element type. Get takes a list from the pool and Release
 * returns it, and the clearing callback makes sure a reused list comes back empty.
 */
using System.Collections.Generic;
using UnityEngine.Events;
using System;

namespace UiEffect
{
    public static class UiEffectListPool<T>
    {
        // Object pool.
        private static readonly UiEffectObjectPool<List<T>> s_ListPool = new UiEffectObjectPool<List<T>>(null, l => { l.Clear(); });

        /// <summary>
        /// Get new element.
        /// </summary>
        public static List<T> Get()
        {
            return s_ListPool.Get();
        }


        /// <summary>
        /// Release element.
        /// </summary>
        public static void Release(List<T> toRelease)
        {
            s_ListPool.Release(toRelease);
        }
    }
}
