/*
 * Dresses a gift-box animation with a set of sprites and plays it. SetLootboxGfx registers the
 * finish callback on the opening animation, then copies each sprite of a LootboxGfxData onto the
 * Image field with the matching name. StartLootBoxAnimation plays the Animator state and the
 * reward sound. Call SetLootboxGfx first so the callback is in place before the animation runs.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace MyBeautyFactory
{
    public class LootboxController : MonoBehaviour
    {
        /// <summary>
        /// This is a state name, not a hash: Animator.Play looks the state up by this string.
        /// </summary>
        private const string resetAnimTrigerHash = "Open";

        [Header("RibbonFront")]
        [SerializeField] private Image back_Image;

        [SerializeField] private Image bow_shadow_Image;
        [SerializeField] private Image bow_t_2_Image;
        [SerializeField] private Image bow_t_Image;

        [Header("Box")]
        [SerializeField] private Image box_back_Image;
        [SerializeField] private Image box_shadow_Image;
        [SerializeField] private Image box_t_Image;

        [Header("Anim Scrits")]
        [SerializeField] private BoxOpeningAnimation boxOpeningAnimations;

        [Header("CapClosed")]
        [SerializeField] private Image cap_Image;

        [Header("Other")]
        [SerializeField] private Image circle_Image;

        [SerializeField] private Image knot_l_2_Image;
        [SerializeField] private Image knot_l_Image;

        [Header("RibbonBack")]
        [SerializeField] private Image knot_r_2_Image;
        [SerializeField] private Image knot_r_Image;

        [Header("CapOpen")]
        [SerializeField] private Image open_Image;
        [SerializeField] private Image stripe_Image;
        [SerializeField] private Image tail_l_2_Image;
        [SerializeField] private Image tail_l_Image;
        [SerializeField] private Image tail_r_2_Image;
        [SerializeField] private Image tail_r_Image;

        public void SetLootboxGfx(LootboxGfxData gfxData, UnityAction onAnimFinshed)
        {
            // Registered before the null check, so the finish callback is set even when gfxData is
            // missing.
            boxOpeningAnimations.Init(onAnimFinshed);
            
            if (gfxData == null)
            {
                // With no data, the Images keep whatever sprites they held before; nothing is
                // cleared.
                Debug.LogError("LootboxGfxData isn't set");
                return;
            }

            // Each assignment pairs an Image with the sprite of the matching name; a null sprite
            // is assigned as it is.
            knot_r_2_Image.sprite = gfxData.knot_r_2_Sprite;
            
            knot_l_2_Image.sprite = gfxData.knot_l_2_Sprite;
            
            tail_l_2_Image.sprite = gfxData.tail_l_2_Sprite;

            tail_r_2_Image.sprite = gfxData.tail_r_2_Sprite;

            bow_t_2_Image.sprite = gfxData.bow_t_2_Sprite;

            box_back_Image.sprite = gfxData.box_back_Sprite;

            box_t_Image.sprite = gfxData.box_t_Sprite;

            box_shadow_Image.sprite = gfxData.box_shadow_Sprite;

            cap_Image.sprite = gfxData.cap_Sprite;

            stripe_Image.sprite = gfxData.stripe_Sprite;

            bow_shadow_Image.sprite = gfxData.bow_shadow_Sprite;

            back_Image.sprite = gfxData.back_Sprite;

            tail_r_Image.sprite = gfxData.tail_r_Sprite;
            
            tail_l_Image.sprite = gfxData.tail_l_Sprite;

            knot_l_Image.sprite = gfxData.knot_l_Sprite;

            knot_r_Image.sprite = gfxData.knot_r_Sprite;

            bow_t_Image.sprite = gfxData.bow_t_Sprite;

            open_Image.sprite = gfxData.open_Sprite;

            circle_Image.sprite = gfxData.circle_Sprite;
        }

        public void StartLootBoxAnimation()
        {
            // Play jumps straight to the start of the state, so calling this again restarts the
            // opening, and the sound plays on every call.
            boxOpeningAnimations.GetComponent<Animator>().Play(resetAnimTrigerHash);
            SoundsController.Instance.PlayReward();
        }
    }
}
