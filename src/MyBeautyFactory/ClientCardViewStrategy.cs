/*
 * Base for strategies that lay out the client card; ClearScreen only hides the gift container.
 */
using MireTra;
namespace MyBeautyFactory
{
    public abstract class ClientCardViewStrategy
    {
        public abstract void SetView(ClientCardData clientCardData, ClientCardUI clientCardUI);

        public void ClearScreen(ClientCardUI clientCardUI)
        {
            clientCardUI.SetGiftContainerActive(false);
        }
    }
}
