/*
 * Shows a skill's icon with a cooldown effect: while the bound skill is Cooling, both images use a
 * material whose progress value is updated every frame from the skill's cooldown start and length.
 * Binding subscribes to the skill's state events and creates the material; unbinding, on rebind or
 * destroy, unsubscribes and destroys it.
 */
using System;
using GalriTec.GameWorld.Modules;
using GalriTec.SkillSystem;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace GalriTec.UI.SkillUI
{
    public class SkillIcon : MonoBehaviour
    {
        public Image BorderImage;
        public Image IconImage;

        private Material _coolingMat;
        private IDisposable _coolingUpdater;
        private Skill _skill;

        public void BindSkill(Skill skill)
        {
            if (_skill != null)
            {
                // A cooling skill's material leaves the images before it is destroyed.
                OnLeaveSkillState(_skill, _skill.CurrentState);
                UnBindSkill();
            }

            _skill = skill;
            _skill.OnSkillEnterState += OnEnterSkillState;
            _skill.OnSkillLeaveState += OnLeaveSkillState;
            // One material per icon, shared by the border and icon images so a single value drives
            // both.
            _coolingMat = new Material(Shader.Find("CustomUI/ScrollCoolingEffect"));
        }

        private void UnBindSkill()
        {
            if (_skill != null)
            {
                _skill.OnSkillEnterState -= OnEnterSkillState;
                _skill.OnSkillLeaveState -= OnLeaveSkillState;
            }

            _coolingUpdater?.Dispose();
            Destroy(_coolingMat);
        }

        private void OnDestroy()
        {
            UnBindSkill();
        }

        private void OnEnterSkillState(Skill skill, SkillState state)
        {
            if (state == SkillState.Cooling)
            {
                BorderImage.material = _coolingMat;
                IconImage.material = _coolingMat;
                // Disposed when the skill leaves Cooling or the icon is unbound.
                _coolingUpdater = Observable.EveryUpdate().Subscribe(_ =>
                {
                    CoolingUpdate();
                });
            }
        }

        private void OnLeaveSkillState(Skill skill, SkillState state)
        {
            if (state == SkillState.Cooling)
            {
                BorderImage.material = null;
                IconImage.material = null;
                _coolingUpdater.Dispose();
            }
        }

        private void CoolingUpdate()
        {
            if (!gameObject.activeInHierarchy || TimeModule.Instance == null)
            {
                return;
            }
            // Progress is elapsed time over CoolTime: with a start of 10 and CoolTime 4, time 11
            // gives 0.25 and time 14 gives 1.
            _coolingMat.SetFloat("_CoolingProgress", (TimeModule.Instance.Time - _skill.StartCoolTime) / _skill.CoolTime);
        }
    }
}
