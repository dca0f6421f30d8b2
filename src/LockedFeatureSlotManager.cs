/*
 * Binds the scroll list base to resource data items and their slot views.
 */
using MireTra;
using MyBeautyFactory;

public class LockedFeatureSlotManager : AbstractScrollUIManager<LockedFeatureResourceData, LockedFeatureResourceUI> { }
