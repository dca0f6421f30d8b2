using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Premium variant of the story box view. It also shows treatment icons and reports when the box
/// has appeared.
/// </summary>
public class PremiumBoxController : SmartUI.IItemViewHolder<MyBeautyFactory.BoxOpeningScreenData, MyBeautyFactory.BoxOpeningScreenUI>
{
    private const string resetAnimTriger = "Open";

    [SerializeField] private BoxOpeningAnimation boxOpeningAnimations;

    [SerializeField] private Image[] starTreatmentIcons;


    /// <summary>
    /// The static event is shared by every instance. The box shown now takes it over, so an earlier
    /// box's handler (a new one each opening) is not run again, and it fires once per appearance.
    /// </summary>
    public void SetStoryBoxAnim(UnityAction onAnimFinished, UnityAction onBoxAppearedAction)
    {
        PremiumBoxTrigger.onBoxAppeared = onBoxAppearedAction;
        boxOpeningAnimations.Init(onAnimFinished);
    }

    /// <summary>
    /// Unlike the other box controllers this uses SetTrigger, so the opening waits for the
    /// animator's transition conditions instead of jumping to the state.
    /// </summary>
    public void StartStoryboxAnimation()
    {
        boxOpeningAnimations.GetComponent<Animator>().SetTrigger(resetAnimTriger);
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

    /// <summary>
    /// Fills slots up to the shorter of the two arrays. With 3 images and 5 icons only the first 3
    /// are set. Extra images keep their old sprite.
    /// </summary>
    public void SetStarTreatmentIcons(Sprite[] treatmentIcons)
    {
        for (int i = 0; i < starTreatmentIcons.Length && i < treatmentIcons.Length; i++)
        {
            starTreatmentIcons[i].sprite = treatmentIcons[i];
        }
    }
}
