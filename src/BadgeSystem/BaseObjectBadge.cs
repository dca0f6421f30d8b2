/*
 * Base for badges attached to a rotatable object: subclasses decide which badge to show, and this
 * class holds the shared state and builds the empty badge. Initialize must succeed before the
 * fields are relied on, since it fills _data and _rotatableObject.
 */
using Hospital;
using UnityEngine;
using UnityEngine.Events;

namespace BadgeSystem
{
	public abstract class BaseObjectBadge : IBadges
	{
		public abstract BadgeImageData GetCurrentBadgeToShow();

		protected abstract BadgeImageData SetState (BadgeType type);

		internal BadgeSystemData _data;
		internal UnityAction _OnClick;
		internal RotatableObject _rotatableObject;


		internal bool isInVisitingMode
		{
			get { return ReferenceHolder.Get().engine.GetMap<HospitalAreasMapController>().VisitingMode; }
		}


		/// <summary>
		/// Returns false without storing the object when it is null. Also returns false when the
		/// badge data is missing, in which case _data has already been overwritten with null.
		/// </summary>
		public virtual bool Initialize (Hospital.RotatableObject rotatableObject)
		{
			if (rotatableObject == null)
				return false;

			_data = ResourcesHolder.Get ().badgeSystemData;
			if (_data == null)
				return false;

			_rotatableObject = rotatableObject;


			return true;
		}


		public BadgeImageData GetEmptyBadgeImageData ()
		{
			return SetEmptyBadge ();
		}
		/// <summary>
		/// Clears the stored click action first, so the returned data carries a null onClickAction.
		/// It also turns off the colliders and glow and leaves all images and the text null.
		/// </summary>
		public BadgeImageData SetEmptyBadge ()
		{
			SetNullOnClickAction ();
			BadgeImageData data = new BadgeImageData () {
				badgeType = BadgeType.Empty,
				badgeBackground = null,
				badgeIcon = null,
				badgeSubIcon = null,
				text = null,
				onClickAction = _OnClick,
				isRoomColliderEnabled = false,
				isMainColliderEnabled = false,
				isGlowActive = false,
				hasPremiumTimer = false
			};

			return data;
		}


		internal void SetNullOnClickAction ()
		{
			_OnClick = null;
		}
	}
}
