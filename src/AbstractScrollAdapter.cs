using System.Collections.Generic;
using System.Collections.Generic;
using System;
using System.Linq;
using SmartUI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using MyBeautyFactory;

/// <summary>
/// Base for a recycled scroll list. It keeps every model, plus a pool of view holders in a
/// LinkedList whose order matches their on-screen order. Subclasses supply the sizes and the view
/// count, create the views and handle scrolling.
/// </summary>
public abstract class AbstractScrollAdapter<T, P>
{
    protected Vector2 lastPosition = Vector2.zero;
    protected const int NORMALIZE_ONE = 1;
    protected const int ADDITIONAL_VIEWS = 2;
    protected int numberOfPopulatedViews = 0;
    protected int previousIndex;
    public event OnSuccess onListUpdate;
    protected ScrollRect scrollRect;
    protected float scrollSize;
    protected ScrollSettings settings;
    protected List<T> models = new List<T>();
    protected LinkedList<IItemViewHolder<T, P>> views = new LinkedList<IItemViewHolder<T, P>>();
    protected UnityAction<IItemViewHolder<T, P>, T> onRecycleAction;

    #region public API

    /// <summary>
    /// Creates new <code>ScrollAdapter</code> that controlles scroll of models to it's provided <paramref name="scrollRect"/>
    /// </summary>
    /// <param name="scrollRect"> ScrollRect object of particular list to drive also the scroll setting from</param>
    /// <param name="settings"> size and spacing settings of the item views</param>
    /// <param name="onRecycleAction"> Callback that is stored for use on view recycle</param>
    public AbstractScrollAdapter(ScrollRect scrollRect, ScrollSettings settings, UnityAction<IItemViewHolder<T, P>, T> onRecycleAction = null)
    {
        this.settings = settings;
        this.scrollRect = scrollRect;
        this.scrollRect.onValueChanged.AddListener(OnUpdate);
        this.onRecycleAction = onRecycleAction;
    }

    /// <summary>
    ///  Notify view that data has been changed
    /// </summary>
    public void NotifyDataChanged()
    {
        // The view count must be set first, because InitializeViews sizes the pool from it.
        CalculateNumberOfViews();
        scrollRect.content.sizeDelta = GetContentSize();
        InitializeViews();
        SetModels();
        // Lists shorter than the pool plus two are centred horizontally. For example, with 4
        // views, 5 models are centred.
        if (models.Count < numberOfPopulatedViews + 2)
        {
            scrollRect.horizontalNormalizedPosition = 0.5f;
        }
        ForceUpdate();
    }

    protected void SetModels()
    {
        int index = previousIndex;
        if (index == int.MaxValue)
        {
            return;
        }
        int length = GetLength();
        foreach (IItemViewHolder<T, P> viewHolder in views)
        {
            // Same as index < length. Holders past the last model get no model and are not
            // activated. For example, 3 models in 5 holders fill only the first 3.
            if (index + 1 <= length)
            {
                viewHolder.SetModel(models[index]);
                ((Component)viewHolder).gameObject.SetActive(true);

            }
            index++;
        }
    }
    /// <summary>
    /// Initializes adapter with the list of items. Can be called once when list receives all required data
    /// or each time new page arrives for unlimited scrolls
    /// </summary>
    /// <param name="models"> List of all models</param>
    /// <param name="notifyDataChanged"> indicates that views should be populated fully after data set</param>
    public void SetData(List<T> models, bool notifyDataChanged = true)
    {
        // Copies the entries, so later edits to the caller's list don't change models.
        this.models.Clear();
        this.models.AddRange(models);
        if (notifyDataChanged)
        {
            NotifyDataChanged();
        }
    }
    /// <returns>Gets height of one item view </returns>
    public float GetItemHeight()
    {
        // Spacing is part of the step. For example, height 100 plus spacing 10 gives 110.
        return settings.itemHeight + settings.spacing;
    }

    /// <returns>Gets width of one item view </returns>
    public float GetItemWidth()
    {
        return settings.itemWitdth + settings.spacing;
    }

    public LinkedList<IItemViewHolder<T, P>> GetViews()
    {
        return views;
    }
    /// <returns> Checks if list already populated with views and ready to work </returns> 
    protected bool IsInitialized
    {
        get
        {
            // An empty model list leaves this false.
            return views.First != null;
        }
    }

    /// <returns>Gets length of items in models</returns>
    public int GetLength()
    {
        return models.Count;
    }

    /// <summary>
    /// Clears the current views and creates the views needed for the list
    /// </summary>
    protected void InitializeViews()
    {
        // ClearView empties the pool, so alreadyPopulated is always 0 and the pool is rebuilt. The
        // loop relies on InstatiateView adding each view itself.
        ClearView();
        // With 6 views and 3 models, only 3 holders are made.
        int length = Math.Min(numberOfPopulatedViews, GetLength());
        int alreadyPopulated = views.Count;
        for (int index = alreadyPopulated; index < length; index++)
        {
            InstatiateView();
        }
    }

    /// <summary>
    /// Scrolling right takes the leftmost holder, and AddNode then puts it at the right end. On an
    /// empty pool, Remove throws InvalidOperationException.
    /// </summary>
    protected IItemViewHolder<T, P> GetAndRemove(bool isScrollRight)
    {
        LinkedListNode<IItemViewHolder<T, P>> targetView;
        if (isScrollRight)
        {
            targetView = views.First;
            views.RemoveFirst();
        }
        else
        {
            targetView = views.Last;
            views.RemoveLast();
        }
        return targetView.Value;
    }

    protected void AddNode(bool isScrollRight, IItemViewHolder<T, P> toAdd)
    {
        if (isScrollRight)
        {
            views.AddLast(toAdd);
        }
        else
        {
            views.AddFirst(toAdd);
        }
    }

    /// <summary>
    /// Forces scroll to particular position
    /// </summary>
    public void ForceUpdate()
    {
        // int.MaxValue marks that no first index is known yet. SetModels returns early while it
        // holds, so the next OnUpdate always sees a changed position.
        previousIndex = int.MaxValue;
        OnUpdate(lastPosition);
    }

    #endregion public API

    #region private
    /// <returns> Gets total size of scroll from start of list to end</returns>
    protected abstract float GetTotalSize();

    /// <summary>
    /// Provides content size of recycler view
    /// </summary>
    protected abstract Vector2 GetContentSize();
    /// <summary>
    /// Calculates number of item views that should be pre-populated on the list on start
    /// </summary>
    protected abstract void CalculateNumberOfViews();

    /// <returns> Adds view after creation </returns>
    protected abstract IItemViewHolder<T, P> InstatiateView();

    /// <summary>
    /// Connected to scroller's on drag update callback
    /// </summary>
    protected abstract void OnUpdate(Vector2 value);

    protected void OnUpdateCall()
    {
        if (onListUpdate != null)
        {
            onListUpdate();
        }
    }

    public void ClearView()
    {
        for (LinkedListNode<IItemViewHolder<T, P>> node = views.First; node != null; node = node.Next)
        {
            node.Value.DestroyGameObject();
        }
        views.Clear();
    }
    #endregion private
}
