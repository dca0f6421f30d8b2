/*
 * Cave adds no members, so it behaves exactly like ComingSoonObject.
 */
namespace MyBeautyFactory
{
    public class Cave : ComingSoonObject
    {

    }
}
