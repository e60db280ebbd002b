/*
 * Binds the scene's Actor-tagged object into the world. On init it finds the actor, makes the
 * camera follow it and subscribes to death and destination events, which only set flags on the
 * actor. RunModule starts the actor, and UnInit unsubscribes and shuts it down.
 */
using System.Threading.Tasks;
using GalriTec.GameScripts;
using GalriTec.SkillSystem;
using UniRx;
using UnityEngine;

namespace GalriTec.GameWorld.Modules
{
    /// <summary>
    /// 管理 Actor 
    /// </summary>
    public class ActorModule : WorldModule
    {
        public Actor Actor { get; private set; }
        protected override Task OnInitAsync()
        {
            // An object tagged Actor must exist when the world initializes; otherwise the lookup
            // yields null and GetComponent throws.
            var actorGO = GameObject.FindGameObjectWithTag("Actor");
            Actor = actorGO.GetComponent<Actor>();
            
            CameraController.Instance.SetTarget(Actor.transform);
            World.EventDispatcher.Listen<DeathEvent>(OnDeath);
            World.EventDispatcher.Listen<ReachDestinationEvent>(OnReachDestination);
            return Task.CompletedTask;
        }

        public override void RunModule()
        {
            Actor.Init();
        }

        public override void UnInit()
        {
            World.EventDispatcher.Remove<DeathEvent>(OnDeath);
            World.EventDispatcher.Remove<ReachDestinationEvent>(OnReachDestination);
            Actor.UnInit();
        }

        private void OnDeath(DeathEvent e)
        {
            Actor.IsDeath = true;
        }

        private void OnReachDestination(ReachDestinationEvent e)
        {
            Actor.IsReachDestination = true;
        }
    }
}
