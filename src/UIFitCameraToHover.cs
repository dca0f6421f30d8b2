/*
 * Component with no members; it adds nothing beyond the MonoBehaviour type itself.
 */
using UnityEngine;

public class UIFitCameraToHover : MonoBehaviour
{

}
