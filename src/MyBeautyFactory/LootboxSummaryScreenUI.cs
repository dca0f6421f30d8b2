/*
 * Runs the lootbox reward summary screen. SetRewards lays out the reward slots in one or two rows
 * and starts the first slot's reveal animation. After that, each slot's entry into its animation
 * state, reported by static LootboxRewardSlotAnimBehaviour events, starts the next slot, and a
 * screen tap skips the current slot. The collect button, and the ad button if it has an action,
 * appear once every slot has reached its end state or the last slot is skipped. Slots are
 * addressed by one running index across row 0 and then row 1.
 */
using System.Collections.Generic;
using SmartUI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using I2.Loc;

namespace MyBeautyFactory {
	public class LootboxSummaryScreenUI : MonoBehaviour {
		[SerializeField]
		private Localize rewardsTitleLoc;

		[SerializeField]
		private Localize rewardsSubtitleLoc;

		[SerializeField]
		[TermsPopup(false)]
		private string defaultSubtitleTerm = "YOUR_REWARDS";

		[SerializeField]
		private ButtonUI screenButton;

		[SerializeField]
		private ButtonUI2 collectButton;

		[SerializeField]
		private ButtonUI2 adButton;

		[SerializeField]
		private LootboxRewardSlotsManager rewardsRow0;

		[SerializeField]
		private LootboxRewardSlotsManager rewardsRow1;

		/// <summary>
		/// Up to this many rewards go in row 0 alone; above it they are split across two rows.
		/// </summary>
		[SerializeField]
		private int maxSlotsInARow = 5;

		/// <summary>
		/// Running index, across row 0 then row 1, of the slot whose animation is current and would
		/// be skipped by a tap.
		/// </summary>
		private int currentToSkipSlotId;

		private int slotsShown;

		private int rewardsCount;

		/// <summary>
		/// Unsubscribes from the static events so a disabled screen stops reacting to slot
		/// animations.
		/// </summary>
		private void OnDisable() {
			ToolTipController.Instance.HideToolTip();
			LootboxRewardSlotAnimBehaviour.onEnterAnimState -= OnSlotAnimationEnterAnimState;
			LootboxRewardSlotAnimBehaviour.onEnterEndState -= OnSlotAnimationEnterEndState;
		}

		public void SetRewardsTitle(string term) {
			rewardsTitleLoc.SetTerm(term);
		}

		public void SetRewardsSubtitle(string term) {
			if (string.IsNullOrEmpty(term)) {
				term = defaultSubtitleTerm;
			}
			rewardsSubtitleLoc.SetTerm(term);
		}

		public void SetRewardSubtitleActive(bool setActive) {
			rewardsSubtitleLoc.gameObject.SetActive(setActive);
		}

		public void SetCollectButtonActive(bool setActive) {
			collectButton.gameObject.SetActive(setActive);
		}

		/// <summary>
		/// Sets singleUse to false on the caller's own data object before handing it to the button.
		/// </summary>
		public void SetCollectButton(ButtonUI2Data data) {
			data.singleUse = false;
			collectButton.SetButton(data);
		}

		public void SetAdButtonActive(bool setActive) {
			adButton.gameObject.SetActive(setActive);
		}

		/// <summary>
		/// Null data leaves the previous action in place. The view strategy resets that action
		/// beforehand, so IsOnClickActionSet reports none and the ad button stays hidden.
		/// </summary>
		public void SetAdButton(ButtonUI2Data data) {
			if (data == null) {
				return;
			}
			data.singleUse = false;
			adButton.SetButton(data);
		}

		public ButtonUI2 GetAdButton() {
			return adButton;
		}

		public void SetRewards(LootboxRewardSlotData[] rewardsData) {
			// Removing each handler before adding it keeps exactly one subscription when
			// SetRewards runs again.
			LootboxRewardSlotAnimBehaviour.onEnterAnimState -= OnSlotAnimationEnterAnimState;
			LootboxRewardSlotAnimBehaviour.onEnterAnimState += OnSlotAnimationEnterAnimState;
			LootboxRewardSlotAnimBehaviour.onEnterEndState -= OnSlotAnimationEnterEndState;
			LootboxRewardSlotAnimBehaviour.onEnterEndState += OnSlotAnimationEnterEndState;
			slotsShown = 0;
			currentToSkipSlotId = 0;
			rewardsCount = rewardsData.Length;
			rewardsRow0.ClearScroll();
			rewardsRow1.ClearScroll();
			if (rewardsData.Length <= maxSlotsInARow) {
				for (int i = 0; i < rewardsData.Length; i++) {
					rewardsRow0.AddView(rewardsData[i]);
				}
			}
			else {
				// Row 0 gets the larger half: with 7 rewards, (7 + 1) / 2 = 4 slots go to row 0
				// and 3 to row 1; with 6 rewards, each row gets 3.
				int firstRowCount = (rewardsData.Length + rewardsData.Length % 2) / 2;
				for (int i = 0; i < firstRowCount; i++) {
					rewardsRow0.AddView(rewardsData[i]);
				}
				for (int i = firstRowCount; i < rewardsData.Length; i++) {
					rewardsRow1.AddView(rewardsData[i]);
				}
			}
			rewardsRow0.SetScrollPanelActive(rewardsRow0.GetViewSize() > 0);
			rewardsRow1.SetScrollPanelActive(rewardsRow1.GetViewSize() > 0);
			// Only the first slot starts here; OnSlotAnimationEnterAnimState chains the rest.
			rewardsRow0.GetView(0).GetPopup().SetRewardAniamationCoroutine(true, false);
		}

