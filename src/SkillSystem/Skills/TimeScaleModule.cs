/*
 * Slows world time to RunningTimeScale while the skill is Running and sets the speed back to 1
 * when it leaves Running, whatever it was before.
 */
using GalriTec.GameWorld.Modules;

namespace GalriTec.SkillSystem.Skills
{
    public class TimeScaleModule : SkillModule
    {
        public float RunningTimeScale = 0.1f;

        protected override void OnEnterSkillState(Skill skill, SkillState state)
        {
            if(state == SkillState.Running)
            {
                TimeModule.Instance.TimeSpeed = RunningTimeScale;
            }
        }

        protected override void OnLeaveSkillState(Skill skill, SkillState state)
        {
            if(state == SkillState.Running)
            {
                TimeModule.Instance.TimeSpeed = 1;
            }
        }
    }
}
