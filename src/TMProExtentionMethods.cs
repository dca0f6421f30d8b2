/*
 * Extension methods that set the face colour, dilate, underlay and outline of a TextMeshProUGUI.
 * All but the face colour write to the text's fontMaterial, and that TextMeshPro getter gives the
 * component its own material instance. The changes therefore affect only this text, not the shared
 * material of the font asset.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class TMProExtentionMethods
{
	public static void SetTMProUGUITextFaceColor(this TextMeshProUGUI text, Color faceColor)
	{
		// The face colour goes through the graphic's color, which is the vertex colour, rather
		// than through the material.
		text.color = faceColor;
	}

	public static void SetTMProUGUITextFaceDilate(this TextMeshProUGUI text, float faceDilate)
	{
		text.fontMaterial.SetFloat(ShaderUtilities.ID_FaceDilate, faceDilate);
	}

	public static void SetTMProUGUITextUnderlayColor(this TextMeshProUGUI text, Color underlayColor)
	{
		text.fontMaterial.SetColor(ShaderUtilities.ID_UnderlayColor, underlayColor);
	}

	public static void SetTMProUGUITextUnderlayOffset(this TextMeshProUGUI text, Vector2 offset)
	{
		// The shader stores the offset as two separate floats, one for X and one for Y.
		text.fontMaterial.SetFloat(ShaderUtilities.ID_UnderlayOffsetX, offset.x);
		text.fontMaterial.SetFloat(ShaderUtilities.ID_UnderlayOffsetY, offset.y);
	}

	public static void SetTMProUGUITextUnderlayDilate(this TextMeshProUGUI text, float dilate)
	{
		text.fontMaterial.SetFloat(ShaderUtilities.ID_UnderlayDilate, dilate);
	}

	/// <summary>
	/// Underlay and outline are shader keywords. Values written while a keyword is off stay in the
	/// material and show once the keyword is enabled.
	/// </summary>
	public static void SetTMProUGUITextUnderlayActive(this TextMeshProUGUI text, bool setActive)
	{
		if (setActive)
			text.fontMaterial.EnableKeyword(ShaderUtilities.Keyword_Underlay);
		else
			text.fontMaterial.DisableKeyword(ShaderUtilities.Keyword_Underlay);
	}

	public static void SetTMProUGUITextOutlineColor(this TextMeshProUGUI text, Color outlineColor)
	{
		text.fontMaterial.SetColor(ShaderUtilities.ID_OutlineColor, outlineColor);
	}

	public static void SetTMProUGUITextOutlineThickness(this TextMeshProUGUI text, float thickness)
	{
		text.fontMaterial.SetFloat(ShaderUtilities.ID_OutlineWidth, thickness);
	}

	public static void SetTMProUGUITextOutlineActive(this TextMeshProUGUI text, bool setActive)
	{
		if (setActive)
			text.fontMaterial.EnableKeyword(ShaderUtilities.Keyword_Outline);
		else
			text.fontMaterial.DisableKeyword(ShaderUtilities.Keyword_Outline);
	}
}
