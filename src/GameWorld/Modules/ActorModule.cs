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
            // Requires exactly one object tagged Actor in the scene; none gives a null reference
            // here.
            var actorGO = GameObject.FindGameObjectWithTag("Actor");
            Actor = actorGO.GetComponent<Actor>();
            
            CameraController.Instance.SetTarget(Actor.transform);
            return Task.CompletedTask;
        }

        public override void RunModule()
        {
            Actor.Init();
        }

        public override void UnInit()
        {
            Actor.UnInit();
        }

        private void OnDeath()
        {
            Actor.IsDeath = true;
        }

        private void OnReachDestination()
        {
            Actor.IsReachDestination = true;
        }
    }
}
