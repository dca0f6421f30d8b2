/*
 * Connects one BadgeController to the global refresh sources: the static refresh action, story
 * updates and level-up. Each of them only sets the controller's shouldBeUpdated flag, so the
 * controller applies one update in its next LateUpdate. RemoveListener detaches all three.
 */
using BadgeSystem;
using Hospital.Story;
using System;
using UnityEngine;
using static StoryNotificationCenter;

public class BadgeNotificationCenter
{
    /// <summary>
    /// Starts as a no-op, so invoking it with no subscribers is harmless.
    /// </summary>
    public static Action onBadgeRefreshDemand = () => { };


    private BadgeController _badgeController;

    public BadgeNotificationCenter(BadgeController badgeController)
    {
        _badgeController = badgeController;

        // Removing before adding keeps this instance subscribed exactly once, even if the
        // constructor runs again for the same handler.
        onBadgeRefreshDemand -= UpdateBadgeState;
        onBadgeRefreshDemand += UpdateBadgeState;

        StoryNotificationCenter.Instance.story.Update -= StoryBadgeUpdate;
        StoryNotificationCenter.Instance.story.Update += StoryBadgeUpdate;

        GameState.OnLevelUp += UpdateBadgeState;
    }

    public void StoryBadgeUpdate(StoryChapter chapter = null)
    {
        UpdateBadgeState();
    }

    public void UpdateBadgeState()
    {
        if (_badgeController != null)
        {
            _badgeController.shouldBeUpdated = true;
        }
    }

    public void RemoveListener()
    {
        onBadgeRefreshDemand -= UpdateBadgeState;
        GameState.OnLevelUp -= UpdateBadgeState;
        StoryNotificationCenter.Instance.story.Update -= StoryBadgeUpdate;
    }
}
