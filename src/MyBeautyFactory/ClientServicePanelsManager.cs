/*
 * A scroll-list manager specialised for client service panel data and views.
 */
namespace MyBeautyFactory
{
    public class ClientServicePanelsManager : AbstractScrollUIManager<ClientServicePanelData, ClientServicePanelUI> {}
}
