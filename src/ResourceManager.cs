/*
 * Keeps one ResourceManager in a static field and runs coroutines on it. These load and
 * instantiate Resources assets asynchronously, and release a UI Image texture after destroying its
 * GameObject.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ResourceManager : MonoBehaviour
{
    public static ResourceManager Instance;

    public enum AssetToUnload
    {
        UI_TEXTURE,
    }

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            // Removes only the duplicate component; its GameObject stays.
            Destroy(this);
        }
    }

    public void GetInstantiatedGameObjectFromResourcesAsync(string resourcePath, Action<GameObject> onSuccess, Action onFailure = null)
    {
        StartCoroutine(LoadFromResources(resourcePath, onSuccess, onFailure));
    }

    public void UnassignResource(AssetToUnload assetTypeToUnload, GameObject gameObjectToDestroy)
    {
        switch (assetTypeToUnload)
        {
            case AssetToUnload.UI_TEXTURE:
                StartCoroutine(UnassignUITexture(gameObjectToDestroy));
                break;
        }
    }

    private IEnumerator LoadFromResources(string resourcePath, Action<GameObject> onSuccess, Action onFailure = null)
    {
        ResourceRequest request = Resources.LoadAsync(resourcePath);
        // Polls once per frame until the load completes.
        while (!request.isDone)
        {
            yield return null;
        }

        if (request.asset != null)
        {
            // The loaded asset must be a GameObject for this cast to succeed, and onSuccess must
            // be non-null; a missing asset calls onFailure when one is given.
            GameObject instance = (GameObject)Instantiate(request.asset);
            onSuccess(instance);
        }
        else if (onFailure != null)
        {
            onFailure();
        }
    }

    private IEnumerator UnassignUITexture(GameObject gameObjectToDestroy)
    {
        // The object needs an Image component. The texture is read before Destroy and unloaded
        // only after the frame ends, once the object using it is gone.
        Texture textureToUnload = gameObjectToDestroy.GetComponent<Image>().mainTexture;
        Destroy(gameObjectToDestroy);
        yield return new WaitForEndOfFrame();
        Resources.UnloadAsset(textureToUnload);
        textureToUnload = null;
    }
}
