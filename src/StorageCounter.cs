using System.Collections;
using TMPro;
using UnityEngine;

/// <summary>
/// Storage fill counters of the HUD (elixir storage and tank) that count items as they land. While
/// items fly to the storage (gift particles), the counter of that storage holds the amount it had
/// before they were added and goes up by each landing amount (Remove), so it never runs ahead of
/// the particles. It follows the real amount again once it has caught up, or when nothing has
/// landed for a while.
/// </summary>
public class StorageCounter : MonoBehaviour
{
    /// <summary>
    /// A held counter with no landing for this long shows the real amount again.
    /// </summary>
    private const float HOLD_TIMEOUT = 10f;

    [SerializeField]
    private TextMeshProUGUI storageText = null;

    [SerializeField]
    private TextMeshProUGUI tankText = null;

    [SerializeField]
    private float punchScale = 1.2f;

    [SerializeField]
    private float punchDuration = 0.2f;

    private readonly HeldCounter storage = new HeldCounter();
    private readonly HeldCounter tank = new HeldCounter();

    private class HeldCounter
    {
        public bool held;
        public int shown;
        public float lastChange;
    }

    /// <summary>
    /// Holds both counters at the amounts stored now, before a batch of rewards is added.
    /// </summary>
    public void SetCounterStartAmount()
    {
        Hold(storage, GetAmount(false), true);
        Hold(tank, GetAmount(true), true);
        Refresh();
    }

    /// <summary>
    /// Items of an amount known later are about to be added to a storage: its counter holds.
    /// </summary>
    public void Add(bool isTank, bool punch = false)
    {
        Hold(GetCounter(isTank), GetAmount(isTank), false);
        Refresh();
    }

    /// <summary>
    /// amount items are about to be added to a storage: its counter holds until they land.
    /// </summary>
    public void Add(int amount, bool isTank)
    {
        Hold(GetCounter(isTank), GetAmount(isTank), false);
        Refresh();
    }

    /// <summary>
    /// amount items were already added to a storage and are still flying to it: the counter
    /// holds them back (unless it holds already from an earlier start amount).
    /// </summary>
    public void AddManyLater(int amount, bool isTank, bool punch = false)
    {
        Hold(GetCounter(isTank), GetAmount(isTank) - amount, false);
        Refresh();
    }

    /// <summary>
    /// amount items landed in a storage: its counter goes up by them; punch gives the counter a
    /// short bump.
    /// </summary>
    public void Remove(int amount, bool isTank, bool punch = false)
    {
        HeldCounter counter = GetCounter(isTank);
        if (counter.held)
        {
            counter.shown += amount;
            counter.lastChange = Time.time;
            if (counter.shown >= GetAmount(isTank))
            {
                counter.held = false;
            }
        }
        Refresh();

        TextMeshProUGUI text = isTank ? tankText : storageText;
        if (punch && text != null && gameObject.activeInHierarchy)
        {
            StartCoroutine(Punch(text.transform));
        }
    }

    void Update()
    {
        Release(storage);
        Release(tank);
        Refresh();
    }

    private HeldCounter GetCounter(bool isTank)
    {
        return isTank ? tank : storage;
    }

    /// <summary>
    /// The first hold sets the shown amount; a start amount always sets it anew.
    /// </summary>
    private void Hold(HeldCounter counter, int amount, bool restart)
    {
        if (!counter.held || restart)
        {
            counter.shown = Mathf.Max(0, amount);
        }
        counter.held = true;
        counter.lastChange = Time.time;
    }

    private void Release(HeldCounter counter)
    {
        if (counter.held && Time.time - counter.lastChange > HOLD_TIMEOUT)
        {
            counter.held = false;
        }
    }

    private int GetShown(bool isTank)
    {
        HeldCounter counter = GetCounter(isTank);
        int amount = GetAmount(isTank);
        return counter.held ? Mathf.Min(counter.shown, amount) : amount;
    }

    private static int GetAmount(bool isTank)
    {
        GameState state = GameState.Get();
        if (state == null)
        {
            return 0;
        }
        return isTank ? state.elixirTankAmount : state.elixirStorageAmount;
    }

    private static int GetCapacity(bool isTank)
    {
        GameState state = GameState.Get();
        if (state == null)
        {
            return 0;
        }
        return isTank ? state.maximimElixirTankAmount : state.maximimElixirStorageAmount;
    }

    private void Refresh()
    {
        if (storageText != null)
        {
            storageText.text = GetShown(false) + "/" + GetCapacity(false);
        }
        if (tankText != null)
        {
            tankText.text = GetShown(true) + "/" + GetCapacity(true);
        }
    }

    private IEnumerator Punch(Transform punched)
    {
        float time = 0f;
        while (time < punchDuration)
        {
            float bump = (float)System.Math.Sin(Mathf.PI * time / punchDuration) * (punchScale - 1f);
            punched.localScale = Vector3.one * (1f + bump);
            time += Time.deltaTime;
            yield return null;
        }
        punched.localScale = Vector3.one;
    }
}
