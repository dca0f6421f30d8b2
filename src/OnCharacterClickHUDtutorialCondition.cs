/*
 * Blocks clicks on a HUD story character during the massage_collect_reward_1_2 step and allows
 * them on every other step.
 */
using Hospital.Story;
using UnityEngine;

public class OnCharacterClickHUDtutorialCondition : BaseTutorialLinearCondition
{
	private readonly Hospital.Story.StoryCharacter.StoryCharacterTag characterTag;

	public OnCharacterClickHUDtutorialCondition(Hospital.Story.StoryCharacter.StoryCharacterTag characterTag)
	{
		this.characterTag = characterTag;
	}

	public override bool IsFulfilled()
	{
		if (currentStepTag == StepTag.massage_collect_reward_1_2)
		{
			return false;
		}

		return true;
	}
}
