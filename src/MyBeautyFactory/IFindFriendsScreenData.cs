/*
 * Data contract for a find-friends screen: the player's code string plus callbacks for the back,
 * close, share-code and enter-code buttons.
 */
using UnityEngine.Events;

namespace MyBeautyFactory
{
    public interface IFindFriendsScreenData
    {
        string PlayerCode         { get; set; }
        UnityAction OnBackButtonClick     { get; set; }
        UnityAction OnCloseButtonClick    { get; set; }
        UnityAction OnShareCodeButtonClick{ get; set; }
        UnityAction OnEnterCodeButtonClick{ get; set; }
    }
}
