/*
 * Serializable pairing of a UI panel type with a Transform that marks its special HUD position.
 */
using UnityEngine;

namespace MyBeautyFactory
{
    [System.Serializable]
    public struct HudSpecialPosition
    {
        public UiPanel panelType;
        public Transform specialPosition;
    }
}
