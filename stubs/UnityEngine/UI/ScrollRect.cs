// Stand-in for UnityEngine.UI.ScrollRect (Unity is not here): a drag moves content.anchoredPosition by the
// pointer's travel since BeginDrag (screen pixels taken 1:1 as canvas units) on the allowed axes. No inertia and
// no elastic return: the content stays where the drag (or the code) leaves it.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [SerializeField] private RectTransform m_Content;
        [SerializeField] private RectTransform m_Viewport;
        public bool horizontal = true;
        public bool vertical = true;
        public Vector2 velocity;

        private bool m_Dragging;
        private Vector2 m_PointerStartPosition;
        private Vector2 m_ContentStartPosition;

        public RectTransform content
        {
            get { return m_Content; }
            set { m_Content = value; }
        }

        // The visible area: the viewport if set, else this object's RectTransform.
        public RectTransform viewport
        {
            get { return m_Viewport; }
            set { m_Viewport = value; }
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || m_Content == null)
            {
                return;
            }
            m_PointerStartPosition = eventData.position;
            m_ContentStartPosition = m_Content.anchoredPosition;
            m_Dragging = true;
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!m_Dragging || eventData.button != PointerEventData.InputButton.Left || !IsActive() || m_Content == null)
            {
                return;
            }
            Vector2 position = m_Content.anchoredPosition;
            Vector2 travel = eventData.position - m_PointerStartPosition;
            if (horizontal)
            {
                position.x = m_ContentStartPosition.x + travel.x;
            }
            if (vertical)
            {
                position.y = m_ContentStartPosition.y + travel.y;
            }
            m_Content.anchoredPosition = position;
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left)
            {
                return;
            }
            m_Dragging = false;
        }

        public void StopMovement()
        {
            velocity = Vector2.zero;
        }

        // 0..1 per axis: (0, 1) is the top-left of the content showing (content pivot at its top-left, as in
        // Unity's Scroll View). The hidden length is content size minus viewport size (sizeDelta).
        public Vector2 normalizedPosition
        {
            get { return new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); }
            set
            {
                horizontalNormalizedPosition = value.x;
                verticalNormalizedPosition = value.y;
            }
        }

        public float horizontalNormalizedPosition
        {
            get
            {
                float hidden = HiddenSize().x;
                return hidden > 0f && m_Content != null ? -m_Content.anchoredPosition.x / hidden : 0f;
            }
            set
            {
                if (m_Content != null)
                {
                    m_Content.anchoredPosition = new Vector2(-value * HiddenSize().x, m_Content.anchoredPosition.y);
                }
            }
        }

        public float verticalNormalizedPosition
        {
            get
            {
                float hidden = HiddenSize().y;
                return hidden > 0f && m_Content != null ? 1f - m_Content.anchoredPosition.y / hidden : 1f;
            }
            set
            {
                if (m_Content != null)
                {
                    m_Content.anchoredPosition = new Vector2(m_Content.anchoredPosition.x, (1f - value) * HiddenSize().y);
                }
            }
        }

        private Vector2 HiddenSize()
        {
            if (m_Content == null)
            {
                return Vector2.zero;
            }
            RectTransform view = m_Viewport != null ? m_Viewport : transform as RectTransform;
            Vector2 viewSize = view != null ? view.sizeDelta : Vector2.zero;
            return m_Content.sizeDelta - viewSize;
        }
    }
}
