/*
 * A placeholder for a rotatable object on land not yet expanded, built from its save string.
 * Clicking it while land expansion is unavailable forwards the click to the registered bridge
 * unlockable, if there is one. Otherwise it shows the locked message.
 */
using Hospital;
using UnityEngine;
using IsoEngine;

public class TemporaryExpandableRotatableObject : MonoBehaviour
{
    public Rotation ActualRotation { get; private set; }
    public Vector2i Position { get; private set; }
    public Vector2i Size { get; private set; }
    public string ObjectStrData { get; private set; }
    public Rotations Info { get; private set; }

    public void InitializeFromSave(string save, Rotations info, Vector2i size)
    {
        ObjectStrData = save;
        // The save must contain a '$'. Init reads the text after the first '$', where the part
        // before its first ';' holds a position and a rotation name separated by '/'.
        var splits = save.Split('$');
        this.Size = size;
        this.Init(splits[1], info);
    }

    private void Init(string save, Rotations info)
    {
        string[] splits = save.Split(';');
        string[] splits1 = splits[0].Split('/');
        this.Position = Vector2i.Parse(splits1[0]);
        // The rotation name must match a Rotation member exactly, or Enum.Parse throws.
        this.ActualRotation = (Rotation)System.Enum.Parse(typeof(Rotation), splits1[1]);
        this.Info = info;
        // Grid x and y become world x and z, at height 0.
        transform.position = new Vector3(this.Position.x, 0, this.Position.y);
    }

    public void OnMouseUp()
    {
        if (VisitingController.Instance.IsVisiting)
            return;

        if (!HospitalAreasMapController.Map.AreasToBuyAvailable)
        {
            var bridgeToUnlock = HospitalAreasMapController.Map.GetRotatableToUnlock("bridge");
            if (bridgeToUnlock != null)
            {
                bridgeToUnlock.OnClick();
                return;
            }
        }
        

        // Reached when areas can already be bought or no bridge is registered.
        MessageController.instance.ShowMessage(I2.Loc.ScriptLocalization.Get("DECO_LOCKED"));        
    }

    public void TempDestroy()
    {
        Destroy(gameObject);
    }
}
