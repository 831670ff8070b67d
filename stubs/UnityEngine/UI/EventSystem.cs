// Stand-in for UnityEngine.EventSystems.EventSystem and its input module (Unity is not here). The core's
// Engine.Step calls ProcessFrame once a frame: it reads mouse button 0 (or touch 0) and delivers pointer events
// to the object under the point, found as the frontmost Collider2D holding Camera.main.ScreenToWorldPoint(point):
// - press: PointerDown to the first ancestor-or-self with a pointer-down handler (an EventTrigger is one);
// - moved more than DragThreshold pixels while held: BeginDrag once, then Drag each frame the pointer moves, both
//   to the EventTrigger of the pressed object's chain and to the first ancestor-or-self with another drag handler
//   (a ScrollRect); if that handler is not the pressed object, the press ends there (PointerUp, no click), as in
//   Unity;
// - release: PointerUp to the pressed object, PointerClick if released over the same one, then EndDrag.
// Exceptions from handlers are logged (and kept in Engine.Exceptions) and the other handlers still run, as Unity's
// ExecuteEvents does.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        // Host-facing (not in Unity as a static): pixels the pointer must travel before a drag begins.
        public static float DragThreshold = 10f;

        private static PointerEventData s_Data;
        private static Vector2 s_LastPosition;
        private static GameObject s_PressObject;
        private static GameObject s_TriggerObject;
        private static GameObject s_DragObject;
        private static bool s_EligibleForClick;
        private static bool s_Dragging;

        private static readonly Func<Component, bool> IsTrigger = c => c is EventTrigger;
        private static readonly Func<Component, bool> NotTrigger = c => !(c is EventTrigger);

        // Host-facing: forget any pointer in progress (Engine.Reset calls it).
        public static void ResetForHost()
        {
            s_Data = null;
            s_PressObject = null;
            s_TriggerObject = null;
            s_DragObject = null;
            s_EligibleForClick = false;
            s_Dragging = false;
            DragThreshold = 10f;
        }

        // Host-facing: one frame of pointer input (Engine.Step calls it before the Updates).
        public static void ProcessFrame()
        {
            bool down;
            bool held;
            bool up;
            Vector2 position;
            if (Input.touchCount > 0)
            {
                Touch touch = Input.GetTouch(0);
                position = touch.position;
                down = touch.phase == TouchPhase.Began;
                up = touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled;
                held = !up;
            }
            else
            {
                Vector3 mouse = Input.mousePosition;
                position = new Vector2(mouse.x, mouse.y);
                down = Input.GetMouseButtonDown(0);
                up = Input.GetMouseButtonUp(0);
                held = Input.GetMouseButton(0);
            }

            if (down)
            {
                if (s_Data != null)
                {
                    Release(position);
                }
                Press(position);
            }
            else if (s_Data != null && held && (position.x != s_LastPosition.x || position.y != s_LastPosition.y))
            {
                Move(position);
            }
            if (s_Data != null && (up || !held))
            {
                Release(position);
            }
        }

        private static void Press(Vector2 position)
        {
            if (Camera.main == null)
            {
                return;
            }
            PointerEventData data = new PointerEventData(null);
            data.position = position;
            data.pressPosition = position;
            data.delta = Vector2.zero;
            data.button = PointerEventData.InputButton.Left;
            s_Data = data;
            s_LastPosition = position;
            s_Dragging = false;
            s_EligibleForClick = true;

            GameObject hit = ObjectUnder(position);
            s_PressObject = FindUp<IPointerDownHandler>(hit, null);
            s_TriggerObject = FindUp<EventTrigger>(hit, null);
            s_DragObject = FindUp<IDragHandler>(hit, NotTrigger);
            Send<IPointerDownHandler>(s_PressObject, null, h => h.OnPointerDown(data));
            if (s_PressObject == null)
            {
                s_PressObject = FindUp<IPointerClickHandler>(hit, null);
            }
            data.pointerPress = s_PressObject;
            data.pointerDrag = s_DragObject != null ? s_DragObject : s_TriggerObject;
        }

        private static void Move(Vector2 position)
        {
            PointerEventData data = s_Data;
            data.delta = position - s_LastPosition;
            data.position = position;
            s_LastPosition = position;

            if (!s_Dragging && data.pointerDrag != null)
            {
                float dx = position.x - data.pressPosition.x;
                float dy = position.y - data.pressPosition.y;
                if (dx * dx + dy * dy >= DragThreshold * DragThreshold)
                {
                    if (s_PressObject != null && data.pointerDrag != s_PressObject)
                    {
                        Send<IPointerUpHandler>(s_PressObject, null, h => h.OnPointerUp(data));
                        s_EligibleForClick = false;
                        s_PressObject = null;
                        data.pointerPress = null;
                    }
                    s_Dragging = true;
                    data.dragging = true;
                    Send<IBeginDragHandler>(s_TriggerObject, IsTrigger, h => h.OnBeginDrag(data));
                    Send<IBeginDragHandler>(s_DragObject, NotTrigger, h => h.OnBeginDrag(data));
                }
            }
            if (s_Dragging)
            {
                Send<IDragHandler>(s_TriggerObject, IsTrigger, h => h.OnDrag(data));
                Send<IDragHandler>(s_DragObject, NotTrigger, h => h.OnDrag(data));
            }
        }

        private static void Release(Vector2 position)
        {
            PointerEventData data = s_Data;
            data.delta = position - s_LastPosition;
            data.position = position;

            if (s_PressObject != null)
            {
                Send<IPointerUpHandler>(s_PressObject, null, h => h.OnPointerUp(data));
                GameObject clickObject = FindUp<IPointerClickHandler>(ObjectUnder(position), null);
                if (s_EligibleForClick && clickObject != null && clickObject == s_PressObject)
                {
                    Send<IPointerClickHandler>(s_PressObject, null, h => h.OnPointerClick(data));
                }
            }
            if (s_Dragging)
            {
                Send<IEndDragHandler>(s_TriggerObject, IsTrigger, h => h.OnEndDrag(data));
                Send<IEndDragHandler>(s_DragObject, NotTrigger, h => h.OnEndDrag(data));
            }
            data.dragging = false;
            data.pointerPress = null;
            data.pointerDrag = null;
            s_Data = null;
            s_PressObject = null;
            s_TriggerObject = null;
            s_DragObject = null;
            s_Dragging = false;
            s_EligibleForClick = false;
        }

        // The object of the frontmost enabled Collider2D (any layer) holding the point, or null.
        private static GameObject ObjectUnder(Vector2 screen)
        {
            Camera camera = Camera.main;
            if (camera == null)
            {
                return null;
            }
            Vector3 world = camera.ScreenToWorldPoint(new Vector3(screen.x, screen.y, 0f));
            Collider2D[] hits = Physics2D.OverlapPointAll(new Vector2(world.x, world.y));
            if (hits == null || hits.Length == 0 || hits[0] == null)
            {
                return null;
            }
            return hits[0].gameObject;
        }

        // Live handlers of type T on the object (components enabled, object active), passing the filter.
        private static List<T> Handlers<T>(GameObject gameObject, Func<Component, bool> filter) where T : class
        {
            List<T> handlers = new List<T>();
            if (gameObject == null || !gameObject.activeInHierarchy)
            {
                return handlers;
            }
            foreach (Component component in gameObject.GetComponents<Component>())
            {
                T handler = component as T;
                if (handler == null || component == null)
                {
                    continue;
                }
                Behaviour behaviour = component as Behaviour;
                if (behaviour != null && !behaviour.isActiveAndEnabled)
                {
                    continue;
                }
                if (filter != null && !filter(component))
                {
                    continue;
                }
                handlers.Add(handler);
            }
            return handlers;
        }

        private static GameObject FindUp<T>(GameObject start, Func<Component, bool> filter) where T : class
        {
            Transform t = start != null ? start.transform : null;
            while (t != null)
            {
                if (Handlers<T>(t.gameObject, filter).Count > 0)
                {
                    return t.gameObject;
                }
                t = t.parent;
            }
            return null;
        }

        private static void Send<T>(GameObject target, Func<Component, bool> filter, Action<T> call) where T : class
        {
            foreach (T handler in Handlers<T>(target, filter))
            {
                try
                {
                    call(handler);
                }
                catch (Exception e)
                {
                    Engine.Report(e, "EventSystem " + typeof(T).Name);
                }
            }
        }
    }
}
