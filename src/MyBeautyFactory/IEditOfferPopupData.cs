/*
 * Data contract for an edit-offer popup: display strings for the amount and prices, an item icon,
 * and callbacks for exit and remove.
 */
using UnityEngine;
using UnityEngine.Events;

namespace MyBeautyFactory
{
    public interface IEditOfferPopupData
    {
        string ItemAmount { get; set; }
        string OfferPrice { get; set; }
        string RemoveOfferPrice { get; set; }
        Sprite ItemIcon { get; set; }
        
        UnityAction OnButtonExit { get; set; }
        UnityAction OnRemoveOfferAction { get; set; }
    }
}
