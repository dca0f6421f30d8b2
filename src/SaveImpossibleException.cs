/*
 * Exception type whose constructor logs its message as a Unity warning.
 */
using UnityEngine;

public class SaveImpossibleException : System.Exception
{
    internal SaveImpossibleException(string message) : base(message)
    {
        Debug.LogWarning(message);
    }
}
