using System.Collections.Generic;

/// <summary>
/// Helpers on lists.
/// </summary>
public static class ListExtensionMethods
{
    /// <summary>
    /// An element picked at random; the default value for an empty list.
    /// </summary>
    public static T Random<T>(this IList<T> list)
    {
        if (list == null || list.Count == 0)
        {
            return default(T);
        }
        return list[UnityEngine.Random.Range(0, list.Count)];
    }
}
