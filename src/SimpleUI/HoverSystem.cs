/*
 * Holds public references for hovers: a canvas, a camera, a generic prefab and object, and doctor
 * and production hover prefabs.
 */
using UnityEngine;
using UnityEngine.UI;

using Hospital;

namespace SimpleUI
{
    public class HoverSystem : MonoBehaviour
    {
        public Canvas canvas;

        public Camera cameras;
        public GameObject prefab;
        public GameObject thingy;

        public GameObject doctorHoverPrefab;
        public GameObject productionHoverPrefab;
    }
}
