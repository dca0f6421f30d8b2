// Stand-in for TMPro.TMP_InputField (TextMesh Pro): an editable text with a character limit, shown in its text component,
// typed on the on-screen keyboard while the field is selected (by the code, or by a tap).
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_InputField : Selectable, IPointerClickHandler, ISelectHandler, IDeselectHandler
    {
        [Serializable]
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        [Serializable]
        public class SelectionEvent : UnityEvent<string>
        {
        }

        [Serializable]
        public class SubmitEvent : UnityEvent<string>
        {
        }

        [SerializeField] protected TMP_Text m_TextComponent;
        [SerializeField] protected Graphic m_Placeholder;
        [SerializeField] protected int m_CharacterLimit;
        [SerializeField] protected string m_Text = string.Empty;
        [SerializeField] OnChangeEvent m_OnValueChanged = new OnChangeEvent();
        [SerializeField] SelectionEvent m_OnSelect = new SelectionEvent();
        [SerializeField] SubmitEvent m_OnEndEdit = new SubmitEvent();
        TouchScreenKeyboard m_SoftKeyboard;

        /// <summary>The text; a new value is cut to characterLimit, shown in textComponent and raises onValueChanged.</summary>
        public string text
        {
            get { return m_Text; }
            set { SetText(value, true); }
        }

        /// <summary>The most characters the text may hold; 0 means no limit.</summary>
        public int characterLimit
        {
            get { return m_CharacterLimit; }
            set { m_CharacterLimit = Math.Max(0, value); }
        }

        public TMP_Text textComponent
        {
            get { return m_TextComponent; }
            set { m_TextComponent = value; UpdateLabel(); }
        }

        /// <summary>The graphic shown while the text is empty.</summary>
        public Graphic placeholder
        {
            get { return m_Placeholder; }
            set { m_Placeholder = value; UpdateLabel(); }
        }

        public OnChangeEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        /// <summary>The on-screen keyboard the field opened when selected; null while it is not being edited.</summary>
        public TouchScreenKeyboard touchScreenKeyboard
        {
            get { return m_SoftKeyboard; }
        }

        /// <summary>A tap selects the field while it is shown and interactable (its selection opens the keyboard).</summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (isActiveAndEnabled && IsInteractable()) Select();
        }

        /// <summary>Selected: raises onSelect and opens the on-screen keyboard with the text.</summary>
        public virtual void OnSelect(BaseEventData eventData)
        {
            m_OnSelect.Invoke(m_Text);
            m_SoftKeyboard = TouchScreenKeyboard.Open(m_Text);
        }

        /// <summary>Deselected while edited: the keyboard closes and onEndEdit is raised with the text.</summary>
        public virtual void OnDeselect(BaseEventData eventData)
        {
            if (m_SoftKeyboard == null) return;
            m_SoftKeyboard = null;
            m_OnEndEdit.Invoke(m_Text);
        }

        /// <summary>While edited, the keyboard's text becomes the field's; once the keyboard is done the field lets go of the selection.</summary>
        void LateUpdate()
        {
            if (m_SoftKeyboard == null) return;
            text = m_SoftKeyboard.text;
            if (m_SoftKeyboard.status == TouchScreenKeyboard.Status.Visible) return;
            OnDeselect(null);
            EventSystem system = EventSystem.current;
            if (system != null && system.currentSelectedGameObject == gameObject) system.SetSelectedGameObject(null);
        }

        void SetText(string value, bool sendCallback)
        {
            if (value == null) value = string.Empty;
            if (m_CharacterLimit > 0 && value.Length > m_CharacterLimit) value = value.Substring(0, m_CharacterLimit);
            if (m_Text == value) return;
            m_Text = value;
            if (m_SoftKeyboard != null) m_SoftKeyboard.text = m_Text;
            UpdateLabel();
            if (sendCallback) m_OnValueChanged.Invoke(m_Text);
        }

        void UpdateLabel()
        {
            if (m_TextComponent != null) m_TextComponent.text = m_Text;
            if (m_Placeholder != null) m_Placeholder.enabled = string.IsNullOrEmpty(m_Text);
        }
    }
}
