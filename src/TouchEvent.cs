/*
 * Attaches a list of EventItem entries, editable in the Inspector, to a GameObject; it has no
 * behavior.
 */
using System.Collections.Generic;
using UnityEngine;

// 画面クリック→解除イベント→各詳細処理
public class TouchEvent : MonoBehaviour
{
    [Tooltip("イベントアセット")]
    public List <EventItem> eventItemList = new List<EventItem>();
}
