/*
 * Previews the rush while its skill is Running. Each frame it resets the actor simulation and
 * applies the rush the control module would apply to the simulated actor's rigidbody. It then
 * steps 40 times by 0.03 to lay markers along the predicted path. Leaving Running or
 * uninitializing stops the per-frame updates and clears the preview.
 */
using System;
using UniRx;
using GalriTec.GameWorld.Modules;
using GalriTec.GameApplications;
using UnityEngine;

namespace GalriTec.SkillSystem.Skills
{
    /// <summary>
    ///     发射冲刺前, 进行冲刺模拟, 在地图中预测冲刺轨迹
    /// </summary>
    public class RushPredictModule : SkillModule
    {
        public Color NormalPredictColor = Color.white;

        public Color HighlightPredictColor = Color.yellow;

        private RushControlModule _controlModule;

        private ActorSimulationModule _actorSimulationModule;

        private IDisposable _simulationUpdater;

        protected override void OnInit()
        {
            _controlModule = Skill.GetModule<RushControlModule>();
            _actorSimulationModule = GameApplication.ActiveWorld.GetModule<ActorSimulationModule>();
        }

        protected override void OnUnInit()
        {
            _simulationUpdater?.Dispose();
            _actorSimulationModule.ResetSimulation();
        }

        protected override void OnEnterSkillState(Skill skill, SkillState state)
        {
            if (state == SkillState.Running)
            {
                _simulationUpdater = Observable.EveryUpdate().Subscribe(_ => { SimulationUpdate(); });
            }
        }

        protected override void OnLeaveSkillState(Skill skill, SkillState state)
        {
            if (state == SkillState.Running)
            {
                _simulationUpdater.Dispose();
                _actorSimulationModule.ResetSimulation();
            }
        }

        private void SimulationUpdate()
        {
            // Resetting first returns last frame's markers, so each frame draws one path rather
            // than adding to the old ones.
            _actorSimulationModule.ResetSimulation();
            var simulationRb = _actorSimulationModule.SimulationActorRigidbody;
            var direction = _controlModule.RushDirection;
            var strength = _controlModule.RushStrength;
            _controlModule.RushTool.Rush(simulationRb, direction, strength, false);
            // Strength is clamped, so drags at or beyond the maximum give exactly 1 and the path
            // is drawn in the highlight color.
            _actorSimulationModule.Simulate(40, 0.03f,
                Mathf.Approximately(strength, 1f) ? HighlightPredictColor : NormalPredictColor);
        }
    }
}
