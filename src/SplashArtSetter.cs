/*
 * When enabled, picks the wide or narrow background sprite from the screen's height-to-width ratio
 * and switches on the matching particle object.
 */
using UnityEngine;
using UnityEngine.UI;

public class SplashArtSetter : MonoBehaviour
{
    [SerializeField] private Image bgImage;
    [SerializeField] private Sprite narrowBg;
    [SerializeField] private Sprite wideBg;
    [SerializeField] private GameObject particlesWide;
    [SerializeField] private GameObject particlesNarrow;

    void OnEnable()
    {
        SetBg();
    }

    void SetBg()
    {
        var wide = ScreenHelper.isWideScreen();
        if (wide)
        {
            bgImage.sprite = wideBg;
            // Particles change only when the object for the chosen layout is assigned; if it is
            // missing, both keep their current state.
            if (particlesWide != null)
            {
                particlesWide.SetActive(true);
                if (particlesNarrow != null) particlesNarrow.SetActive(false);
            }
        }
        else
        {
            bgImage.sprite = narrowBg;
            if (particlesNarrow != null)
            {
                if (particlesWide != null) particlesWide.SetActive(false);
                particlesNarrow.SetActive(true);
            }
        }    
    }
}
