/*
 * Simulates and draws a 2D water body sized by a BoxCollider2D. Awake builds a strip mesh with a
 * top and a bottom vertex every WaterFacePointDistance across the collider, then allocates
 * per-point arrays. Each surface point's height is a base height plus an extra height. Update
 * recomputes the base as the collider's top plus a travelling sine wave and writes the sum into
 * the top vertices, while FixedUpdate runs a damped spring per point and spreads height
 * differences to neighbours. Colliders entering the trigger push the surface down near their x
 * position, changing only the extra heights.
 */
using System;
using GalriTec.GameWorld.Modules;
using Sirenix.OdinInspector;
using UnityEngine;


namespace GalriTec.GameScripts
{
    [RequireComponent(typeof(MeshRenderer))]
    [RequireComponent(typeof(MeshFilter))]
    public class Water : MonoBehaviour
    {
        public float WaterFacePointDistance = 0.5f;

        public float WaveStrength = 0.5f;
        
        public float SelfWaveStrength = 0.1f; // 水面自身波动的波幅
        public float SelfWaveSpeed = 1;
        public float SelfWaveDistance = 0.5f;

        public string SortingLayerName;

        public int SortingOrder;

        public BoxCollider2D WaterCollider;


        float Width => WaterCollider.size.x;

        float Height => WaterCollider.size.y;

        Vector2 Center => WaterCollider.offset;

        private Mesh mesh;

        private Vector3[] verts;
        private Vector2[] uvs;
        private int[] triangles;

        /// <summary>
        /// Per surface point, indexed left to right: the resting height rewritten each frame, and
        /// the disturbance driven by the spring simulation.
        /// </summary>
        private float[] _baseHeight;
        private float[] _extraHeight;
        
        private float[] leftDeltas;
        private float[] rightDeltas;
        
        /// <summary>
        /// Per-step spring stiffness, damping, and the share of a height difference passed to each
        /// neighbour in one pass.
        /// </summary>
        const float springconstant = 0.02f;
        const float damping = 0.04f;
        const float spread = 0.05f;

        float[] velocities;
        float[] accelerations;
        
        int _pointsCount;
        /// <summary>
        /// Top edge of the collider in local space, the resting water line.
        /// </summary>
        float WaterAltitude => Center.y + Height / 2;

        #region method

        [Button]
        private void Awake()
        {
            mesh = new Mesh();
            mesh.name = "Water";

            gameObject.GetComponent<MeshFilter>().mesh = mesh;

            // GenerateMesh sets _pointsCount, which InitWave needs to size its arrays, so this
            // order must hold.
            SetSortingLayer();
            GenerateMesh();
            InitWave();
        }

        [Button]
        private void SetSortingLayer()
        {
            var renderer = gameObject.GetComponent<MeshRenderer>();
            renderer.sortingLayerName = SortingLayerName;
            renderer.sortingOrder = SortingOrder;
        }

        private void GenerateMesh()
        {
            // Example: width 5.2 and spacing 0.5 give round(10.4) + 1 = 11 points, then spacing
            // becomes 5.2 / 10 = 0.52 so the last point lands exactly on the right edge.
            _pointsCount = Mathf.RoundToInt(Width / WaterFacePointDistance) + 1;
            WaterFacePointDistance = Width / (_pointsCount - 1);

            // Vertex 2i is surface point i and vertex 2i+1 is the bottom point below it.
            verts = new Vector3[_pointsCount * 2];
            uvs = new Vector2[_pointsCount * 2];

            // Two triangles per gap between neighbouring columns: 11 points give 10 quads and 60
            // indices.
            triangles = new int[(_pointsCount - 1) * 2 * 3];

            var topLeft = Center + new Vector2(-Width / 2, Height / 2);
            var bottomLeft = Center + new Vector2(-Width / 2, -Height / 2);

            for (int i = 0; i < _pointsCount; i++)
            {
                verts[i * 2] = topLeft + Vector2.right * WaterFacePointDistance * i;
                verts[i * 2 + 1] = bottomLeft + Vector2.right * WaterFacePointDistance * i;

                // UVs are (1,1) on the surface and (0,0) at the bottom, so they do not vary along
                // the width.
                uvs[i * 2] = Vector2.one;
                uvs[i * 2 + 1] = Vector2.zero;

                if (i != _pointsCount - 1)
                {
                    // Quad i is split into (top i, bottom i, top i+1) and (top i+1, bottom i,
                    // bottom i+1).
                    triangles[i * 6 + 0] = i * 2 + 0;
                    triangles[i * 6 + 1] = i * 2 + 1;
                    triangles[i * 6 + 2] = (i + 1) * 2 + 0;

                    triangles[i * 6 + 3] = (i + 1) * 2 + 0;
                    triangles[i * 6 + 4] = i * 2 + 1;
                    triangles[i * 6 + 5] = (i + 1) * 2 + 1;
                }
            }

            mesh.vertices = verts;
            mesh.uv = uvs;
            mesh.triangles = triangles;
        }

        private void ApplyFacePoses()
        {
            for (int i = 0; i < _pointsCount; i++)
            {
                // Only top vertices move; bottom vertices keep the positions set in GenerateMesh.
                float height = _baseHeight[i] + _extraHeight[i];
                verts[i * 2].y = height;
            }

            // The vertex array must be assigned back for the mesh to take the new heights.
            mesh.vertices = verts;
        }

