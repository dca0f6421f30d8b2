/*
 * Keeps request parameters in a string dictionary keyed by the enum names. The constructor fills
 * it with defaults, and subclass factory methods then overwrite entries through SetHeaderParam.
 * Callers read the values back either as one query string from Parse or one at a time through
 * GetVersion and GetLanguageCode.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public abstract class ConnectionHeader : IConnectionHeader
{
    private const int defaultDatabaseVersion = 1;

    public enum HeaderParamType
    {
        empty,
        databaseVersion,
        clientVersion,
        language,
        chapterId,
        level,
        forceVersion,
    };

    private Dictionary<string, string> headerData = new Dictionary<string, string>();

    public ConnectionHeader()
    {
        // This calls a virtual method, so a subclass override runs before the subclass constructor
        // body.
        SetDefaultHeaderParams();
    }

    public virtual void SetDefaultHeaderParams()
    {
        SetHeaderParam(ConnectionHeader.HeaderParamType.clientVersion, Hospital.LoadingGame.version);
        /// accidentally we use this field in API param not header param
        /// do not change it and this form because it can be reused and changed in child classes
        SetHeaderParam(ConnectionHeader.HeaderParamType.databaseVersion, ((int)ConnectionHeader.HeaderParamType.databaseVersion).ToString());
    }

    public string Parse()
    {
        string parameters = string.Empty;
        foreach (var key in headerData.Keys)
        {
            // Each pair ends with '&', so databaseVersion "1" and language "en" produce pieces
            // like "databaseVersion=1&language=en&"; values are inserted exactly as stored.
            parameters = string.Format("{0}{1}={2}&", parameters, key, headerData[key]);
        }
        return parameters;
    }

	public int GetVersion()
	{
        if(headerData.ContainsKey(ConnectionHeader.HeaderParamType.databaseVersion.ToString()))
		{
			int value = defaultDatabaseVersion;
			// TryParse sets value to 0 when the stored text is not a number, so
			// defaultDatabaseVersion is returned only when the key is absent.
			Int32.TryParse(headerData[ConnectionHeader.HeaderParamType.databaseVersion.ToString()], out value);
			return value;
		}
		return defaultDatabaseVersion;
	}

    public string GetLanguageCode()
    {
        if(headerData.ContainsKey(ConnectionHeader.HeaderParamType.language.ToString()))
        {
            return headerData[ConnectionHeader.HeaderParamType.language.ToString()];
        }
        return null;
    }

	#region protected interface

    protected void SetHeaderParam(ConnectionHeader.HeaderParamType key, string value)
	{
		// The empty key is ignored. An existing key is removed first, so setting the same
		// parameter twice replaces it instead of making Add throw.
		if (key != ConnectionHeader.HeaderParamType.empty)
		{
			string keyAsString = key.ToString();
			if (headerData.ContainsKey(keyAsString))
			{
				headerData.Remove(keyAsString);
			}
			headerData.Add(keyAsString, value);
		}
	}

	#endregion
}
