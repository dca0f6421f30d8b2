/*
 * Serializable data pairing a chairs object and its ID with a desk.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Hospital
{
    [System.Serializable]
    public class Level
    {

        public GameObject chairs;
        public int chairsID;
        public GameObject desk;


    }
}
