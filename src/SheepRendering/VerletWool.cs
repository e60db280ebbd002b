/*
 * Simulates strands of wool hanging from an object with Verlet physics and draws each strand
 * segment as a stretched sprite. Awake lays the strands out as straight rays from the center and
 * builds one sprite per segment. The TimeModule's fixed-update event then advances the points,
 * while Update re-pins strand roots to the transform and refreshes the sprites. Point data lives
 * in parallel lists indexed by point, and constraints refer to points by those indices.
 */
using System;
using System.Collections.Generic;
using GalriTec.Common.Verlet;
using GalriTec.GameWorld;
using GalriTec.GameWorld.Modules;
using Sirenix.OdinInspector;
using UnityEngine;

namespace GalriTec.SheepRendering
{
    public class VerletWool : MonoBehaviour
    {
        /// <summary>
        /// Current positions; lastPoints holds the previous positions, and their difference is each
        /// point's velocity for the next step.
        /// </summary>
        private List<Vector3> points = new List<Vector3>();

        private List<Vector3> lastPoints = new List<Vector3>();

        private List<Vector3> accelerations = new List<Vector3>();

        private List<DistanceConstraint> distanceConstraints = new List<DistanceConstraint>();
        private List<PinConstraint> pinConstraints = new List<PinConstraint>();

        public Vector3 gravityAcceleration = new Vector3(0f, -9.8f, 0f);

        public float distanceStiffness = 1f;

        public float angleStiffness = 1f;

        public float veloDamping = 0.8f;

        /// <summary>
        ///     毛线起始点距离中心的距离
        /// </summary>
        public float WoolStartRadius;

        /// <summary>
        ///     毛线点数
        /// </summary>
        public int WoolPointCount;

        /// <summary>
        ///     毛线端点与毛线端点之间的距离
        /// </summary>
        public float WoolPointDistance;

        /// <summary>
        /// Exclusive upper bound of extra points added to each strand at random; 3 adds 0, 1 or 2.
        /// </summary>
        public int WoolPointRandomLimit = 3;

        /// <summary>
        ///     生成毛线数目
        /// </summary>
        public int WoolCount;

        /// <summary>
        ///     轻微突破允许的距离的偏差值
        /// </summary>
        public float ConstrainBias = 0.02f;

        [ShowInInspector, ReadOnly] private bool _isGenerated;

        public GameObject WoolFragmentPrefab;
        public float FragmentOriginLength;

        private SpriteRenderer[] _woolFragments;

        private Transform _woolsRoot;

        /// <summary>
        /// The button lets the inspector rebuild the wool by calling Awake again, which is why both
        /// generators clear or destroy what an earlier run built.
        /// </summary>
        [Button("Re Generate")]
        private void Awake()
        {
            GenerateWool();
            GenerateWoolFragments();
            _isGenerated = true;
        }

        private void Start()
        {
            // Without a TimeModule instance at Start the points are never stepped; Update still
            // pins roots and draws.
            if (TimeModule.Instance != null)
            {
                TimeModule.Instance.OnTimeFixedUpdate += TimeFixedUpdate;
            }
        }

        private void OnDestroy()
        {
            if (TimeModule.Instance != null)
            {
                TimeModule.Instance.OnTimeFixedUpdate -= TimeFixedUpdate;
            }
        }

        private void TimeFixedUpdate(float deltaTime)
        {
            if (!_isGenerated) return;

            // Order per step: soft length correction, integration with gravity, re-pinning roots,
            // then a hard length cap on each segment.
            ProcessDistanceConstraints(deltaTime);
            ProcessForce(deltaTime);
            ProcessPinConstraints();
            ProcessDistanceLimit();
        }

        private void Update()
        {
            if (!_isGenerated) return;
            
            ProcessPinConstraints();
            UpdateWoolFragments();
        }

        private void GenerateWool()
        {
            points.Clear();
            lastPoints.Clear();
            accelerations.Clear();
            distanceConstraints.Clear();
            pinConstraints.Clear();

            for (var i = 0; i < WoolCount; i++)
            {
                // Strands are spread evenly around the center; with WoolCount 4 the angles are 0,
                // 90, 180 and 270 degrees.
                var angle = 2f * Mathf.PI / WoolCount * i;
                var dir = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle));
                var woolStartPos = dir * WoolStartRadius;

                var pointCount = WoolPointCount + UnityEngine.Random.Range(0, WoolPointRandomLimit);
                // startIndex is where this strand begins in the shared point lists; its pin and
                // segment constraints use it as their offset.
                var startIndex = points.Count;

                for (var j = 0; j < pointCount; j++)
                {
                    var pos = woolStartPos + dir * WoolPointDistance * j + (Vector2)transform.position;
                    points.Add(pos);
                    lastPoints.Add(pos);
                    accelerations.Add(Vector3.zero);
                }

                // 生成固定在骨头上的弹簧
                pinConstraints.Add(new PinConstraint
                    { P = startIndex, Pin = woolStartPos });

