/*
 * Tracks one story objective as a count toward a target Amount. Init fills it from database data,
 * or LoadFromString fills it from a '*'-separated save string, and SaveToString writes the same
 * five fields back in the same order. AddProgress is protected and AddListener/RemoveListener are
 * abstract, so hooking up game events and counting is left to derived types. Progress is clamped
 * to Amount, the progress and completion callbacks fire from it, and each change can ask the
 * owning chapter to refresh its state.
 */
using System.Text;
using UnityEngine;
using UnityEngine.Events;
using Hospital.Story.Actions.Items;

namespace Hospital.Story.Actions
{
   public abstract class StoryAction
   {
      protected StoryChapter chapter;
      public int Amount { get; private set; }
      public int Progress { get; private set; }
      /// <summary>
      /// Completed is derived rather than stored: it is true once Progress reaches Amount, so an
      /// Amount of 0 counts as complete from the start.
      /// </summary>
      public bool Completed { get { return Progress >= Amount; } private set { } }
      public StoryActionType ActionType { get; private set; }
      public StoryActionSubject ActionSubject { get; private set; }
      public StoryActionItem Item { get; private set; }

      public UnityAction onActionProgress;
      public UnityAction onActionComplete;

      public enum StoryActionType
      {
         // for init
         DEFAULT = 0,

         // Default actions
         ASK = 1,
         BUILD = 2,
         BUY = 3,
         COLLECT = 4,
         COMPLETE = 5,
         DELIVER = 6,
         EARN = 7,
         INTERACT = 8,
         PRODUCE = 9,
         SELL = 10,
         SERVE = 11,
         TREAT = 12,
         HARVEST = 13,
         HELP = 14,
         DONATE = 15,
         REMOVE = 16,
         PUT_ON_SALE = 17,
         FILL = 18,
         GET = 19,
         MOVE = 20,
      }

      public enum StoryActionSubject
      {
         // for init
         DEFAULT = 0,

         // Default subjects
         CHAPTER = 1,
         CLIENT_NORMAL = 2,
         CLIENT_VIP = 3,
         CLIENT_ANY = 4,
         CLIENT_ANY_WITH_1_TREATMENT = 5,
         CLIENT_ANY_WITH_2_TREATMENTS = 6,
         CLIENT_ANY_WITH_3_TREATMENTS = 7,
         CURRENCY = 8,
         DECORATION = 9,
         INCOME_STATION = 10,
         FLORA = 11,
         RELAX_ROOM = 12,
         TREATMENT_ROOM = 13,
         RESOURCE = 14,
         PLAYER = 15,
         PRODUCTION_BUILDING = 16,
         SMALL_TALK = 17,
         SMALL_TALK_LAST = 18,
         OBSTACLE = 19,
         TIP = 20,
         STORY_CHARACTER_NAME = 21,
         LOCKED_FEATURE = 22,
      }

      /// <summary>
      /// Returns false when the subject code is not a StoryActionSubject name or when
      /// StoryMapper.Map gives no item. The type code goes straight to Enum.Parse, which throws on
      /// an unknown name. Progress always starts at 0 here, and chapter must be set before
      /// AddProgress can refresh it.
      /// </summary>
      public bool Init(StoryChapter chapter, StoryDataModel.RequiredActionsData data)
      {
         if (System.Enum.IsDefined(typeof(StoryActionSubject), data.subject.code))
         {
            ActionType = (StoryActionType)System.Enum.Parse(typeof(StoryActionType), data.type.code);
            ActionSubject = (StoryActionSubject)System.Enum.Parse(typeof(StoryActionSubject), data.subject.code);
            Amount = data.amount;
            Progress = 0;
            this.chapter = chapter;

            Item = StoryMapper.Map(data.item);
            if (Item != null)
            {
               return true;
            }
         }
         return false;
      }

