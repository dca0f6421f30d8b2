/*
 * Background and frame sprites for one avatar style; CustomerAvatarUI holds a basic set and a
 * premium set.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "CustomerAvatarSprites", menuName = "CustomerAvatarSprites")]
public class CustomerAvatarSprites : ScriptableObject
{
    public Sprite background;
    public Sprite frame;
    public Sprite selectedFrame;
    public Sprite deselectedFrame;
}
