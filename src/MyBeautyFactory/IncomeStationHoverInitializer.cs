/*
 * Opens the income station hover panel for one decoration and closes it again on the next map
 * touch or camera zoom. Initialize closes any open panel, registers the zoom handler, installs the
 * touch callback, builds the panel data and shows it. Both close paths turn the progress badge
 * back on.
 */
using Hospital;
using IsoEngine;
using UnityEngine;

namespace MyBeautyFactory {
	public class IncomeStationHoverInitializer : UIInitializer {
		[SerializeField]
		private IncomeStationHoverController controller;
        private IncomeStationsProgressBadge _badge;

		public override void Open() {
			UIManager.onShowPanel(UiPanel.IncomeStationHover);
		}

		public override void Exit() {
			UIManager.onClosePanel(UiPanel.IncomeStationHover);
		}

		public void Initialize(ResourceSpawnerDecorationInfo info, IncomeStationsProgressBadge badge) {
			Exit();

			// Removing before adding keeps a single subscription however often Initialize runs.
			ReferenceHolder.Get().engine.MainCamera.OnZoomGesture -= MainCamera_OnZoom;
			ReferenceHolder.Get().engine.MainCamera.OnZoomGesture += MainCamera_OnZoom;

            HospitalAreasMapController.Map.ChangeOnTouchType(x =>
            {
                Exit();

                if (badge != null)
                    badge.ActivateBadge(true);

                // _badge is assigned only inside this callback, so the zoom handler turns on
                // whichever badge the last run of this callback stored.
                _badge = badge;
            });

            var data = new IncomeStationHoverData
            {
                viewStrategy = new IncomeStationHoverViewStrategy(),
                incomeHeaderTerm = info.ShopTitle,
                incomeAmount = info.maxCollectables,
                incomeTime = info.intervalCollectables,
                incomeChance = info.bonusSpawnPercentage,
            };

			// The panel is shown before the controller gets its data.
			Open();
			controller.Initialize(data);
		}

		private void MainCamera_OnZoom() {
			Exit();

            if (_badge != null)
                _badge.ActivateBadge(true);
        }
	}
}
