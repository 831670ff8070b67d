// Stand-in for UnityEngine's Component, Behaviour and MonoBehaviour (Unity is not here): the component's
// GameObject and Transform, GetComponent* forwarded to it, enabled (OnEnable/OnDisable), coroutines and
// Invoke run by Engine.Step. Life-cycle messages are found by name in Engine.
using System;
using System.Collections;

namespace UnityEngine
{
    /// <summary>
    /// Only the members shown exist here; the string forms of StartCoroutine and StopCoroutine, and
    /// InvokeRepeating, which Unity offers, are not available.
    /// </summary>
    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken;
        internal bool started;
        internal bool enableCalled;
        internal bool destroyCalled;

        public GameObject gameObject => go;

        public Transform transform => go?.tf;

        public override string name
        {
            get { return go != null ? go.name : base.name; }
            set
            {
                if (go != null)
                {
                    go.name = value;
                }
            }
        }

        public string tag
        {
            get { return go.tag; }
            set { go.tag = value; }
        }

        internal virtual bool EnabledFlag => true;

        internal bool IsActiveAndEnabledInternal() => !destroyed && EnabledFlag && go != null && go.activeInHierarchy;

        public bool CompareTag(string tag) => go.tag == tag;

        public T GetComponent<T>() => go.GetComponent<T>();

        public Component GetComponent(Type type) => go.GetComponent(type);

        public T[] GetComponents<T>() => go.GetComponents<T>();

        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>(false);

        public T GetComponentInChildren<T>(bool includeInactive) => go.GetComponentInChildren<T>(includeInactive);

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return go.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>() => go.GetComponentInParent<T>(false);

        public T GetComponentInParent<T>(bool includeInactive) => go.GetComponentInParent<T>(includeInactive);

        public void SendMessage(string methodName) => go.SendMessage(methodName);

        public void SendMessage(string methodName, SendMessageOptions options) => go.SendMessage(methodName, options);

        public void SendMessage(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            go.SendMessage(methodName, value, options);
        }
    }

    public class Behaviour : Component
    {
        bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                {
                    return;
                }
                m_Enabled = value;
                if (value && awoken && !enableCalled && !destroyed && go.activeInHierarchy)
                {
                    enableCalled = true;
                    Engine.Send(this, "OnEnable");
                }
                else if (!value && enableCalled)
                {
                    enableCalled = false;
                    Engine.Send(this, "OnDisable");
                }
            }
        }

        public bool isActiveAndEnabled => IsActiveAndEnabledInternal();

        internal override bool EnabledFlag => m_Enabled;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Runs the routine to its first yield now; Engine.Step resumes it.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                Console.Error.WriteLine("StartCoroutine: routine is null (" + name + ")");
                return null;
            }
            if (destroyed || go == null || !go.activeInHierarchy)
            {
                Console.Error.WriteLine("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(this, routine);
            Engine.coroutines.Add(co);
            co.Advance();
            return co;
        }

        public void StopCoroutine(Coroutine routine) => routine?.Stop();

        public void StopCoroutine(IEnumerator routine) => Engine.StopCoroutines(this, co => co.root == routine);

        public void StopAllCoroutines() => Engine.StopCoroutines(this, null);

        public void Invoke(string methodName, float time) => Engine.ScheduleInvoke(this, methodName, time);

        public void CancelInvoke() => Engine.CancelInvokes(this, null);

        public void CancelInvoke(string methodName) => Engine.CancelInvokes(this, methodName);
    }
}
