/*
 * Serializable per-edge inset values for fitting UI rects.
 */
using UnityEngine;

[System.Serializable]
public class UIMargin
{
    public float topMargin;
    public float bottomMargin;
    public float leftMargin;
    public float rightMargin;
}
