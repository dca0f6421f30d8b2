/*
 * Shows one prerequisite row as an icon plus "current/required" rich text for TextMeshPro. The
 * current amount is coloured with notEnoughResourcesColour when it is below the required amount,
 * and with defaultColour otherwise. The slash and the required amount always use defaultColour.
 */
using ScriptableObjectArchitecture;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class PrerequisitesToolTipItemPanelUI : MonoBehaviour
{
    [SerializeField]
    private Image PrerequisiteImage;
    [SerializeField]
    private TextMeshProUGUI amountText;

    [SerializeField]
    private ColourReference notEnoughResourcesColour;
    [SerializeField]
    private ColourReference defaultColour;

    public void SetPrerequisiteImage(Sprite sprite)
    {
        PrerequisiteImage.sprite = sprite;
    }

    public void SetAmountText(int currentAmount, int requiredAmount)
    {        
        // Equal amounts count as enough: 5 of 5 uses the default colour, while 2 of 5 uses
        // notEnoughResourcesColour.
        var currentAmountColor = (currentAmount < requiredAmount) ? notEnoughResourcesColour.Value : defaultColour.Value;
        // ToHtmlStringRGBA returns hex digits without a leading '#', which is why the format
        // string adds one.
        var currentAmountColorAsHTMLString = ColorUtility.ToHtmlStringRGBA(currentAmountColor);
        var defaultColorAsHTMLString = ColorUtility.ToHtmlStringRGBA(defaultColour.Value);

        // For current 2 and required 5 this yields "<color=#A>2</color><color=#B>/5</color>",
        // where A and B are the two colour hex strings.
        amountText.text = string.Format("<color=#{0}>{1}</color><color=#{2}>/{3}</color>", currentAmountColorAsHTMLString, currentAmount, defaultColorAsHTMLString, requiredAmount);
    }
}
