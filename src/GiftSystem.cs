using System;
using System.Collections;
using SimpleUI;
using UnityEngine;

/// <summary>
/// Scene component that shows rewards flying to the HUD, items being used, pick-up sparkles and
/// the collectables that wait on the map. A flying gift is an object that moves from its start
/// and grows or shrinks from its start scale to its end scale; after its start delay and its
/// flight time it lands, runs its callbacks (which is where the shown counters catch up) and is
/// removed. Everything runs on the frame loop, so a gift lands even while nothing is drawn.
/// </summary>
public class GiftSystem : MonoBehaviour
{
    /// <summary>
    /// Icons of the currencies and tools, indexed as the callers use them (0 coin, 1 diamond,
    /// 2 experience, ...); one slot per ResourceType value, empty until the scene gives the art.
    /// </summary>
    public Sprite[] particleSprites = new Sprite[9];

    [SerializeField] private CollectablePrefab collectablePrefab = null;
    [SerializeField] private GameObject pickUpParticlePrefab = null;
    [SerializeField] private GameObject enoughResourcesNormalPrefab = null;
    [SerializeField] private GameObject enoughResourcesPremiumPrefab = null;
    [SerializeField] private float effectLifetime = 2f;

    /// <summary>
    /// A gift flying from a point of the world to its counter.
    /// </summary>
    public void CreateGiftParticle(GiftType type, Vector3 position, int amount, float spread, float delayEnd, Vector3 meshScaleStart, Vector3 meshScaleEnd,
        Sprite sprite = null, Action callback = null, Action completedCallBack = null, bool isOverlayScene = false)
    {
        Launch(type, position, null, amount, spread, delayEnd, meshScaleStart, meshScaleEnd, sprite, callback, completedCallBack, null);
    }

    /// <summary>
    /// A gift flying from a point of the world; onAtEndParticleAddsResource runs when it lands.
    /// </summary>
    public void CreateGiftParticle(GiftType type, Vector3 position, int amount, float passTime, float flyTime, Vector3 startSize, Vector3 endSize,
        Action action, Action onAtEndParticleAddsResource, bool updateCounterManually)
    {
        Launch(type, position, null, amount, passTime, flyTime, startSize, endSize, null, action, onAtEndParticleAddsResource, null);
    }

    /// <summary>
    /// A gift flying over the UI from a screen point. onCreated receives the flying object.
    /// </summary>
    public void CreateGiftParticleUI(GiftType type, Vector3 position, int amount, float spread, float delayEnd, Vector3 meshScaleStart, Vector3 meshScaleEnd,
        Sprite sprite, Action callback, Action completedCallBack, bool isOverlayScene = false, Action<GameObject> onCreated = null)
    {
        Launch(type, position, null, amount, spread, delayEnd, meshScaleStart, meshScaleEnd, sprite, callback, completedCallBack, onCreated);
    }

    /// <summary>
    /// A gift flying over the UI from a UI object, following the object's position.
    /// </summary>
    public void CreateGiftParticleUI(GiftType type, GameObject startObject, int amount, float spread, float delayEnd, Vector3 meshScaleStart, Vector3 meshScaleEnd,
        Sprite sprite, Action callback, Action completedCallBack, bool isOverlayScene = false, Action<GameObject> onCreated = null)
    {
        Vector3 position = startObject != null ? startObject.transform.position : Vector3.zero;
        Launch(type, position, startObject, amount, spread, delayEnd, meshScaleStart, meshScaleEnd, sprite, callback, completedCallBack, onCreated);
    }

    /// <summary>
    /// An item leaving the storage: its icon rises from the position after the delay and fades.
    /// </summary>
    public void CreateItemUsed(Vector3 position, int amount, float delay, Vector3 scaleStart, Vector3 scaleEnd, Sprite sprite, bool isOverlayScene = false)
    {
        GameObject item = new GameObject("ItemUsed x" + amount);
        item.transform.SetParent(transform, true);
        item.transform.position = position;
        item.transform.localScale = scaleStart == Vector3.zero ? Vector3.one : scaleStart;
        StartCoroutine(ItemUsedRoutine(item, Mathf.Max(0f, delay), scaleEnd == Vector3.zero ? item.transform.localScale : scaleEnd));
    }

