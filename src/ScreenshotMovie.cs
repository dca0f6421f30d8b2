/*
 * Declares a MonoBehaviour component type that has no members.
 */
using UnityEngine;

public class ScreenshotMovie : MonoBehaviour
{
}
