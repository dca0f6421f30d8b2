/*
 * Serializable sitting-pose bathrobe sprites: a belt, two upper legs and a back piece.
 */
using System;
using UnityEngine;

namespace CharacterGenerator
{
    [Serializable]
    public struct BathrobeSetSitting
    {
        public Sprite Belt;
        public Sprite UpperLefLeft;
        public Sprite UpperLegRight;
        public Sprite backSit;
    }
}
