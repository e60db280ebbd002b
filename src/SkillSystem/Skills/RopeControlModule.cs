/*
 * Shoots a rope along the drag direction from the actor; on a hit it ties the rope's head to the
 * actor's rigidbody, parents it under this module and replaces any previous rope.
 */
using GalriTec.GameScripts;
using Sirenix.OdinInspector;
using UnityEngine;

namespace GalriTec.SkillSystem.Skills
{
    /// <summary>
    /// 绳子控制器
    /// </summary>
    public class RopeControlModule : DraggingControlModule
    {
        public RopeTool RopeTool;
        
        public Rope CurrentRope { get; private set; }
        
        public override bool InvokeSkill()
        {
            Vector3 actorPosition = Skill.Actor.transform.position;
            // Points from drag start to current drag position; equal positions give a zero vector.
            Vector2 direction = (DraggingPosition - StartDragPosition).normalized;

            if (RopeTool.TryShootRope(actorPosition, direction, out Rope rope))
            {
                rope.ConnectRopeTo(RopeConnectChoice.Head, Skill.Actor.GetComponent<Rigidbody2D>(), Vector2.zero);
                rope.gameObject.transform.SetParent(transform);
            }
            else return false;
            
            // 如果当前有绳子了,就销毁掉旧绳子
            if(CurrentRope != null) Destroy(CurrentRope.gameObject);
            CurrentRope = rope;
            
            return true;
        }
    }
}
