/*
 * Position plus x/y extents, starting inverted: mins at float.MaxValue, maxes at float.MinValue.
 */
using UnityEngine;

public class RectWorldBounds
{
   public Vector3 position = new Vector3(0, 0);
   public float xMin = float.MaxValue;
   public float xMax = float.MinValue;
   public float yMin = float.MaxValue;
   public float yMax = float.MinValue;
}
