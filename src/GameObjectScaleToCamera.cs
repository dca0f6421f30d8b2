/*
 * Scales its GameObject between _minScale and _maxScale according to the main camera's zoom scale.
 * It applies the scale once on initialization and again on every OnZoom event. Initialize
 * subscribes at most once until OnDisable clears the flag and unsubscribes, so re-enabling the
 * object subscribes again.
 */
using UnityEngine;

public class GameObjectScaleToCamera : MonoBehaviour
{
    private bool _isInitialized;

    [SerializeField]
    private Vector3 _minScale = new Vector3(1f, 1f, 1f);

    [SerializeField]
    private Vector3 _maxScale = new Vector3(2f, 2f, 2f);

    [SerializeField]
    private bool _isAutoInitialize = true;

    private float _currentZoom
    {
        get
        {
            return ReferenceHolder.Get(false).engine.MainCamera.GetZoomScale();
        }
    }

    private void OnEnable()
    {
        if (_isAutoInitialize)
        {
            Initialize();
        }
    }

    public void Initialize()
    {
        if (_isInitialized)
        {
            return;
        }

        SetScale();
        // Removing first ensures the handler is attached only once, even if an earlier
        // subscription is still present.
        ReferenceHolder.Get(false).engine.MainCamera.OnZoom -= SetScale;
        ReferenceHolder.Get(false).engine.MainCamera.OnZoom += SetScale;
        _isInitialized = true;
    }

    private void OnDisable()
    {
        _isInitialized = false;
        if (ReferenceHolder.Get(true) != null)
        {
            ReferenceHolder.Get(false).engine.MainCamera.OnZoom -= SetScale;
        }
    }

    private void SetScale()
    {
        // Vector3.Lerp clamps the zoom to 0..1, so with the default scales a zoom of 0.5 gives
        // (1.5, 1.5, 1.5).
        Vector3 scale = Vector3.Lerp(_minScale, _maxScale, _currentZoom);
        gameObject.transform.localScale = scale;
    }
}
