/*
 * This tutorial set is built from the database steps for one quest type. OnStart loads those
 * steps, raises the quest-tutorial-started notification and then advances to the first step.
 * Ending the set clears the controller's current quest set and raises the matching ended
 * notification.
 */
using Hospital;
using UnityEngine;

public class QuestTutorialSet : BaseTutorialSet {

    protected QuestType questType;

    public QuestTutorialSet(InputData data, QuestType questType) : base(data) {
        this.questType = questType;
    }

    public override void OnStart() {
        if (TutorialValues_MBF.AreLogsEnabled()) Debug.LogError($"onStart {questType}");
        steps = TutorialController_MBF.Instance.Database.GetStepsByQuestType(questType);

        NotificationCenter.Instance.QuestTutorialStarted.Invoke(new BaseNotificationEventArgs(null));

        SetNextStep();
    }

    protected override string GetSetTag() {
        return $"{GetType()} {questType}";
    }

    public override void OnTutorialEnded() {
        TutorialController_MBF.Instance.CurrentQuestTutorialSet = null;
        NotificationCenter.Instance.QuestTutorialEnded.Invoke(new BaseNotificationEventArgs(null));
    }
}
