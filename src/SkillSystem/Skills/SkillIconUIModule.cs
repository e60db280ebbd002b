/*
 * Shows the cooldown on the skill icon. Entering Cooling gives both images a shared material built
 * from a custom shader and starts a per-frame update of its progress. Leaving Cooling clears the
 * materials and stops the update. The material lives from Awake to OnDestroy.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using GalriTec.GameWorld.Modules;

namespace GalriTec.SkillSystem.Skills
{
    /// <summary>
    /// 让技能图标根据技能状态 变化 冷却UI
    /// </summary>
    public class SkillIconUIModule : SkillModule
    {
        public Image BorderImage;
        
        public Image IconImage;

        private Material _coolingMat;
        
        private IDisposable _coolingUpdater;
        
        private void Awake()
        {
            _coolingMat = new Material(Shader.Find("CustomUI/ScrollCoolingEffect"));
        }

        private void OnDestroy()
        {
            Destroy(_coolingMat);
        }

        protected override void OnUnInit()
        {
            _coolingUpdater?.Dispose();
        }

        protected override void OnEnterSkillState(Skill skill, SkillState state)
        {
            if (state == SkillState.Cooling)
            {
                BorderImage.material = _coolingMat;
                IconImage.material = _coolingMat;
                _coolingUpdater = Observable.EveryUpdate().Subscribe(_ => { CoolingUpdate(); });
            }
        }

        protected override void OnLeaveSkillState(Skill skill, SkillState state)
        {
            if (state == SkillState.Cooling)
            {
                // Null returns each image to its default UI material.
                BorderImage.material = null;
                IconImage.material = null;
                _coolingUpdater.Dispose();
            }
        }

        private void CoolingUpdate()
        {
            var currentTime = TimeModule.Instance.Time;
            // Progress is the fraction of the cooldown elapsed; started at 10, now 12, with a
            // cooldown of 5, it gives 0.4.
            var progress = (currentTime - Skill.StartCoolTime) / Skill.CoolTime;
            _coolingMat.SetFloat("_CoolingProgress", progress);
        }
    }
}
