// Stand-in for UnityEngine.AssetBundle (Unity engine): the type only; there are no bundles here.
namespace UnityEngine
{
    public class AssetBundle : Object
    {
    }
}
