using UnityEngine;

/// <summary>
/// Scene component that ReferenceHolder keeps a reference to. Nothing in the game calls it; the
/// gift rewards it once parsed are read by ResourcesSimpleParser and ResourcesWithDrawParser.
/// </summary>
public class GiftRewardGeneratorParser : MonoBehaviour
{
}
