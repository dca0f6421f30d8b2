/*
 * Exception type whose constructor logs its message as a Unity error.
 */
using System;

public class SaveErrorTestPositive : SystemException
{
    internal SaveErrorTestPositive(string message) : base(message)
    {
        UnityEngine.Debug.LogError(message);
    }
}
