/*
 * Shows one star per mastery level and spaces the visible ones using the three local positions
 * captured in Awake. SetAppearance hides all stars, enables the first masteryLevel of them, then
 * repositions them; levels outside 1 to 3 leave the positions unchanged.
 */
using UnityEngine;

/// <summary>
/// Script for appearance of stars.
/// </summary>
public class DiagnosticRoomStars : MonoBehaviour
{
    [SerializeField]
    private GameObject[] stars;
    private Vector3[] positions = new Vector3[3];

    //This should be called only on start
    private void Awake()
    {
        for (int i = 0; i < positions.Length && i < stars.Length; i++)
        {
            // Captures the starting layout once, so later repositioning always starts from the
            // original slots rather than from positions already moved.
            positions[i] = stars[i].transform.localPosition;
        }
    }

    public void SetAppearance(int masteryLevel)
    {
        //Reset stages to inactive first
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].SetActive(false);
        }
        for (int i = 0; i < masteryLevel && i < stars.Length; i++)
        {
            stars[i].SetActive(true);
        }

        SetStarsPositions(masteryLevel);
    }

    private void SetStarsPositions(int masteryLevel)
    {
        if (masteryLevel == 1)
        {
            stars[0].transform.localPosition = positions[1];
        }

        if (masteryLevel == 2)
        {
            // Two stars sit halfway between neighbouring slots; for example, slots at x=-1, 0 and
            // 1 put them at -0.5 and 0.5.
            stars[0].transform.localPosition = (positions[0] + positions[1]) / 2f;
            stars[1].transform.localPosition = (positions[1] + positions[2]) / 2f;
        }

        if (masteryLevel == 3)
        {
            stars[0].transform.localPosition = positions[0];
            stars[1].transform.localPosition = positions[1];
            stars[2].transform.localPosition = positions[2];
        }
    }
}
