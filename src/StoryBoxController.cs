/*
 * View holder for a story box on the box opening screen. OnViewCreate shows the object and hands
 * its data and the popup UI to the data's view strategy, doing nothing when no popup UI is found;
 * OnViewDestroy only hides the object. SetStoryBoxAnim must run before StartStoryboxAnimation so
 * the finish callback is registered when the Open state plays with the reward sound.
 */
using UnityEngine;
using UnityEngine.Events;

public class StoryBoxController : SmartUI.IItemViewHolder<MyBeautyFactory.BoxOpeningScreenData, MyBeautyFactory.BoxOpeningScreenUI>
{
    private const string resetAnimTrigerHash = "Open";

    [SerializeField] private BoxOpeningAnimation boxOpeningAnimations;

    public void SetStoryBoxAnim(UnityAction onAnimFinished)
    {
        boxOpeningAnimations.Init(onAnimFinished);
    }

    public void StartStoryboxAnimation()
    {
        boxOpeningAnimations.GetComponent<Animator>().Play(resetAnimTrigerHash);
        SoundsController.Instance.PlayReward();
    }

    public override void OnViewDestroy()
    {
        gameObject.SetActive(false);
    }

    public override void OnViewCreate()
    {
        gameObject.SetActive(true);
        SetCardData(data);
    }

    protected virtual void SetCardData(MyBeautyFactory.BoxOpeningScreenData boxOpeningScreenData)
    {
        MyBeautyFactory.BoxOpeningScreenUI myScreenUI = GetPopupUI();
        if (myScreenUI == null)
        {
            return;
        }

        data.viewStrategy.SetView(boxOpeningScreenData, myScreenUI);
    }
}
