using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One tool of the probe table hover: a seed of a plant to sow, or the harvesting tool.
/// </summary>
public class ProbeTableHoverElement : BaseHoverElement
{
    [SerializeField] private Image icon = null;

    /// <summary>
    /// The plant this element sows; null for the harvesting tool.
    /// </summary>
    public MedicineRef Medicine { get; private set; }

    public bool IsCollectElement
    {
        get { return Medicine == null; }
    }

    public void SetUp(MedicineRef medicine, Sprite sprite)
    {
        Medicine = medicine;
        icon.sprite = sprite;
    }

    public Image GetIcon()
    {
        return icon;
    }
}
