// Stand-in for Amazon.DynamoDBv2.DataModel.DynamoDBContext (AWS SDK for Unity): callback-style load, save, delete and query of items kept as JSON files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Amazon.DynamoDBv2.DocumentModel;
using Newtonsoft.Json.Linq;

namespace Amazon.DynamoDBv2.DataModel
{
    /// <summary>
    /// Tables live under the folder named by AWS_STANDIN_DATA (default "run/dynamodb" in the current directory).
    /// The file work is done at the call; the callback runs later on the frame loop.
    /// </summary>
    public class DynamoDBContext
    {
        const string DataFolderVariable = "AWS_STANDIN_DATA";
        static readonly Regex andSplit = new Regex(@"\s+AND\s+", RegexOptions.IgnoreCase);
        static readonly Regex equality = new Regex(@"^\s*(#?[A-Za-z0-9_.\-]+)\s*=\s*(:[A-Za-z0-9_]+)\s*$");

        readonly TableStore store;

        public DynamoDBContext(IAmazonDynamoDB client, DynamoDBContextConfig config)
        {
            if (client == null)
            {
                throw new ArgumentNullException("client");
            }
            // Here client and config are only null-checked or ignored. Items go to JSON files
            // under DataRoot, so settings such as a table name prefix or consistent reads have no
            // effect. The SDK sends every request through the client instead.
            store = new TableStore(DataRoot());
        }

        /// <summary>The folder holding the tables (and the Cognito identity file).</summary>
        internal static string DataRoot()
        {
            string folder = Environment.GetEnvironmentVariable(DataFolderVariable);
            return string.IsNullOrEmpty(folder) ? Path.Combine(Environment.CurrentDirectory, "run", "dynamodb") : folder;
        }

        public void LoadAsync<T>(object hashKey, AmazonDynamoDBCallback<T> callback)
        {
            Answer(callback, () => LoadItem<T>(hashKey, null, false));
        }

        public void LoadAsync<T>(object hashKey, object rangeKey, AmazonDynamoDBCallback<T> callback)
        {
            Answer(callback, () => LoadItem<T>(hashKey, rangeKey, true));
        }

        /// <summary>Writes the item's stored members over what the table holds for its key; a null member removes its attribute.</summary>
        public void SaveAsync<T>(T value, AmazonDynamoDBCallback callback)
        {
            Answer(callback, () =>
            {
                ItemMap map = MapOf(value);
                store.Update(map.TableName, FileOf(map, value), map.ToAttributes(value));
            });
        }

        public void DeleteAsync<T>(T value, AmazonDynamoDBCallback callback)
        {
            Answer(callback, () =>
            {
                ItemMap map = MapOf(value);
                store.Delete(map.TableName, FileOf(map, value));
            });
        }

        public void DeleteAsync<T>(object hashKey, AmazonDynamoDBCallback callback)
        {
            Answer(callback, () =>
            {
                ItemMap map = ItemMap.For(typeof(T));
                store.Delete(map.TableName, KeyFile(map, hashKey, null, false));
            });
        }

        public void DeleteAsync<T>(object hashKey, object rangeKey, AmazonDynamoDBCallback callback)
        {
            Answer(callback, () =>
            {
                ItemMap map = ItemMap.For(typeof(T));
                store.Delete(map.TableName, KeyFile(map, hashKey, rangeKey, true));
            });
        }

        /// <summary>A search over every item with this hash key, in range-key order; it reads the table when a page is asked for.</summary>
        public void QueryAsync<T>(object hashKey, AmazonDynamoDBCallback<AsyncSearch<T>> callback)
        {
            Answer(callback, () =>
            {
                ItemMap map = ItemMap.For(typeof(T));
                List<KeyValuePair<string, string>> conditions = new List<KeyValuePair<string, string>>();
                conditions.Add(new KeyValuePair<string, string>(map.HashKey.AttributeName, ItemMap.KeyText(map.HashKey, hashKey)));
                string sortAttribute = map.RangeKey == null ? null : map.RangeKey.AttributeName;
                return new AsyncSearch<T>(() => Query<T>(map, conditions, sortAttribute, false), 0);
            });
        }

        public void FromQueryAsync<T>(QueryOperationConfig queryConfig, AmazonDynamoDBCallback<AsyncSearch<T>> callback)
        {
            FromQueryAsync(queryConfig, null, callback);
        }

