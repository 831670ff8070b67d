// Stand-in for iTween (the free Unity tweening asset; Unity is not here). As in the real asset, each call adds
// an iTween component to the target GameObject; it runs on the frame clock (Time.deltaTime in its Update): it waits
// "delay", then over "time" (default 1 s, linear) tweens, sends "onupdate" / "oncomplete" by method name through
// SendMessage, ends exactly on the target value and removes itself. A new move/scale/rotate/shake on an object
// replaces a running one of the same kind (an identical one is dropped instead); value tweens never conflict.
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Unlike the real iTween, every tween here is linear and handles only floats, positions, scales
/// and Euler angles; keys such as easetype, looptype and speed are never read, so each tween plays
/// once over its time.
/// </summary>
public class iTween : MonoBehaviour
{
    /// <summary>"value", "move", "scale", "rotate" or "shake".</summary>
    public string type;
    public float time;
    public float delay;
    /// <summary>True once the delay is over, until the tween ends or is stopped.</summary>
    public bool isRunning;

    private Hashtable args;
    private bool disposed;
    private float delayLeft;
    private float elapsed;
    private bool isLocal;
    private float fromValue;
    private float toValue;
    private Vector3 startVector;
    private Vector3 endVector;
    private Vector3 shakeAmount;
    private int shakeFrame;

    public static Hashtable Hash(params object[] args)
    {
        // An odd argument count throws here, while the real Hash logs an error and returns null.
        if (args.Length % 2 != 0)
        {
            throw new ArgumentException("iTween.Hash needs key/value pairs");
        }
        Hashtable table = new Hashtable(args.Length / 2);
        for (int i = 0; i < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    public static void ValueTo(GameObject target, Hashtable args)
    {
        Launch(target, args, "value");
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, args, "move");
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Launch(target, args, "scale");
    }

    public static void RotateTo(GameObject target, Hashtable args)
    {
        Launch(target, args, "rotate");
    }

    public static void ShakePosition(GameObject target, Hashtable args)
    {
        Launch(target, args, "shake");
    }

    /// <summary>Stops every tween on the target without calling its oncomplete.</summary>
    public static void Stop(GameObject target)
    {
        foreach (iTween tween in target.GetComponents<iTween>())
        {
            tween.Dispose();
        }
    }

    /// <summary>Number of tweens on the target that have not ended.</summary>
    public static int Count(GameObject target)
    {
        int count = 0;
        foreach (iTween tween in target.GetComponents<iTween>())
        {
            if (!tween.disposed)
            {
                count++;
            }
        }
        return count;
    }

    private static void Launch(GameObject target, Hashtable args, string type)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.type = type;
        tween.args = new Hashtable();
        foreach (DictionaryEntry entry in args)
        {
            tween.args[entry.Key.ToString().ToLowerInvariant()] = entry.Value;
        }
        // The real asset can take the duration from a speed argument; here speed is ignored and
        // only time counts.
        tween.time = tween.args.ContainsKey("time") ? ToFloat(tween.args["time"]) : 1f;
        tween.delay = tween.args.ContainsKey("delay") ? ToFloat(tween.args["delay"]) : 0f;
        tween.delayLeft = tween.delay;
        tween.isLocal = tween.args.ContainsKey("islocal") && (bool)tween.args["islocal"];
    }

    private void Update()
    {
        if (disposed)
        {
            return;
        }
        float dt = Time.deltaTime;
        if (!isRunning)
        {
            delayLeft -= dt;
            if (delayLeft > 0f)
            {
                return;
            }
            dt = -delayLeft;
            Begin();
            if (disposed)
            {
                return;
            }
        }
        elapsed += dt;
        if (elapsed >= time)
        {
            Apply(1f);
            Finish();
        }
        else
        {
            Apply(elapsed / time);
        }
    }

    private void Begin()
    {
        foreach (iTween other in GetComponents<iTween>())
        {
            if (other == this || other.disposed || !other.isRunning || type == "value" || other.type != type)
            {
                continue;
            }
            if (SameArgs(other.args, args))
            {
                Dispose();
                return;
            }
            other.Dispose();
        }
        isRunning = true;
        CallBack("onstart", null, false);
        switch (type)
        {
            case "value":
                // Real ValueTo also tweens Vector2, Vector3, Color and Rect values; here from and
                // to must convert to float through ToFloat.
                fromValue = ToFloat(args["from"]);
                toValue = ToFloat(args["to"]);
                break;
            case "move":
                startVector = isLocal ? transform.localPosition : transform.position;
                endVector = TargetVector("position", startVector);
                break;
            case "scale":
                startVector = transform.localScale;
                endVector = TargetVector("scale", startVector);
                break;
            case "rotate":
                startVector = isLocal ? transform.localEulerAngles : transform.eulerAngles;
                endVector = TargetVector("rotation", startVector);
                break;
            case "shake":
                startVector = isLocal ? transform.localPosition : transform.position;
                shakeAmount = TargetVector("amount", Vector3.zero);
                break;
        }
    }

