using UnityEngine;

namespace MireTra
{
	using UnityEngine.Events;

	/// <summary>
	/// a class which holds data pertinent for renovate popup rendering
	/// </summary>
	public class RenovatePopupData
	{
		#region Public Fields

		public Sprite currencyIcon;

		public UnityAction onClose;

		public UnityAction onRenovateButton;

		public Sprite spriteArea;

		/// <summary>
		/// Strings start empty so an unset field shows no text rather than failing.
		/// </summary>
		public string subtitleText = string.Empty;

		public string amountNeeded = string.Empty;

		#endregion
	}
}
