/*
 * Component whose only member is the public ignoreCameraFit flag.
 */
using UnityEngine;

public class UIFitCameraToHoverElement : MonoBehaviour
{
  public bool ignoreCameraFit;
}
