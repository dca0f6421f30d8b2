/*
 * Writes a serialized label's text through a write-only Header property.
 */
using TMPro;
using UnityEngine;

public class ProductionHeaderPanel : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI machineName;

    public string Header
    {
        set { machineName.text = value; }
    }
}
