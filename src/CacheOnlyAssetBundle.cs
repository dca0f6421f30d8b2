/*
 * Bundle variant that loads nothing: IsLoaded is always false, IsOnlyToCache is true, and both
 * load coroutines end after yielding one frame.
 */
using System.Collections;
using UnityEngine;

public class CacheOnlyAssetBundle : BaseGameAssetBundle
{
    public override bool IsLoaded()
    {
        return false;
    }

    public override bool IsOnlyToCache()
    {
        return true;
    }

    public override IEnumerator LoadContent()
    {
        yield return null;
    }

    public override IEnumerator LoadContentFromResources()
    {
        yield return null;
    }

    protected override void OnInitalized() { }
}
