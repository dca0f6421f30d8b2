/*
 * Outcome of a friend search, used to pick the popup variant.
 */
namespace MyBeautyFactory
{
    public enum FriendSearchPopupType
    {
        FriendFound,
        FriendNotFound
    }
}