        /// <summary>
        /// A search by KeyExpression (equality conditions joined by AND). Without IndexName it must name the hash key and
        /// reads in range-key order; with an IndexName "Hash-Sort-index" it reads in order of the Sort attribute.
        /// Limit sets the page size, BackwardSearch reverses the order.
        /// </summary>
        public void FromQueryAsync<T>(QueryOperationConfig queryConfig, DynamoDBOperationConfig operationConfig, AmazonDynamoDBCallback<AsyncSearch<T>> callback)
        {
            Answer(callback, () =>
            {
                if (queryConfig == null)
                {
                    throw new ArgumentNullException("queryConfig");
                }
                ItemMap map = ItemMap.For(typeof(T));
                string indexName = !string.IsNullOrEmpty(queryConfig.IndexName) ? queryConfig.IndexName
                    : operationConfig != null ? operationConfig.IndexName : null;
                Expression keyExpression = queryConfig.KeyExpression;
                bool backward = queryConfig.BackwardSearch;
                return new AsyncSearch<T>(() =>
                {
                    List<KeyValuePair<string, string>> conditions = KeyConditions(keyExpression);
                    string sortAttribute;
                    if (string.IsNullOrEmpty(indexName))
                    {
                        if (!conditions.Any(c => c.Key == map.HashKey.AttributeName))
                        {
                            throw new InvalidOperationException("Query condition misses the hash key " + map.HashKey.AttributeName + " of table " + map.TableName + ".");
                        }
                        sortAttribute = map.RangeKey == null ? null : map.RangeKey.AttributeName;
                    }
                    else
                    {
                        // The sort attribute is taken from the index name. The SDK uses the range
                        // key defined on the index itself, so an index named any other way gives
                        // unordered results here.
                        sortAttribute = IndexSortAttribute(indexName, conditions);
                    }
                    return Query<T>(map, conditions, sortAttribute, backward);
                }, queryConfig.Limit);
            });
        }

        public BatchGet<T> CreateBatchGet<T>()
        {
            return new BatchGet<T>(this);
        }

        internal T LoadItem<T>(object hashKey, object rangeKey, bool rangeGiven)
        {
            ItemMap map = ItemMap.For(typeof(T));
            JObject stored = store.Read(map.TableName, KeyFile(map, hashKey, rangeKey, rangeGiven));
            return stored == null ? default(T) : (T)map.FromAttributes(stored);
        }

        internal static string KeyFile(ItemMap map, object hashKey, object rangeKey, bool rangeGiven)
        {
            string hashText = ItemMap.KeyText(map.HashKey, hashKey);
            if (map.RangeKey == null)
            {
                if (rangeGiven)
                {
                    throw new InvalidOperationException("Table " + map.TableName + " has no range key, but one was given.");
                }
                return ItemMap.FileName(hashText, null);
            }
            if (!rangeGiven)
            {
                throw new InvalidOperationException("Table " + map.TableName + " has the range key " + map.RangeKey.AttributeName + "; it must be given.");
            }
            return ItemMap.FileName(hashText, ItemMap.KeyText(map.RangeKey, rangeKey));
        }

        static ItemMap MapOf(object value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }
            return ItemMap.For(value.GetType());
        }

        static string FileOf(ItemMap map, object value)
        {
            object rangeKey = map.RangeKey == null ? null : map.RangeKey.GetValue(value);
            return KeyFile(map, map.HashKey.GetValue(value), rangeKey, map.RangeKey != null);
        }

        List<T> Query<T>(ItemMap map, List<KeyValuePair<string, string>> conditions, string sortAttribute, bool backward)
        {
            // Every item of the table is read and kept only when each condition matches its
            // attribute's exact text, unlike the SDK, which asks the service for the key range.
            IEnumerable<JObject> matches = store.ReadAll(map.TableName).Where(item => conditions.All(condition =>
            {
                JToken token;
                return item.TryGetValue(condition.Key, out token) && TokenText(token) == condition.Value;
            }));
            if (sortAttribute != null)
            {
                matches = matches.OrderBy(item => item[sortAttribute], Comparer<JToken>.Create(CompareSortValues));
            }
            List<JObject> ordered = matches.ToList();
            if (backward)
            {
                ordered.Reverse();
            }
            return ordered.Select(item => (T)map.FromAttributes(item)).ToList();
        }

