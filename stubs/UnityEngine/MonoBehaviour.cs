// Stand-in for UnityEngine's MonoBehaviour with coroutines, and the yield instructions
// (YieldInstruction, WaitForSeconds, WaitForSecondsRealtime, Coroutine, AsyncOperation).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Base of every script. Messages (Awake, Start, Update, ...) are found by name, private too, and
    /// sent by the frame loop of StandIn.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        // Lifecycle state: Awake ran, Start ran, OnEnable was the last of OnEnable/OnDisable sent,
        // waiting in the pending-Start list.
        internal bool awoken, started, enabledState, pendingStart;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

        /// <summary>Starts the IEnumerator method of that name (private too), with the argument if it takes one.</summary>
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Engine.FindMethod(GetType(), methodName, value == null ? 0 : 1, typeof(IEnumerator));
            if (m == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            object[] args = m.GetParameters().Length == 0 ? null : new object[] { value };
            return StartCoroutine((IEnumerator)m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null));
        }

        /// <summary>Runs the routine at once up to its first yield; null on an inactive object.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (destroyed || go == null || !go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(this, routine);
            coroutines.Add(co);
            Engine.coroutines.Add(co);
            Engine.Step(co);
            return co;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray()) co.Stop();
        }
    }

    public class YieldInstruction { }

    /// <summary>Waits the given seconds of scaled time.</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>Waits the given seconds of unscaled time.</summary>
    public class WaitForSecondsRealtime
    {
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }
    }

    /// <summary>A running coroutine: its routine and the time it waits for.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal bool done;
        internal int waitFrame;
        internal double resumeTime = -1, resumeRealtime = -1;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal void Stop()
        {
            done = true;
            owner.coroutines.Remove(this);
        }

        /// <summary>True when what it waits for is over; never in the frame of the yield itself.</summary>
        internal bool Ready()
        {
            if (done || Time.frameCount <= waitFrame) return false;
            if (resumeTime >= 0 && Time.timeD + 1e-6 < resumeTime) return false;
            if (resumeRealtime >= 0 && Time.unscaledTimeD + 1e-6 < resumeRealtime) return false;
            return true;
        }
    }

    /// <summary>Returned by SceneManager.LoadSceneAsync (the scene loads at the end of the frame).</summary>
    public class AsyncOperation : YieldInstruction { }
}
