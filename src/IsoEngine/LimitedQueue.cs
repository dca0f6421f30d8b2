/*
 * Enqueue removes the oldest item first whenever Count has reached Limit.
 */
using System.Collections.Generic;

namespace IsoEngine
{
    public class LimitedQueue<T> : Queue<T>
    {
        private int limit = -1;
        public int Limit
        {
            set { limit = value; }
            get { return limit; }
        }

        /// <summary>
        /// The limit also sets the initial capacity.
        /// </summary>
        public LimitedQueue(int limit) : base(limit)
        {
            Limit = limit;
        }

        public void Enqueue(T item)
        {
            if (Count >= Limit)
            {
                Dequeue();
            }

            base.Enqueue(item);
        }
    }
}
