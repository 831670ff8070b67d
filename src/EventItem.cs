/*
 * Describes one serializable event entry edited in the Unity Inspector: its kind, ids, requirement
 * and lock ids, a sound name, two message lists and up to three linked scene objects. The class
 * only holds public data and has no logic.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class EventItem
{
    [Tooltip("イベント種類")]
    public EventType eventType;

    [Tooltip("イベントID")]
    public string eventId;

    [Tooltip("イベントID(取得アイテムの添字用)")]
    public string eventIdSuffix;

    [Tooltip("イベント条件ID")]
    public string eventRequirementId;

    [Tooltip("イベントロックID")]
    public string eventLockId;

    /// <summary>
    /// Sits alongside the single eventLockId; nothing here relates the two or prefers one over the
    /// other.
    /// </summary>
    [Tooltip("イベントロックID(複数対応用)")]
    public List<string> eventLockIdList;

    [Tooltip("イベント取得アイテム流用")]
    public bool eventChecked;

    [Tooltip("イベント効果音ファイル名")]
    public string eventSeName;

    /// <summary>
    /// Kept as a plain int, so its allowed values are not checked here.
    /// </summary>
    [Tooltip("メッセージ表示方法")]
    public int eventMessageType;

    [Tooltip("メッセージ")]
    public List<string> eventMessageList;

    [Tooltip("メッセージ(英語)")]
    public List<string> eventMessageListEN;

    [Tooltip("アイテム取得等で参照するゲームオブジェクトその1")]
    public GameObject eventLinkedObject1;

    [Tooltip("アイテム取得等で参照するゲームオブジェクトその2")]
    public GameObject eventLinkedObject2;

    [Tooltip("アイテム取得等で参照するゲームオブジェクトその3")]
    public GameObject eventLinkedObject3;
}
