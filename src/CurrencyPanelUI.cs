/*
 * Wraps one currency display: an amount label, a clickable button and an offer badge that callers
 * fill and toggle. The amount is kept only as label text, so GetAmountText returns whatever string
 * was last set.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;

public class CurrencyPanelUI : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI amountText;

    [SerializeField]
    private ButtonUI panelButton;

    [SerializeField]
    private GameObject offerBadge;

    public void SetCurrencyPanelActive(bool setActive)
    {
        this.gameObject.SetActive(setActive);
    }

    public void SetAmountText(string amount)
    {
        amountText.text = amount;
    }

    public string GetAmountText()
    {
        return amountText.text;
    }

    public void SetPanelButton(UnityAction onClick)
    {
        panelButton.SetButton(onClick);
    }

    public void SetOfferBadge(bool state)
    {
        // Skips SetActive when the badge already matches the requested state.
        if (offerBadge.activeSelf != state)
            offerBadge.SetActive(state);
    }
}
