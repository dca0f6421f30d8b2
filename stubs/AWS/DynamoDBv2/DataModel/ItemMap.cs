// Stand-in for the AWS SDK for Unity's item storage config: which members of a class are stored, under which attribute names.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using Amazon.DynamoDBv2.DocumentModel;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Amazon.DynamoDBv2.DataModel
{
    /// <summary>One stored member: its attribute name, its type and its converter, if any.</summary>
    internal sealed class StoredMember
    {
        public string AttributeName;
        public MemberInfo Member;
        public Type ValueType;
        public IPropertyConverter Converter;

        public object GetValue(object item)
        {
            FieldInfo field = Member as FieldInfo;
            return field != null ? field.GetValue(item) : ((PropertyInfo)Member).GetValue(item);
        }

        public void SetValue(object item, object value)
        {
            FieldInfo field = Member as FieldInfo;
            if (field != null)
            {
                field.SetValue(item, value);
            }
            else
            {
                ((PropertyInfo)Member).SetValue(item, value);
            }
        }
    }

    /// <summary>The table and stored members of one class, read from its DynamoDB attributes.</summary>
    internal sealed class ItemMap
    {
        static readonly ConcurrentDictionary<Type, ItemMap> cache = new ConcurrentDictionary<Type, ItemMap>();
        static readonly JsonSerializer serializer = JsonSerializer.Create(new JsonSerializerSettings
        {
            DateParseHandling = DateParseHandling.None
        });

        public readonly Type Type;
        public readonly string TableName;
        public readonly List<StoredMember> Members = new List<StoredMember>();
        public readonly StoredMember HashKey;
        public readonly StoredMember RangeKey;

        public static ItemMap For(Type type)
        {
            ItemMap map;
            if (!cache.TryGetValue(type, out map))
            {
                map = new ItemMap(type);
                cache.TryAdd(type, map);
            }
            return map;
        }

        ItemMap(Type type)
        {
            Type = type;
            DynamoDBTableAttribute table = type.GetCustomAttribute<DynamoDBTableAttribute>(true);
            if (table == null || string.IsNullOrEmpty(table.TableName))
            {
                throw new InvalidOperationException("Type " + type.FullName + " has no [DynamoDBTable] attribute naming its table.");
            }
            TableName = table.TableName;

            HashSet<string> seenMembers = new HashSet<string>();
            const BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                List<MemberInfo> declared = new List<MemberInfo>(t.GetFields(flags));
                declared.AddRange(t.GetProperties(flags));
                foreach (MemberInfo member in declared)
                {
                    if (!seenMembers.Add(member.Name))
                    {
                        continue;
                    }
                    StoredMember stored = MakeMember(type, member);
                    if (stored == null)
                    {
                        continue;
                    }
                    foreach (StoredMember other in Members)
                    {
                        if (other.AttributeName == stored.AttributeName)
                        {
                            throw new InvalidOperationException("Type " + type.FullName + " stores two members as attribute " + stored.AttributeName + ".");
                        }
                    }
                    Members.Add(stored);
                    if (member.IsDefined(typeof(DynamoDBHashKeyAttribute), true))
                    {
                        if (HashKey != null)
                        {
                            throw new InvalidOperationException("Type " + type.FullName + " has more than one [DynamoDBHashKey].");
                        }
                        HashKey = stored;
                    }
                    else if (member.IsDefined(typeof(DynamoDBRangeKeyAttribute), true))
                    {
                        if (RangeKey != null)
                        {
                            throw new InvalidOperationException("Type " + type.FullName + " has more than one [DynamoDBRangeKey].");
                        }
                        RangeKey = stored;
                    }
                }
            }
            if (HashKey == null)
            {
                throw new InvalidOperationException("Type " + type.FullName + " has no [DynamoDBHashKey] member.");
            }
        }

        static StoredMember MakeMember(Type owner, MemberInfo member)
        {
            DynamoDBPropertyAttribute attribute = null;
            foreach (DynamoDBPropertyAttribute candidate in member.GetCustomAttributes<DynamoDBPropertyAttribute>(true))
            {
                // A key attribute wins over a plain [DynamoDBProperty] on the same member.
                if (attribute == null || candidate is DynamoDBHashKeyAttribute || candidate is DynamoDBRangeKeyAttribute)
                {
                    attribute = candidate;
                }
            }
            // A member without a DynamoDB attribute is not stored here. The SDK also stores public
            // properties that carry no attribute, unless they are marked [DynamoDBIgnore].
            if (attribute == null)
            {
                return null;
            }

            StoredMember stored = new StoredMember();
            stored.Member = member;
            stored.AttributeName = string.IsNullOrEmpty(attribute.AttributeName) ? member.Name : attribute.AttributeName;
            FieldInfo field = member as FieldInfo;
            PropertyInfo property = member as PropertyInfo;
            if (field != null)
            {
                if (field.IsInitOnly || field.IsLiteral)
                {
                    throw new InvalidOperationException("Stored field " + owner.FullName + "." + member.Name + " is read-only.");
                }
                stored.ValueType = field.FieldType;
            }
            else
            {
                if (!property.CanRead || !property.CanWrite || property.GetIndexParameters().Length > 0)
                {
                    throw new InvalidOperationException("Stored property " + owner.FullName + "." + member.Name + " needs a getter and a setter.");
                }
                stored.ValueType = property.PropertyType;
            }
            if (attribute.Converter != null)
            {
                if (!typeof(IPropertyConverter).IsAssignableFrom(attribute.Converter))
                {
                    throw new InvalidOperationException("Converter " + attribute.Converter.FullName + " of " + owner.FullName + "." + member.Name + " does not implement IPropertyConverter.");
                }
                stored.Converter = (IPropertyConverter)Activator.CreateInstance(attribute.Converter, true);
            }
            return stored;
        }

        /// <summary>Every stored member's value as JSON; a null token means the attribute is removed, as the SDK's save does for a null value.</summary>
        public Dictionary<string, JToken> ToAttributes(object item)
        {
            Dictionary<string, JToken> attributes = new Dictionary<string, JToken>();
            foreach (StoredMember member in Members)
            {
                object value = member.GetValue(item);
                JToken token;
                if (member.Converter != null)
                {
                    token = EntryToToken(member.Converter.ToEntry(value));
                }
                else
                {
                    // Without a converter, values are stored in Newtonsoft's JSON form, so lists
                    // and nested objects do not take the SDK's DynamoDB list, set or map types.
                    token = value == null ? null : JToken.FromObject(value, serializer);
                }
                attributes[member.AttributeName] = token;
            }
            return attributes;
        }

        /// <summary>A new item filled from the stored attributes; a member whose attribute is absent keeps its initial value.</summary>
        public object FromAttributes(JObject attributes)
        {
            object item = Activator.CreateInstance(Type, true);
            foreach (StoredMember member in Members)
            {
                JToken token;
                if (!attributes.TryGetValue(member.AttributeName, out token))
                {
                    continue;
                }
                if (member.Converter != null)
                {
                    member.SetValue(item, member.Converter.FromEntry(TokenToEntry(token)));
                }
                else if (token.Type == JTokenType.Null)
                {
                    if (!member.ValueType.IsValueType || Nullable.GetUnderlyingType(member.ValueType) != null)
                    {
                        member.SetValue(item, null);
                    }
                }
                else
                {
                    member.SetValue(item, token.ToObject(member.ValueType, serializer));
                }
            }
            return item;
        }

        /// <summary>The text form of a key value given by a caller, passed through the key member's converter if it has one.</summary>
        public static string KeyText(StoredMember key, object value)
        {
            if (key.Converter != null)
            {
                Primitive primitive = key.Converter.ToEntry(value) as Primitive;
                value = primitive == null ? null : primitive.Value;
            }
            if (value == null)
            {
                throw new ArgumentException("Key attribute " + key.AttributeName + " has no value.");
            }
            string text = ScalarText(value);
            if (text == null)
            {
                // Only string and number keys are accepted here, while the SDK also allows binary
                // keys.
                throw new NotSupportedException("Key attribute " + key.AttributeName + " must be a string or a number, not " + value.GetType().FullName + ".");
            }
            if (text.Length == 0)
            {
                throw new ArgumentException("Key attribute " + key.AttributeName + " may not be an empty string.");
            }
            return text;
        }

        /// <summary>Text of a string or a number (invariant culture); null for anything else.</summary>
        public static string ScalarText(object value)
        {
            if (value is string)
            {
                return (string)value;
            }
            if (value is float || value is double)
            {
                return ((IFormattable)value).ToString("R", CultureInfo.InvariantCulture);
            }
            if (value is byte || value is sbyte || value is short || value is ushort || value is int || value is uint
                || value is long || value is ulong || value is decimal || value is System.Numerics.BigInteger)
            {
                return ((IFormattable)value).ToString(null, CultureInfo.InvariantCulture);
            }
            return null;
        }

        /// <summary>The stored file name of an item: its escaped hash key, then its escaped range key if the table has one.</summary>
        public static string FileName(string hashText, string rangeText)
        {
            StringBuilder name = new StringBuilder();
            Escape(hashText, name);
            if (rangeText != null)
            {
                name.Append('_');
                Escape(rangeText, name);
            }
            name.Append(".json");
            return name.ToString();
        }

        // Letters, digits and '-' stay; every other UTF-8 byte becomes %XX, so '_' and '.' only ever come from FileName.
        public static void Escape(string text, StringBuilder into)
        {
            foreach (byte b in Encoding.UTF8.GetBytes(text))
            {
                char c = (char)b;
                if ((c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z') || (c >= '0' && c <= '9') || c == '-')
                {
                    into.Append(c);
                }
                else
                {
                    into.Append('%').Append(b.ToString("X2", CultureInfo.InvariantCulture));
                }
            }
        }

        static JToken EntryToToken(DynamoDBEntry entry)
        {
            if (entry == null)
            {
                return null;
            }
            Primitive primitive = entry as Primitive;
            if (primitive == null)
            {
                // Only Primitive entries are stored here. A converter that returns a list or a
                // document works with the SDK but throws in this stub.
                throw new NotSupportedException("Only Primitive entries can be stored, not " + entry.GetType().FullName + ".");
            }
            return primitive.Value == null ? JValue.CreateNull() : JToken.FromObject(primitive.Value, serializer);
        }

        static DynamoDBEntry TokenToEntry(JToken token)
        {
            JValue value = token as JValue;
            if (value == null)
            {
                throw new NotSupportedException("Stored attribute " + token.Path + " is not a scalar.");
            }
            if (value.Type == JTokenType.Null)
            {
                return new Primitive();
            }
            if (value.Type == JTokenType.String)
            {
                return new Primitive((string)value.Value);
            }
            Primitive primitive = new Primitive();
            primitive.Value = value.Value;
            return primitive;
        }
    }
}
