/*
 * Sets the contract for a gesture handler: an Order value, a check on whether to process, and
 * down, up, drag and flick callbacks.
 */
using UnityEngine;

//マウスジェスチャ
public interface InputGesture
{
    //値が小さい方が返ってくることが先となります
    int Order { get; }
    bool IsGestureProcess(GestureInfo info);
    void OnGestureDown(GestureInfo info);
    void OnGestureUp(GestureInfo info);
    void OnGestureDrag(GestureInfo info);
    void OnGestureFlick(GestureInfo info);
}
