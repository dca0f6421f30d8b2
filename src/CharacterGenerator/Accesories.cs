/*
 * Serializable pools of bag and eyeglasses sprites, matching the two renderers in
 * AccesoriesSpriteRenderer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CharacterGenerator
{
    [Serializable]
    public struct Accesories
    {
        public List<Sprite> bags;
        public List<Sprite> eyeglasses;
    }
}
