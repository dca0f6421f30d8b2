/// <summary>
/// Holds once the linear tutorial's current tag id is at or beyond correct_machine_slot_pups in
/// enum order.
/// </summary>
public class CanSpawnBoatTutorialCondition : BaseTutorialLinearCondition {
    public CanSpawnBoatTutorialCondition() {
    }

    public override bool IsFulfilled() {
        return currentStepTagId >= (int)StepTag.correct_machine_slot_pups;
    }
}