        // "#k = :v AND #r = :w" into (attribute name, value text) pairs.
        static List<KeyValuePair<string, string>> KeyConditions(Expression expression)
        {
            if (expression == null || string.IsNullOrEmpty(expression.ExpressionStatement))
            {
                throw new ArgumentException("The query has no KeyExpression.");
            }
            List<KeyValuePair<string, string>> conditions = new List<KeyValuePair<string, string>>();
            foreach (string part in andSplit.Split(expression.ExpressionStatement.Trim()))
            {
                Match match = equality.Match(part);
                if (!match.Success)
                {
                    // Only equality conditions are accepted here. The SDK also takes begins_with,
                    // BETWEEN and the comparisons <, <=, > and >= on the sort key.
                    throw new NotSupportedException("Key condition \"" + part + "\" is not of the form name = :value.");
                }
                string name = match.Groups[1].Value;
                if (name.StartsWith("#", StringComparison.Ordinal))
                {
                    if (expression.ExpressionAttributeNames == null || !expression.ExpressionAttributeNames.TryGetValue(name, out name))
                    {
                        throw new ArgumentException("Expression attribute name " + match.Groups[1].Value + " is not defined.");
                    }
                }
                DynamoDBEntry entry;
                if (expression.ExpressionAttributeValues == null || !expression.ExpressionAttributeValues.TryGetValue(match.Groups[2].Value, out entry))
                {
                    throw new ArgumentException("Expression attribute value " + match.Groups[2].Value + " is not defined.");
                }
                Primitive primitive = entry as Primitive;
                string text = primitive == null || primitive.Value == null ? null : ItemMap.ScalarText(primitive.Value);
                if (string.IsNullOrEmpty(text))
                {
                    throw new ArgumentException("Expression attribute value " + match.Groups[2].Value + " must be a non-empty string or a number.");
                }
                conditions.Add(new KeyValuePair<string, string>(name, text));
            }
            return conditions;
        }

        // The sort attribute of an index named "<HashAttribute>-<SortAttribute>-index"; null when the name does not tell.
        static string IndexSortAttribute(string indexName, List<KeyValuePair<string, string>> conditions)
        {
            const string suffix = "-index";
            if (!indexName.EndsWith(suffix, StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }
            string keys = indexName.Substring(0, indexName.Length - suffix.Length);
            foreach (KeyValuePair<string, string> condition in conditions)
            {
                string prefix = condition.Key + "-";
                if (keys.StartsWith(prefix, StringComparison.Ordinal) && keys.Length > prefix.Length)
                {
                    return keys.Substring(prefix.Length);
                }
            }
            return null;
        }

        static string TokenText(JToken token)
        {
            JValue value = token as JValue;
            return value == null || value.Value == null ? null : ItemMap.ScalarText(value.Value);
        }

        // Absent values first, then numbers by value, then strings in ordinal order.
        static int CompareSortValues(JToken a, JToken b)
        {
            object x = a is JValue ? ((JValue)a).Value : null;
            object y = b is JValue ? ((JValue)b).Value : null;
            if (x == null || y == null)
            {
                return (x == null ? 0 : 1) - (y == null ? 0 : 1);
            }
            bool xNumber = a.Type == JTokenType.Integer || a.Type == JTokenType.Float;
            bool yNumber = b.Type == JTokenType.Integer || b.Type == JTokenType.Float;
            if (xNumber && yNumber)
            {
                if (x is long && y is long)
                {
                    return ((long)x).CompareTo((long)y);
                }
                return Convert.ToDouble(x).CompareTo(Convert.ToDouble(y));
            }
            if (xNumber != yNumber)
            {
                return xNumber ? -1 : 1;
            }
            return string.CompareOrdinal(Convert.ToString(x, System.Globalization.CultureInfo.InvariantCulture), Convert.ToString(y, System.Globalization.CultureInfo.InvariantCulture));
        }

        internal static void Answer<TResult>(AmazonDynamoDBCallback<TResult> callback, Func<TResult> work)
        {
            TResult value = default(TResult);
            Exception error = null;
            try
            {
                value = work();
            }
            catch (Exception ex)
            {
                error = ex;
            }
            if (callback != null)
            {
                AmazonDynamoDBResult<TResult> result = new AmazonDynamoDBResult<TResult>(value, error);
                FrameCallbacks.Enqueue(() => callback(result));
            }
        }

        internal static void Answer(AmazonDynamoDBCallback callback, Action work)
        {
            Exception error = null;
            try
            {
                work();
            }
            catch (Exception ex)
            {
                error = ex;
            }
            if (callback != null)
            {
                AmazonDynamoDBResult result = new AmazonDynamoDBResult(error);
                FrameCallbacks.Enqueue(() => callback(result));
            }
        }
    }
}
