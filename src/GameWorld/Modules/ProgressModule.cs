/*
 * Turns the actor's outcome into world flow. On reaching the destination it scores the finish
 * time, closes the skill, world and time menus, and slows time to 0.2 for one second. It then
 * pauses the world and posts a finish event. On death it closes the same menus and posts a replay
 * event one second later. Listeners are added in OnInitAsync and removed in UnInit.
 */
using GalriTec.Common.Core.UIManager;
using GalriTec.GameApplications;
using GalriTec.UI;
using GalriTec.UI.SkillUI;
using UniRx;
using UnityEngine;

namespace GalriTec.GameWorld.Modules
{
    /// <summary>
    /// <para>进度管理器</para>
    /// <para>用于管理游戏进度与世界场景流程</para>
    /// </summary>
    public class ProgressModule : WorldModule
    {
        protected override System.Threading.Tasks.Task OnInitAsync()
        {
            World.EventDispatcher.Listen<ReachDestinationEvent>(OnReachDestination);
            World.EventDispatcher.Listen<DeathEvent>(OnDeathEvent);
            return System.Threading.Tasks.Task.CompletedTask;
        }

        public override void RunModule()
        {
        }

        public override void UnInit()
        {
            World.EventDispatcher.Remove<ReachDestinationEvent>(OnReachDestination);
            World.EventDispatcher.Remove<DeathEvent>(OnDeathEvent);
        }

        private void OnReachDestination(ReachDestinationEvent e)
        {
            Debug.Log("到达终点");
            // The time is read before the slow-motion second, so that second does not count toward
            // the score; e.g. 12 s against GoldTime 10 and SilverTime 15 scores 2 stars.
            float finishTime = TimeModule.Instance.Time;
            int starCount = World.GetModule<TimeScoreModule>().GetScoreByCostTime(finishTime);
            // UI
            UIManager.Instance.CloseSingleMenu<SkillMenu>();
            UIManager.Instance.CloseSingleMenu<WorldMenu>();
            UIManager.Instance.CloseSingleMenu<TimeMenu>();
            // 慢动作1s
            TimeModule.Instance.TimeSpeed = 0.2f;
            // 暂停世界，发送完成事件
            Observable.Timer(System.TimeSpan.FromSeconds(1)).Subscribe(_ =>
            {
                // The ReachDestination pause key is not released in this module. AddTo(this)
                // disposes the timer if the module's object is destroyed first, and then no finish
                // event is posted.
                TimeModule.Instance.Pause("ReachDestination");
                GameApplication.EventDispatcher.PostEvent(new FinishWorldEvent()
                {
                    FinishTime = finishTime,
                    StarCount = starCount,
                });
            }).AddTo(this);
        }

        private void OnDeathEvent(DeathEvent e)
        {
            Debug.Log("死亡");
            UIManager.Instance.CloseSingleMenu<SkillMenu>();
            UIManager.Instance.CloseSingleMenu<WorldMenu>();
            UIManager.Instance.CloseSingleMenu<TimeMenu>();
            Observable.Timer(System.TimeSpan.FromSeconds(1)).Subscribe(_ =>
            {
                // The replay event goes to the application dispatcher rather than the world's, and
                // no time pause is applied on death.
                GameApplication.EventDispatcher.PostEvent(new ReplyWorldEvent());
            }).AddTo(this);
        }
    }
}
