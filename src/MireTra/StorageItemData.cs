/*
 * Describes one storage cell: the strategy that draws it, its icon and counts, its press, click
 * and release callbacks, and its tooltip content.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace MireTra
{
    public class StorageItemData
    {
        public ItemViewStrategy viewStrategy;
        public UnityAction OnPointerDown;
        public UnityAction OnClick;
        public UnityAction OnPointerUp;
        
        public bool IsCommon = true;

        public int ItemAmount;
        public int ItemsRequired;
        public Sprite ItemImage;

        public ToolTipData toolTipData;
    }
}
