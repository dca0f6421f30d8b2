/*
 * Asset holding a single AudioSetting that references can share, created from the Assets menu.
 */
using UnityEngine;

namespace ScriptableObjectArchitecture
{
    [CreateAssetMenu(fileName = "AudioClipVariable",
        menuName = "ScripObjArch/AudioClipVariable")]
    public class AudioClipVariable : ScriptableObject
    {
        public AudioSetting Value;
    }
}
