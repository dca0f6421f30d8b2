
/*
 * Draws a rectangular outline from four line renderers, places four direction arrows around its
 * center, and colors both according to a numeric mode. SetBorderSize sets the geometry from a
 * footprint size, and SetBorderColor picks a shared material and arrow sprite from ResourcesHolder
 * and records the mode that GetMode returns. Materials are released through EngineController
 * before each recolor and again when the object is destroyed. MoveBorderInDirectionOfCamera
 * offsets the lines toward the main camera.
 */
using IsoEngine;

using UnityEngine;

public class Borders : MonoBehaviour
{
    // Borders
	[SerializeField] LineRenderer line1, line2, line3, line4;

    /// <summary>
    /// Holds the last case handled by SetBorderColor (1 to 5); it starts at 0, and any other
    /// argument leaves it unchanged.
    /// </summary>
    private int mode;
    private Material mat;
    [SerializeField]  Transform _arrowContainer;
    [SerializeField] SpriteRenderer _northArrow;
    [SerializeField] SpriteRenderer _southArrow;
    [SerializeField] SpriteRenderer _eastArrow;
    [SerializeField] SpriteRenderer _westArrow;
    /// <summary>
    /// Indexed by footprint size along one axis, so it needs at least max(x, y) + 1 entries for any
    /// size passed to SetBorderSize.
    /// </summary>
    [SerializeField]
    System.Collections.Generic.List<float> _distancesForSpecificSizeOfBuilding;

    /// <summary>
    /// Looked up on every access, so it follows whatever sprite ResourcesHolder currently holds.
    /// </summary>
    Sprite _buildableArrow {
        get {
            return ResourcesHolder.Get().buildableArrow;
        }
    }

    Sprite _occupiedArrow {
        get {
            return ResourcesHolder.Get().occupiedArrow;
        }
    }

    /// <summary>
    /// Set borders size
    /// </summary>
    /// <param name="x">X dimension</param>
    /// <param name="y">Y dimension</param>
    public void SetBorderSize (int x, int y)
	{
		// The two z-direction edges run 0.05 past each corner so they overlap the x-direction
		// edges; for x = 3, y = 2, line2 goes from (3, 0, -0.05) to (3, 0, 2.05).
		line1.SetPositions (new Vector3[] {new Vector3 (0, 0, 0), new Vector3 (x, 0, 0)});
		line2.SetPositions (new Vector3[] {new Vector3 (x, 0, -0.05f), new Vector3 (x, 0, y + 0.05f)});
		line3.SetPositions (new Vector3[] {new Vector3 (x, 0, y), new Vector3 (0, 0, y)});
		line4.SetPositions (new Vector3[] {new Vector3 (0, 0, y + 0.05f), new Vector3 (0, 0, -0.05f)});
        // Arrows are placed relative to the footprint center, for example (1.5, 0, 1) for a 3 by 2
        // footprint.
        _arrowContainer.localPosition = new Vector3(x / 2f, 0, y / 2f);
        // 2x1 and 1x2 footprints use the size-2 distance on both axes, so the arrows sit as they
        // would for a 2x2 footprint.
        if ((x == 2 && y == 1) || (x == 1 && y == 2)) {
            x = 2;
            y = 2;
        }
        // North and south arrows sit on opposite sides of the center along x, and west and east
        // along z, at the same distance.
        _northArrow.transform.localPosition = new Vector3(_distancesForSpecificSizeOfBuilding[x], 0, 0);
        _southArrow.transform.localPosition = new Vector3(-_distancesForSpecificSizeOfBuilding[x], 0, 0);
        _westArrow.transform.localPosition = new Vector3(0, 0, _distancesForSpecificSizeOfBuilding[y]);
        _eastArrow.transform.localPosition = new Vector3(0, 0, -_distancesForSpecificSizeOfBuilding[y]);
    }

