/*
 * Drives the concierge box's opening visuals inside the box opening screen. SetConciergeBoxAnim
 * prepares a run: it sets the front sprite, registers the appeared callback on the shared
 * PremiumBoxTrigger hook and gives the finish callback to the animation component.
 * StartConciergeBoxAnimation then fires the animator trigger and plays the reward sound. As a view
 * holder, the object shows itself on creation and passes its data to that data's view strategy.
 */
using MyBeautyFactory;
using SmartUI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ConciergeBoxController : IItemViewHolder<BoxOpeningScreenData, BoxOpeningScreenUI>
{
    [SerializeField] private BoxOpeningAnimation boxOpeningAnimations;
    [SerializeField] private Image frontImage;
    /// <summary>
    /// Name of the Animator trigger set by StartConciergeBoxAnimation; it has to match a trigger
    /// parameter in the box's Animator controller.
    /// </summary>
    private const string resetAnimTriger = "Open";

    public void SetConciergeBoxAnim(LootboxGfxData gfxData, UnityAction onAnimFinished, UnityAction onBoxAppearedAction)
    {
        frontImage.sprite = gfxData.box_t_Sprite;

        // The box shown now takes the shared event over, so an earlier box's handler (a new one
        // each opening) is not run again when this setup runs again.
        PremiumBoxTrigger.onBoxAppeared = onBoxAppearedAction;
        boxOpeningAnimations.Init(onAnimFinished);
    }

    public void StartConciergeBoxAnimation()
    {
        // The Animator is looked up on the animation component's object on every call.
        boxOpeningAnimations.GetComponent<Animator>().SetTrigger(resetAnimTriger);
        SoundsController.Instance.PlayReward();
    }

    #region IItemViewHolder overridden methods

    public override void OnViewDestroy()
    {
        gameObject.SetActive(false);
    }

    public override void OnViewCreate()
    {
        gameObject.SetActive(true);
        SetCardData(data);
    }

    #endregion

    protected virtual void SetCardData(BoxOpeningScreenData boxOpeningScreenData)
    {
        BoxOpeningScreenUI popup = GetPopupUI();

        // Without a popup UI there is nothing to draw on, so the view strategy is skipped.
        if (popup == null)
        {
            return;
        }

        data.viewStrategy.SetView(boxOpeningScreenData, popup);
    }
}
