// Stand-in for UnityEngine.EventSystems' types (Unity is not here): UIBehaviour, event data, the handler
// interfaces and EventTrigger, whose entries are invoked by the EventSystem stand-in (EventSystem.cs).
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake()
        {
        }

        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }
    }

    public class BaseEventData
    {
        /// <summary>
        /// The event system argument is dropped, unlike Unity, where the event data keeps it so
        /// handlers can reach the current selection and input module.
        /// </summary>
        public BaseEventData(EventSystem eventSystem)
        {
        }

        public bool used { get; private set; }

        public void Use()
        {
            used = true;
        }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton
        {
            Left = 0,
            Right = 1,
            Middle = 2
        }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }

        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
        public InputButton button { get; set; }
        public bool dragging { get; set; }
        public GameObject pointerPress { get; set; }
        public GameObject pointerDrag { get; set; }
        public int pointerId { get; set; }
    }

    public interface IEventSystemHandler
    {
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IBeginDragHandler : IEventSystemHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler : IEventSystemHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }

    public enum EventTriggerType
    {
        PointerEnter = 0,
        PointerExit = 1,
        PointerDown = 2,
        PointerUp = 3,
        PointerClick = 4,
        Drag = 5,
        Drop = 6,
        Scroll = 7,
        UpdateSelected = 8,
        Select = 9,
        Deselect = 10,
        Move = 11,
        InitializePotentialDrag = 12,
        BeginDrag = 13,
        EndDrag = 14,
        Submit = 15,
        Cancel = 16
    }

    /// <summary>
    /// Only the six pointer and drag handlers are implemented. Entries for enter, exit, drop,
    /// scroll, select, submit and the other types are therefore never invoked here, unlike Unity's
    /// EventTrigger, which handles every EventTriggerType.
    /// </summary>
    public class EventTrigger : MonoBehaviour,
        IPointerDownHandler, IPointerUpHandler, IPointerClickHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [System.Serializable]
        public class TriggerEvent : UnityEvent<BaseEventData>
        {
        }

        [System.Serializable]
        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }

        [SerializeField] private List<Entry> m_Delegates;

        // Which trigger each list belongs to, kept outside the fields so an Instantiate copy that shares the
        // original's list is seen and gets its own list (as Unity's copy has its own entries).
        private static readonly ConditionalWeakTable<List<Entry>, EventTrigger> owners =
            new ConditionalWeakTable<List<Entry>, EventTrigger>();

        public List<Entry> triggers
        {
            get
            {
                if (m_Delegates == null)
                {
                    triggers = new List<Entry>();
                }
                EventTrigger owner;
                if (!owners.TryGetValue(m_Delegates, out owner))
                {
                    owners.AddOrUpdate(m_Delegates, this);
                }
                else if (!ReferenceEquals(owner, this))
                {
                    List<Entry> own = new List<Entry>();
                    foreach (Entry entry in m_Delegates)
                    {
                        Entry copy = new Entry();
                        copy.eventID = entry.eventID;
                        if (entry.callback != null)
                        {
                            copy.callback.CopyListenersFrom(entry.callback);
                        }
                        own.Add(copy);
                    }
                    triggers = own;
                }
                return m_Delegates;
            }
            set
            {
                m_Delegates = value;
                if (value != null)
                {
                    owners.AddOrUpdate(value, this);
                }
            }
        }

        // Invokes every entry of that type, in list order.
        private void Execute(EventTriggerType id, BaseEventData eventData)
        {
            List<Entry> entries = triggers;
            for (int i = 0; i < entries.Count; i++)
            {
                Entry entry = entries[i];
                if (entry.eventID == id && entry.callback != null)
                {
                    entry.callback.Invoke(eventData);
                }
            }
        }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
            Execute(EventTriggerType.PointerDown, eventData);
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
            Execute(EventTriggerType.PointerUp, eventData);
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            Execute(EventTriggerType.PointerClick, eventData);
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            Execute(EventTriggerType.BeginDrag, eventData);
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            Execute(EventTriggerType.Drag, eventData);
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
            Execute(EventTriggerType.EndDrag, eventData);
        }
    }
}
