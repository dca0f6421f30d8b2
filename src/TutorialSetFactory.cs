/// <summary>
/// Wraps the quest type and input data in a new QuestTutorialSet.
/// </summary>
public static class TutorialSetFactory
{
	public static QuestTutorialSet Get(QuestType questType, BaseTutorialSet.InputData inputData)
	{
		return new QuestTutorialSet(inputData, questType);
	}
}
