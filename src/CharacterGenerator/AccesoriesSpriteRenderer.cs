/*
 * Serializable pair of SpriteRenderer slots for the bag and eyeglasses accessories.
 */
using System;
using UnityEngine;

namespace CharacterGenerator
{
    [Serializable]
    public struct AccesoriesSpriteRenderer
    {
        public SpriteRenderer bag;
        public SpriteRenderer eyeglasses;
    }
}
