/*
 * Holds one lazily created StoryNotificationCenter whose fields are typed channels. Each Notifier
 * carries a Notification event with its own argument type and an Update event that may name a
 * chapter. Publishers call Invoke or InvokeUpdate on the shared instance, and subscribers attach
 * to the events. StoryController uses the story channel to announce rebuilds and refreshes.
 */
using UnityEngine;

public class StoryNotificationCenter
{
   private static StoryNotificationCenter instance = null;
   /// <summary>
   /// The type parameter named EventArgs hides System.EventArgs inside this class and is limited to
   /// BaseNotificationEventArgs types.
   /// </summary>
   public class Notifier<EventArgs> where EventArgs : BaseNotificationEventArgs
   {
      public delegate void EventHandler(EventArgs eventArgs);
      public event EventHandler Notification;
      public delegate void UpdateHandler(Hospital.Story.StoryChapter chapter = null);
      public event UpdateHandler Update;

      public void Invoke(EventArgs eventArgs)
      {
         if (Notification != null)
         {
            Notification(eventArgs);
         }
      }

      public void InvokeUpdate(Hospital.Story.StoryChapter chapter = null)
      {
         // Raising the event with no subscribers does nothing; a null chapter, the default, is
         // passed through unchanged.
         if (Update != null)
         {
            Update(chapter);
         }
      }
   }

   public readonly Notifier<ActionEventTagArgs> buildActionEvent = new Notifier<ActionEventTagArgs>();
   public readonly Notifier<ActionEventTagArgs> interactActionEvent = new Notifier<ActionEventTagArgs>();
   public readonly Notifier<ActionEventTagArgs> clientActionEvent = new Notifier<ActionEventTagArgs>();
   public readonly Notifier<ActionEventItemArgs> itemActionEvent = new Notifier<ActionEventItemArgs>();
   public readonly Notifier<ActionEventTagArgs> currencyActionEvent = new Notifier<ActionEventTagArgs>();
   public readonly Notifier<ActionEventHelpArgs> helpActionEvent = new Notifier<ActionEventHelpArgs>();
   public readonly Notifier<ActionEventItemArgs> donateItemActionEvent = new Notifier<ActionEventItemArgs>();
   public readonly Notifier<ActionEventTagArgs> donateCurrencyActionEvent = new Notifier<ActionEventTagArgs>();

   public readonly Notifier<BaseNotificationEventArgs> story = new Notifier<BaseNotificationEventArgs>();
   public readonly Notifier<RefreshChapterEventHelpArgs> refreshChapter = new Notifier<RefreshChapterEventHelpArgs>();

   private StoryNotificationCenter()
   {
   }

   /// <summary>
   /// The instance is created on first access and reused afterwards; the private constructor keeps
   /// other code from making a second one.
   /// </summary>
   public static StoryNotificationCenter Instance
   {
      get
      {
         if (instance == null)
         {
            instance = new StoryNotificationCenter();
         }
         return instance;
      }
   }

}

public class RefreshChapterEventHelpArgs : BaseNotificationEventArgs
{
   public Hospital.Story.StoryChapter StoryChapter;

   /// <summary>
   /// The message argument is not used; the base constructor always receives null.
   /// </summary>
   public RefreshChapterEventHelpArgs(Hospital.Story.StoryChapter StoryChapter, string message = null) : base(null)
   {
      this.StoryChapter = StoryChapter;
   }
}
