/*
 * Runs a skill's state: callers move it with EnterState, and entering Cooling starts a timer that
 * returns it to Ready on its own or when a world refresh event arrives. Init gives each module
 * this skill, so modules hear every state change, and indexes the modules by type for GetModule.
 * UnInit undoes this and stops any cooldown.
 */
using GalriTec.GameApplications;
using GalriTec.GameWorld;
using GalriTec.GameWorld.Modules;
using Sirenix.OdinInspector;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GalriTec.SkillSystem
{
    public class Skill : MonoBehaviour
    {
        [Title("技能状态")]
        [EnumToggleButtons, HideLabel]
        public SkillState CurrentState;
        [Title("冷却时间")]
        public float CoolTime;
        [Title("技能模块")]
        public List<SkillModule> Modules = new List<SkillModule>();
        
        /// <summary>
        /// Keyed by each module's concrete type; Add throws if two modules share a type, and so
        /// does a second Init call.
        /// </summary>
        private Dictionary<Type, SkillModule> _typeToModules = new Dictionary<Type, SkillModule>();
        private Coroutine _coolingCoroutine;

        [HideInInspector]
        public Actor Actor { get; private set; }

        public float StartCoolTime { get; private set; }
        public event Action<Skill, SkillState> OnSkillLeaveState;
        public event Action<Skill, SkillState> OnSkillEnterState;

        public void Init(Actor actor)
        {
            Actor = actor;
            foreach (SkillModule module in Modules)
            {
                module.Init(this);
                _typeToModules.Add(module.GetType(), module);
            }

            GameApplication.ActiveWorld.EventDispatcher.Listen<RefreshSkillEvent>(OnRefreshSkillEvent);
        }

        public void Run()
        {
            EnterState(SkillState.Ready);
        }

        public void UnInit()
        {
            GameApplication.ActiveWorld.EventDispatcher.Remove<RefreshSkillEvent>(OnRefreshSkillEvent);
            if (_coolingCoroutine != null)
            {
                StopCoroutine(_coolingCoroutine);
            }

            foreach (SkillModule module in Modules)
            {
                module.UnInit();
            }
        }

        public T GetModule<T>() where T : SkillModule
        {
            // An exact type match comes first. Otherwise the first registered module whose type
            // derives from T wins, in dictionary enumeration order, so with several such
            // subclasses the pick is not specified.
            if (_typeToModules.TryGetValue(typeof(T), out SkillModule module))
            {
                return module as T;
            }

            foreach (KeyValuePair<Type, SkillModule> item in _typeToModules)
            {
                if (item.Key.IsSubclassOf(typeof(T)))
                {
                    return item.Value as T;
                }
            }

            Debug.LogError("找不到技能组件 " + typeof(T).Name);
            return null;
        }

        public void OnRefreshSkillEvent(RefreshSkillEvent e)
        {
            if (CurrentState == SkillState.Cooling)
            {
                if (_coolingCoroutine != null)
                {
                    StopCoroutine(_coolingCoroutine);
                }
                EnterState(SkillState.Ready);
            }
        }

        public void EnterState(SkillState state)
        {
            // Leave fires with the old state before the assignment and enter fires with the new
            // one after, so handlers see both sides of the change.
            OnSkillLeaveState?.Invoke(this, CurrentState);
            CurrentState = state;
            OnSkillEnterState?.Invoke(this, CurrentState);
            if (CurrentState == SkillState.Cooling)
            {
                // Re-entering Cooling restarts the timer from now instead of running two
                // coroutines.
                if (_coolingCoroutine != null)
                {
                    StopCoroutine(_coolingCoroutine);
                }
                _coolingCoroutine = StartCoroutine(Cooling());
            }
        }

        private IEnumerator Cooling()
        {
            StartCoolTime = TimeModule.Instance.Time;
            // Checked once per frame. With CoolTime 3 and a start of 10, a frame at time 13 still
            // waits and the first frame past 13 returns to Ready, so even a zero CoolTime waits at
            // least one frame.
            while (TimeModule.Instance.Time - StartCoolTime <= CoolTime)
            {
                yield return null;
            }
            EnterState(SkillState.Ready);
        }
    }
}
