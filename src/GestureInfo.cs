/*
 * Holds one touch's gesture values, such as position, deltas, drag distance, touch id and
 * down/up/drag flags, and has no behaviour.
 */
using UnityEngine;

public class GestureInfo {
  public Vector3 ScreenPosition { get; set; }
  public Vector3 DeltaPosition { get; set; }
  public double DeltaTime { get; set; }
  public Vector3 DragDistance { get; set; }
  public int TouchId { get; set; }
  public bool IsDown { get; set; }
  public bool IsUp { get; set; }
  public bool IsDrag { get; set; }
}