                // 生成任意相邻的弹簧约束
                for (var j = 0; j < pointCount - 1; j++)
                {
                    // Each point is joined to the next, so a strand of n points has n - 1
                    // segments, stored in order from root to tip.
                    var p1 = startIndex + j;
                    var p2 = startIndex + j + 1;
                    distanceConstraints.Add(new DistanceConstraint
                    {
                        P1 = p1,
                        P2 = p2,
                        Distance = WoolPointDistance,
                        Stiffness = distanceStiffness
                    });
                }
            }
        }

        private void ProcessDistanceConstraints(float deltaTime)
        {
            for (var i = 0; i < distanceConstraints.Count; i++)
            {
                var constraint = distanceConstraints[i];
                // List elements are struct copies, so they are changed by ref and written back.
                var p1 = points[constraint.P1];
                var p2 = points[constraint.P2];
                Constraint.DistanceConstraint(ref p1, ref p2, constraint.Distance, constraint.Stiffness, deltaTime);
                points[constraint.P1] = p1;
                points[constraint.P2] = p2;
            }
        }

        private void ProcessPinConstraints()
        {
            for (var i = 0; i < pinConstraints.Count; i++)
            {
                var constraint = pinConstraints[i];
                var p = points[constraint.P];
                var pin = constraint.Pin;
                
                // The pin is kept in local space and converted with the current
                // localToWorldMatrix, so a strand's first point follows the object as it moves,
                // rotates or scales.
                Constraint.PinConstraint(ref p, transform.localToWorldMatrix.MultiplyPoint(pin));
                points[constraint.P] = p;
            }
        }

        private void ProcessForce(float deltaTime)
        {
            for (var i = 0; i < points.Count; i++)
            {
                accelerations[i] += gravityAcceleration;

                // Verlet step: new = current + (current - previous) * veloDamping + 0.5 * a * dt².
                // Example with y = 1.0, previous 1.1, damping 0.8, gravity -9.8 and dt 0.02: -0.08
                // - 0.00196 gives y = 0.91804.
                var deltaTimeSqr = deltaTime * deltaTime;
                var tempLast = points[i];
                points[i] = points[i] + (points[i] - lastPoints[i]) * veloDamping + 0.5f * accelerations[i] * deltaTimeSqr;
                lastPoints[i] = tempLast;
                accelerations[i] = Vector3.zero;
            }
        }

        private void ProcessDistanceLimit()
        {
            for (var i = 0; i < distanceConstraints.Count; i++)
            {
                var constraint = distanceConstraints[i];
                var p1 = points[constraint.P1];
                var p2 = points[constraint.P2];

                var dir = p2 - p1;
                // Caps each segment at WoolPointDistance + ConstrainBias, e.g. 0.1 + 0.02 = 0.12,
                // by moving only the outer point. Because segments run root to tip, a corrected
                // point is already in place when it serves as the inner point of the next segment.
                if (dir.magnitude > WoolPointDistance + ConstrainBias)
                {
                    // Shifting lastPoints by the same amount keeps the point's implied velocity
                    // unchanged after the move.
                    var dis = lastPoints[constraint.P2] - p2;
                    p2 = p1 + dir.normalized * (WoolPointDistance + ConstrainBias);
                    lastPoints[constraint.P2] = p2 + dis;
                }

                points[constraint.P1] = p1;
                points[constraint.P2] = p2;
            }
        }

        private void GenerateWoolFragments()
        {
            if (_woolsRoot != null)
            {
                DestroyImmediate(_woolsRoot.gameObject);
            }

            // A WoolsRoot child left from earlier generation, which the field may no longer
            // reference, is removed as well.
            var tempRoot = transform.Find("WoolsRoot");
            if (tempRoot != null)
            {
                DestroyImmediate(tempRoot.gameObject);
            }

            _woolsRoot = new GameObject("WoolsRoot").transform;
            _woolsRoot.SetParent(transform);

            // One sprite per segment; index i here matches distance constraint i in
            // UpdateWoolFragments.
            _woolFragments = new SpriteRenderer[distanceConstraints.Count];
            for (var i = 0; i < distanceConstraints.Count; i++)
            {
                var fragmentGO = Instantiate(WoolFragmentPrefab);
                fragmentGO.transform.SetParent(_woolsRoot);
                fragmentGO.SetActive(true);

                var sr = fragmentGO.GetComponent<SpriteRenderer>();
                _woolFragments[i] = sr;
            }

            UpdateWoolFragments();
        }

        private void UpdateWoolFragments()
        {
            for (var i = 0; i < distanceConstraints.Count; i++)
            {
                var constraint = distanceConstraints[i];
                var p1 = points[constraint.P1];
                var p2 = points[constraint.P2];
                var fragment = _woolFragments[i];

                var dir = p2 - p1;
                var normalDir = dir.normalized;
                var dis = dir.magnitude;

                // Each sprite sits at the segment midpoint with its right axis along the segment,
                // and its x scale is length over FragmentOriginLength; a 0.3 segment with origin
                // length 0.15 gives scale 2.
                fragment.transform.position = p1 + normalDir * dis * 0.5f;
                fragment.transform.right = normalDir;
                var localScale = fragment.transform.localScale;
                localScale.x = dis / FragmentOriginLength;
                fragment.transform.localScale = localScale;
            }
        }
    }
}
