/*
 * Panel for one requirement row. SetAmountText renders rich text where the owned amount uses the
 * not-enough colour when it is below the required amount and the default colour otherwise, and
 * "/required" always uses the default colour. For example, 3 of 5 shows 3 in the warning colour,
 * and 5 of 5 shows both numbers in the default colour.
 */
using ScriptableObjectArchitecture;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TreatmentToolTipItemPanelUI : MonoBehaviour
{
    [SerializeField] private Image PrerequisiteImage;
    [SerializeField] private TextMeshProUGUI amountText;
    [SerializeField] private ColourReference notEnoughResourcesColour;
    [SerializeField] private ColourReference defaultColour;
    
    public void SetPrerequisiteImage(Sprite sprite)
    {
        PrerequisiteImage.sprite = sprite;
    }

    public void SetAmountText(int currentAmount, int requiredAmount)
    {
        var color = currentAmount < requiredAmount? notEnoughResourcesColour.Value : defaultColour.Value;
        string hex = ColorUtility.ToHtmlStringRGBA(color);

        amountText.text = $"<color=#{hex}>{currentAmount}</color><color=#{ColorUtility.ToHtmlStringRGBA(defaultColour.Value)}>/{requiredAmount}</color>";
    }
}
