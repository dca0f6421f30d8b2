/*
 * Shared TextMesh Pro enums, small structs and interfaces for text parsing, layout, tweening and
 * rendering, including flag enums whose bit layouts let values combine.
 */
using UnityEngine;
using System;


namespace TMPro
{
    public enum TagType
    {
        None = 0,
        /// <summary>
        /// Each value is a separate bit, so types combine with OR; NumericalValue | ColorValue
        /// gives 5.
        /// </summary>
        NumericalValue = 1 << 0,
        StringValue = 1 << 1,
        ColorValue = 1 << 2
    }


    public enum TagUnits
    {
        Pixels,
        FontUnits,
        Percentage
    }


    public enum TextRenderFlags
    {
        /// <summary>
        /// Render sets all eight low bits, while DontRender sets none.
        /// </summary>
        DontRender = 0x0,
        Render = 0xFF
    }

    public enum Compute_DistanceTransform_EventTypes { Processing, Completed }

    public enum VertexSortingOrder { Normal = 0, Reverse = 1 }

    public enum MaskingOffsetMode { Percentage, Pixel }

    /// <summary>
    /// Left and Right number on from None, taking the values 1 and 2.
    /// </summary>
    public enum CaretPosition { None = 0, Left, Right }

    // Simple tween interface
    internal interface ITweenValue
    {
        /// <summary>
        /// Receives the current tween progress value and applies it to the target.
        /// </summary>
        void TweenValue(float floatPercentage);
        bool ignoreTimeScale { get; }
        float duration { get; }
        bool ValidTarget();

    }

    /// <summary>
    /// Horizontal flags use bits 0 to 5 and vertical flags use bits 8 to 13, so one of each can be
    /// OR'd without overlap; for example, Center | Middle = 0x202.
    /// </summary>
    public enum _HorizontalAlignmentOptions
    {
        Left = 0x1,
        Center = 0x2,
        Right = 0x4,
        Justified = 0x8,
        Flush = 0x10,
        Geometry = 0x20
    }

    public enum _VerticalAlignmentOptions
    {
        Top = 0x100,
        Middle = 0x200,
        Bottom = 0x400,
        Baseline = 0x800,
        /// <summary>
        /// Shares its name with the horizontal Geometry member but uses a different bit, 0x1000
        /// rather than 0x20.
        /// </summary>
        Geometry = 0x1000,
        Capline = 0x2000
    }

    public enum TextureMappingOptions
    {
        Character,
        Line,
        Paragraph,
        MatchAspect
    }


    public enum MaskingTypes
    {
        MaskOff,
        MaskHard,
        MaskSoft
    }



    public interface ITextElement
    {
        int GetInstanceID();

        Material sharedMaterial { get; }

        void Rebuild(UnityEngine.UI.CanvasUpdate update);

    }


    [Serializable]
    public struct TMP_FontWeights
    {
        public TMP_FontAsset regularTypeface;
        public TMP_FontAsset italicTypeface;
    }


    public struct TMP_PageInfo
    {
        public int firstCharacterIndex;
        public int lastCharacterIndex;
        public float ascender;
        public float baseLine;
        public float descender;
    }


    public struct TMP_SpriteInfo
    {
        public int spriteIndex;
        public int characterIndex;
        public int vertexIndex;
    }



    public enum TMP_TextElementType
    {
        Character,
        Sprite
    };


    public struct TagAttribute
    {
        public int startIndex;
        public int length;
        public int hashCode;
    }

    /// <summary>
    /// Describes a tag attribute by the hash of its name and by the start, length and hash of its
    /// value in the source text, not by strings.
    /// </summary>
    public struct XML_TagAttribute
    {
        public int nameHashCode;
        public TagType valueType;
        public int valueStartIndex;
        public int valueLength;
        public int valueHashCode;
    }
}


namespace TMPro.SpriteAssetUtilities
{
    /// Potential texture packing formats based on some of more popular sprite asset creation tools.
    public enum SpriteAssetImportFormats
    {
        None,
        TexturePacker
    }
}
