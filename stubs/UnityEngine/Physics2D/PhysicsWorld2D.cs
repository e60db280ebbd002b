// Stand-in for the 2D physics world behind Unity's PhysicsScene2D, written for this game; not Unity's code.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// The bodies and colliders of a set of scenes: every loaded scene without local physics (the
    /// default world), or one scene with its own. It steps the bodies, answers queries and reports
    /// the contacts that begin.
    /// </summary>
    internal sealed class PhysicsWorld2D
    {
        internal static readonly PhysicsWorld2D Default = new PhysicsWorld2D(default, false);

        private static readonly List<PhysicsWorld2D> LocalWorlds = new List<PhysicsWorld2D>();

        private readonly Scene _scene;
        private readonly bool _isLocal;
        private HashSet<long> _touching = new HashSet<long>();

        private PhysicsWorld2D(Scene scene, bool isLocal)
        {
            _scene = scene;
            _isLocal = isLocal;
        }

        internal static PhysicsWorld2D ForScene(Scene scene)
        {
            if (!scene.HasLocalPhysics2D)
            {
                return Default;
            }

            LocalWorlds.RemoveAll(world => !world._scene.isLoaded && world._scene != scene);
            var found = LocalWorlds.FirstOrDefault(world => world._scene == scene);
            if (found == null)
            {
                found = new PhysicsWorld2D(scene, true);
                LocalWorlds.Add(found);
            }

            return found;
        }

        private IEnumerable<GameObject> Roots()
        {
            foreach (var scene in SceneManager.LoadedScenes)
            {
                if (_isLocal ? scene == _scene : !scene.HasLocalPhysics2D)
                {
                    foreach (var root in scene.GetRootGameObjects())
                    {
                        yield return root;
                    }
                }
            }
        }

        /// <summary>
        /// The enabled colliders on active objects.
        /// </summary>
        internal List<Collider2D> Colliders()
        {
            return Roots().SelectMany(root => root.GetComponentsInChildren<Collider2D>()).Where(c => c.isActiveAndEnabled).ToList();
        }

        private List<Rigidbody2D> Bodies()
        {
            return Roots().SelectMany(root => root.GetComponentsInChildren<Rigidbody2D>()).ToList();
        }

        private static bool InMask(Collider2D collider, int layerMask)
        {
            return ((1 << collider.gameObject.layer) & layerMask) != 0;
        }

        internal bool Simulate(float step)
        {
            if (step <= 0f)
            {
                return false;
            }

            var gravity = Physics2D.gravity;
            foreach (var body in Bodies())
            {
                if (body != null)
                {
                    // This only moves each body by its own velocity and never resolves contacts,
                    // unlike Unity, whose solver pushes overlapping colliders apart; here bodies
                    // pass through one another and only the enter messages below record the
                    // meeting.
                    body.Step(step, gravity);
                }
            }

            ReportContacts();
            return true;
        }

        /// <summary>
        /// Sends OnTriggerEnter2D / OnCollisionEnter2D to both sides of every pair that overlaps
        /// now and did not at the last step. A pair needs a body, and two colliders of one body
        /// never touch.
        /// </summary>
        private void ReportContacts()
        {
            var colliders = Colliders();
            var shapes = colliders.Select(c => c.WorldShape()).ToList();
            var bodies = colliders.Select(c => c.attachedRigidbody).ToList();
            var touching = new HashSet<long>();
            var entered = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    var bodyA = bodies[i];
                    var bodyB = bodies[j];
                    // Pairs are kept whatever their layers, unlike Unity, which skips pairs of
                    // layers that the layer collision matrix sets to ignore each other.
                    if ((bodyA == null && bodyB == null) || ReferenceEquals(bodyA, bodyB) || !shapes[i].Overlaps(shapes[j]))
                    {
                        continue;
                    }

                    long key = PairKey(colliders[i], colliders[j]);
                    touching.Add(key);
                    if (!_touching.Contains(key))
                    {
                        entered.Add((colliders[i], colliders[j]));
                    }
                }
            }

            _touching = touching;
            // Only the enter messages are sent, unlike Unity, which also sends OnTriggerStay2D /
            // OnCollisionStay2D while a pair keeps touching and OnTriggerExit2D /
            // OnCollisionExit2D when it separates; a key that leaves the touching set here passes
            // unreported.
            foreach (var (a, b) in entered)
            {
                if (a == null || b == null)
                {
                    continue;
                }

                if (a.isTrigger || b.isTrigger)
                {
                    a.gameObject.SendMessage("OnTriggerEnter2D", b, SendMessageOptions.DontRequireReceiver);
                    b.gameObject.SendMessage("OnTriggerEnter2D", a, SendMessageOptions.DontRequireReceiver);
                }
                else
                {
                    a.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(b, a), SendMessageOptions.DontRequireReceiver);
                    b.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(a, b), SendMessageOptions.DontRequireReceiver);
                }
            }
        }

        private static long PairKey(Collider2D a, Collider2D b)
        {
            long first = a.GetInstanceID();
            long second = b.GetInstanceID();
            if (first > second)
            {
                (first, second) = (second, first);
            }

            return (first << 32) | (uint)second;
        }

        /// <summary>
        /// Every collider in the mask that the ray meets, with its hit; the direction is normalized.
        /// </summary>
        internal List<RaycastHit2D> RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            direction = direction.normalized;
            var hits = new List<RaycastHit2D>();
            foreach (var collider in Colliders())
            {
                if (InMask(collider, layerMask)
                    && collider.WorldShape().Raycast(origin, direction, distance, out float at, out var normal))
                {
                    var point = origin + direction * at;
                    hits.Add(new RaycastHit2D(collider, point, normal, point, at, Fraction(at, distance)));
                }
            }

            return hits.OrderBy(hit => hit.distance).ToList();
        }

        /// <summary>
        /// Every collider in the mask that the swept circle meets; with distance 0, every collider
        /// the circle overlaps.
        /// </summary>
        internal List<RaycastHit2D> CircleCastAll(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask)
        {
            direction = direction.normalized;
            var hits = new List<RaycastHit2D>();
            foreach (var collider in Colliders())
            {
                if (InMask(collider, layerMask)
                    && collider.WorldShape().CircleCast(origin, radius, direction, distance, out float at, out var point, out var normal))
                {
                    hits.Add(new RaycastHit2D(collider, point, normal, origin + direction * at, at, Fraction(at, distance)));
                }
            }

            return hits.OrderBy(hit => hit.distance).ToList();
        }

        private static float Fraction(float at, float distance)
        {
            return distance > 0f && !float.IsInfinity(distance) ? at / distance : 0f;
        }
    }
}
