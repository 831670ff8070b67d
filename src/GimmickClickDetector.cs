/*
 * Adds Drag, EndDrag and PointerDown entries at startup to the EventTrigger already on this
 * GameObject. Each handler only writes a red-tagged debug log line.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class GimmickClickDetector : MonoBehaviour {
  [SerializeField]

  // Use this for initialization
  public void Start() {
    // Needs an EventTrigger on the same GameObject; GetComponent returns null otherwise and the
    // first triggers.Add throws.
    EventTrigger trigger = gameObject.GetComponent<EventTrigger>();

    EventTrigger.Entry entryDrag = new EventTrigger.Entry();
    entryDrag.eventID = EventTriggerType.Drag;
    entryDrag.callback.AddListener((eventData) => { OnDrag(eventData); });
    trigger.triggers.Add(entryDrag);

    EventTrigger.Entry entryEndDrag = new EventTrigger.Entry();
    entryEndDrag.eventID = EventTriggerType.EndDrag;
    entryEndDrag.callback.AddListener((eventData) => { OnEndDrag(eventData); });
    trigger.triggers.Add(entryEndDrag);

    EventTrigger.Entry entryPointerDown = new EventTrigger.Entry();
    entryPointerDown.eventID = EventTriggerType.PointerDown;
    entryPointerDown.callback.AddListener((eventData) => { OnPointerDown(eventData); });
    trigger.triggers.Add(entryPointerDown);
  }

  /// <summary>
  /// The color tag is Unity console rich text; these handlers have no effect beyond logging.
  /// </summary>
  public void OnDrag(BaseEventData eventData) {
    Debug.Log("<color=red>GimmickClickDetector:OnDrag</color>");
  }

  public void OnEndDrag(BaseEventData eventData) {
    Debug.Log("<color=red>GimmickClickDetector:OnEndDrag</color>");
  }

  public void OnPointerDown(BaseEventData eventData) {
    Debug.Log("<color=red>GimmickClickDetector:OnPointerDown</color>");
  }
}
