// Stand-in for Unity's UnityEngine.Animator, written for this game; not Unity's code.
namespace UnityEngine
{
    /// <summary>Animates nothing; Play records the state it was asked for.</summary>
    public class Animator : Behaviour
    {
        /// <summary>Stand-in only: the state last passed to Play, or null.</summary>
        [field: System.NonSerialized]
        public string playedStateName { get; private set; }

        /// <summary>Stand-in only: how many times Play was called.</summary>
        [field: System.NonSerialized]
        public int playCount { get; private set; }

        public void Play(string stateName)
        {
            playedStateName = stateName;
            playCount++;
        }
    }
}
