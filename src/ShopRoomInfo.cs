using Hospital;
using UnityEngine;

/// <summary>
/// Shop entry of a map object: its title, description and picture, its price in coins or
/// diamonds, the level that unlocks it, the shop tab it is listed in and the experience granted
/// when it is built.
/// </summary>
public class ShopRoomInfo : BaseRoomInfo
{
    public string ShopTitle;
    public string ShopDescription;
    public Sprite ShopImage;
    /// <summary>
    /// White icon of the room, shown on the panels that belong to it.
    /// </summary>
    public Sprite RoomIconWhite;

    public int Cost;
    public int costInDiamonds;
    public int unlockLVL;
    public int buildXPReward;
    /// <summary>
    /// Build time in seconds; 0 places the object ready to use.
    /// </summary>
    public int buildTime;

    public bool isForIAP;
    /// <summary>
    /// Listed only in the stored-items section of the shop.
    /// </summary>
    public bool RotatableOnlyStored;

    public ShopCategory shopCategory;
    public ShopSubcategory shopSubcategory = ShopSubcategory.Default;
    public MyBeautyFactory.ShopItemData.ShopItemBgType backgroundType;

    /// <summary>
    /// Where the camera looks, relative to the middle of the object, when it focuses on it.
    /// </summary>
    public Vector2 CameraOffset;
}
