/*
 * Drives a chapter badge made of a background image, an icon, a number text and a start object.
 * SetBadge maps a BadgeType to one private setter. Each setter first calls ClearBadge to hide the
 * icon, number and start object, then assigns its background sprite and turns back on only the
 * element its state uses, so changing state never leaves an earlier element showing.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using SimpleUI;

namespace MyBeautyFactory
{
	public class ChapterIndicatorController : MonoBehaviour
	{
		/// <summary>
		/// win and done share completed's value, so SetBadge's completed case handles them. The
		/// default branch is reached only by values outside the four named ones, such as a cast
		/// (BadgeType)7, and leaves the badge unchanged.
		/// </summary>
		public enum BadgeType
		{
			locked,
			inProgress,
			completed,
			canStart,
			win = completed,
			done = completed
		}

		[SerializeField] private GameObject startChapterObject;
		[SerializeField] private Image badgeBg;
		[SerializeField] private Image badgeIcon;
		[SerializeField] private TextMeshProUGUI chapterNumber;

		[Header("Badge background sprites")]
		[SerializeField] private Sprite chapterLockedBg;
		[SerializeField] private Sprite chapterInProgressBg;
		[SerializeField] private Sprite chapterCompletedBg;
		[SerializeField] private Sprite chapterCanStartBg;

		[Header("Badge icon sprites")]
        [SerializeField] private Sprite chapterLockedIcon;
		[SerializeField] private Sprite chapterCompletedIcon;
		
		
		public void SetBadgeActive(bool setActive)
		{
			gameObject.SetActive(setActive);
		}


		/// <summary>
		/// chapterNo is read only for inProgress; for example, SetBadge(inProgress, 3) shows the
		/// in-progress background with the text from NumbersHelper.ToRoman(3).
		/// </summary>
		public void SetBadge(BadgeType badgeType, int chapterNo = 0)
		{
			switch(badgeType)
			{
				case BadgeType.locked:
				SetLockedBadge();
				break;

				case BadgeType.inProgress:
				SetInProgressdBadge(chapterNo);
				break;

				case BadgeType.completed:
				SetCompletedBadge();
				break;

				case BadgeType.canStart:
                SetCanStartBadge();
				break;

				default:
				break;
			}


		}


		private void SetLockedBadge()
		{
			ClearBadge();
			SetBadgeBackground(chapterLockedBg);
			SetBadgeIcon(chapterLockedIcon);
			badgeIcon.gameObject.SetActive(true);
		}


		private void SetInProgressdBadge(int chapterNo)
		{
			ClearBadge();
			SetBadgeBackground(chapterInProgressBg);
			SetChapterNumber(NumbersHelper.ToRoman(chapterNo));
			chapterNumber.gameObject.SetActive(true);
		}

	
		/// <summary>
		/// Like the locked badge, the icon object hidden by ClearBadge is shown again with
		/// the completed sprite.
		/// </summary>
		private void SetCompletedBadge()
		{
			ClearBadge();
			SetBadgeBackground(chapterCompletedBg);
			SetBadgeIcon(chapterCompletedIcon);
			badgeIcon.gameObject.SetActive(true);
		}


		private void SetCanStartBadge()
		{
			ClearBadge();
			SetBadgeBackground(chapterCanStartBg);
			startChapterObject.SetActive(true);
		}

		
		private void SetBadgeBackground(Sprite bgSprite)
		{
			badgeBg.sprite = bgSprite;
		}


		private void SetBadgeIcon(Sprite iconSprite)
		{
			badgeIcon.sprite = iconSprite;
		}


		private void SetChapterNumber(string numberText)
		{
			chapterNumber.text = numberText;
		}


		/// <summary>
		/// The background image is left visible; each setter only swaps its sprite.
		/// </summary>
		private void ClearBadge()
		{
			badgeIcon.gameObject.SetActive(false);
			chapterNumber.gameObject.SetActive(false);
			startChapterObject.SetActive(false);
		}
	}
}
