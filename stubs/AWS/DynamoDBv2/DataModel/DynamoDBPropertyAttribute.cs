// Stand-in for Amazon.DynamoDBv2.DataModel.DynamoDBPropertyAttribute (AWS SDK for Unity): marks a stored field or property.
using System;

namespace Amazon.DynamoDBv2.DataModel
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, Inherited = true, AllowMultiple = false)]
    public class DynamoDBPropertyAttribute : Attribute
    {
        public DynamoDBPropertyAttribute()
        {
        }

        public DynamoDBPropertyAttribute(string attributeName)
        {
            AttributeName = attributeName;
        }

        /// <summary>converter: a type implementing IPropertyConverter that turns the value into a DynamoDBEntry and back.</summary>
        public DynamoDBPropertyAttribute(Type converter)
        {
            Converter = converter;
        }

        public DynamoDBPropertyAttribute(string attributeName, Type converter)
        {
            AttributeName = attributeName;
            Converter = converter;
        }

        /// <summary>The stored attribute's name; null for the member's own name.</summary>
        public string AttributeName { get; private set; }

        public Type Converter { get; private set; }
    }
}
