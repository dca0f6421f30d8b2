/*
 * Serializable bundle of one bathrobe's standing, sitting and back sprite sets, plus a separate
 * sprite for UI.
 */
using System;
using UnityEngine;

namespace CharacterGenerator
{
    [Serializable]
    public struct BathrobeSet
    {
        public BathrobeSetStanding BathrobeSetStanding;
        public BathrobeSetSitting BathrobeSetSitting;
        public BathrobeSetBack BathrobeSetBack;
        public Sprite clothToUI;
    }
}
