using System;
using System.Collections.Generic;

namespace Hospital.SmallTalks
{
	public class SmallTalk
	{
		/// <summary>
		/// title
		/// </summary>
		/// <value>The title.</value>
		public string Title { get; private set; }
		/// <summary>
		/// Gets the name.
		/// </summary>
		/// <value>The name.</value>
		public string Name { get; private set; }
		/// <summary>
		/// Gets the tags.
		/// </summary>
		/// <value>The tags.</value>
		public List<SmallTalkTag> Tags { get; private set; }
		/// <summary>
		/// Gets the sentences.
		/// </summary>
		/// <value>The Answers.</value>
		public List<SmallTalkAnswer> Answers { get; private set; }
		/// <summary>
		/// Hospital.SmallTalks.SmallTalk.Init: Initialize it with data.
		/// return true if initialization was successful
		/// </summary>
		public bool Init(StoryDataModel.SmallTalkData characterDataModel)
		{
			// Title and name are copied even when Init later returns false, so a rejected object
			// may still carry them.
			Title = characterDataModel.title;
			Name = characterDataModel.name;

			Tags = new List<SmallTalkTag>();
			if (characterDataModel.tags != null && characterDataModel.tags.Length > 0)
			{
				// Tags whose text is not an exact SmallTalkTag name are skipped, so Tags can end
				// up empty even when the data lists tags.
				for (int i = 0; i < characterDataModel.tags.Length; i++)
					if (Enum.IsDefined(typeof(SmallTalkTag), characterDataModel.tags[i]))
						Tags.Add((SmallTalkTag)Enum.Parse(typeof(SmallTalkTag), characterDataModel.tags[i]));
				
				if(characterDataModel.tags.Length == 0)
					return false;
			}

			// At least one sentence is required; with none, or a null list, Init returns false and
			// Answers stays null.
			if (characterDataModel.sentences != null && characterDataModel.sentences.Count > 0)
			{
				Answers = new List<SmallTalkAnswer>();
				for (int i = 0; i < characterDataModel.sentences.Count; i++)
				{
					// A single unmappable sentence rejects the whole small talk, leaving Answers
					// partly filled.
					SmallTalkAnswer s = SmallTalksMapper.Map(characterDataModel.sentences[i]);
					if (s != null)
						Answers.Add(s);
					else
						return false;
				}

				if (characterDataModel.sentences.Count > 0)
					return true;
			}
			return false;
		}
	}
}
