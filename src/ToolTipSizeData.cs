/*
 * Serializable pair that gives a tooltip size type its dimensions as a Vector2.
 */
using System;
using UnityEngine;

[Serializable]
public struct ToolTipSizeData
{
    public ToolTipSize sizeType;
    public Vector2 sizeDimensions;
}
