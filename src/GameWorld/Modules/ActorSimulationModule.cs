/*
 * Builds a separate scene with its own 2D physics, fills it with copies of every object marked for
 * simulation, and uses it to preview where the actor will move. Callers reset the copies with
 * ResetSimulation, push the simulated actor's rigidbody, then call Simulate. Simulate steps only
 * that physics scene and lays pooled marker sprites along the actor copy's path. Markers pile up
 * in a list until the next reset or UnInit returns them to the pool.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace GalriTec.GameWorld.Modules
{
    /// <summary>
    ///     角色物理预测, 负责构建并更新一个用于物理预测角色的场景, 角色的毛线球会与之相连
    /// </summary>
    public class ActorSimulationModule : WorldModule
    {
        /// <summary>
        ///     模拟场景中的模拟角色的GameObject
        /// </summary>
        public GameObject SimulationActorGO { get; private set; }

        /// <summary>
        ///     模拟场景中的模拟角色的刚体
        /// </summary>
        public Rigidbody2D SimulationActorRigidbody { get; private set; }

        /// <summary>
        ///     预测点预制体
        /// </summary>
        public SpriteRenderer PredictPointPrefab;

        /// <summary>
        /// Spacing between consecutive prediction markers along the path, in world units.
        /// </summary>
        public float PredictPointDistance = 0.4f;


        private Scene _simulationScene;

        private PhysicsScene2D _simulatePhysicsScene;

        private List<SpriteRenderer> _predictPoints = new List<SpriteRenderer>();

        protected override Task OnInitAsync()
        {
            // LocalPhysicsMode.Physics2D gives the scene its own 2D physics world, so stepping it
            // leaves the main scene untouched.
            _simulationScene = SceneManager.CreateScene("PhysicsSimulation",
                new CreateSceneParameters(LocalPhysicsMode.Physics2D));

            _simulatePhysicsScene = _simulationScene.GetPhysicsScene2D();

            var tags = ActorSimulationHelper.SimulationTag.SimulationTags;

            foreach (var tag in tags)
            {
                var simulationCopyGO = tag.CreateCopyGameObject();
                // The tag is checked on the original object, not the copy; the copy of the
                // Actor-tagged object becomes the body that Simulate tracks.
                if (tag.gameObject.CompareTag("Actor"))
                {
                    SimulationActorGO = simulationCopyGO;
                    SimulationActorRigidbody = simulationCopyGO.GetComponent<Rigidbody2D>();
                }

                SceneManager.MoveGameObjectToScene(simulationCopyGO, _simulationScene);
            }

            Debug.Log("模拟场景成功创建");
            
            return Task.CompletedTask;
        }

        public override void UnInit()
        {
            Debug.Log("开始卸载模拟场景...");
            ReturnPredictPoints();
            SceneManager.UnloadSceneAsync(_simulationScene).completed += _ =>
            {
                Debug.Log("模拟场景卸载完毕!");
            };
        }

        /// <summary>
        ///     推进模拟场景推进模拟
        /// </summary>
        /// <param name="times"></param>
        /// <param name="deltaTime"></param>
        public void Simulate(int times = 40, float deltaTime = 0.03f, Color color = default)
        {
            // lastPointPos marks the last placed marker, not the last physics position, and it
            // only moves when a marker is placed, so leftover distance carries into later steps.
            // Example with spacing 0.4: a step that moves 1.0 places markers at 0.4 and 0.8, and
            // the remaining 0.2 counts toward the next step.
            var lastPointPos = (Vector2)SimulationActorGO.transform.position;

            // Defaults of 40 steps at 0.03 preview 1.2 seconds of motion; each step advances only
            // the simulation scene's physics.
            for (var i = 0; i < times; i++)
            {
                _simulatePhysicsScene.Simulate(deltaTime);

                var curPos = (Vector2)SimulationActorGO.transform.position;
                var diffDis = Vector2.Distance(lastPointPos, curPos);

                while (diffDis > PredictPointDistance)
                {
                    var insertPos = lastPointPos + (curPos - lastPointPos).normalized * PredictPointDistance;
                    lastPointPos = insertPos;

                    var pointComp =
                        PoolManager.GetCompFromPool("PredictPoint", PredictPointPrefab) as SpriteRenderer;
                    pointComp.transform.position = insertPos;
                    // The default Color is all zeros, so callers that omit color get fully
                    // transparent markers.
                    pointComp.color = color;
                    _predictPoints.Add(pointComp);
                    diffDis -= PredictPointDistance;
                }
            }
        }

        /// <summary>
        ///     将模拟复位
        /// </summary>
        public void ResetSimulation()
        {
            ReturnPredictPoints();

            var simulationTags = ActorSimulationHelper.SimulationTag.SimulationTags;
            foreach (var tag in simulationTags) tag.SyncCopyGameObject();
        }

        private void ReturnPredictPoints()
        {
            foreach (var pointComp in _predictPoints) PoolManager.ReturnCompToPool("PredictPoint", pointComp);
            _predictPoints.Clear();
        }
    }
}