		/// <summary>
		/// Starts the slot after the current one by mapping the running index onto a row. With rows
		/// of 4 and 3, index 3 + 1 = 4 is past row 0, so row 1 slot 4 − 4 = 0 starts. The index
		/// advances even when no slot is left.
		/// </summary>
		private void OnSlotAnimationEnterAnimState() {
			int viewSize = rewardsRow0.GetViewSize();
			int viewSize2 = rewardsRow1.GetViewSize();
			if (currentToSkipSlotId + 1 < viewSize) {
				rewardsRow0.GetView(currentToSkipSlotId + 1).GetPopup().SetRewardAniamationCoroutine(false, false);
			}
			else if (currentToSkipSlotId + 1 - viewSize < viewSize2) {
				rewardsRow1.GetView(currentToSkipSlotId + 1 - viewSize).GetPopup().SetRewardAniamationCoroutine(false, false);
			}
			currentToSkipSlotId++;
		}

		private void OnSlotAnimationEnterEndState() {
			slotsShown++;
			if (slotsShown == rewardsCount) {
				SetCollectButtonActive(true);
				if (adButton.IsOnClickActionSet()) {
					SetAdButtonActive(true);
				}
			}
		}

		public void SetScreenButton(UnityAction onScreenButtonClicked) {
			screenButton.SetButton(delegate {
				if (onScreenButtonClicked != null) {
					onScreenButtonClicked();
				}
				SkipSlotAnimation();
			});
		}

		/// <summary>
		/// Skips the current slot and starts the next with true instead of false as the second
		/// argument. If the current slot is the last one, for example index 6 of 7 rewards, it
		/// reveals the buttons at once instead of waiting for end-state events.
		/// </summary>
		private void SkipSlotAnimation() {
			int viewSize = rewardsRow0.GetViewSize();
			int viewSize2 = rewardsRow1.GetViewSize();
			if (currentToSkipSlotId < viewSize) {
				rewardsRow0.GetView(currentToSkipSlotId).GetPopup().SkipRewardAnimation();
			}
			else if (currentToSkipSlotId - viewSize < viewSize2) {
				rewardsRow1.GetView(currentToSkipSlotId - viewSize).GetPopup().SkipRewardAnimation();
			}
			if (currentToSkipSlotId + 1 < viewSize) {
				rewardsRow0.GetView(currentToSkipSlotId + 1).GetPopup().SetRewardAniamationCoroutine(false, true);
			}
			else if (currentToSkipSlotId + 1 - viewSize < viewSize2) {
				rewardsRow1.GetView(currentToSkipSlotId + 1 - viewSize).GetPopup().SetRewardAniamationCoroutine(false, true);
			}
			if (currentToSkipSlotId + 1 == rewardsCount) {
				SetCollectButtonActive(true);
				if (adButton.IsOnClickActionSet()) {
					SetAdButtonActive(true);
				}
			}
		}

		/// <summary>
		/// Returns controllers in row 0 then row 1 order, matching the running index used for
		/// animations.
		/// </summary>
		public List<LootboxRewardSlotController> GetRewardSlots() {
			List<LootboxRewardSlotController> slots = new List<LootboxRewardSlotController>();
			LinkedList<IItemViewHolder<LootboxRewardSlotData, LootboxRewardSlotUI>> row0Views = rewardsRow0.GetViews();
			LinkedList<IItemViewHolder<LootboxRewardSlotData, LootboxRewardSlotUI>> row1Views = rewardsRow1.GetViews();
			LinkedListNode<IItemViewHolder<LootboxRewardSlotData, LootboxRewardSlotUI>> node = row0Views.First;
			while (node != null) {
				slots.Add(node.Value.GetComponent<LootboxRewardSlotController>());
				node = node.Next;
			}
			node = row1Views.First;
			while (node != null) {
				slots.Add(node.Value.GetComponent<LootboxRewardSlotController>());
				node = node.Next;
			}
			return slots;
		}
	}
}
