/*
 * Each frame, Update reads the first touch, or the left mouse button when there is no touch, and
 * turns it into one press, a run of drags and one release for a single handler. The handler chosen
 * on the press keeps every event until the release, or until it is unregistered. The fields
 * pressing, downPosition, lastPosition and lastMoveSpeed carry the state between frames.
 * CreateInfo computes its deltas from that state, so each step has to call it before lastPosition
 * is moved.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// タッチ（なければマウスの左ボタン）の入力をジェスチャーにして、登録されたハンドラーに渡す.
/// On a press the handlers are asked in Order (highest first; GameGestureManager's 0 is the lowest)
/// and the first whose IsGestureProcess accepts takes the gesture: it gets OnGestureDown, then
/// OnGestureDrag while the finger moves, then OnGestureUp on release (OnGestureFlick first when it
/// was released while still moving fast).
/// </summary>
public class InputGestureManager : SingletonMonoBehaviour<InputGestureManager>
{
    //速いと見なす移動の速さ（画面座標/秒）
    public float flickSpeed = 1000f;

    List<InputGesture> gestures = new List<InputGesture>();

    /// <summary>
    /// Stays null when no handler accepted the press; drags and the release then still update the
    /// state but reach no handler.
    /// </summary>
    InputGesture processingGesture;
    bool pressing;
    Vector3 downPosition;
    Vector3 lastPosition;
    float lastMoveSpeed;

    public void RegisterGesture(InputGesture gesture)
    {
        if (!gestures.Contains(gesture))
        {
            gestures.Add(gesture);
        }
    }

    public void UnregisterGesture(InputGesture gesture)
    {
        gestures.Remove(gesture);
        if (processingGesture == gesture)
        {
            processingGesture = null;
        }
    }

    protected void Update()
    {
        bool isDown = false;
        bool isUp = false;
        bool isHeld = false;
        // Mouse input always reports touch id 0.
        int touchId = 0;
        Vector3 position;

        if (Input.touchCount > 0)
        {
            // Only the touch at index 0 is followed; other fingers are ignored.
            Touch touch = Input.GetTouch(0);
            touchId = touch.fingerId;
            position = new Vector3(touch.position.x, touch.position.y, 0f);
            isDown = touch.phase == TouchPhase.Began;
            isUp = touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled;
            // Moved and Stationary phases both count as held.
            isHeld = !isDown && !isUp;
        }
        else
        {
            position = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0f);
            isDown = Input.GetMouseButtonDown(0);
            isUp = Input.GetMouseButtonUp(0);
            // GetMouseButton is required so that moving the mouse with no button down is not
            // treated as a drag.
            isHeld = !isDown && !isUp && Input.GetMouseButton(0);
        }

        if (isDown)
        {
            pressing = true;
            downPosition = position;
            lastPosition = position;
            lastMoveSpeed = 0f;

            GestureInfo info = CreateInfo(position, touchId);
            info.IsDown = true;

            // 順位の高い順に、処理するハンドラーを1つ決める
            processingGesture = null;
            // The scan walks a copy, so a handler that registers or unregisters inside
            // IsGestureProcess does not change the list while it is being enumerated.
            List<InputGesture> sorted = new List<InputGesture>(gestures);
            // List.Sort is not stable, so the winner among handlers with equal Order is not fixed
            // by registration order.
            sorted.Sort((a, b) => b.Order.CompareTo(a.Order));
            foreach (InputGesture gesture in sorted)
            {
                if (gesture.IsGestureProcess(info))
                {
                    processingGesture = gesture;
                    break;
                }
            }
            if (processingGesture != null)
            {
                processingGesture.OnGestureDown(info);
            }
        }
        else if (pressing && isHeld)
        {
            if (position != lastPosition)
            {
                GestureInfo info = CreateInfo(position, touchId);
                info.IsDrag = true;
                // Speed is this frame's move divided by the frame time; for example, 20 units in
                // 0.016 s gives 1250, which reaches the default flickSpeed of 1000.
                lastMoveSpeed = Time.deltaTime > 0f ? info.DeltaPosition.magnitude / Time.deltaTime : 0f;
                // This must come after CreateInfo, because DeltaPosition is measured from the
                // previous lastPosition.
                lastPosition = position;
                if (processingGesture != null)
                {
                    processingGesture.OnGestureDrag(info);
                }
            }
            else
            {
                // A frame without movement resets the speed, so a finger that stops before lifting
                // gives no flick.
                lastMoveSpeed = 0f;
            }
        }
        else if (pressing && isUp)
        {
            // A release with no recorded press is ignored, because pressing is still false.
            pressing = false;
            GestureInfo info = CreateInfo(position, touchId);
            info.IsUp = true;
            if (processingGesture != null)
            {
                // Only the speed of the last held frame is checked; movement between that frame
                // and the release frame is not measured.
                if (lastMoveSpeed >= flickSpeed)
                {
                    processingGesture.OnGestureFlick(info);
                }
                processingGesture.OnGestureUp(info);
            }
            processingGesture = null;
        }
    }

    GestureInfo CreateInfo(Vector3 position, int touchId)
    {
        GestureInfo info = new GestureInfo();
        info.ScreenPosition = position;
        // On the press frame this is zero, because lastPosition was just set to position.
        // DragDistance is always measured from the press point.
        info.DeltaPosition = position - lastPosition;
        info.DeltaTime = Time.deltaTime;
        info.DragDistance = position - downPosition;
        info.TouchId = touchId;
        return info;
    }
}
