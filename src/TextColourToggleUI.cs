/*
 * This sets a text's colour to one of two serialized colours according to the toggle state passed
 * to OnToggle. By default the off colour is blue and the on colour is white.
 */
using TMPro;
using UnityEngine;

public class TextColourToggleUI : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI toggleText;
    [SerializeField]
    private Color offColour = Color.blue;
    [SerializeField]
    private Color onColour = Color.white;

    public void OnToggle(bool isOn)
    {
        toggleText.color = isOn ? onColour : offColour;
    }
}
