/*
 * Carries the localization keys, close action, type and view strategy for one infographics panel.
 * Both keys start as empty strings; the action and strategy start as null until set.
 */
using UnityEngine.Events;

namespace MyBeautyFactory {
	public class InfographicsData {
		private string titleKey = string.Empty;
		private string descriptionKey = string.Empty;

		public string TitleKey {
			get => titleKey;
			set => titleKey = value;
		}

		public string DescriptionKey {
			get => descriptionKey;
			set => descriptionKey = value;
		}

		public UnityAction CloseAction {
			get => closeAction;
			set => closeAction = value;
		}

		public InfographicType Type {
			get => type;
			set => type = value;
		}

		public InfographicsViewStrategy ViewStrategy {
			get => viewStrategy;
			set => viewStrategy = value;
		}

		private UnityAction closeAction;
		private InfographicType type;
		private InfographicsViewStrategy viewStrategy;
	}
}
