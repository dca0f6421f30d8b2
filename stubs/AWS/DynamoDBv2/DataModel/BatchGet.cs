// Stand-in for Amazon.DynamoDBv2.DataModel.BatchGet<T> (AWS SDK for Unity): loads many items of one table by key.
using System.Collections.Generic;

namespace Amazon.DynamoDBv2.DataModel
{
    public class BatchGet<T>
    {
        readonly DynamoDBContext context;
        readonly List<object> hashKeys = new List<object>();

        internal BatchGet(DynamoDBContext context)
        {
            this.context = context;
            Results = new List<T>();
        }

        /// <summary>The items found by the last ExecuteAsync; keys with no item are left out.</summary>
        public List<T> Results { get; private set; }

        public void AddKey(object hashKey)
        {
            hashKeys.Add(hashKey);
        }

        public void ExecuteAsync(AmazonDynamoDBCallback callback)
        {
            DynamoDBContext.Answer(callback, () =>
            {
                ItemMap map = ItemMap.For(typeof(T));
                List<T> found = new List<T>();
                HashSet<string> seen = new HashSet<string>();
                foreach (object hashKey in hashKeys)
                {
                    // A key given twice is read once.
                    if (!seen.Add(DynamoDBContext.KeyFile(map, hashKey, null, false)))
                    {
                        continue;
                    }
                    T item = context.LoadItem<T>(hashKey, null, false);
                    if (item != null)
                    {
                        found.Add(item);
                    }
                }
                Results = found;
            });
        }
    }
}
