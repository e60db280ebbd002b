// Stand-in for Unity's UnityEngine.PhysicsScene2D, written for this game; not Unity's code.
namespace UnityEngine
{
    /// <summary>
    /// A handle to a 2D physics world: the default one, or a scene's own (a scene created with
    /// LocalPhysicsMode.Physics2D).
    /// </summary>
    public struct PhysicsScene2D
    {
        private readonly PhysicsWorld2D _world;

        internal PhysicsScene2D(PhysicsWorld2D world)
        {
            _world = world;
        }

        internal static PhysicsScene2D ForScene(SceneManagement.Scene scene)
        {
            return new PhysicsScene2D(PhysicsWorld2D.ForScene(scene));
        }

        /// <summary>
        /// Steps this world's bodies by step seconds and reports the contacts that begin.
        /// </summary>
        public bool Simulate(float step)
        {
            return _world != null && _world.Simulate(step);
        }
    }
}
