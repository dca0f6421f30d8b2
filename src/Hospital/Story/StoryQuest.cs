/*
 * Groups the StoryAction goals of one quest, built from story data through StoryMapper or from a
 * save string through StoryParser. It relays the actions' completion and progress callbacks to the
 * quest's own callbacks. StartQuest and StopQuest attach and detach the actions' notification
 * listeners, and RecalcQuestActions asks them to recheck progress. The save format is
 * Title^Description^MinLevel^actions, with each action's own string joined by '&'.
 */
using UnityEngine;
using Hospital.Story;
using System.Collections.Generic;
using Hospital.Story.Actions;
using Hospital;
using Hospital.Story.Actions.Items;
using System.Text;

namespace Hospital.Story
{
    public class StoryQuest
    {
        /// <summary>
        /// Stays null until the first action is added, which is why every accessor checks it.
        /// </summary>
        private List<StoryAction> storyQuestActions;

        public string Title
		{ 
			get;
			private set;
		}

        public string Description
		{
			get;
			private set;
		}

        public int MinLevel
        { 
			get; 
			private set; 
		}

        /// <summary>
        /// A quest with no actions counts as completed.
        /// </summary>
        public bool Completed
        {
            get
            {
                if (storyQuestActions != null && storyQuestActions.Count > 0)
                {
                    for (int i = 0; i < storyQuestActions.Count; ++i)
                    {
                        if (!storyQuestActions[i].Completed)
                        {
                            return false;
                        }
                    }
                }
                return true;
            }

            private set 
			{
			}
        }

        /// <summary>
        /// OnActionComplete raises this once every action reports Completed, while onQuestProgress
        /// is raised on any action progress.
        /// </summary>
        public UnityEngine.Events.UnityAction onQuestComplete;
		public UnityEngine.Events.UnityAction onQuestProgress;

        public void dev_CompleteQuest()
        {
            if (storyQuestActions != null && storyQuestActions.Count > 0)
            {
                for (int i = 0; i < storyQuestActions.Count; ++i)
                {
                    storyQuestActions[i].dev_CompleteAction();
                }
            }
        }

        /// <summary>
        /// Returns false only for null data. Actions that StoryMapper cannot map are skipped, and
        /// new actions are appended to any list already present rather than replacing it.
        /// </summary>
        public bool Init(StoryChapter chapter, StoryDataModel.StoryQuestData storyQuestDataModel)
        {
            if (storyQuestDataModel != null)
			{
				Title = storyQuestDataModel.title;
				Description = storyQuestDataModel.description;
                MinLevel = storyQuestDataModel.minLevel;

                if (storyQuestDataModel.requiredActions != null && storyQuestDataModel.requiredActions.Length > 0)
                {
                    for (int i = 0; i < storyQuestDataModel.requiredActions.Length; ++i)
                    {
                        StoryAction action = StoryMapper.Map(chapter, storyQuestDataModel.requiredActions[i]);
                        if (action != null)
                        {
							// Removing before adding ensures each handler is attached to the
							// action only once.
							action.onActionComplete -= OnActionComplete;
							action.onActionComplete += OnActionComplete;
							action.onActionProgress -= OnActionProgress;
							action.onActionProgress += OnActionProgress;

							if (storyQuestActions == null)
							{
								storyQuestActions = new List<StoryAction>();
							}
							storyQuestActions.Add(action);
                        }
                    }
                }
                return true;
            }
            return false;
        }

        public bool LoadFromSave(StoryChapter chapter, string saveString)
        {
			// Expects at least four '^' fields: fewer throws IndexOutOfRangeException, and a
			// non-numeric level throws FormatException. For "T^D^3^a&b" it sets Title T,
			// Description D and MinLevel 3, then parses actions a and b. A '^' inside Title or
			// Description would shift the fields.
			string[] data = saveString.Split('^');
			Title = data[0];
			Description = data[1];
			MinLevel = int.Parse(data[2]);
			string[] actions = data[3].Split ('&');
			if (actions != null && actions.Length > 0)
			{
				for (int i = 0; i < actions.Length; ++i)
				{
					StoryAction action = StoryParser.ParseAction(chapter, actions[i]);
					if (action != null)
					{
						action.onActionComplete -= OnActionComplete;
						action.onActionComplete += OnActionComplete;
						action.onActionProgress -= OnActionProgress;
						action.onActionProgress += OnActionProgress;

						if (storyQuestActions == null)
						{
							storyQuestActions = new List<StoryAction>();
						}
						storyQuestActions.Add(action);
					}
				}
			}
            // Returns true whenever parsing did not throw, even if no action was parsed.
            return true;
        }

