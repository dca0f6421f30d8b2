/*
 * Pairs saved collectable data with the scene prefab the gift system builds for it. Init is the
 * way in, and it returns null when the data is null or no prefab is created.
 */
using UnityEngine;
using SimpleUI;

public class Collectable 
{
    public CollectableData data { get; protected set; }

    public CollectablePrefab prefab { get; protected set; }

    protected Collectable(CollectableData data, CollectablePrefab prefab)
    {
        this.data = data;
        this.prefab = prefab;
    }

    public string SaveToString()
    {
        if (data != null)
        {
            return data.SaveToString();
        }

        return string.Empty;
    }

    /// <summary>
    /// Re-parents the prefab under the given transform, resets its local position and rotation,
    /// applies the scale and turns the glow off. It does nothing when there is no prefab.
    /// </summary>
    public void UpdatePosition(Transform transform, Vector3 scale)
    {
        if (prefab != null)
        {
            prefab.transform.SetParent(transform);
            prefab.transform.localPosition = Vector3.zero;
            prefab.transform.localRotation = Quaternion.identity;
            prefab.transform.localScale = scale;
            prefab.HideGlow();
        }
    }

    public void ShowGlow()
    {
        if (prefab != null)
        {
            prefab.ShowGlow();
        }
    }

    public static Collectable Init(CollectableData data)
    {
        var dataObj = data;
        if (dataObj != null)
        {
            var prefab = ReferenceHolder.Get().giftSystem.CreateCollectable(dataObj);

            if (prefab != null)
            {
                return new Collectable(dataObj, prefab);
            }
        }

        return null;
    }
}
