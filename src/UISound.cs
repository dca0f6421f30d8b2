using ScriptableObjectArchitecture;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The click sound of a UI element: played when the element is clicked, or by Play. The clip can
/// be swapped at run time and set back to the one given in the inspector.
/// </summary>
public class UISound : MonoBehaviour, IPointerClickHandler
{
    [SerializeField]
    private AudioClipReference defaultSound = null;

    private AudioSetting currentSound;
    private bool hasCurrentSound;

    public void SetAudioClip(AudioSetting sound)
    {
        currentSound = sound;
        hasCurrentSound = true;
    }

    public void SetDefaultClip()
    {
        hasCurrentSound = false;
    }

    public void Play()
    {
        if (hasCurrentSound)
        {
            UISoundManager.PlaySound(currentSound);
        }
        else if (defaultSound != null)
        {
            UISoundManager.PlaySound(defaultSound.Value);
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        Play();
    }
}
