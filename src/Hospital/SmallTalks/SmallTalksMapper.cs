/*
 * Converts small-talk records from the story data into SmallTalk and SmallTalkAnswer objects. It
 * returns null whenever the object's Init reports failure, so callers must check for null.
 */
using Hospital.SmallTalks;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

namespace Hospital.SmallTalks
{
    public class SmallTalksMapper
    {
        public static SmallTalk Map (StoryDataModel.SmallTalkData smallTalkData)
        {
            var smallTalk = new SmallTalk ();
	
            if (smallTalk.Init(smallTalkData))
            {
                return smallTalk;
            }

            return null;
        }
	
        public static SmallTalkAnswer Map (StoryDataModel.SmallTalkAnswerData smallTalkAnswerData)
        {
            var smallTalkAnswer = new SmallTalkAnswer ();
	
            if (smallTalkAnswer.Init(smallTalkAnswerData))
            {
                return smallTalkAnswer;
            }

            return null;
        }
    }
}
