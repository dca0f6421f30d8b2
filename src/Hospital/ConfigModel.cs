using Amazon.DynamoDBv2.DataModel;

namespace Hospital
{
    /// <summary>
    /// One server option row, e.g. "version": Value holds the lowest client version the server
    /// still accepts and Maintenance tells whether the service is down for maintenance.
    /// </summary>
    [DynamoDBTable("Config")]
    public class ConfigModel
    {
        [DynamoDBHashKey]
        public string Key;

        [DynamoDBProperty]
        public string Value;

        [DynamoDBProperty]
        public bool Maintenance;

        public bool IsInMaintenanceMode()
        {
            return Maintenance;
        }
    }
}
