/*
 * Builds and serves the story model. When the story database arrives, it rebuilds characters and
 * small talks and attaches chapters already opened in the save. It then resolves each chapter's
 * ancestor codes into chapter objects and chains chapters into one sequence per root, ordered by
 * parent code. Dynamic quest replies open a chapter with its mapped quests. Opened and completed
 * state is queried through StorySynchronizer.Instance, and rebuilds and refreshes end with a story
 * update on StoryNotificationCenter.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Hospital.Story;
using System;
using Hospital.SmallTalks;

namespace Hospital.Story
{
   public class StoryController
   {
      public static int MAX_OPENED_CHAPTER_AMOUNT = 3;

      /// <summary>
      /// One linked list per root chapter, each holding that root's chain in placement order. It is
      /// filled only by SortChapters and emptied by Reset.
      /// </summary>
      private List<LinkedList<StoryChapter>> SortedChapters = null;
      /// <summary>
      /// Upper bound on passes of the placement loop in SortChapters, so a chapter that can never
      /// be placed raises an exception instead of looping forever.
      /// </summary>
      private int MAX_ITERATIONS = 100000;
      /// <summary>
      /// Keyed by tag, so only one character exists per tag; the Add in OnStorySet throws if the
      /// database lists the same tag twice.
      /// </summary>
      Dictionary<StoryCharacter.StoryCharacterTag, StoryCharacter> storyCharacters = new Dictionary<StoryCharacter.StoryCharacterTag, StoryCharacter>();
      List<SmallTalk> smallTalks = new List<SmallTalk>();

      public StoryController()
      {
         // Removing the handler before adding it keeps this instance registered at most once on
         // each static event.
         StoryDatabaseProvider.OnStoryDatabaseUpdate -= OnStorySet;
         StoryDatabaseProvider.OnStoryDatabaseUpdate += OnStorySet;

         DynamicQuestProvider.OnDynamicQuestGet -= OnDynamicQuestsGet;
         DynamicQuestProvider.OnDynamicQuestGet += OnDynamicQuestsGet;
      }

      #region StoryDatabase
      // StoryDatabase methods
      private void OnStorySet(StoryDataModel.StoryData data)
      {
         // Reset stops and drops the previous characters, sequences and small talks, so every
         // database update rebuilds from scratch.
         Reset();

         if (data != null)
         {
            // characters loading from db
            if (data.characters != null && data.characters.Length > 0)
            {
               for (int i = 0; i < data.characters.Length; i++)
               {
                  var storyCharacter = StoryMapper.Map(data.characters[i]);
                  if (storyCharacter != null)
                  {
                     storyCharacters.Add(storyCharacter.Tag, storyCharacter);
                  }
               }
            }

            // smalltalks loading from db
            if (data.smalltalks != null && data.smalltalks.Length > 0)
            {
               for (int i = 0; i < data.smalltalks.Length; i++)
               {
                  var smallTalk = SmallTalksMapper.Map(data.smalltalks[i]);
                  if (smallTalk != null)
                  {
                     smallTalks.Add(smallTalk);
                  }
               }
            }
         }

         // loading progress to loaded chapters
         SetLoadedChapters();

         // chapter ancestros correspond
         FillStoryChapterAncestors();

         // now we sort list by chapters correspondace
         SortChapters();

         // information about ready for data our Chapters
         StoryNotificationCenter.Instance.story.InvokeUpdate();
      }

      private void OnDynamicQuestsGet(DynamicQuestsDataModel.QuestData data, int chapterID)
      {

         // Looks the chapter up by ID among loaded characters; an unknown ID does nothing. Quests
         // that fail to map are skipped, and a null reply still opens the chapter with an empty
         // quest list. The synchronizer records the chapter as opened before Open runs.
         var chapter = GetChapter(chapterID);
         if (chapter != null)
         {
            List<StoryQuest> quests = new List<StoryQuest>();
            if (data != null && data.quests != null)
            {
               for (int i = 0; i < data.quests.Length; i++)
               {
                  var quest = StoryMapper.Map(chapter, data.quests[i]);
                  if (quest != null)
                  {
                     quests.Add(quest);
                  }
               }
            }
            StorySynchronizer.Instance.SetChapterAsOpened(chapter);
            chapter.Open(quests);
         }
      }
      #endregion

      #region Chapters Actions

      private void FillStoryChapterAncestors()
      {
         // Gathers chapters from every character, then turns each chapter's ancestor codes into
         // the matching chapter objects. Codes that match no gathered chapter are dropped, and
         // every chapter receives a list, which is empty when it has no ancestors.
         if (storyCharacters != null && storyCharacters.Count > 0)
         {
            List<StoryChapter> allStoryChapters = new List<StoryChapter>();
            foreach (KeyValuePair<StoryCharacter.StoryCharacterTag, StoryCharacter> item in storyCharacters)
            {
               List<StoryChapter> chapters = item.Value.GetChapters();
               if (chapters != null)
               {
                  allStoryChapters.AddRange(chapters);
                  chapters = null;
               }
            }

            for (int i = 0; i < allStoryChapters.Count; i++)
            {
               string[] ancestorsCodes = allStoryChapters[i].GetChapterAncestorsCodes();
               List<StoryChapter> ancestors = new List<StoryChapter>();
               if (ancestorsCodes != null && ancestorsCodes.Length > 0)
               {
                  for (int j = 0; j < ancestorsCodes.Length; j++)
                  {
                     StoryChapter ancestor = GetChapter(allStoryChapters, ancestorsCodes[j]);
                     if (ancestor != null)
                     {
                        ancestors.Add(ancestor);
                     }
                  }
               }
               allStoryChapters[i].SetAncenstors(ancestors);
            }
            allStoryChapters = null;
         }
      }

      /// <summary>
      /// Sort chapters from all characters and adding them to sorted list
      /// </summary>
      private void SortChapters()
      {
         if (storyCharacters != null && storyCharacters.Count > 0)
         {
            // Works in three phases over a working list: roots start sequences, orphans are
            // dropped, and the rest are appended behind their parents until the list is empty.
            List<LinkedList<StoryChapter>> sortedChapters = new List<LinkedList<StoryChapter>>();

            List<StoryChapter> allStoryChaptersSorted = new List<StoryChapter>();
            foreach (KeyValuePair<StoryCharacter.StoryCharacterTag, StoryCharacter> item in storyCharacters)
            {
               List<StoryChapter> chapters = item.Value.GetChapters();
               if (chapters != null && chapters.Count > 0)
               {
                  for (int i = 0; i < chapters.Count; i++)
                  {
                     allStoryChaptersSorted.Add(chapters[i]);
                  }
               }
            }

            List<StoryChapter> allUnsortedStoryChapters = new List<StoryChapter>();
            allUnsortedStoryChapters.AddRange(allStoryChaptersSorted);
            // first removing all which doesn't has ancenstors
            StoryChapter[] allChaptersSortedArray = allStoryChaptersSorted.ToArray();
            // Phase one: each chapter with an empty Parent_Code starts its own sequence as chapter
            // number 1 and leaves the working list. Looping over an array copy lets the list
            // shrink inside the loop.
            for (int i = 0; i < allChaptersSortedArray.Length; i++)
            {
               if (string.IsNullOrEmpty(allChaptersSortedArray[i].Parent_Code))
               {
                  allChaptersSortedArray[i].SetChapterNumber(1);// setting chapter number
                  LinkedList<StoryChapter> newSequence = new LinkedList<StoryChapter>();
                  newSequence.AddLast(allChaptersSortedArray[i]);

                  sortedChapters.Add(newSequence);
                  allStoryChaptersSorted.Remove(allChaptersSortedArray[i]);
               }
            }

            // now if there will be story chapters with wrong connection, all story steps will not apply
            allChaptersSortedArray = allStoryChaptersSorted.ToArray();
            // Phase two drops chapters whose Parent_Code matches no other chapter's Code. The
            // inner loop breaks on the first match with a different ID. Reaching the last
            // candidate without a match removes the chapter, so it is never numbered or placed.
            for (int i = 0; i < allChaptersSortedArray.Length; i++)
            {
               for (int j = 0; j < allUnsortedStoryChapters.Count; j++)
               {
                  if (allChaptersSortedArray[i].Parent_Code == allUnsortedStoryChapters[j].Code && !string.IsNullOrEmpty(allChaptersSortedArray[i].Parent_Code) && allChaptersSortedArray[i].ID != allUnsortedStoryChapters[j].ID)
                  {
                     break;
                  }
                  else
                  {
                     if (j == allUnsortedStoryChapters.Count - 1)
                     {
                        allStoryChaptersSorted.Remove(allChaptersSortedArray[i]);
                        break;
                     }
                  }
               }
            }

            /// Now we set story steps in correct sequences
            /// First we will make sequences with 2 steps 
            int i1 = 0;
            int iterations = 0;
            // Phase three cycles through the remaining chapters and appends each one to the
            // sequence that already holds its parent, numbering it by the new length. Example:
            // root A, remaining [C with parent B, B with parent A]. C finds no parent, so the
            // index moves to 1. B joins A's sequence as number 2. The index then resets and wraps
            // to 0, and C joins as number 3.
            while (allStoryChaptersSorted.Count > 0)
            {
               // A chapter whose parent waits on it in a cycle, or whose parent was dropped in
               // phase two, is never placed, so the counter passes MAX_ITERATIONS and this throws.
               if (iterations > MAX_ITERATIONS)
               {
                  throw new System.Exception("Story Upgrade Error! Wrong chapter parents.");
               }

               StoryChapter chapterCurrent = allStoryChaptersSorted[i1];

               for (int i2 = 0; i2 < sortedChapters.Count; i2++)
               {
                  if (IsChapterParentOnLinkedList(sortedChapters[i2], chapterCurrent.Parent_Code))
                  {
                     // setting chapter number
                     int chapterNumber = sortedChapters[i2].Count + 1;
                     chapterCurrent.SetChapterNumber(chapterNumber);
                     sortedChapters[i2].AddLast(chapterCurrent);
                     allStoryChaptersSorted.Remove(chapterCurrent);
                     i1 = 0;
                     break;
                  }
               }

               // After a placement i1 was set to 0, so this step resumes at index 1; the wrap
               // below keeps the index inside the shrinking list.
               i1++;
               if (i1 >= allStoryChaptersSorted.Count)
               {
                  i1 = 0;
               }
               iterations++;
            }

            // sorting sequences by the level at which the character's room is unlocked
            SortedChapters = sortedChapters.OrderBy(x => HospitalAreasMapController.Map.drawerDatabase.GetDiagRoomLevelUnlocked(x.First.Value.ChapterCharacterTag))
                .ToList();
         }
      }

      private void SetLoadedChapters()
      {
         // Attaches each chapter the synchronizer reports as opened to the loaded character with
         // the same tag; chapters of characters not in the database are left out.
         List<StoryChapter> chapters = StorySynchronizer.Instance.GetAllOpenedChapters();
         if (chapters != null && chapters.Count > 0)
         {
            foreach (var chapter in chapters)
            {
               if (storyCharacters.ContainsKey(chapter.ChapterCharacterTag))
               {
                  storyCharacters[chapter.ChapterCharacterTag].AddChapterFromSave(chapter);
               }
            }
         }
      }

      public void OpenChapter(StoryChapter chapter)
      {
         // Null is ignored. The chapter is recorded as opened before Open(null), whereas
         // OnDynamicQuestsGet passes the mapped quests instead.
         if (chapter != null)
         {
            StorySynchronizer.Instance.SetChapterAsOpened(chapter);
            chapter.Open(null);
         }
      }

      /// <summary>
      /// This methods used for DEV menu (cheats)
      /// </summary>
      /// <param name="chapter"></param>
      public void FinishChapter(StoryChapter chapter)
      {
         // Dialogue mode is turned off first, then the synchronizer records completion and the
         // chapter advances one state and stops. Last, every chapter refreshes and listeners are
         // notified through RefreshAllChapters.
         chapter.SetDialogueMode(false);
         StorySynchronizer.Instance.FinishChapter(chapter);
         chapter.NextState();
         chapter.Stop();
         RefreshAllChapters();
      }

      public bool IsChapterCodeNameCompleted(string codeName)
      {
         return StorySynchronizer.Instance.IsChapterCodeNameCompleted(codeName);
      }

      public bool IsChapterCodeNameOpened(string codeName)
      {
         return StorySynchronizer.Instance.IsChapterCodeNameOpened(codeName);
      }

      public void SetCharacterName(string characterTag, string characterName)
      {
         StorySynchronizer.Instance.SetCharacterName(characterTag, characterName);
      }
      #endregion

      #region Facade methods


      public bool HasChapterLoaded()
      {
         // True when the database produced characters or the save already holds open chapters.
         return (storyCharacters.Count > 0 || StorySynchronizer.Instance.HasOpenChapers());
      }
      public List<StoryChapter> GetAllOpenedChapters()
      {
         return StorySynchronizer.Instance.GetAllOpenedChapters();
      }

      public StoryChapter GetOpenChapter(string code)
      {
         return StorySynchronizer.Instance.GetOpenedChapter(code);
      }

      public void UpdateLanguage(string code, StoryChapter chapter)
      {
         StorySynchronizer.Instance.UpdateLanguage(code, chapter);
      }

      /// <summary>
      /// Resetting whole story
      /// </summary>
      public void Reset()
      {
         // Chapters are stopped before the dictionary is cleared, since afterwards nothing here
         // references them.
         if (storyCharacters != null && storyCharacters.Count > 0)
         {
            foreach (KeyValuePair<StoryCharacter.StoryCharacterTag, StoryCharacter> item in storyCharacters)
            {
               if (item.Value != null)
               {
                  item.Value.StopChapters();
               }
            }
            storyCharacters.Clear();
         }

         if (SortedChapters != null && SortedChapters.Count > 0)
         {
            SortedChapters.Clear();
         }

         if (smallTalks != null && smallTalks.Count > 0)
         {
            smallTalks.Clear();
         }
      }

      /// <summary>
      /// Refresing all chapters progress from current state
      /// </summary>
      public void RefreshAllChapters()
      {
         if (storyCharacters != null && storyCharacters.Count > 0)
         {
            foreach (KeyValuePair<StoryCharacter.StoryCharacterTag, StoryCharacter> item in storyCharacters)
            {
               item.Value.RefreshChapters();
            }
         }
         // Story listeners are notified once after all characters refresh, even when no characters
         // are loaded.
         StoryNotificationCenter.Instance.story.InvokeUpdate();
      }

      public Dictionary<StoryCharacter.StoryCharacterTag, StoryChapter> GetChaptersToOpen()
      {
         // Returns at most one chapter per character tag. It is the first, in sorted order, that
         // is still in its Intro state and for which HospitalDataHolder reports a diag room; later
         // matches for the same tag are skipped.
         Dictionary<StoryCharacter.StoryCharacterTag, StoryChapter> chaptersToOpen = new Dictionary<StoryCharacter.StoryCharacterTag, StoryChapter>();
         List<LinkedList<StoryChapter>> chapters = GetSortedChapters();
         if (chapters == null || chapters.Count == 0)
         {
            return chaptersToOpen;
         }

         foreach (LinkedList<StoryChapter> chapterList in chapters)
         {
            foreach (StoryChapter chapter in chapterList)
            {
               if (chapter.GetCurrentChapterState() == States.StoryChapterState.StoryChapterStateType.Intro && HospitalDataHolder.Instance.isDiagRoomExist(chapter.ChapterCharacterTag))
               {
                  if (!chaptersToOpen.ContainsKey(chapter.ChapterCharacterTag))
                  {
                     chaptersToOpen.Add(chapter.ChapterCharacterTag, chapter);
                  }
               }
            }
         }
         return chaptersToOpen;
      }

      public List<LinkedList<StoryChapter>> GetSortedChapters()
      {
         // Prefers the sequences built here; when there are none, it returns the synchronizer's
         // sorted open chapters instead.
         if (SortedChapters == null || SortedChapters.Count == 0)
         {
            return StorySynchronizer.Instance.GetAllOpenChapetersSorted();
         }
         return SortedChapters;
      }

      public SmallTalk GetRandomSmallTalkWithTag(SmallTalkTag tag, bool withDefault = true)
      {
         List<SmallTalk> allSmallTalks = null;

         // Collects talks whose Tags include tag and picks one with GameState.RandomNumber over
         // indices 0 to Count - 1. Returns null when no loaded talk matches.
         if (withDefault)
         {
            allSmallTalks = smallTalks.Where(x => x.Tags != null && x.Tags.Contains(tag)).ToList();
         }
         else
         {
            allSmallTalks = smallTalks.Where(x => (x.Tags != null && x.Tags.Contains(tag))).ToList();
         }

         if (allSmallTalks != null && allSmallTalks.Count > 0)
         {
            return allSmallTalks[GameState.RandomNumber(0, allSmallTalks.Count - 1)];
         }
         return null;
      }

      public List<SmallTalk> GetAllSmallTalkWithChapterTags(List<SmallTalkTag> chapterSmallTalkTags)
      {
         // A talk qualifies when it shares at least one tag with the chapter. The method returns
         // null, not an empty list, when the input is null or empty or when nothing matches.
         if (chapterSmallTalkTags != null && chapterSmallTalkTags.Count > 0)
         {
            List<SmallTalk> allSmallTalks = smallTalks.Where(x => (x.Tags != null && isSmallTalkListContainsSmallTalk(x.Tags, chapterSmallTalkTags))).ToList();
            if (allSmallTalks != null && allSmallTalks.Count > 0)
            {
               return allSmallTalks;
            }
         }
         return null;
      }


      public List<SmallTalkTag> GetOpenChapterSmallTalksForCharacter(StoryCharacter.StoryCharacterTag characterTag)
      {
         // Returns the Tags of the first open chapter for that character that has any; null when
         // no such chapter exists.
         List<StoryChapter> openChapters = GetAllOpenedChapters();
         if (openChapters != null && openChapters.Count > 0)
         {
            foreach (StoryChapter chapter in openChapters)
            {
               if (chapter.ChapterCharacterTag == characterTag && chapter.Tags != null && chapter.Tags.Count > 0)
               {
                  return chapter.Tags;
               }
            }
         }

         return null;
      }


      public Dictionary<string, string> GetAllSavedCharacterNames()
      {
         return StorySynchronizer.Instance.GetAllSavedCharacterNames();
      }

      public StoryCharacter GetStoryCharacter(StoryCharacter.StoryCharacterTag characterTag)
      {
         if (storyCharacters.ContainsKey(characterTag))
         {
            return storyCharacters[characterTag];
         }
         return null;
      }

      public List<string> GetCompletedStoryChaptersCodeNames()
      {
         return StorySynchronizer.Instance.GetAllCompletedStoryChaptersCodeNames();
      }

      // getting methods
      private StoryChapter GetChapter(int ID)
      {
         // Searches characters in dictionary order and returns the first chapter with that ID, or
         // null.
         foreach (KeyValuePair<StoryCharacter.StoryCharacterTag, StoryCharacter> item in storyCharacters)
         {
            StoryChapter chapter = item.Value.GetChapterWithID(ID);
            if (chapter != null)
            {
               return chapter;
            }
         }
         return null;
      }

      private StoryChapter GetChapter(string CodeName)
      {
         foreach (KeyValuePair<StoryCharacter.StoryCharacterTag, StoryCharacter> item in storyCharacters)
         {
            StoryChapter chapter = item.Value.GetChapterWithCodeName(CodeName);
            if (chapter != null)
            {
               return chapter;
            }
         }
         return null;
      }

      public int GetChapterNumber(string CodeName)
      {
         // Returns the ChapterNumber set by SortChapters, which starts at 1; returns 0 when no
         // loaded chapter has that code.
         foreach (KeyValuePair<StoryCharacter.StoryCharacterTag, StoryCharacter> item in storyCharacters)
         {
            StoryChapter chapter = item.Value.GetChapterWithCodeName(CodeName);
            if (chapter != null)
            {
               return chapter.ChapterNumber;
            }
         }
         return 0;
      }

      public StoryChapter GetOpenChapter(StoryCharacter.StoryCharacterTag characterTag)
      {
         // Searches the synchronizer's open chapters rather than the loaded characters and returns
         // the first one for that tag.
         List<StoryChapter> openChapters = GetAllOpenedChapters();
         if (openChapters != null && openChapters.Count > 0)
         {
            foreach (StoryChapter chapter in openChapters)
            {
               if (chapter.ChapterCharacterTag == characterTag)
               {
                  return chapter;
               }
            }
         }
         return null;
      }

      private StoryChapter GetChapter(List<StoryChapter> allStoryChapters, string CodeName)
      {
         // string.Equals compares codes ordinally and case-sensitively. This overload searches the
         // gathered list passed in, not the characters.
         if (allStoryChapters != null && allStoryChapters.Count > 0)
         {
            for (int i = 0; i < allStoryChapters.Count; i++)
            {
               if (string.Equals(allStoryChapters[i].Code, CodeName))
               {
                  return allStoryChapters[i];
               }
            }
         }
         return null;
      }

      // check methods
      private bool ChapterContainsList(StoryChapter chapter, List<StoryChapter> chaptersList)
      {
         if (chaptersList != null && chaptersList.Count > 0)
         {
            for (int i = 0; i < chaptersList.Count; i++)
            {
               if (chaptersList[i].Code == chapter.Code)
               {
                  return true;
               }
            }
         }

         return false;
      }

      private bool IsChapterParentOnLinkedList(LinkedList<StoryChapter> storyChapters, string ParentCode)
      {
         if (storyChapters != null && storyChapters.Count > 0)
         {
            // Walks the sequence node by node, so a match anywhere in it counts, not only the last
            // chapter.
            for (LinkedListNode<StoryChapter> chapter = storyChapters.First; chapter != null; chapter = chapter.Next)
            {
               if (chapter.Value.Code == ParentCode)
                  return true;
            }
         }

         return false;
      }

      private bool isSmallTalkListContainsSmallTalk(List<SmallTalkTag> smallTalkTaksTags, List<SmallTalkTag> chapterSmallTalkTags)
      {
         // Returns true on the first chapter tag found among the talk's tags; an empty talk tag
         // list gives false.
         if (smallTalkTaksTags != null && chapterSmallTalkTags != null && smallTalkTaksTags.Count > 0)
         {
            for (int i = 0; i < chapterSmallTalkTags.Count; i++)
            {
               if (smallTalkTaksTags.Contains(chapterSmallTalkTags[i]))
               {
                  return true;
               }
            }
         }

         return false;
      }

      public int GetCharacterIndex(StoryCharacter.StoryCharacterTag characterTag)
      {
         // Returns the position of the first sequence whose head chapter belongs to that
         // character. It returns 0 both for the first sequence and when no sequence matches.
         int i = 0;
         List<LinkedList<StoryChapter>> chapters = GetSortedChapters();
         foreach (LinkedList<StoryChapter> chapterList in chapters)
         {
            if (chapterList.Count > 0 && chapterList.First.Value.ChapterCharacterTag == characterTag)
            {
               return i;
            }
            i++;
         }
         return 0;
      }
      #endregion

            public void CompleteAllOpenedChapters()
            {
               // Calls dev_CompleteChapter on each chapter the synchronizer reports as opened;
               // nothing happens when there are none.
               List<StoryChapter> chapters = StorySynchronizer.Instance.GetAllOpenedChapters();
               if (chapters != null && chapters.Count > 0)
               {
                  for (int i = 0; i < chapters.Count; i++)
                  {
                     chapters[i].dev_CompleteChapter();
                  }
               }
            }

   }
}
