// Stand-in for UnityEngine.WrapMode (Unity engine): how a curve or clip behaves outside its keys.
namespace UnityEngine
{
    public enum WrapMode
    {
        Default = 0,
        Once = 1,
        Clamp = 1,
        Loop = 2,
        PingPong = 4,
        ClampForever = 8
    }
}
