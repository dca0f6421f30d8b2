/*
 * Builds the query header for the dynamic quests request. Its defaults add chapter "1" and level
 * "1" on top of the base parameters. SetHeader then overwrites them with the requested chapter and
 * the player's current level.
 */
using UnityEngine;

/// <summary>
/// request header for dynamic quests
/// </summary>
public class ConnectionHeadeDynamicQuests : ConnectionHeader
{
	private const string defaultCahpterId = "1";
    private const string defaultLevel = "1";

    public ConnectionHeadeDynamicQuests() : base()
    {

    }

    public override void SetDefaultHeaderParams()
    {
        base.SetDefaultHeaderParams();

        // This override is called from the base constructor, so these defaults exist before
        // SetHeader replaces them.
        SetHeaderParam(HeaderParamType.chapterId, defaultCahpterId);
        SetHeaderParam(HeaderParamType.level, defaultLevel);
        
    }

    public static ConnectionHeadeDynamicQuests SetHeader(string userLang, int databaseVersion, int chapterID)
    {
        ConnectionHeadeDynamicQuests header = new ConnectionHeadeDynamicQuests();
        header.SetHeaderParam(HeaderParamType.language, userLang);
		// The database version is stored under clientVersion, replacing LoadingGame.version; the
		// databaseVersion entry keeps the base default.
		header.SetHeaderParam(HeaderParamType.clientVersion, databaseVersion.ToString());
		header.SetHeaderParam(HeaderParamType.chapterId, chapterID.ToString());
		header.SetHeaderParam(HeaderParamType.level, GameState.Get(false).actualLevel.ToString());
        return header;
    }
}
