/*
 * Base for every chapter state. It keeps the owning chapter and a type tag, and gives empty
 * defaults for the state callbacks.
 */
namespace Hospital.Story.States
{
	public abstract class StoryChapterState : IState
	{
		public enum StoryChapterStateType
		{
			Default,
			Claim,
			Epilogue,
			InProgress,
			Intro,
			Teaser,
			Thx
		}

		protected StoryChapter chapter;

		protected StoryChapterStateType type;

		public StoryChapterState (StoryChapter chapter)
		{	
			type = StoryChapterStateType.Default;
			this.chapter = chapter;
		}

		public virtual void Notify (int id, object parameters)
		{
		}

		public virtual void OnEnter ()
		{
		}

		public virtual void OnExit ()
		{
		}

		public virtual void OnUpdate ()
		{
		}

		public virtual string SaveToString ()
		{
			// The save form is the type name followed by "%", so a Thx state gives "Thx%".
			return type + "%";
		}

		public virtual bool LoadFromString (string saveString)
		{
			return true;
		}

		public StoryChapterStateType GetStateType ()
		{
			return type;
		}

		public virtual string GetDescription ()
		{
			return string.Empty;
		}
	}
}