    private Vector3 TargetVector(string vectorKey, Vector3 current)
    {
        Vector3 v = args.ContainsKey(vectorKey) ? (Vector3)args[vectorKey] : current;
        float x = args.ContainsKey("x") ? ToFloat(args["x"]) : v.x;
        float y = args.ContainsKey("y") ? ToFloat(args["y"]) : v.y;
        float z = args.ContainsKey("z") ? ToFloat(args["z"]) : v.z;
        return new Vector3(x, y, z);
    }

    private void Apply(float t)
    {
        switch (type)
        {
            case "value":
                float value = t >= 1f ? toValue : fromValue + (toValue - fromValue) * t;
                CallBack("onupdate", value, true);
                return;
            case "move":
                SetPosition(t >= 1f ? endVector : Lerp(startVector, endVector, t));
                break;
            case "scale":
                transform.localScale = t >= 1f ? endVector : Lerp(startVector, endVector, t);
                break;
            case "rotate":
                Vector3 euler = endVector;
                if (t < 1f)
                {
                    euler = new Vector3(LerpAngle(startVector.x, endVector.x, t), LerpAngle(startVector.y, endVector.y, t),
                        LerpAngle(startVector.z, endVector.z, t));
                }
                if (isLocal)
                {
                    transform.localEulerAngles = euler;
                }
                else
                {
                    transform.eulerAngles = euler;
                }
                break;
            case "shake":
                if (t >= 1f)
                {
                    SetPosition(startVector);
                }
                else
                {
                    // Alternating offsets that shrink to nothing as the shake runs out.
                    float sign = shakeFrame++ % 2 == 0 ? 1f : -1f;
                    float k = sign * (1f - t);
                    SetPosition(new Vector3(startVector.x + shakeAmount.x * k, startVector.y + shakeAmount.y * k,
                        startVector.z + shakeAmount.z * k));
                }
                break;
        }
        CallBack("onupdate", null, false);
    }

    private void Finish()
    {
        isRunning = false;
        disposed = true;
        CallBack("oncomplete", null, false);
        Destroy(this);
    }

    private void Dispose()
    {
        if (disposed)
        {
            return;
        }
        if (type == "shake" && isRunning)
        {
            SetPosition(startVector);
        }
        isRunning = false;
        disposed = true;
        Destroy(this);
    }

    private void SetPosition(Vector3 p)
    {
        if (isLocal)
        {
            transform.localPosition = p;
        }
        else
        {
            transform.position = p;
        }
    }

    /// <summary>Sends args[kind] by name to args[kind + "target"] (else this object); a value tween's onupdate
    /// gets the value, otherwise args[kind + "params"] is passed if given.</summary>
    private void CallBack(string kind, object value, bool useValue)
    {
        if (!args.ContainsKey(kind) || !(args[kind] is string method))
        {
            return;
        }
        GameObject receiver = gameObject;
        if (args.ContainsKey(kind + "target"))
        {
            receiver = args[kind + "target"] as GameObject;
        }
        if (receiver == null)
        {
            return;
        }
        if (useValue)
        {
            receiver.SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
        }
        else if (args.ContainsKey(kind + "params"))
        {
            receiver.SendMessage(method, args[kind + "params"], SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            receiver.SendMessage(method, SendMessageOptions.DontRequireReceiver);
        }
    }

    private static bool SameArgs(Hashtable a, Hashtable b)
    {
        if (a.Count != b.Count)
        {
            return false;
        }
        foreach (DictionaryEntry entry in b)
        {
            if (!a.ContainsKey(entry.Key) || !Equals(a[entry.Key], entry.Value))
            {
                return false;
            }
        }
        return true;
    }

    private static Vector3 Lerp(Vector3 a, Vector3 b, float t)
    {
        return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
    }

    /// <summary>Turns the short way round, like iTween's clerp.</summary>
    private static float LerpAngle(float a, float b, float t)
    {
        float d = (b - a) % 360f;
        if (d > 180f)
        {
            d -= 360f;
        }
        else if (d < -180f)
        {
            d += 360f;
        }
        return a + d * t;
    }

    private static float ToFloat(object o)
    {
        return Convert.ToSingle(o, System.Globalization.CultureInfo.InvariantCulture);
    }
}
