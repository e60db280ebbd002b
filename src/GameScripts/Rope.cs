/*
 * Builds a physical rope as a chain of rigidbody nodes set _nodeDistance apart, running from the
 * end point toward the head, with sprite fragments stretched between neighbours for display. Init
 * must be called first. It generates nodes, fragments and distance joints, adds a hinge on each
 * end node, and subscribes to explosion events. ConnectRopeTo and DisconnectRopeAt then point
 * those hinges at a body or a world position. Each frame the fragments are realigned, and each
 * fixed step consecutive nodes are pulled back to within _nodeDistance plus _limitBias. An
 * explosion that reaches any node releases both ends and destroys the rope.
 */
using System.Collections.Generic;
using GalriTec.GameApplications;
using GalriTec.GameWorld.Modules;
using Sirenix.OdinInspector;
using UnityEngine;

namespace GalriTec.GameScripts
{
    public class Rope : MonoBehaviour
    {
        // 注意：请保证RopeFragment和Node的长度相同
        [SerializeField]
        [Header("绳索渲染节点(需要有 SpriteRenderer)")]
        private GameObject _ropeFragmentPrefab;

        [SerializeField]
        [Header("绳索节点(需要有 Rigidbody)")]
        private GameObject _nodePrefab;

        /// <summary>
        /// Sprite length of one fragment at scale 1; UpdateFragments divides the current gap
        /// between nodes by it to get the x scale.
        /// </summary>
        [SerializeField]
        private float _fragmentOriginLength = 0.5f;
        /// <summary>
        /// Slack allowed beyond _nodeDistance before UpdateRopeConstraints moves a node back toward
        /// its predecessor.
        /// </summary>
        [SerializeField]
        private float _limitBias = 0.1f;

        [SerializeField]
        private float _nodeDistance = 0.3f;
        [SerializeField]
        private float _springFrequency = 50;

        /// <summary>
        /// Set by GenerateNodes; node 0 sits at the end position and node _nodeCount-1 nearest the
        /// head.
        /// </summary>
        [ShowInInspector, ReadOnly]
        private int _nodeCount;
        private GameObject _ropeNodesRoot;
        private GameObject _ropeFragmentRoot;
        private List<Rigidbody2D> _nodesRigidbodies = new List<Rigidbody2D>();
        private List<SpriteRenderer> _ropeFragmentRenderers = new List<SpriteRenderer>();
        private HingeJoint2D _ropeHeadJoint;
        private HingeJoint2D _ropeEndJoint;

        public float RopeLength { get; private set; }

        public void Init(Vector2 headPos, Vector2 endPos)
        {
            // The straight-line length sets the node count. For example, head (0,0), end (1,0) and
            // _nodeDistance 0.3 give floor(3.33)+1 = 4 nodes at x = 1, 0.7, 0.4, 0.1, so the last
            // node stops short of the head when the length is not a multiple of the spacing.
            RopeLength = (endPos - headPos).magnitude;
            Generate(headPos, endPos);

            // Node 0 is at endPos, so the end hinge goes on the first node and the head hinge on
            // the last. For a zero-length rope there is a single node and both hinges go on it.
            _ropeEndJoint = _nodesRigidbodies[0].gameObject.AddComponent<HingeJoint2D>();
            _ropeHeadJoint = _nodesRigidbodies[_nodeCount - 1].gameObject.AddComponent<HingeJoint2D>();
            _ropeEndJoint.autoConfigureConnectedAnchor = false;
            _ropeHeadJoint.autoConfigureConnectedAnchor = false;

            // Paired with the removals in OnDestroy and OnExplode.
            GameApplication.ActiveWorld.EventDispatcher.Listen<ExplodeEvent>(OnExplode);
        }

        void OnDestroy()
        {
            GameApplication.ActiveWorld.EventDispatcher.Remove<ExplodeEvent>(OnExplode);
        }

