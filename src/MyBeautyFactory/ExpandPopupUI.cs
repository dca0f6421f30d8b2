/*
 * Binds the expansion popup's widgets: the close and buy buttons get click actions, the buy button
 * also gets the price as a string, and the area image gets a sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using MyBeautyFactory;

namespace MyBeautyFactory
{
    public class ExpandPopupUI : MonoBehaviour
    {
        [SerializeField] private Image areaSprite = null; 
        [SerializeField] private ButtonUI buyButton = null;
        [SerializeField] private ButtonUI closeButton = null;
               
        public void SetCloseButton(UnityEngine.Events.UnityAction onClick) => closeButton.SetButton(onClick);

        public void SetBuyButton(UnityEngine.Events.UnityAction onClick, int price) => buyButton.SetButton(onClick, price.ToString());

        public void SetAreaSprite(Sprite areaSprite) => this.areaSprite.sprite = areaSprite;
    }
}
