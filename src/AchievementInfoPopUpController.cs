/*
 * Writes achievement text into a popup label, but only when GameState's actualLevel is at least 3;
 * hiding sends it to the back, then deactivates it.
 */
using TMPro;
using UnityEngine;

public class AchievementInfoPopUpController : MonoBehaviour {
    [SerializeField] TextMeshProUGUI achievementInfo = null;

    public void Open(string info)
    {
        if (GameState.Get(false).actualLevel <3) return;

        achievementInfo.SetText(info);
    }

    public void HideIt()
    {
        // As first sibling it is drawn beneath the other UI siblings.
        transform.SetAsFirstSibling();

        gameObject.SetActive(false);
    }
}
