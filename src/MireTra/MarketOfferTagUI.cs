/*
 * Shows one offer badge by swapping a single Image's sprite among three inspector-assigned
 * sprites, and hides the badge's own GameObject when there is nothing to show.
 */
using UnityEngine;
using UnityEngine.UI;
using MyBeautyFactory;

namespace MireTra
{
    public class MarketOfferTagUI: MonoBehaviour
    {
        [SerializeField] private Sprite advertisementSprite;
        [SerializeField] private Sprite discountSprite;
        [SerializeField] private Sprite soldSprite;

        [SerializeField] private Image tagImage;

        public void SetTagActive(bool setActive)
        {
            gameObject.SetActive(setActive);
        }

        /// <summary>
        /// Each visible case activates the object and then sets the sprite. OfferTag.none and any
        /// value outside the listed cases hide it. Example: OfferTag.discount turns the object on
        /// and shows discountSprite.
        /// </summary>
        public void SetTag(OfferTag tag)
        {
            switch (tag)
            {
                case OfferTag.none:
                    SetTagActive(false);
                    break;
                case OfferTag.advertisement:
                    SetTagActive(true);
                    tagImage.sprite = advertisementSprite;
                    break;
                case OfferTag.discount:
                    SetTagActive(true);
                    tagImage.sprite = discountSprite;
                    break;
                case OfferTag.sold:
                    SetTagActive(true);
                    tagImage.sprite = soldSprite;
                    break;
                default:
                    SetTagActive(false);
                    break;
            }
        }
    }
}
