/*
 * Base for the parts of a skill: Init stores the skill and subscribes the subclass's state
 * handlers before calling its OnInit hook, and UnInit unsubscribes them before calling OnUnInit.
 */
using UnityEngine;

namespace GalriTec.SkillSystem
{
    public abstract class SkillModule : MonoBehaviour
    {
        public Skill Skill { get; private set; }

        public void Init(Skill skill)
        {
            Skill = skill;
            Skill.OnSkillEnterState += OnEnterSkillState;
            Skill.OnSkillLeaveState += OnLeaveSkillState;
            OnInit();
        }

        public void UnInit()
        {
            // Relies on Init having set Skill; if this runs first, it throws on null.
            Skill.OnSkillEnterState -= OnEnterSkillState;
            Skill.OnSkillLeaveState -= OnLeaveSkillState;
            OnUnInit();
        }

        protected abstract void OnEnterSkillState(Skill skill, SkillState state);
        protected abstract void OnLeaveSkillState(Skill skill, SkillState state);
        protected virtual void OnInit()
        {

        }

        protected virtual void OnUnInit()
        {

        }
    }
}
