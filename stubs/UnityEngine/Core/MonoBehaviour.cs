// Stand-in for Unity's UnityEngine.MonoBehaviour and coroutines, written for this game; not Unity's code.
using System.Collections;

namespace UnityEngine
{
    /// <summary>
    /// A scripted component. Its Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnGUI,
    /// OnDisable and OnDestroy are found by name and called by the frame loop as Unity calls them.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool Awoken;
        internal bool EnableCalled;
        internal bool Started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return EngineLoop.StartCoroutine(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
            {
                routine.Stopped = true;
            }
        }
    }

    public class YieldInstruction
    {
    }

    /// <summary>
    /// A running coroutine; yielding it waits until it ends.
    /// </summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour Owner;
        internal IEnumerator Routine;
        internal bool Stopped;
        internal bool Done;
        internal float ResumeTime;
        internal Coroutine Waiting;

        internal Coroutine()
        {
        }
    }

    /// <summary>
    /// Waits the given seconds of scaled time.
    /// </summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float Seconds;

        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }
    }
}