    public void MoveBorderInDirectionOfCamera(float distance)
    {
        // Move to camera for a tiny bit
        Vector3 dir = -ReferenceHolder.Get().engine.MainCamera.transform.forward.normalized;
        dir *= distance;
        line1.transform.Translate(dir);
        line2.transform.Translate(dir);
        line3.transform.Translate(dir);
        line4.transform.Translate(dir);
    }

    public void DestroyMaterial()
    {
        EngineController.DestroyMaterial(line1);
        EngineController.DestroyMaterial(line2);
        EngineController.DestroyMaterial(line3);
        EngineController.DestroyMaterial(line4);
    }

    public void SetBorderColor(int i, Hospital.Rotation rot)
    {
        // The current materials are released before new ones are assigned.
        DestroyMaterial();
        // Modes 1 and 2 show the arrows with buildable or occupied sprites; modes 3 to 5 hide
        // them. Any other value leaves the material, mode and arrows as they were.
        switch (i)
        {
            case 5:
                mat = ResourcesHolder.Get().highlightBorder;
                ChangeArrowVisibility(false);
                mode = 5;
                break;
            case 4:
                mat = ResourcesHolder.Get().buildableBorder;
                ChangeArrowVisibility(false);
                mode = 4;
                break;
            case 3:
                ChangeArrowVisibility(false);
                mat = ResourcesHolder.Get().mutalPathBorder;
                mode = 3;
                break;
            case 2:
                mat = ResourcesHolder.Get().collisionBorder;
                ChangeArrowVisibility(true);
                ChangeArrowState(false);
                mode = 2;
                break;
            case 1:
                mat = ResourcesHolder.Get().buildableBorder;
                ChangeArrowVisibility(true);
                ChangeArrowState(true);
                mode = 1;
                break;
        }

        line1.material = line2.material = line3.material = line4.material = mat;

        // hacky piece of crap but there is some bug with scaling, idk why
        if (line1.material.HasProperty("_MainTex") && line2.material.HasProperty("_MainTex") && line3.material.HasProperty("_MainTex") && line4.material.HasProperty("_MainTex"))
        {
            if (rot == Hospital.Rotation.East || rot == Hospital.Rotation.West)
            {
                line1.material.mainTextureScale = new Vector2(9, 1);
                line3.material.mainTextureScale = new Vector2(9, 1);
                line2.material.mainTextureScale = new Vector2(3, 1);
                line4.material.mainTextureScale = new Vector2(3, 1);
            }
            else
            {
                line1.material.mainTextureScale = new Vector2(3, 1);
                line3.material.mainTextureScale = new Vector2(3, 1);
                line2.material.mainTextureScale = new Vector2(9, 1);
                line4.material.mainTextureScale = new Vector2(9, 1);
            }
        }
    }

    /// <summary>
    /// Hides the arrows without changing the mode or the line materials.
    /// </summary>
    public void DisableArrows() {
        ChangeArrowVisibility(false);
    }

    void ChangeArrowVisibility(bool state) {
        _northArrow.gameObject.SetActive(state);
        _southArrow.gameObject.SetActive(state);
        _westArrow.gameObject.SetActive(state);
        _eastArrow.gameObject.SetActive(state);
    }

    /// <summary>
    /// Picks one sprite for all four arrows, buildable when true and occupied when false.
    /// </summary>
    void ChangeArrowState(bool isBuildable) {
        if (isBuildable)
        {
            _northArrow.sprite = _buildableArrow;
            _southArrow.sprite = _buildableArrow;
            _westArrow.sprite = _buildableArrow;
            _eastArrow.sprite = _buildableArrow;
        } else {
            _northArrow.sprite = _occupiedArrow;
            _southArrow.sprite = _occupiedArrow;
            _westArrow.sprite = _occupiedArrow;
            _eastArrow.sprite = _occupiedArrow;
        }
    }

    /// <summary>
    /// Releases the line materials together with the component.
    /// </summary>
    void OnDestroy()
    {
        DestroyMaterial();
    }

    public int GetMode()
    {
        return mode;
    }
}
