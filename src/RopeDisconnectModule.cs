/*
 * Skill module that listens for RushEvent on the active world from OnInit until OnUnInit. When the
 * sibling RopeControlModule holds a rope, it detaches that rope at both ends and destroys it.
 */
using GalriTec.GameApplications;
using GalriTec.GameScripts;
using GalriTec.SkillSystem;
using GalriTec.SkillSystem.Skills;
using UnityEngine;

public class RopeDisconnectModule : SkillModule
{
    private RopeControlModule _controlModule;

    protected override void OnInit()
    {
        _controlModule = Skill.GetModule<RopeControlModule>();
        GameApplication.ActiveWorld.EventDispatcher.Listen<RushEvent>(OnRush);
    }

    protected override void OnUnInit()
    {
        GameApplication.ActiveWorld.EventDispatcher.Remove<RushEvent>(OnRush);
    }

    private void OnRush(RushEvent e)
    {
        if (_controlModule.CurrentRope == null)
        {
            return;
        }

        DisconnectRope(_controlModule.CurrentRope);
    }

    private void DisconnectRope(Rope rope)
    {
        // Both ends are detached while the rope object still exists; Unity's Destroy removes the
        // GameObject only at the end of the current frame.
        rope.DisconnectRopeAt(RopeConnectChoice.End);
        rope.DisconnectRopeAt(RopeConnectChoice.Head);
        Destroy(rope.gameObject);
    }

    protected override void OnEnterSkillState(Skill skill, SkillState state)
    {
    }

    protected override void OnLeaveSkillState(Skill skill, SkillState state)
    {
    }
}