        /// <summary>
        /// Writes the fields in the order LoadFromSave reads them. With no actions the string ends
        /// in '^', which loads back as one empty action string.
        /// </summary>
        public string SaveToString()
        {
			StringBuilder builder = new StringBuilder();
			builder.Append(Title);
			builder.Append("^");
			builder.Append(Description);
			builder.Append("^");
			builder.Append(Checkers.CheckedAmount(MinLevel));
			builder.Append("^");

			if (storyQuestActions != null && storyQuestActions.Count > 0)
			{
				for (int i = 0; i < storyQuestActions.Count; ++i)
				{
					builder.Append(storyQuestActions[i].SaveToString());
					// '&' goes only between actions, so the last one has no trailing separator.
					if (i < storyQuestActions.Count - 1)
					{
						builder.Append ("&");
					}
				}
			}

            return builder.ToString();
        }

		/// <summary>
		/// Asks each action, completed or not, to recompute its progress; StoryActionBuilding
		/// ignores the call once completed.
		/// </summary>
		public void RecalcQuestActions()
		{
			if (storyQuestActions != null && storyQuestActions.Count > 0)
			{
				for (int i = 0; i < storyQuestActions.Count; ++i)
				{
					storyQuestActions[i].RecalcProgress();
				}
			}
		}

        /// <summary>
        /// Completed actions are left detached, so only unfinished goals keep receiving
        /// notifications; for building actions, attaching also checks the map at once.
        /// </summary>
        public void StartQuest()
        {
            // active story tasks
			if (storyQuestActions != null && storyQuestActions.Count > 0)
			{
				for (int i = 0; i < storyQuestActions.Count; ++i)
				{
					// remove to avoid double listener
					storyQuestActions[i].RemoveListener();
					if (!storyQuestActions[i].Completed)
					{
						// start listen
						storyQuestActions[i].AddListener();
					}
				}
			}
        }

        public void StopQuest()
        {
            // deactive story tasks
			if (storyQuestActions != null && storyQuestActions.Count > 0)
			{
				for (int i = 0; i < storyQuestActions.Count; ++i)
				{
					storyQuestActions[i].RemoveListener();
				}
			}
        }

        /// <summary>
        /// The index must be non-negative: only the upper bound is checked, and an index past the
        /// end returns null.
        /// </summary>
        public Sprite GeTaskSprite(int index = 0)
        {
            if (storyQuestActions != null && storyQuestActions.Count > index)
            {
                return storyQuestActions[index].GetSprite();
            }
            return null;
        }

        public StoryAction GetStoryAction(int index = 0)
        {
            if (storyQuestActions != null && storyQuestActions.Count > index)
            {
                return storyQuestActions[index];
            }
            return null;
        }

        /// <summary>
        /// Returns 0 for a missing action, so callers cannot tell a missing task from one with no
        /// progress.
        /// </summary>
        public int GetTaskProgress(int index = 0)
        {
            if (storyQuestActions != null && storyQuestActions.Count > index)
            {
                return storyQuestActions[index].Progress;
            }
            return 0;
        }

        public int GetTaskGoal(int index = 0)
        {
            if (storyQuestActions != null && storyQuestActions.Count > index)
            {
                return storyQuestActions[index].Amount;
            }
            return 0;
        }

        public StoryAction.StoryActionType GetActionType(int index = 0)
        {
            if (storyQuestActions != null && storyQuestActions.Count > index)
            {
                return storyQuestActions[index].ActionType;
            }
            return StoryAction.StoryActionType.DEFAULT;
        }

        /// <summary>
        /// Unlike the other accessors, this one has no default index, so the caller must pass it.
        /// </summary>
        public StoryAction.StoryActionSubject GetSubjectType(int index)
        {
            if (storyQuestActions != null && storyQuestActions.Count > index)
            {
                return storyQuestActions[index].ActionSubject;
            }
            return StoryAction.StoryActionSubject.DEFAULT;
        }

		public StoryActionItem GetActionItem(int index = 0)
		{
			if (storyQuestActions != null && storyQuestActions.Count > index)
			{
				return storyQuestActions[index].Item;
			}
			return null;
		}

        /// <summary>
        /// Subscribed only on actions that are already in the list, so the list is non-null
        /// whenever this runs; one incomplete action stops the event.
        /// </summary>
        private void OnActionComplete()
        {
            for (int i = 0; i < storyQuestActions.Count; ++i)
            {
                if (!storyQuestActions[i].Completed)
                {
                    return;
                }
            }

            if (onQuestComplete != null)
            {
                onQuestComplete();
            }
        }

		private void OnActionProgress()
		{
			if (onQuestProgress != null)
			{
				onQuestProgress();
			}
		}

        /// <summary>
        /// Copies only Title and Description from the given quest, leaving MinLevel, actions and
        /// listeners as they are.
        /// </summary>
        public void UpdateLocaliztion(StoryQuest quest)
        {
            Title = quest.Title;
            Description = quest.Description;
        }
    }
}
