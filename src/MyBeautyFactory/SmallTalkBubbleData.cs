/*
 * Everything one bubble needs. viewStrategy decides which prefab and avatar fields are actually
 * read.
 */
using UnityEngine;

namespace MyBeautyFactory
{
    public class SmallTalkBubbleData
    {
        public string bubbleText;
        public CustomerAvatarData customerAvatarData;
        public GameObject customerAvatarPrefab;
        public bool isStaff = true;
        public GameObject staffAvatarPrefab;
        public SmallTalkBubbleViewStrategy viewStrategy;
    }
}
