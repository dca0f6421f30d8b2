/*
 * A scroll UI manager typed to tooltip item data and panels; it adds nothing to its base.
 */
using MireTra;
using MyBeautyFactory;

public class ClientToolTipGridLayoutManager : AbstractScrollUIManager<ClientToolTipItemData, ClientToolTipItemPanelUI>
{
}
