using System.Collections.Generic;
using UnityEngine.Events;

namespace UiEffect
{
    /// <summary>
    /// Keeps released objects for reuse: Get hands back a released one (or a new one when none is
    /// left) and Release takes it back. The optional callbacks run on each object as it is got and
    /// as it is released.
    /// </summary>
    public class UiEffectObjectPool<T> where T : new()
    {
        private readonly Stack<T> m_Stack = new Stack<T>();
        private readonly UnityAction<T> m_ActionOnGet;
        private readonly UnityAction<T> m_ActionOnRelease;

        public UiEffectObjectPool(UnityAction<T> actionOnGet, UnityAction<T> actionOnRelease)
        {
            m_ActionOnGet = actionOnGet;
            m_ActionOnRelease = actionOnRelease;
        }

        /// <summary>
        /// Get new element.
        /// </summary>
        public T Get()
        {
            T element = m_Stack.Count == 0 ? new T() : m_Stack.Pop();
            if (m_ActionOnGet != null)
            {
                m_ActionOnGet(element);
            }
            return element;
        }

        /// <summary>
        /// Release element. An element already in the pool is not taken twice.
        /// </summary>
        public void Release(T element)
        {
            if (m_Stack.Count > 0 && m_Stack.Contains(element))
            {
                UnityEngine.Debug.LogError("Internal error. Trying to destroy object that is already released to pool.");
                return;
            }
            if (m_ActionOnRelease != null)
            {
                m_ActionOnRelease(element);
            }
            m_Stack.Push(element);
        }
    }
}
