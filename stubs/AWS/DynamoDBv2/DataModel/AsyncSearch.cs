// Stand-in for Amazon.DynamoDBv2.DataModel.AsyncSearch<T> (AWS SDK for Unity): the pages of a query's results.
using System;
using System.Collections.Generic;

namespace Amazon.DynamoDBv2.DataModel
{
    /// <summary>Runs its query on the first page asked for, then hands the results out page by page.</summary>
    public class AsyncSearch<T>
    {
        readonly Func<List<T>> run;
        readonly int pageSize;
        readonly object pageLock = new object();
        List<T> items;
        int position;

        internal AsyncSearch(Func<List<T>> run, int pageSize)
        {
            this.run = run;
            this.pageSize = pageSize;
        }

        /// <summary>The next page (Limit items, or all that are left without a Limit); empty once the search is done.</summary>
        public void GetNextSetAsync(AmazonDynamoDBCallback<List<T>> callback)
        {
            DynamoDBContext.Answer(callback, () => Take(pageSize > 0 ? pageSize : int.MaxValue));
        }

        /// <summary>Every item not yet handed out.</summary>
        public void GetRemainingAsync(AmazonDynamoDBCallback<List<T>> callback)
        {
            DynamoDBContext.Answer(callback, () => Take(int.MaxValue));
        }

        List<T> Take(int count)
        {
            lock (pageLock)
            {
                if (items == null)
                {
                    items = run();
                }
                int taken = Math.Min(count, items.Count - position);
                List<T> page = items.GetRange(position, taken);
                position += taken;
                return page;
            }
        }
    }
}
