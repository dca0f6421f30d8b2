/*
 * A panel component that shows a prerequisite icon and an "owned/required" amount line, and
 * colours the owned count to warn when it falls short.
 */
using ScriptableObjectArchitecture;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ClientToolTipItemPanelUI : MonoBehaviour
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
        this.PrerequisiteImage.sprite = sprite;
    }

    public void SetAmountText(int currentAmount, int requiredAmount)
    {
        string hexStringColourNotEnough = ColorUtility.ToHtmlStringRGBA(currentAmount < requiredAmount 
            ? notEnoughResourcesColour.Value 
            : defaultColour.Value);
        
        // This builds rich text such as <color=#RRGGBBAA>3</color><color=#RRGGBBAA>/5</color>.
        // ToHtmlStringRGBA returns the hex digits without a '#', so the format adds it. Only an
        // owned count below the requirement (3 < 5) takes the warning colour; 5/5 stays in the
        // default colour, as the slash and the required count always do.
        amountText.text = string.Format("<color=#{0}>{1}</color><color=#{2}>/{3}</color>",
            hexStringColourNotEnough, 
            currentAmount,
            ColorUtility.ToHtmlStringRGBA(defaultColour.Value), 
            requiredAmount);
    }
}
