// Stand-in for UnityEngine.UI.ScrollRect (Unity UI): a scroll view's content, normalized scroll position, drag and inertia.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public enum MovementType
        {
            Unrestricted = 0,
            Elastic = 1,
            Clamped = 2
        }

        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2>
        {
        }

        [SerializeField] RectTransform m_Content;
        [SerializeField] RectTransform m_Viewport;
        [SerializeField] bool m_Horizontal = true;
        [SerializeField] bool m_Vertical = true;
        [SerializeField] MovementType m_MovementType = MovementType.Elastic;
        [SerializeField] bool m_Inertia = true;
        [SerializeField] float m_DecelerationRate = 0.135f;
        [SerializeField] float m_HorizontalPosition;
        [SerializeField] float m_VerticalPosition;
        [SerializeField] ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();

        // A drag's state: not serialized, so a copy starts at rest.
        [NonSerialized] Vector2 m_Velocity;
        [NonSerialized] bool m_Dragging;

        public RectTransform content { get { return m_Content; } set { m_Content = value; } }
        public RectTransform viewport { get { return m_Viewport; } set { m_Viewport = value; } }
        public bool horizontal { get { return m_Horizontal; } set { m_Horizontal = value; } }
        public bool vertical { get { return m_Vertical; } set { m_Vertical = value; } }
        public MovementType movementType { get { return m_MovementType; } set { m_MovementType = value; } }
        public bool inertia { get { return m_Inertia; } set { m_Inertia = value; } }

        /// <summary>The share of the velocity left after one second of coasting.</summary>
        public float decelerationRate { get { return m_DecelerationRate; } set { m_DecelerationRate = value; } }

        /// <summary>Scroll speed in pixels per second while coasting after a drag.</summary>
        public Vector2 velocity { get { return m_Velocity; } set { m_Velocity = value; } }

        public ScrollRectEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

        /// <summary>0 shows the left edge of the content, 1 the right; kept between 0 and 1. A change raises onValueChanged.</summary>
        public float horizontalNormalizedPosition
        {
            get { return m_HorizontalPosition; }
            set { SetNormalizedPosition(value, m_VerticalPosition); }
        }

        /// <summary>0 shows the bottom edge of the content, 1 the top; kept between 0 and 1. A change raises onValueChanged.</summary>
        public float verticalNormalizedPosition
        {
            get { return m_VerticalPosition; }
            set { SetNormalizedPosition(m_HorizontalPosition, value); }
        }

        public Vector2 normalizedPosition
        {
            get { return new Vector2(m_HorizontalPosition, m_VerticalPosition); }
            set { SetNormalizedPosition(value.x, value.y); }
        }

        void SetNormalizedPosition(float x, float y)
        {
            x = Mathf.Clamp01(x);
            y = Mathf.Clamp01(y);
            if (x == m_HorizontalPosition && y == m_VerticalPosition) return;
            m_HorizontalPosition = x;
            m_VerticalPosition = y;
            m_OnValueChanged.Invoke(normalizedPosition);
        }

        public void StopMovement()
        {
            m_Velocity = new Vector2(0f, 0f);
        }

        /// <summary>How far the content reaches beyond the view along an axis (0 = x, 1 = y), in pixels; 0 when it fits.</summary>
        float HiddenLength(int axis)
        {
            if (m_Content == null) return 0f;
            RectTransform view = m_Viewport != null ? m_Viewport : transform as RectTransform;
            if (view == null) return 0f;
            Rect contentRect = m_Content.rect;
            Rect viewRect = view.rect;
            Vector3 scale = m_Content.localScale;
            float hidden = axis == 0
                ? contentRect.width * scale.x - viewRect.width
                : contentRect.height * scale.y - viewRect.height;
            return Mathf.Max(0f, hidden);
        }

        /// <summary>Moves the content by a distance in pixels along the scrollable axes (moving it right or up lowers the position).</summary>
        void MoveContent(Vector2 distance)
        {
            float x = m_HorizontalPosition;
            float y = m_VerticalPosition;
            float hiddenX = HiddenLength(0);
            float hiddenY = HiddenLength(1);
            if (m_Horizontal && hiddenX > 0f) x -= distance.x / hiddenX;
            if (m_Vertical && hiddenY > 0f) y -= distance.y / hiddenY;
            SetNormalizedPosition(x, y);
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive()) return;
            m_Velocity = new Vector2(0f, 0f);
            m_Dragging = true;
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!m_Dragging || eventData.button != PointerEventData.InputButton.Left || !IsActive()) return;
            Vector2 delta = eventData.delta;
            MoveContent(delta);
            float dt = Time.deltaTime;
            if (dt > 0f)
            {
                m_Velocity = new Vector2(m_Horizontal ? delta.x / dt : 0f, m_Vertical ? delta.y / dt : 0f);
            }
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            m_Dragging = false;
        }

        /// <summary>After a drag the content coasts on, slowing by decelerationRate per second, and stops at either end.</summary>
        void LateUpdate()
        {
            if (m_Dragging || (m_Velocity.x == 0f && m_Velocity.y == 0f)) return;
            if (!m_Inertia)
            {
                StopMovement();
                return;
            }
            float dt = Time.deltaTime;
            if (dt <= 0f) return;
            MoveContent(new Vector2(m_Velocity.x * dt, m_Velocity.y * dt));
            float keep = Mathf.Pow(m_DecelerationRate, dt);
            float vx = m_Velocity.x * keep;
            float vy = m_Velocity.y * keep;
            if (Mathf.Abs(vx) < 1f || m_HorizontalPosition <= 0f || m_HorizontalPosition >= 1f) vx = 0f;
            if (Mathf.Abs(vy) < 1f || m_VerticalPosition <= 0f || m_VerticalPosition >= 1f) vy = 0f;
            m_Velocity = new Vector2(vx, vy);
        }
    }
}
