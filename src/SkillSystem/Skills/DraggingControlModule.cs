/*
 * Base for skills controlled by dragging: it holds the drag's start and current positions plus a
 * cancel flag. InvokeSkill reports whether the skill fired and always returns true here;
 * subclasses turn the drag into an action.
 */
using Sirenix.OdinInspector;
using UnityEngine;

namespace GalriTec.SkillSystem.Skills
{
    /// <summary>
    /// 拖动逻辑控制器
    /// </summary>
    public class DraggingControlModule : SkillModule
    {
        [ShowInInspector,ReadOnly] public bool IsCancelling { get; set; }
        
        [ShowInInspector,ReadOnly] public Vector2 StartDragPosition { get; set; }
        
        [ShowInInspector,ReadOnly] public Vector2 DraggingPosition { get; set; }

        public virtual bool InvokeSkill()
        {
            return true;
        }

        protected override void OnEnterSkillState(Skill skill, SkillState state)
        {
        }

        protected override void OnLeaveSkillState(Skill skill, SkillState state)
        {
        }
    }
}
