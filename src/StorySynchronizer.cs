/*
 * Holds the player's story progress in one shared instance: completed chapter codes, currently
 * opened chapters and custom character names. It turns that progress into a single save string and
 * back. The string has three sections separated by '@', with items inside each section separated
 * by '#'. Opened chapters use their own SaveToString format, and each name entry is written as
 * tag$name. LoadFromString clears everything before parsing, so loading replaces progress rather
 * than merging it. Finishing a chapter moves its code from the opened list to the completed list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Hospital.Story;
using UnityEngine;

/// <summary>
/// All three collections start empty, which lets methods such as IsChapterCodeNameCompleted,
/// SetCharacterName and GetOpenedChapter use them without null checks.
/// </summary>
public class StorySaveData
{
    public Dictionary<string, string>   characterNames;
    public List<string>                 compledChapterCodeNames;
    public List<StoryChapter>           openedChapters;

    public StorySaveData()
    {
        openedChapters = new List<StoryChapter>();
        compledChapterCodeNames = new List<string>();
        characterNames = new Dictionary<string, string>();
    }
}

public class StorySynchronizer
{
    private        StorySaveData data = new StorySaveData();
    private static StorySynchronizer instance;
    /// <summary>
    /// Created on first access and shared afterwards, so every caller reads and changes the same
    /// progress.
    /// </summary>
    public static  StorySynchronizer Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new StorySynchronizer();
            }
            return instance;
        }
    }

    /// <summary>
    /// Stops each opened chapter before dropping it. Character names are kept.
    /// </summary>
    public void Reset()
    {
        if (data.compledChapterCodeNames != null)
        {
            data.compledChapterCodeNames.Clear();
        }

        for (int i = 0; i < data.openedChapters.Count; i++)
        {
            data.openedChapters[i].Stop();
        }
        if (data.openedChapters != null)
        {
            data.openedChapters.Clear();
        }
    }

    public string SaveToString()
    {
        StringBuilder saveBuilder = new StringBuilder();
        if (data.compledChapterCodeNames != null)
        {
            if (data.compledChapterCodeNames.Count > 0)
            {
                for (int i = 0; i < data.compledChapterCodeNames.Count; i++)
                {
                    saveBuilder.Append(data.compledChapterCodeNames[i]);
                    if (i < data.compledChapterCodeNames.Count - 1)
                    {
                        saveBuilder.Append("#");
                    }
                }
            }
        }

        // The '@' separators are written even for empty sections, so an empty state saves as "@@"
        // and still splits into three parts on load.
        saveBuilder.Append("@");

        if (data.openedChapters != null)
        {
            if (data.openedChapters.Count > 0)
            {
                for (int i = 0; i < data.openedChapters.Count; i++)
                {
                    saveBuilder.Append(data.openedChapters[i].SaveToString());
                    if (i < data.openedChapters.Count - 1)
                    {
                        saveBuilder.Append("#");
                    }
                }
            }
        }

        saveBuilder.Append("@");

        if (data.characterNames != null && data.characterNames.Count > 0)
        {
            for (int i = 0; i < data.characterNames.Count; i++)
            {
                // Entries are reached by index through ElementAt. Their order does not matter
                // because loading re-adds each tag as a key.
                var entry = data.characterNames.ElementAt(i);
                saveBuilder.Append(string.Format("{0}${1}", entry.Key, entry.Value));
                if (i < data.characterNames.Count - 1)
                {
                    saveBuilder.Append("#");
                }
            }
        }

        return saveBuilder.ToString();
    }

    public void LoadFromString(string saveString, bool visitingMode)
    {
        if (data.compledChapterCodeNames != null)
        {
            data.compledChapterCodeNames.Clear();
        }
        if (data.openedChapters != null)
        {
            data.openedChapters.Clear();
        }
        if(data.characterNames != null)
        {
            data.characterNames.Clear();
        }
        if (!string.IsNullOrEmpty(saveString))
        {
            // Any string that does not split into exactly three '@' parts leaves all progress
            // empty after the clears above.
            var splitted = saveString.Split('@');
            if (splitted != null && splitted.Length == 3)
            {
                ParseCompletedChapters(splitted[0]);
                ParseChapters(splitted[1]);
                ParseCharacterNames(splitted[2]);
            }
        }
    }

    public void RecalcStory()
    {
        if (data.openedChapters != null && data.openedChapters.Count > 0)
        {
            for (int i = 0; i < data.openedChapters.Count; i++)
            {
                data.openedChapters[i].RecalcChapter();
            }
        }
    }

    public bool IsChapterCodeNameCompleted(string codeName)
    {
        if (!string.IsNullOrEmpty(codeName))
        {
            if (data.compledChapterCodeNames.Contains(codeName))
            {
                return true;
            }
        }

        return false;
    }

    public bool IsChapterCodeNameOpened(string codeName)
    {
        if (!string.IsNullOrEmpty(codeName))
        {
            if (data.openedChapters != null && data.openedChapters.Count > 0)
            {
                for (int i = 0; i < data.openedChapters.Count; i++)
                {
                    if (string.Equals(data.openedChapters[i].Code, codeName))
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Adds the tag or overwrites it, so the last name set for a tag wins.
    /// </summary>
    public void SetCharacterName(string characterTag, string characterName)
    {
        if (data.characterNames.ContainsKey(characterTag))
        {
            data.characterNames[characterTag] = characterName;
        }
        else
        {
            data.characterNames.Add(characterTag, characterName);
        }
    }

    public Dictionary<string, string> GetAllSavedCharacterNames()
    {
        return data.characterNames;
    }

    public List<string> GetAllCompletedStoryChaptersCodeNames()
    {
        return data.compledChapterCodeNames;
    }

    public List<StoryChapter> GetAllOpenedChapters()
    {
        return data.openedChapters;
    }
    
    public int GetAllOpenedChaptersAmount()
    {
        if(data.openedChapters != null)
            return data.openedChapters.Count;
        return 0;
    }

    /// <summary>
    /// Wraps each opened chapter in its own one-item linked list, keeping list order. Returns null
    /// rather than an empty list when nothing is open.
    /// </summary>
    public List<LinkedList<StoryChapter>> GetAllOpenChapetersSorted()
    {
        if (data.openedChapters != null && data.openedChapters.Count > 0)
        {
            List<LinkedList<StoryChapter>> chapters = new List<LinkedList<StoryChapter>>();
            for (int i = 0; i < data.openedChapters.Count; i++)
            {
                var list = new LinkedList<StoryChapter>();
                list.AddLast(data.openedChapters[i]);
                chapters.Add(list);
            }

            return chapters;
        }

        return null;
    }

    /// <summary>
    /// Returns the first opened chapter for that character if several share one.
    /// </summary>
    public StoryChapter GetOpenedChapter(StoryCharacter.StoryCharacterTag storyCharacterTag)
    {
        for (int i = 0; i < data.openedChapters.Count; i++)
        {
            if (data.openedChapters[i].ChapterCharacterTag == storyCharacterTag)
            {
                return data.openedChapters[i];
            }
        }

        return null;
    }

    public StoryChapter GetOpenedChapter(string code)
    {
        for (int i = 0; i < data.openedChapters.Count; i++)
        {
            if (string.Equals(data.openedChapters[i].Code, code))
            {
                return data.openedChapters[i];
            }
        }
        
        return null;
    }

    /// <summary>
    /// Every opened chapter with this code receives the new-language chapter, not only the first.
    /// </summary>
    public void UpdateLanguage(string code, StoryChapter chapter)
    {
        for (int i = 0; i < data.openedChapters.Count; i++)
        {
            if (string.Equals(data.openedChapters[i].Code, code))
            {
                data.openedChapters[i].UpdateLanguage(chapter);
            }
        }
    }

    public bool HasOpenChapers()
    {
        if (data.openedChapters != null && data.openedChapters.Count > 0)
        {
            return true;
        }

        return false;
    }

    public bool IsChapterOpen(string code)
    {
        if (data.openedChapters != null && data.openedChapters.Count > 0)
        {
            for (int i = 0; i < data.openedChapters.Count; i++)
            {
                if (string.Equals(data.openedChapters[i].Code, code))
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Ignores null and any chapter whose code is already open, so chapters added through this
    /// method stay unique by code.
    /// </summary>
    public void SetChapterAsOpened(StoryChapter chapter)
    {
        if (chapter != null)
        {
            for (int i = 0; i < data.openedChapters.Count; i++)
            {
                if (string.Equals(data.openedChapters[i].Code, chapter.Code))
                {
                    return;
                }
            }

            data.openedChapters.Add(chapter);
        }
    }

    public void FinishChapter(StoryChapter chapter)
    {
        if (chapter != null)
        {
            SetChapterAsCompleted(chapter);
        }
    }

    /// <summary>
    /// Removes only the first opened chapter with that code, then records the code once. A chapter
    /// that was never opened is still marked completed.
    /// </summary>
    private void SetChapterAsCompleted(StoryChapter chapter)
    {
        for (int i = 0; i < data.openedChapters.Count; i++)
        {
            if (string.Equals(data.openedChapters[i].Code, chapter.Code))
            {
                data.openedChapters.RemoveAt(i);
                break;
            }
        }

        if (!data.compledChapterCodeNames.Contains(chapter.Code))
        {
            data.compledChapterCodeNames.Add(chapter.Code);
        }
    }

    /// <summary>
    /// Entries that StoryParser.ParseChapter returns as null are skipped. Duplicates are not
    /// checked here.
    /// </summary>
    private void ParseChapters(string chaptersString)
    {
        if (!string.IsNullOrEmpty(chaptersString))
        {
            var split = chaptersString.Split('#');
            if (split != null && split.Length > 0)
            {
                for (int i = 0; i < split.Length; i++)
                {
                    var parsed = StoryParser.ParseChapter(split[i]);
                    if (parsed != null)
                    {
                        data.openedChapters.Add(parsed);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Codes are added exactly as split, with no duplicate check; for example "A#B" adds A and B.
    /// </summary>
    private void ParseCompletedChapters(string completedChaptersString)
    {
        if (!string.IsNullOrEmpty(completedChaptersString))
        {
            var split = completedChaptersString.Split('#');
            if (split != null && split.Length > 0)
            {
                for (int i = 0; i < split.Length; i++)
                {
                    data.compledChapterCodeNames.Add(split[i]);
                }
            }
        }
    }

    /// <summary>
    /// Each entry needs at least two '$' parts, so "hero$Ann" maps hero to Ann. Text after a second
    /// '$' is dropped, and a repeated tag makes Dictionary.Add throw.
    /// </summary>
    private void ParseCharacterNames(string namesString)
    {
        if (!string.IsNullOrEmpty(namesString))
        {
            var split = namesString.Split('#');
            if (split != null && split.Length > 0)
            {
                for (int i = 0; i < split.Length; i++)
                {
                    var split2 = split[i].Split('$');
                    if (split2 != null && split2.Length > 1)
                    {
                        data.characterNames.Add(split2[0], split2[1]);
                    }
                }
            }
        }
    }
}
