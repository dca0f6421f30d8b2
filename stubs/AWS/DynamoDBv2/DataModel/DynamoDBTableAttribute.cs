// Stand-in for Amazon.DynamoDBv2.DataModel.DynamoDBTableAttribute (AWS SDK for Unity): names the table a class is stored in.
using System;

namespace Amazon.DynamoDBv2.DataModel
{
    [AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = false)]
    public sealed class DynamoDBTableAttribute : Attribute
    {
        public DynamoDBTableAttribute(string tableName)
        {
            TableName = tableName;
        }

        public string TableName { get; private set; }
    }
}
