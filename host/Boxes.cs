// The host's part of the box opening screens' prefabs: each box's opening animation, its states and its clips' events; the reward slots' reveal.
using UnityEngine;

namespace GameHost
{
    /// <summary>
    /// Each box of the opening screens (loot, story, premium and concierge boxes, the treasure chest) has its opening
    /// animation on an object of its own with an Animator, whose opening clip ends in an event that calls
    /// BoxOpeningAnimation.AnimFinished there. The state in which a premium or concierge box shows up carries
    /// PremiumBoxTrigger: the premium box shows up as it opens, the concierge box as soon as it is shown.
    /// A reward slot of the summary screens reveals its reward on its Animator: its showReward clip's state (tagged
    /// animState) leads at its end to the shown reward (tagged endState), which a skip reaches at once; both states
    /// carry LootboxRewardSlotAnimBehaviour.
    /// </summary>
    public static class Boxes
    {
        // Invented (no clips here): how long a box's opening clip runs, in seconds.
        const float OpeningSeconds = 1f;
        const string ShowingUpTag = "BoxShowingup";
        // Invented (no clips here): how long a reward slot's reveal clip runs, in seconds.
        const float RevealSeconds = 0.5f;

        /// <summary>Puts an Animator with its states and clips' events beside each box opening animation still without them.</summary>
        public static void Place(GameObject root)
        {
            foreach (BoxOpeningAnimation box in root.GetComponentsInChildren<BoxOpeningAnimation>(true))
            {
                if (box.GetComponent<ClipEvents>() != null) continue;
                Transform owner = box.transform.parent;
                bool premium = owner != null && owner.GetComponent<PremiumBoxController>() != null;
                bool concierge = owner != null && owner.GetComponent<ConciergeBoxController>() != null;
                string opening = owner != null && owner.GetComponent<MyBeautyFactory.TreasureChestController>() != null ? "TreasureChest_UI_opening_Xmass" : "Open";
                RuntimeAnimatorController controller = new RuntimeAnimatorController();
                // The state the box rests in until it opens: the closed box, or the concierge box showing up.
                if (concierge) controller.AddState("ShowingUp", null, ShowingUpTag, ScriptableObject.CreateInstance<PremiumBoxTrigger>());
                else controller.AddState("Closed", null);
                if (premium) controller.AddState(opening, null, ShowingUpTag, ScriptableObject.CreateInstance<PremiumBoxTrigger>());
                else controller.AddState(opening, null);
                Animator animator = box.GetComponent<Animator>();
                if (animator == null) animator = box.gameObject.AddComponent<Animator>();
                animator.runtimeAnimatorController = controller;
                ClipEvents events = box.gameObject.AddComponent<ClipEvents>();
                if (concierge) events.entry = "ShowingUp";
                events.Add(opening, OpeningSeconds, "AnimFinished");
            }
            foreach (MyBeautyFactory.LootboxRewardSlotUI slot in root.GetComponentsInChildren<MyBeautyFactory.LootboxRewardSlotUI>(true))
            {
                Animator animator = (Animator)typeof(MyBeautyFactory.LootboxRewardSlotUI).GetField("animator", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(slot);
                if (animator == null || animator.GetComponent<ClipEvents>() != null) continue;
                LootboxRewardSlotAnimBehaviour behaviour = ScriptableObject.CreateInstance<LootboxRewardSlotAnimBehaviour>();
                RuntimeAnimatorController controller = new RuntimeAnimatorController();
                controller.AddState("Hidden", null);
                controller.AddState("showReward", new AnimationClip { name = "showReward", length = RevealSeconds }, "animState", behaviour);
                controller.AddState("Shown", null, "endState", behaviour);
                controller.AddState("skip", null, "endState", behaviour);
                controller.AddTransition("showReward", "Shown");
                animator.runtimeAnimatorController = controller;
                ClipEvents events = animator.gameObject.AddComponent<ClipEvents>();
                events.Add("showReward", RevealSeconds, null);
                events.Add("skip", 0f, null);
            }
        }
    }
}
