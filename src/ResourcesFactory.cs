using System.Collections.Generic;

/// <summary>
/// Builds a list of resource models from a string of records separated by '%', each record read
/// by the given parser. Empty records are skipped, and a record the parser cannot read is logged
/// and skipped, so one bad entry does not lose the others.
/// </summary>
public static class ResourcesFactory
{
    public const char RECORD_SEPARATOR = '%';

    public static List<T> Get<T>(string rawData, ResourcesParser<T> parser) where T : BaseResourceModel
    {
        List<T> result = new List<T>();
        if (string.IsNullOrEmpty(rawData) || parser == null)
        {
            return result;
        }

        string[] records = rawData.Split(RECORD_SEPARATOR);
        for (int i = 0; i < records.Length; i++)
        {
            string record = records[i].Trim();
            if (record.Length == 0)
            {
                continue;
            }

            try
            {
                T model = parser.ParseSingle(record);
                if (model != null)
                {
                    result.Add(model);
                }
            }
            catch (System.Exception ex)
            {
                UnityEngine.Debug.LogError("ResourcesFactory: cannot read \"" + record + "\": " + ex.Message);
            }
        }

        return result;
    }
}
