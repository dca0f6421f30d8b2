/*
 * Input for one bubble: the speech text and the strategy that draws it.
 */
namespace MyBeautyFactory
{
    public class BacklogBubbleData
    {
        public string speechText = string.Empty;
        public BacklogBubbleViewStrategy viewStrategy;
    }
}
