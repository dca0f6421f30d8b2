/*
 * Drives a treasure chest opening animation. SetTreasureChestAnimation registers the finish
 * callback, and StartTreasureChestAnimation then plays the Animator state named by
 * resetAnimTrigerHashXmas directly, without a reward sound.
 */
using UnityEngine;
using UnityEngine.Events;

namespace MyBeautyFactory
{
    public class TreasureChestController : MonoBehaviour
    {
        private const string resetAnimTrigerHash = "Open";
        private const string resetAnimTrigerHashXmas = "TreasureChest_UI_opening_Xmass";

        [SerializeField] private BoxOpeningAnimation boxOpeningAnimations;

        public void SetTreasureChestAnimation(UnityAction onAnimFinshed)
        {
            boxOpeningAnimations.Init(onAnimFinshed);
        }

        public void StartTreasureChestAnimation()
        {
            boxOpeningAnimations.GetComponent<Animator>().Play(resetAnimTrigerHashXmas);
        }
    }
}
