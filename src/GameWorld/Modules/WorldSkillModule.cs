/*
 * At init, instantiates one object per skill prefab, parents it under the module and binds its
 * Skill to the world's actor. RunModule starts every skill and UnInit uninitialises them. While
 * running, a death event returns any skill in the Running state to Ready.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using GalriTec.SkillSystem;
using GalriTec.UI.SkillUI;
using UnityEngine;

namespace GalriTec.GameWorld.Modules
{
    public class WorldSkillModule : WorldModule
    {
        public List<GameObject> SkillPrefabs = new List<GameObject>();

        [HideInInspector]
        public readonly List<Skill> Skills = new List<Skill>();

        protected override async Task OnInitAsync()
        {
            // Reads ActorModule's actor, so that module must already hold its actor when this init
            // runs; each prefab needs a Skill component.
            ActorModule actorModule = World.GetModule<ActorModule>();
            foreach (var skillPrefab in SkillPrefabs)
            {
                GameObject go = Object.Instantiate(skillPrefab);
                go.transform.SetParent(transform);
                Skill skill = go.GetComponent<Skill>();
                skill.Init(actorModule.Actor);
                Skills.Add(skill);
            }
        }

        public override void RunModule()
        {
            foreach (var skill in Skills)
            {
                skill.Run();
            }

            // The death listener is added only when the module runs and is removed in UnInit.
            World.EventDispatcher.Listen<DeathEvent>(OnDeath);
        }

        public override void UnInit()
        {
            foreach (var skill in Skills)
            {
                skill.UnInit();
            }
            World.EventDispatcher.Remove<DeathEvent>(OnDeath);
        }

        private void OnDeath(DeathEvent e)
        {
            foreach (var skill in Skills)
            {
                if (skill.CurrentState == SkillState.Running)
                {
                    skill.EnterState(SkillState.Ready);
                }
            }
        }
    }
}
