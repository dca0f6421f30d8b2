/*
 * Contract for a purchasable missing resource, initialized with a prefab under a RectTransform
 * parent.
 */
using UnityEngine;

public interface IMissingResource
{
    void Initialize(GameObject prefab, RectTransform parent);
    void BuyResource();
    int GetCost();
    int GetAmount();
    string GetOrigin();
    string GetCategory();
    Sprite GetSprite();
}
