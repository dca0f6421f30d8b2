/*
 * Abstract base for content bundles: Initialize stores an optional Unity AssetBundle and then
 * calls the subclass hook, so OnInitalized runs after the bundle field is set.
 */
using System.Collections;
using UnityEngine;

public abstract class BaseGameAssetBundle
{
    public AssetBundle assetBundle;

    protected abstract void OnInitalized();

    public abstract bool IsLoaded();
    public abstract IEnumerator LoadContent();
    public abstract IEnumerator LoadContentFromResources();
    public abstract bool IsOnlyToCache();

    public void Initialize(AssetBundle assetBundle = null)
	{
        this.assetBundle = assetBundle;
        this.OnInitalized();
    }
}
