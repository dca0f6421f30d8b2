/*
 * Plain settings bag read by ButtonUI2.SetButton; buttonType defaults to label, and every other
 * field defaults to null or false.
 */
using UnityEngine;
using UnityEngine.Events;

public class ButtonUI2Data
{
    public ButtonUI2.ButtonType buttonType = ButtonUI2.ButtonType.label;
    public string buttonText;
    public bool isGrayscale;
    public Sprite leftIconSprite;
    public UnityAction onClick;
    public Sprite rightIconSprite;

    public bool blinking;
    public bool bouncing;
    public bool singleUse;
}
