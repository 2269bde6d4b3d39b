// Stand-in for the Unity engine: Component, Behaviour, MonoBehaviour, coroutines and invokes.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>A part attached to a GameObject.</summary>
    public class Component : Object
    {
        [NonSerialized] internal GameObject go;

        public GameObject gameObject
        {
            get { return go; }
        }

        public Transform transform
        {
            get { return go.transform; }
        }

        internal override string GetName()
        {
            return go.name;
        }

        internal override void SetName(string value)
        {
            go.name = value;
        }

        public T GetComponent<T>()
        {
            return go.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return go.GetComponent(type);
        }

        public T[] GetComponents<T>()
        {
            return go.GetComponents<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return go.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return go.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return go.GetComponentInParent<T>();
        }
    }

    /// <summary>A component that can be enabled and disabled.</summary>
    public class Behaviour : Component
    {
        bool enabledSelf = true;

        /// <summary>Enabling or disabling a woken behaviour of an active object sends OnEnable / OnDisable.</summary>
        public bool enabled
        {
            get { return enabledSelf; }
            set
            {
                if (enabledSelf == value)
                {
                    return;
                }
                enabledSelf = value;
                MonoBehaviour mb = this as MonoBehaviour;
                if (mb == null || !mb.awoken || destroyed || !go.activeInHierarchy)
                {
                    return;
                }
                if (value)
                {
                    Engine.WakeBehaviour(mb);
                }
                else
                {
                    Engine.DisableBehaviour(mb);
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return enabledSelf && go.activeInHierarchy; }
        }
    }

    /// <summary>Base of the scripts: gets the messages, runs coroutines and invokes.</summary>
    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken;
        [NonSerialized] internal bool started;
        /// <summary>OnEnable was sent and OnDisable not yet.</summary>
        [NonSerialized] internal bool enableSent;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine);
        }

        /// <summary>Starts the coroutine method of that name (any visibility).</summary>
        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo m = Engine.FindMethod(GetType(), methodName);
            if (m == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            IEnumerator routine = Engine.Call(this, m, null) as IEnumerator;
            Coroutine coroutine = routine == null ? null : StartCoroutine(routine);
            if (coroutine != null)
            {
                coroutine.methodName = methodName;
            }
            return coroutine;
        }

        /// <summary>Stops every coroutine of this behaviour started by that method name.</summary>
        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in Engine.coroutines)
            {
                if (c.owner == this && c.methodName == methodName)
                {
                    c.done = true;
                }
            }
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
            {
                routine.done = true;
            }
        }

        /// <summary>Calls the method of that name after time seconds (scaled).</summary>
        public void Invoke(string methodName, float time)
        {
            InvokeRepeating(methodName, time, 0);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            InvokeCall call = new InvokeCall();
            call.owner = this;
            call.method = methodName;
            call.due = Time.time + time;
            call.repeat = repeatRate;
            Engine.invokes.Add(call);
        }

        public void CancelInvoke(string methodName)
        {
            foreach (InvokeCall call in Engine.invokes)
            {
                if (call.owner == this && call.method == methodName)
                {
                    call.cancelled = true;
                }
            }
        }
    }

    /// <summary>A running coroutine.</summary>
    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal bool done;
        /// <summary>The method name it was started by, if it was started by name.</summary>
        internal string methodName;
        internal int waitFrame;
        internal float waitUntil = -1;
        /// <summary>The nested coroutine this one waits for, and the one waiting for this.</summary>
        internal Coroutine waitFor;
        internal Coroutine waiter;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }
    }

    /// <summary>Yielded by a coroutine: resume after the given seconds of scaled time.</summary>
    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