        private void OnExplode(ExplodeEvent e)
        {
            foreach (var rigidbody in _nodesRigidbodies)
            {
                // One node inside the blast radius plus 0.1 is enough to cut the rope, so the loop
                // returns right after the teardown.
                if ((rigidbody.position - e.Position).magnitude <= e.Radius + 0.1f)
                {
                    DisconnectRopeAt(RopeConnectChoice.Head);
                    DisconnectRopeAt(RopeConnectChoice.End);
                    // Unsubscribed here before Destroy, since Unity only removes the object at the
                    // end of the frame.
                    GameApplication.ActiveWorld.EventDispatcher.Remove<ExplodeEvent>(OnExplode);
                    Destroy(gameObject);
                    return;
                }
            }
        }

        public void ConnectRopeTo(RopeConnectChoice choice, Rigidbody2D targetRigidbody, Vector2 connectedAnchor)
        {
            // Any choice other than End selects the head hinge.
            HingeJoint2D target = choice == RopeConnectChoice.End ? _ropeEndJoint : _ropeHeadJoint;
            target.connectedBody = targetRigidbody;
            // With a connected body the anchor is in that body's local space; the overload below,
            // which clears the body, makes the anchor a world position.
            target.connectedAnchor = connectedAnchor;
            target.enabled = true;
        }

        public void ConnectRopeTo(RopeConnectChoice choice, Vector2 position)
        {
            HingeJoint2D target = choice == RopeConnectChoice.End ? _ropeEndJoint : _ropeHeadJoint;
            target.connectedBody = null;
            target.connectedAnchor = position;
            target.enabled = true;
        }

        public void DisconnectRopeAt(RopeConnectChoice choice)
        {
            HingeJoint2D target = choice == RopeConnectChoice.End ? _ropeEndJoint : _ropeHeadJoint;
            target.connectedBody = null;
            // With the hinge disabled that end hangs free; because body and anchor are cleared, a
            // later ConnectRopeTo must supply them again.
            target.connectedAnchor = Vector2.zero;
            target.enabled = false;
        }

        private void Generate(Vector2 headPos, Vector2 endPos)
        {
            // 销毁原有Node
            Destroy(_ropeNodesRoot);
            // Every other method indexes nodes through this list, so it is emptied before new
            // nodes are added.
            _nodesRigidbodies.Clear();

            // 初始化Node链表
            GenerateNodes(headPos, endPos);
            // 初始化 Fragment
            GenerateFragments();

            // 在Node节点之间添加关节
            CreateDistanceJoint(1);
            // Extra joints spanning 2, 4, … 32 nodes each cap how far that many spacings can
            // stretch, so stretch cannot pile up along a long chain. For example, with 10 nodes
            // the step-4 pass limits node 4 to node 0 and node 8 to node 4 at 4 × _nodeDistance.
            CreateDistanceJoint(2);
            CreateDistanceJoint(4);
            CreateDistanceJoint(8);
            CreateDistanceJoint(16);
            CreateDistanceJoint(32);
        }

        private void GenerateFragments()
        {
            _ropeFragmentRoot = new GameObject("RopeFragments");
            _ropeFragmentRoot.transform.SetParent(transform);
            // One fragment per gap, so there is one fewer fragment than nodes; UpdateFragments
            // uses the same index i for fragment i and nodes i and i+1.
            for (int i = 0; i < _nodesRigidbodies.Count - 1; i++)
            {
                GameObject fragment = GameObject.Instantiate(_ropeFragmentPrefab);
                fragment.SetActive(true);
                fragment.transform.SetParent(_ropeFragmentRoot.transform);
                SpriteRenderer renderer = fragment.GetComponent<SpriteRenderer>();
                _ropeFragmentRenderers.Add(renderer);
            }
            // Positions the new fragments straight away rather than leaving them at the prefab
            // position until the next Update.
            UpdateFragments();
        }

        private void GenerateNodes(Vector2 headPos, Vector2 endPos)
        {
            _ropeNodesRoot = new GameObject("RopeNodes");
            _ropeNodesRoot.transform.SetParent(transform);

            _nodeCount = Mathf.FloorToInt(RopeLength / _nodeDistance) + 1;

            Vector2 normalDir = (endPos - headPos).normalized;
            for (int i = 0; i < _nodeCount; i++)
            {
                GameObject nodeGo = GameObject.Instantiate(_nodePrefab);
                nodeGo.SetActive(true);
                nodeGo.transform.SetParent(_ropeNodesRoot.transform);
                // Node i is placed i spacings from endPos along the line toward headPos.
                nodeGo.transform.position = endPos - normalDir * _nodeDistance * i;
                Rigidbody2D body = nodeGo.GetComponent<Rigidbody2D>();
                _nodesRigidbodies.Add(body);
            }
        }

