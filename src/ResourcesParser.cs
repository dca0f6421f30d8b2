/// <summary>
/// Base for text parsers of resource models. A record is split on SEPARATOR into rawDataArray, and
/// its first field names a Resource enum value; subclasses read the remaining fields and write
/// models back in the same layout.
/// </summary>
public abstract class ResourcesParser<T> where T : BaseResourceModel
{
    private const string DATA_NULL_OR_EMPTY = "data Null or empty";
    private const string ARRAY_EMPTY = "Array empty";
    protected int TYPE_INDEX = 0;
    protected char SEPARATOR = ';';

    /// <summary>
    /// Holds the fields from the latest ParseType call so subclasses can read them afterward; each
    /// parse overwrites them.
    /// </summary>
    protected string[] rawDataArray;

    protected BaseResourceModel.Resource ParseType(string rawData)
    {
        if (string.IsNullOrEmpty(rawData))
        {
            new System.Exception(DATA_NULL_OR_EMPTY);
        }
        rawDataArray = rawData.Split(SEPARATOR);
        if (rawDataArray.Length == 0)
        {
            new System.Exception(ARRAY_EMPTY);
        }
        // Enum.Parse is case-sensitive here and throws on a name that is not a Resource member;
        // numeric strings are also accepted.
        BaseResourceModel.Resource type = (BaseResourceModel.Resource)System.Enum.Parse(typeof(BaseResourceModel.Resource), rawDataArray[0]);
        return type;
    }

    public abstract T ParseSingle(string rawData);

    public abstract string SaveSingle(T data);
}
