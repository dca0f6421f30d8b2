// Stand-in for the DynamoDB service behind the AWS SDK for Unity: each table is a folder of JSON files, one per item.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Amazon.DynamoDBv2.DataModel
{
    /// <summary>Reads and writes item files under a root folder; all file work is serialized by one lock.</summary>
    internal sealed class TableStore
    {
        static readonly object fileLock = new object();

        readonly string root;

        public TableStore(string root)
        {
            this.root = root;
        }

        string TableFolder(string tableName)
        {
            StringBuilder name = new StringBuilder();
            ItemMap.Escape(tableName, name);
            return Path.Combine(root, name.ToString());
        }

        /// <summary>The stored item, or null when there is none.</summary>
        public JObject Read(string tableName, string fileName)
        {
            lock (fileLock)
            {
                string path = Path.Combine(TableFolder(tableName), fileName);
                return File.Exists(path) ? Parse(File.ReadAllText(path), path) : null;
            }
        }

        /// <summary>Sets the given attributes on the item (creating it if absent); a null value removes that attribute.</summary>
        public void Update(string tableName, string fileName, Dictionary<string, JToken> attributes)
        {
            lock (fileLock)
            {
                string folder = TableFolder(tableName);
                string path = Path.Combine(folder, fileName);
                JObject item = File.Exists(path) ? Parse(File.ReadAllText(path), path) : new JObject();
                foreach (KeyValuePair<string, JToken> attribute in attributes)
                {
                    if (attribute.Value == null)
                    {
                        item.Remove(attribute.Key);
                    }
                    else
                    {
                        item[attribute.Key] = attribute.Value;
                    }
                }
                Directory.CreateDirectory(folder);
                string temporary = path + ".tmp";
                File.WriteAllText(temporary, item.ToString(Formatting.Indented));
                File.Move(temporary, path, true);
            }
        }

        /// <summary>Removes the item; removing an item that is not there is no error, as in DynamoDB.</summary>
        public void Delete(string tableName, string fileName)
        {
            lock (fileLock)
            {
                string path = Path.Combine(TableFolder(tableName), fileName);
                if (File.Exists(path))
                {
                    File.Delete(path);
                }
            }
        }

        /// <summary>Every item of the table, in file-name order.</summary>
        public List<JObject> ReadAll(string tableName)
        {
            lock (fileLock)
            {
                List<JObject> items = new List<JObject>();
                string folder = TableFolder(tableName);
                if (!Directory.Exists(folder))
                {
                    return items;
                }
                string[] paths = Directory.GetFiles(folder, "*.json");
                Array.Sort(paths, StringComparer.Ordinal);
                foreach (string path in paths)
                {
                    items.Add(Parse(File.ReadAllText(path), path));
                }
                return items;
            }
        }

        static JObject Parse(string text, string path)
        {
            try
            {
                using (JsonTextReader reader = new JsonTextReader(new StringReader(text)))
                {
                    reader.DateParseHandling = DateParseHandling.None;
                    return JObject.Load(reader);
                }
            }
            catch (JsonException ex)
            {
                throw new InvalidDataException("Stored item " + path + " is not a JSON object: " + ex.Message, ex);
            }
        }
    }
}
