/*
 * Builds the header for the story database request, adding language, database version and a
 * forceVersion flag on top of the base defaults.
 */
using UnityEngine;
using System;

/// <summary>
/// request header for story database
/// </summary>
public class ConnectionHeaderStory : ConnectionHeader
{
    public ConnectionHeaderStory() : base()
    {

    }

    public static ConnectionHeaderStory SetHeader(string userLang, int databaseVersion, bool forceVersion = false)
    {
        ConnectionHeaderStory header = new ConnectionHeaderStory();
        header.SetHeaderParam(HeaderParamType.language, userLang);
		header.SetHeaderParam(HeaderParamType.databaseVersion, databaseVersion.ToString());
		// Convert.ToInt32 turns the flag into "1" or "0".
		header.SetHeaderParam(HeaderParamType.forceVersion, Convert.ToInt32(forceVersion).ToString());
        return header;
    }
}