        private void CreateSpringJoint()
        {
            for (int i = 1; i < _nodeCount; i++)
            {
                SpringJoint2D joint = _nodesRigidbodies[i].gameObject.AddComponent<SpringJoint2D>();
                joint.connectedBody = _nodesRigidbodies[i - 1];
                joint.autoConfigureConnectedAnchor = false;
                joint.autoConfigureDistance = false;
                joint.distance = _nodeDistance;
                joint.frequency = _springFrequency;
                joint.dampingRatio = 1.0f;
            }
        }

        private void CreateDistanceJoint(int interCount)
        {
            // Starting at interCount and stepping by it joins node i to node i - interCount; nodes
            // that are not multiples of interCount get no joint in that pass.
            for (int i = interCount; i < _nodeCount; i += interCount)
            {
                DistanceJoint2D joint = _nodesRigidbodies[i].gameObject.AddComponent<DistanceJoint2D>();
                joint.connectedBody = _nodesRigidbodies[i - interCount];
                joint.autoConfigureConnectedAnchor = false;
                joint.autoConfigureDistance = false;
                // With maxDistanceOnly the joint only stops the pair separating past interCount
                // spacings and still lets them come closer, like a slack rope.
                joint.distance = _nodeDistance * interCount;
                joint.maxDistanceOnly = true;
            }
        }

        /// <summary>
        /// Fragments track the nodes every rendered frame, while node physics moves in fixed steps.
        /// </summary>
        private void Update()
        {
            UpdateFragments();
        }

        private void FixedUpdate()
        {
            UpdateRopeConstraints();
        }

        private void UpdateFragments()
        {
            if (_nodesRigidbodies == null || _nodesRigidbodies.Count == 0)
            {
                return;
            }

            for (int i = 0; i < _nodesRigidbodies.Count - 1; i++)
            {
                Vector3 pos1 = _nodesRigidbodies[i].transform.position;
                Vector3 pos2 = _nodesRigidbodies[i + 1].transform.position;
                SpriteRenderer fragment = _ropeFragmentRenderers[i];
                Vector3 offset = pos2 - pos1;
                Vector3 unitOffset = offset.normalized;
                float length = offset.magnitude;
                // Each fragment sits at the midpoint of its two nodes, its x axis points from node
                // i to node i+1, and it stretches on x. A 0.45 gap with _fragmentOriginLength 0.5
                // gives scale 0.9.
                fragment.transform.position = pos1 + unitOffset * length * 0.5f;
                fragment.transform.right = unitOffset;
                Vector3 newScale = fragment.transform.localScale;
                newScale.x = length / _fragmentOriginLength;
                fragment.transform.localScale = newScale;
            }
        }

        private void UpdateRopeConstraints()
        {
            if (_nodesRigidbodies == null || _nodesRigidbodies.Count == 0)
            {
                return;
            }

            for (int i = 0; i < _nodesRigidbodies.Count - 1; i++)
            {
                Rigidbody2D body1 = _nodesRigidbodies[i];
                Rigidbody2D body2 = _nodesRigidbodies[i + 1];
                Vector2 pos1 = body1.position;
                Vector2 offset = body2.position - pos1;
                // Working outward from node 0, a node at or beyond _nodeDistance + _limitBias from
                // its predecessor is set back onto that line. With 0.3 and 0.1, a node 0.5 away is
                // moved to 0.4. Only position changes, not velocity, and each later node is
                // measured from its already corrected predecessor.
                if (offset.magnitude >= _nodeDistance + _limitBias)
                {
                    body2.position = body1.position + offset.normalized * (_nodeDistance + _limitBias);
                }
            }
        }
    }
}
