
/*
 * Scroll manager that lists small-talk bubble data as SmallTalkBubbleUI items.
 */
namespace MyBeautyFactory
{
    public class SmallTalkBubblesManager : AbstractScrollUIManager<SmallTalkBubbleData,
        SmallTalkBubbleUI>
    {
    }
}