        private void InitWave()
        {
            _baseHeight = new float[_pointsCount];
            _extraHeight = new float[_pointsCount];

            leftDeltas = new float[_pointsCount];
            rightDeltas = new float[_pointsCount];
            velocities = new float[_pointsCount];

            accelerations = new float[_pointsCount];

            for (int i = 0; i < _pointsCount; i++)
            {
                // Extra heights and velocities start at zero, so the surface starts flat at the
                // water line.
                _baseHeight[i] = WaterAltitude;
            }
        }

        private void FixedUpdate()
        {
            for (int i = 0; i < _pointsCount; ++i)
            {
                // Damped spring on the extra height: the height moves by the old velocity, then
                // the velocity takes the acceleration computed from the old height. Example: extra
                // -1 and velocity 0 give a velocity of 0.02, so the point stays at -1 this step
                // and reaches -0.98 on the next.
                float x = _extraHeight[i];

                float acceleration = springconstant * x + velocities[i] * damping;

                accelerations[i] = -acceleration;
                x += velocities[i];
                velocities[i] += accelerations[i];

                _extraHeight[i] = x;
            }

            // Eight passes spread each point's height difference into its neighbours' velocities
            // and heights; more passes carry ripples further per step.
            for (int j = 0; j < 8; j++)
            {
                for (int i = 0; i < _pointsCount; i++)
                {
                    if (i > 0)
                    {
                        // Heights change only in the loop below, so every delta in a pass uses
                        // heights from before that pass. Example: a point 1 unit above its left
                        // neighbour gives 0.05, raising that neighbour's velocity and height by
                        // 0.05.
                        leftDeltas[i] = spread * (_extraHeight[i] - _extraHeight[i - 1]);
                        velocities[i - 1] += leftDeltas[i];
                    }

                    if (i < _pointsCount - 1)
                    {
                        rightDeltas[i] = spread * (_extraHeight[i] - _extraHeight[i + 1]);
                        velocities[i + 1] += rightDeltas[i];
                    }
                }

                //Move our values
                for (int i = 0; i < _pointsCount; i++)
                {
                    if (i > 0)
                    {
                        _extraHeight[i - 1] += leftDeltas[i];
                    }

                    if (i < _pointsCount - 1)
                    {
                        _extraHeight[i + 1] += rightDeltas[i];
                    }
                }
            }
        }

        void Update()
        {
            // TimeModule's clock is used when present, so the self wave follows game time.
            var time = TimeModule.Instance?.Time ?? Time.time;
            for (int i = 0; i < _pointsCount; ++i)
            {
                // 穿过水面的物体水平方位
                var posX = transform.position.x + i * WaterFacePointDistance;

                // 水面自身正弦波的高度偏移
                var selfWaveAltitudeBias = SelfWaveStrength * Mathf.Sin(
                    posX * MathF.PI * 2 / SelfWaveDistance + time * SelfWaveSpeed);

                // The sine completes one period every SelfWaveDistance of world x and shifts with
                // time at SelfWaveSpeed radians per second.
                var baseHeight = WaterAltitude + selfWaveAltitudeBias;

                _baseHeight[i] = baseHeight;
            }

            // Base heights are rewritten every frame, while extra heights change only in
            // FixedUpdate and through disturbances.
            ApplyFacePoses();
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            // Only the entering collider's x position is used; its size and speed are not, so
            // every entry makes the same dip.
            float posX = other.transform.position.x;
            const float radius = .5f;
            const float strength = 1f;

            Wave(posX, radius, strength);
        }

        /// <summary>
        /// 产生一股引起水波震荡的力
        /// </summary>
        /// <param name="posX">水波震荡处的世界x坐标</param>
        /// <param name="radius">水波波动的半径</param>
        /// <param name="strength">水波波动的强度</param>
        private void Wave(float posX, float radius, float strength)
        {
            // Keeps the radius above zero so the divisions by radius below stay finite.
            radius = Mathf.Clamp(radius, Mathf.Epsilon, radius);

            // Makes the position relative to the object; the index math below also subtracts the
            // collider's left edge.
            posX -= transform.position.x;

            // Walks outward in steps of the point spacing, lowering points on both sides by a
            // strength that falls linearly to zero at the radius. Example: radius 0.5 and spacing
            // 0.25 give full strength at the centre, half at 0.25 and zero at 0.5.
            for (float r = 0; r <= radius; r += WaterFacePointDistance)
            {
                // At r = 0 both sides map to the same point, so only the right side is applied
                // there, to avoid lowering it twice.
                if (!Mathf.Approximately(r, 0))
                {
                    // note : 计算一个点到水面起始端的距离(表示为水面点的index)
                    var leftIndex = Mathf.RoundToInt(
                        (posX - r - (Center.x - Width / 2)) / WaterFacePointDistance);
                    WaveAt(leftIndex, strength * (radius - r) / radius);
                }

                // 和 leftIndex 同理
                var rightIndex = Mathf.RoundToInt(
                    (posX + r - (Center.x - Width / 2)) / WaterFacePointDistance);
                WaveAt(rightIndex, strength * (radius - r) / radius);
            }
        }

        private void WaveAt(int index, float strength)
        {
            // Indices past either end, from disturbances near or beyond the edges, are ignored.
            if (index < 0 || index >= _pointsCount) return;

            // Subtracting pushes the point down; FixedUpdate's spring pulls it back and the
            // spreading carries the ripple outward.
            _extraHeight[index] -= strength;
        }

        #endregion
    }
}
