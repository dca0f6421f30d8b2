/*
 * Serializable layout settings read by the recycled scroll adapters: item size, spacing, the
 * prefab to clone, axis and alignment.
 */
using System;
using UnityEngine;
using UnityEngine.Serialization;

    [Serializable]
    public class ScrollSettings
    {
        public enum HorizontalChildAlignment
        {
            left,
            middle,
            right
        }

        public enum ScrollAxis
        {
            horizontal,
            vertical
        }

        public enum VerticalChildAlignment
        {
            top,
            middle,
            bottom
        }

        public HorizontalChildAlignment horizontalChildAlignment;
        /// <summary>
        /// FormerlySerializedAs lets data saved under the listed name load into this field.
        /// </summary>
        [FormerlySerializedAs("itemHeight")] [SerializeField]
        public float itemHeight;
        [FormerlySerializedAs("itemWitdth")] [SerializeField]
        public float itemWitdth;

        /// <summary>
        /// Cloned under the scroll content for each view; its root must carry the adapter's
        /// IItemViewHolder component.
        /// </summary>
        [FormerlySerializedAs("prefab")] [SerializeField]
        public GameObject prefab;


        public ScrollAxis scrollAxis;
        [FormerlySerializedAs("spacing")] [SerializeField]
        public float spacing;

        /// <summary>
        /// Leading offset before the first item; the horizontal adapter adds it once to content
        /// width and to every item's x.
        /// </summary>
        [FormerlySerializedAs("spacingStart")] [SerializeField]
        public float spacingStart;
        public VerticalChildAlignment verticalChildAlignment;
    }