      /// <summary>
      /// Reads the layout SaveToString writes: type*subject*amount*progress*item, so fields 0 to 4
      /// must stay in that order. Unlike Init, it restores the saved Progress and takes the item
      /// from StoryParser. A null or empty string, an unknown subject or an item that does not
      /// parse returns false.
      /// </summary>
      public virtual bool LoadFromString(StoryChapter chapter, string saveString)
      {
         if (!string.IsNullOrEmpty(saveString))
         {
            string[] data = saveString.Split('*');
            if (data != null && data.Length > 0)
            {
               if (System.Enum.IsDefined(typeof(StoryActionSubject), data[1]))
               {
                  ActionType = (StoryActionType)System.Enum.Parse(typeof(StoryActionType), data[0]);
                  ActionSubject = (StoryActionSubject)System.Enum.Parse(typeof(StoryActionSubject), data[1]);
                  Amount = int.Parse(data[2]);
                  Progress = int.Parse(data[3]);
                  this.chapter = chapter;

                  Item = StoryParser.ParseActionItem(data[4]);

                  if (Item != null)
                  {
                     return true;
                  }
               }
            }
         }
         return false;
      }

      /// <summary>
      /// Example: a BUILD action with Amount 5 and Progress 2 is written as its type, its subject,
      /// 5, 2 and the item's own save string, joined by '*'. Amount and Progress first pass through
      /// Checkers.CheckedAmount with the range 0 to int.MaxValue.
      /// </summary>
      public virtual string SaveToString()
      {
         StringBuilder sb = new StringBuilder();
         sb.Append(Checkers.CheckedEnumValue(ActionType));
         sb.Append('*');
         sb.Append(Checkers.CheckedEnumValue(ActionSubject));
         sb.Append('*');
         sb.Append(Checkers.CheckedAmount(Amount, 0, int.MaxValue, "StoryAction Amount: ").ToString());
         sb.Append('*');
         sb.Append(Checkers.CheckedAmount(Progress, 0, int.MaxValue, "StoryAction Progress: ").ToString());
         sb.Append('*');
         sb.Append(Item.SaveToString());

         return sb.ToString();
      }

      public Sprite GetSprite()
      {
         return Item.GetSprite();
      }

      /// <summary>
      /// Only positive values move the counter and fire events, but zero or negative input still
      /// refreshes the chapter when refresh is true. Example: with Amount 5 and Progress 4,
      /// AddProgress(3) gives 7, which is clamped to 5. The progress callback then runs, followed
      /// by the complete callback, since 5 equals Amount.
      /// </summary>
      protected void AddProgress(int progress, bool refresh = true)
      {
         if (progress > 0)
         {
            Progress += progress;
            if (Progress > Amount)
            {
               Progress = Amount;
            }
            InvokeOnStoryActionProgressUpdate();
         }

         if (refresh)
         {
            // Relies on chapter having been set by Init or LoadFromString;
            // RefreshCurrentState(false) lets the chapter re-evaluate its state after this change.
            chapter.RefreshCurrentState(false);
         }
      }

      public virtual void RecalcProgress()
      {

      }

      private void InvokeOnStoryActionProgressUpdate()
      {
         if (onActionProgress != null)
         {
            onActionProgress();
         }

         // The equality test is enough because AddProgress clamps Progress to Amount before
         // calling here.
         if (Progress == Amount)
         {
            InvokeOnStoryActionComplete();
         }
      }

      private void InvokeOnStoryActionComplete()
      {
         if (onActionComplete != null)
         {
            onActionComplete();
            // The handler is cleared after it runs, so completion fires once per subscription even
            // if more progress arrives later.
            onActionComplete = null;
         }
      }
      public abstract void AddListener();
      public abstract void RemoveListener();

      public void dev_CompleteAction()
      {
         // Adds a whole Amount directly, without the clamp or either callback, and refreshes the
         // chapter with true rather than the false AddProgress uses.
         Progress += Amount;
         chapter.RefreshCurrentState(true);
      }

   }
}
