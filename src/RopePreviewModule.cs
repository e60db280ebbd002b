/*
 * Shows a range indicator and a direction indicator at the actor while the skill is Running,
 * pointed along the drag from its start to its current position. Entering Running activates both,
 * sizes them to the rope's maximum length, draws one frame at once and subscribes a UniRx
 * per-frame update. Leaving Running hides them and disposes that subscription. Each frame colours
 * both sprites by whether the rope tool reports reaching terrain along the drag.
 */
using System;
using GalriTec.SkillSystem;
using GalriTec.SkillSystem.Skills;
using UniRx;
using UnityEngine;

public class RopePreviewModule : SkillModule
{
    public GameObject RopeRangeObj;
    public GameObject RopeDirectionObj;

    public SpriteRenderer RopeDirectionRenderer;
    public SpriteRenderer RopeRangeRenderer;

    public Color UnHitColor;
    public Color HitColor;

    private RopeControlModule _controlModule;

    private IDisposable _updater;

    protected override void OnInit()
    {
        _controlModule = Skill.GetModule<RopeControlModule>();
        RopeRangeObj.SetActive(false);
        RopeDirectionObj.SetActive(false);
    }

    protected override void OnUnInit()
    {
        // The null check covers a module uninitialized without ever entering Running, when no
        // subscription exists.
        _updater?.Dispose();
    }

    protected override void OnEnterSkillState(Skill skill, SkillState state)
    {
        if (state != SkillState.Running) return;

        RopeRangeObj.SetActive(true);
        RopeDirectionObj.SetActive(true);

        RopeRangeObj.transform.localScale = Vector3.one * _controlModule.RopeTool.MaxRopeLength;
        RopeDirectionObj.transform.localScale = Vector3.one * _controlModule.RopeTool.MaxRopeLength;

        // Drawing once here makes the indicators correct immediately, rather than waiting for the
        // first per-frame tick.
        OnRunningUpdate();

        _updater = Observable.EveryUpdate().Subscribe(_ => { OnRunningUpdate(); });
    }

    protected override void OnLeaveSkillState(Skill skill, SkillState state)
    {
        if (state != SkillState.Running) return;

        RopeRangeObj.SetActive(false);
        RopeDirectionObj.SetActive(false);

        _updater.Dispose();
    }

    private void OnRunningUpdate()
    {
        var heroPosition = Skill.Actor.transform.position;
        var dragDirection = _controlModule.DraggingPosition - _controlModule.StartDragPosition;

        if (_controlModule.RopeTool.CanShootRopeReachTerrain(heroPosition, dragDirection.normalized,
            out var hitPoint))
        {
            RopeRangeRenderer.color = HitColor;
            RopeDirectionRenderer.color = HitColor;
            // The direction indicator shrinks to the hit distance; a hero at (0,0) with a hit at
            // (3,4) gives a uniform scale of 5.
            RopeDirectionObj.transform.localScale = Vector3.one * (hitPoint - (Vector2)heroPosition).magnitude;
        }
        else
        {
            RopeRangeRenderer.color = UnHitColor;
            RopeDirectionRenderer.color = UnHitColor;
            RopeDirectionObj.transform.localScale = Vector3.one * _controlModule.RopeTool.MaxRopeLength;
        }

        var direction = dragDirection.normalized;

        RopeRangeObj.transform.position = heroPosition;
        RopeRangeObj.transform.up = direction;

        RopeDirectionObj.transform.position = heroPosition;
        RopeDirectionObj.transform.up = direction;
    }
}
