/*
 * A MonoBehaviour whose only active code destroys the GameObject holding its gui text component
 * when the component is disabled.
 */
using System.Text;
using TMPro;
using UnityEngine;

public class StatsMan : MonoBehaviour
{
    private StringBuilder tx;
    private TextMeshProUGUI gui;
    private float lastInterval;
    private float frames;
    private float framesavtick;
    private float framesav;
    private float updateInterval = 1.0f;
    public Color tx_Color = Color.white;



    // Use this for initialization
    private void Start()
    {
    }

    private void OnDisable()
    {
        // Unity's bool check is false for null or already destroyed objects.
        if (gui)
        {
            DestroyImmediate(gui.gameObject);
        }
    }
}
