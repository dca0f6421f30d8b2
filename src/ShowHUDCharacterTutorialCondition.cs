/*
 * Hides the HUD character of certain story chapters, matched by chapter code, until the tutorial
 * passes set steps. Any chapter code not matched here is shown.
 */
using UnityEngine;

public class ShowHUDCharacterTutorialCondition : BaseTutorialLinearCondition
{
	private readonly Hospital.Story.StoryChapter storyChapter;

	public ShowHUDCharacterTutorialCondition(Hospital.Story.StoryChapter storyChapter)
	{
		this.storyChapter = storyChapter;
	}

	public override bool IsFulfilled()
	{
		// For diah_c2_lvl4 this check also needs level 4 or above, while the josh_c2_lvl4 check
		// below compares only the step id against 8380.
		if (GameState.Get().actualLevel >= 4 &&
			currentStepTagId < 8380 &&
			storyChapter.Code.Equals("diah_c2_lvl4"))
		{
			return false;
		}
		if (storyChapter.Code.Equals("diah_c1_lvl2") &&
			currentStepTag == StepTag.massage_collect_reward_1_2)
		{
			return false;
		}
		if (storyChapter.Code.Equals("josh_c1_lvl3") &&
			currentStepTag == StepTag.collect_all_treatment_rewards)
		{
			return false;
		}
		if (storyChapter.Code.Equals("josh_c2_lvl4") &&
			currentStepTagId < 8380)
		{
			return false;
		}
		// diah_c2_lvl6 stays hidden until the step id reaches 10682.
		if (storyChapter.Code.Equals("diah_c2_lvl6") &&
			currentStepTagId < 10682)
		{
			return false;
		}
		return true;
	}
}
