/*
 * Input to TaskBadgeController.SetBadge: the action to watch and its progress counts.
 */
using Hospital.Story.Actions;

namespace MyBeautyFactory
{
    public class TaskBadgeData
    {
        public StoryAction storyAction;
        public int currentProgress;
        public int requiredProgress;
    }
}