    /// <summary>
    /// The glow telling that items just made let a waiting client start a treatment.
    /// </summary>
    public void SpawnEnoughResourcesParticle(MyBeautyFactory.CosmeticReadyIndicatorType indicatorType)
    {
        GameObject prefab = null;
        switch (indicatorType)
        {
            case MyBeautyFactory.CosmeticReadyIndicatorType.Normal:
                prefab = enoughResourcesNormalPrefab;
                break;
            case MyBeautyFactory.CosmeticReadyIndicatorType.Premium:
                prefab = enoughResourcesPremiumPrefab;
                break;
            default:
                return;
        }

        SpawnEffect(prefab, transform.position, "EnoughResources" + indicatorType);
    }

    /// <summary>
    /// Sparkles where a collectable was picked up.
    /// </summary>
    public void SpawnPickUpParticle(Vector3 position)
    {
        SpawnEffect(pickUpParticlePrefab, position, "PickUp");
    }

    /// <summary>
    /// A collectable on the map showing the data's icon; null when the data has nothing to show
    /// or no collectable prefab is set.
    /// </summary>
    public CollectablePrefab CreateCollectable(CollectableData data)
    {
        if (data == null || collectablePrefab == null)
        {
            return null;
        }

        CollectablePrefab collectable = Instantiate(collectablePrefab);
        if (!collectable.Init(data))
        {
            Destroy(collectable.gameObject);
            return null;
        }

        return collectable;
    }

    private void Launch(GiftType type, Vector3 position, GameObject startObject, int amount, float startDelay, float flyTime, Vector3 scaleStart, Vector3 scaleEnd,
        Sprite sprite, Action onLand, Action onCompleted, Action<GameObject> onCreated)
    {
        GameObject gift = new GameObject("Gift " + type + " x" + amount, typeof(GiftMoving));
        gift.transform.SetParent(transform, true);
        gift.transform.position = position;
        gift.transform.localScale = scaleStart;

        if (onCreated != null)
        {
            onCreated(gift);
        }

        StartCoroutine(FlyRoutine(gift, startObject, Mathf.Max(0f, startDelay), Mathf.Max(0f, flyTime), scaleStart, scaleEnd, onLand, onCompleted));
    }

    private IEnumerator FlyRoutine(GameObject gift, GameObject startObject, float startDelay, float flyTime, Vector3 scaleStart, Vector3 scaleEnd, Action onLand, Action onCompleted)
    {
        if (startDelay > 0f)
        {
            yield return new WaitForSeconds(startDelay);
        }

        Vector3 start = startObject != null ? startObject.transform.position : (gift != null ? gift.transform.position : Vector3.zero);
        Vector3 target = transform.position;
        float elapsed = 0f;
        while (elapsed < flyTime)
        {
            elapsed += Time.deltaTime;
            float t = flyTime > 0f ? Mathf.Clamp01(elapsed / flyTime) : 1f;
            if (gift != null)
            {
                gift.transform.position = Vector3.Lerp(start, target, t);
                gift.transform.localScale = Vector3.Lerp(scaleStart, scaleEnd, t);
            }

            yield return null;
        }

        if (gift != null)
        {
            Destroy(gift);
        }

        RunSafely(onLand);
        RunSafely(onCompleted);
    }

    private IEnumerator ItemUsedRoutine(GameObject item, float delay, Vector3 scaleEnd)
    {
        if (delay > 0f)
        {
            yield return new WaitForSeconds(delay);
        }

        Vector3 start = item != null ? item.transform.position : Vector3.zero;
        Vector3 scaleStart = item != null ? item.transform.localScale : Vector3.one;
        float elapsed = 0f;
        while (elapsed < effectLifetime)
        {
            elapsed += Time.deltaTime;
            float t = Mathf.Clamp01(elapsed / effectLifetime);
            if (item != null)
            {
                item.transform.position = start + Vector3.up * t;
                item.transform.localScale = Vector3.Lerp(scaleStart, scaleEnd, t);
            }

            yield return null;
        }

        if (item != null)
        {
            Destroy(item);
        }
    }

    private void SpawnEffect(GameObject prefab, Vector3 position, string effectName)
    {
        GameObject effect = prefab != null ? Instantiate(prefab) : new GameObject(effectName);
        effect.transform.position = position;
        Destroy(effect, effectLifetime);
    }

    private static void RunSafely(Action action)
    {
        if (action == null)
        {
            return;
        }

        try
        {
            action();
        }
        catch (Exception ex)
        {
            Debug.LogException(ex);
        }
    }
}
