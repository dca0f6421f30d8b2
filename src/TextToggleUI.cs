/*
 * This shows one of two localisation terms on a text according to the toggle state, and resolves
 * the term on every call. An unset term defaults to "-".
 */
using I2.Loc;
using TMPro;
using UnityEngine;

public class TextToggleUI : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI toggleText;
    [SerializeField]
    [TermsPopup]
    private string offTerm = "-";
    [SerializeField]
    [TermsPopup]
    private string onTerm = "-";

    public void OnToggle(bool isOn)
    {
        toggleText.text = ScriptLocalization.Get(isOn ? onTerm : offTerm);
    }
}
