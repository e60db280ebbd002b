/*
 * Turns a drag into a rush on the actor's rigidbody, with direction and strength taken from the
 * drag vector.
 */
using Sirenix.OdinInspector;
using UnityEngine;

namespace GalriTec.SkillSystem.Skills
{
    public class RushControlModule : DraggingControlModule
    {
        public GameScripts.RushTool RushTool;
        
        public Vector2 RushDirection => (DraggingPosition - StartDragPosition).normalized;

        public float RushStrength =>
            Mathf.Clamp01((DraggingPosition - StartDragPosition).magnitude / MaxDragDistance);

        /// <summary>
        /// Example: on a 1920 by 1080 screen the full-strength drag is 302.4, so a drag of 151.2
        /// gives strength 0.5 and longer drags clamp to 1.
        /// </summary>
        public float MaxDragDistance => Mathf.Min(Screen.height, Screen.width) * 0.28f;

        private Rigidbody2D _actorRigidbody;

        protected override void OnInit()
        {
            base.OnInit();

            _actorRigidbody = Skill.Actor.GetComponent<Rigidbody2D>();
        }

        public override bool InvokeSkill()
        {
            RushTool.Rush(_actorRigidbody, RushDirection, RushStrength, true);
            return true;
        }
    }
}
