/*
 * Adds a tree to the inherited _trees list only when its decoration info asks for tree-rotator
 * handling, and removes it when present.
 */
using UnityEngine;

public class ObstacleRotator : TreeRotator
{
    public void AddToList(GameObject tree, Hospital.RemovableDecorationInfo info)
    {
        if (info.shoulBeHandledByTreeRotator)
        {
            _trees.Add(tree);
        }
    }

    public void RemoveFromList(GameObject tree)
    {
        if (_trees.Contains(tree))
        {
            _trees.Remove(tree);
        }
    }
}
