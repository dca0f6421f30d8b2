/*
 * A parameterless event delegate and a variant that takes a bool.
 */
namespace SimpleUI
{
    public delegate void OnEvent();
    public delegate void OnEventWithParam(bool param);
}
