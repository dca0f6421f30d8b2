using System;

namespace Hospital.SmallTalks
{
	/// <summary>
	/// Store sentences
	/// </summary>
	public class SmallTalkAnswer
	{
		public enum AnswerPerson
		{
			CHARACTER,
			GUEST
		}
		/// <summary>
		/// Gets the sentence.
		/// </summary>
		/// <value>The sentence.</value>
		public string Sentence { get; private set; }

		/// <summary>
		/// Gets the person.
		/// Who speaks - character or guest
		/// </summary>
		/// <value>The person.</value>
		public AnswerPerson Person { get; private set; }

		/// <summary>
		/// Hospital.SmallTalks.SmallTalkAnswer.Init: Initialize it with data.
		/// return true if initialization was successful
		/// </summary>
		public bool Init(StoryDataModel.SmallTalkAnswerData smallTalkAnswerData)
		{
			// Person must be present and its code an exact AnswerPerson name, CHARACTER or GUEST;
			// otherwise nothing is assigned and the answer is rejected.
			if (smallTalkAnswerData.Person != null && Enum.IsDefined(typeof(AnswerPerson), smallTalkAnswerData.Person.code))
			{
				Sentence = smallTalkAnswerData.Sentence;
				Person = (AnswerPerson)Enum.Parse(typeof(AnswerPerson), smallTalkAnswerData.Person.code);
				return true;
			}

			return false;
		}
	}
}
