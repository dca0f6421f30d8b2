/*
 * Abstract ScriptableObject base for reward assets, holding an amount for subclasses.
 */
using UnityEngine;

namespace Hospital
{
    public abstract class BaseRewardData : ScriptableObject
    {
        [SerializeField] protected int amount;
    }
}
