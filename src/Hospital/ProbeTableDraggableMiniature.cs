using System;
using System.Collections.Generic;
using IsoEngine;
using SimpleUI;
using UnityEngine;
using UnityEngine.UI;

namespace Hospital
{
	/// <summary>
	/// Tool dragged from the probe table hover. It harvests or seeds tables while it moves.
	/// </summary>
	public class ProbeTableDraggableMiniature : DraggableMiniature
	{
		/// <summary>
		/// Shared lists. After the first table is handled, every registered entry is tried at each
		/// cursor position.
		/// </summary>
		public static List<ISeedable> seedable = new List<ISeedable>();
		public static List<ICollectable> collectable = new List<ICollectable>();

		[Header("Images")]
		[SerializeField]
		private Image medicineImage;

		private MedicineRef medicine;
		private ProbeTable probTable;
		private TableToolType type;
		private Vector3 tooltipPosition;
		private RectTransform panel;
		private OnEvent onGet;
		private bool firstTable = true;

		private void OnDisable()
		{
			UIController.get.ActiveTool = null;
			// probTable has to be set by Initialize before this runs, because its state goes into
			// the event.
			NotificationCenter.Instance.ProbeTableDraggableMiniatureClosed.Invoke(new ProbeTableHoverEventArgs(probTable.GetTableState()));
		}
		
		private void OnDestroy()
		{
			UIController.get.ActiveTool = null;
			NotificationCenter.Instance.ProbeTableDraggableMiniatureClosed.Invoke(new ProbeTableHoverEventArgs(probTable.GetTableState()));
		}

		/// <summary>
		///     Performs after instance clicked
		/// </summary>
		/// <param name="table">Probe table reference</param>
		/// <param name="panel">Panel on which instance is moved</param>
		/// <param name="onEnd">Performs when tool moved off the tile</param>
		/// <param name="med">Medicine instance to be used</param>
		/// <param name="onGet">Performs when tool getting off</param>
		public void Initialize(ProbeTable table, RectTransform panel, MedicineRef med = null, OnEvent onEnd = null, OnEvent onGet = null)
		{
			UIController.get.ActiveTool = gameObject;
			Initialize(onEnd);
			this.onGet = onGet;
			firstTable = true;
			medicine = med;
			probTable = table;
			this.panel = panel;
			// unable to dynamically set medicine, so we check medicine on null instead
			type = med == null ? TableToolType.collect : TableToolType.seed;

			if (med != null)
			{
				medicineImage.sprite = ResourcesHolder.Get().GetSpriteForCure(med);
				ActualiseMedicineCounter(med);
			}
			else
			{
				medicineImage.sprite = ResourcesHolder.Get().ProbeTableToolSprite;
			}
			
			NotificationCenter.Instance.ProbeTableDraggableMiniatureShowed.Invoke(new ProbeTableHoverEventArgs(probTable.GetTableState()));
		}
		
		private void ActualiseMedicineCounter(MedicineRef med)
		{
		}

		/// <summary>
		///     Check is able to Get object out or plant seed in given position
		/// </summary>
		/// <param name="checkPos">Player cursore position</param>
		private void CheckTablesForAction(Vector2i checkPos)
		{
			if (firstTable)
			{
				switch (type)
				{
					case TableToolType.collect:
						if (probTable.IsOnPosition(checkPos))
						{
							probTable.Collect(checkPos);
							probTable.Selection.SetActive(false);
							probTable.CloseHover();
							firstTable = false;
						}
						break;
					case TableToolType.seed:
						if (probTable.IsOnPosition(checkPos))
						{
							probTable.Seed(checkPos, medicine);
							probTable.CloseHover();
							probTable.Selection.SetActive(false);
							firstTable = false;
							// Set only after the first seed, not after the first harvest.
							firstObjectEncounter = true;
						}
						break;
				}
			}
			else
			{
				switch (type)
				{
					case TableToolType.collect:
						foreach (var table in collectable)
							if (table.Collect(checkPos))
							{
								probTable.Selection.SetActive(false);
								probTable.CloseHover();
							}
						break;
					case TableToolType.seed:
						foreach (var table in seedable)
							if (table.Seed(checkPos, medicine))
							{
								probTable.Selection.SetActive(false);
								probTable.CloseHover();
							}
						break;
				}
			}
		}

		/// <summary>
		///     Behavoiur when someone released tool on the table
		/// </summary>
		public override bool OverState()
		{
			// Releasing over a table does nothing; all actions happen while moving.
			return false;
		}

		/// <summary>
		///     Behavoiur when someone getting tool off the table
		/// </summary>
		public override void OutwithState()
		{
		}

		/// <summary>
		///     Moving state
		/// </summary>
		public override void OnMoveState()
		{
			// onGet fires when the drag's absolute dot product exceeds 0.5 and the distance
			// exceeds 20. For example, -0.7 at 25 passes, and 0.4 at 100 does not.
			float dotProduct = Math.Abs(GetDotProduct());
			float dist = GetDist();
			if (dotProduct > 0.5f && dist > 20)
			{
				onGet?.Invoke();
			}

			CheckTablesForAction(GetOnMapPosition());
		}

		/// <summary>
		///     State when move avaible
		/// </summary>
		public override void OnReleaseState()
		{
		}

		/// <summary>
		///     Stae when release available
		/// </summary>
		/// <returns>Is released</returns>
		public override bool CheckIsOverState()
		{
			// Always reports being over, unlike the flora tool, which checks the bed position.
			return true;
		}
	}
}
