/*
 * Plays scripted input through BootRun and asserts on the text log it returns. Events and level
 * loads are counted by how often their log lines occur, and object state is read back from "show"
 * lines with BootRun.Shown, where a trailing number picks a later reading. The tests cover
 * entering a level, time-based stars, finishing a level, the finish menu, death, pause, replay and
 * saved progress. Most tests use a fresh BootRun. ProgressIsKeptAfterARestart plays twice on the
 * same run so that the second play reads the save file the first one wrote.
 */
using System.IO;
using System.Linq;
using GalriTec.GameWorld.Modules;
using UnityEngine;
using Xunit;

namespace GalriTec.Tests
{
    public class LevelTests
    {
        /// <summary>
        /// Enters the first level, rushes right and waits 2 s. The finish-menu and progress tests
        /// below treat the level as completed after this script.
        /// </summary>
        private const string Finish = BootRun.EnterFirstLevel + BootRun.RushRight + "wait 2\n";

        /// <summary>
        /// Splitting on the text gives one more piece than there are non-overlapping occurrences:
        /// "a,b" split on "," is two pieces, so the count is 1. Text that never occurs gives 0.
        /// </summary>
        private static int Count(string output, string text)
        {
            return output.Split(text).Length - 1;
        }

        [Fact]
        public void EnteringALevelLoadsItBehindTheBlackBarsAndOpensTheHud()
        {
            // BottomBlackBar is shown twice: 0.02 s after the level click, while the bars are
            // still closed, and again after a further 0.5 s. That second reading is Shown(..., 2)
            // below.
            var output = new BootRun().Play("click StoryButton\nclick BigLevel1Area\nclick LevelButton(Clone) 1\nwait 0.02\nshow BottomBlackBar\nwait 0.5\n"
                + "show BottomBlackBar\nshow TopBlackBar\nshow WorldMenu(Clone)\nshow TimeMenu(Clone)\nshow SkillMenu(Clone)\nshow Sheep\nshow TimeText\nshow GoldBack");

            Assert.Contains("发送事件 : EnterWorldEvent", output);
            // The world components must log their initialisation in this order. Each adjacent pair
            // is checked by comparing the positions of their log lines.
            var order = new[] { "TimeModule", "TimeScoreModule", "ActorModule", "ActorSimulationModule", "WorldSkillModule", "ProgressModule", "WorldUIModule" };
            for (int i = 1; i < order.Length; i++)
            {
                Assert.True(output.IndexOf("初始化世界组件 : " + order[i - 1]) < output.IndexOf("初始化世界组件 : " + order[i]));
            }

            // The bottom bar first reaches half height (anchorMax y 0.5) and has slid down to 0 by
            // the second show.
            Assert.Equal("(1.00, 0.50)", BootRun.Shown(output, "BottomBlackBar", "anchorMax"));
            Assert.Equal("(1.00, 0.00)", BootRun.Shown(output, "BottomBlackBar", "anchorMax", 2));
            Assert.Equal("(0.00, 1.00)", BootRun.Shown(output, "TopBlackBar", "anchorMin"));
            Assert.Equal("True", BootRun.Shown(output, "WorldMenu(Clone)", "IsOpen"));
            Assert.Equal("True", BootRun.Shown(output, "TimeMenu(Clone)", "IsOpen"));
            Assert.Equal("True", BootRun.Shown(output, "SkillMenu(Clone)", "IsOpen"));
            // The start menu's Sheep must no longer be active inside the level.
            Assert.Contains("no active object named Sheep", output);
            // Expects one minute digit, two second digits and the hundredths inside a size-44 tag,
            // for example "0:02<size=44>.15</size>".
            Assert.Matches(@"^\d:\d\d<size=44>\.\d\d</size>$", BootRun.Shown(output, "TimeText", "text"));
            Assert.InRange(BootRun.Numbers(BootRun.Shown(output, "GoldBack", "anchorMax"))[0], 0.9f, 1f);
        }

        [Fact]
        public void TimeScoreGivesStarsByTime()
        {
            var score = new GameObject().AddComponent<TimeScoreModule>();

            // 10 s gives 3 stars, 10.1 s and 15 s give 2, and 15.1 s gives 1. The 10 and 15 second
            // limits therefore count toward the better score.
            Assert.Equal(new[] { 3, 2, 2, 1 }, new[] { 10f, 10.1f, 15f, 15.1f }.Select(score.GetScoreByCostTime));
            Object.DestroyImmediate(score.gameObject);
        }

        [Fact]
        public void ReachingTheDestinationFinishesTheLevelOnce()
        {
            var run = new BootRun();
            // After the rush, ExplodeTool's Explode is pressed twice with different arguments. The
            // asserts below require the reach and finish events to be logged exactly once despite
            // this.
            var output = run.Play(BootRun.EnterFirstLevel + BootRun.RushRight + "wait 0.5\nbutton ExplodeTool Explode 5 -1\nwait 0.3\n"
                + "button ExplodeTool Explode 0 -1\nwait 2\nshow Destination\nshow World\nshow Star3\nshow CurrentTimeText\nshow BestText\n"
                + "show IndexText\nshow NextButton\nshow SkillMenu(Clone)");

            Assert.Equal(1, Count(output, "发送事件 : ReachDestinationEvent"));
            Assert.Equal(1, Count(output, "发送事件 : FinishWorldEvent"));
            Assert.Equal("ReachDestination", BootRun.Shown(output, "Destination", "playedStateName"));
            Assert.Equal("True", BootRun.Shown(output, "World", "Paused"));
            Assert.StartsWith("StarActive", BootRun.Shown(output, "Star3", "sprite"));
            // The finish menu shows the run time with its hundredths in a size-20 tag, unlike the
            // size-44 HUD timer.
            Assert.Equal("0:00<size=20>.42</size>", BootRun.Shown(output, "CurrentTimeText", "text"));
            Assert.Contains("BestText active=True", output);
            Assert.Equal("1.", BootRun.Shown(output, "IndexText", "text"));
            Assert.Contains("NextButton active=True", output);
            Assert.Contains("no active object named SkillMenu(Clone)", output);
            // The save file written on finishing must mention the completed level's name.
            Assert.Contains("Level1-1", File.ReadAllText(run.SavePath));
        }

        [Fact]
        public void FinishMenuGoesHomeReplaysAndGoesOnUntilTheLastLevel()
        {
            // Finishes 1-1, goes to 1-2 with Next, finishes 1-2, replays it (a second load of
            // Level1-2), finishes again and then goes home.
            var output = new BootRun().Play(Finish + "click NextButton\nwait 0.2\n" + BootRun.RushRight + "wait 2\nshow World\n"
                + "show NextButton\nclick ReplayButton\nwait 0.2\nshow World\n" + BootRun.RushRight + "wait 2\nclick HomeButton\nwait 0.2\nshow StartMenu(Clone)");

            Assert.Equal("Level1-2", BootRun.Shown(output, "World", "WorldName"));
            // 1-2 is the last level here, so its finish menu has no active NextButton.
            Assert.Contains("no active object named NextButton", output);
            Assert.Equal(2, Count(output, "加载世界 : Level1-2"));
            // The second World reading, taken after Replay, must be running again rather than
            // paused.
            Assert.Equal("False", BootRun.Shown(output, "World", "Paused", 2));
            Assert.Equal("True", BootRun.Shown(output, "StartMenu(Clone)", "IsOpen"));
        }

        [Fact]
        public void DeathClosesTheHudResetsTheAimAndReloadsOnce()
        {
            // A left drag is begun but never ended while the actor falls to its death. The reload
            // must still reset RushSkill to Ready.
            var output = new BootRun().Play(BootRun.EnterFirstLevel + "wait 2.05\nbegin FullDragArea left 960 540\nwait 2\nshow RushSkill(Clone)\n"
                + "show SkillMenu(Clone)\nwait 1.5\nshow Actor");

            Assert.Equal(1, Count(output, "发送事件 : DeathEvent"));
            Assert.Equal("Ready", BootRun.Shown(output, "RushSkill(Clone)", "CurrentState"));
            Assert.Contains("no active object named SkillMenu(Clone)", output);
            // Two load lines for Level1-1 are expected: the first entry and exactly one reload
            // after the death.
            Assert.Equal(2, Count(output, "加载世界 : Level1-1"));
            Assert.Equal("False", BootRun.Shown(output, "Actor", "IsDeath"));
        }

        [Fact]
        public void PauseStopsTimeUntilContinued()
        {
            // World is shown before and after a 1 s wait while paused, then again after Continue.
            // The first two Time readings must match and the third must differ.
            var output = new BootRun().Play(BootRun.EnterFirstLevel + "click PauseButton\nshow WorldPauseMenu(Clone)\nshow World\nshow ModelCanvas(Clone)\nwait 1\nshow World\n"
                + "click ContinueButton\nwait 0.2\nshow World\nshow WorldMenu(Clone)\nclick PauseButton\nclick HomeButton\nwait 0.2\nshow StartMenu(Clone)");

            Assert.Equal("True", BootRun.Shown(output, "WorldPauseMenu(Clone)", "IsOpen"));
            Assert.Equal(BootRun.Shown(output, "World", "Time"), BootRun.Shown(output, "World", "Time", 2));
            // The pause menu's canvas is expected to use sorting order 1001.
            Assert.Equal("1001", BootRun.Shown(output, "ModelCanvas(Clone)", "sortingOrder"));
            Assert.NotEqual(BootRun.Shown(output, "World", "Time", 2), BootRun.Shown(output, "World", "Time", 3));
            Assert.Equal("True", BootRun.Shown(output, "WorldMenu(Clone)", "IsOpen"));
            Assert.Equal("True", BootRun.Shown(output, "StartMenu(Clone)", "IsOpen"));
        }

        [Fact]
        public void ReplayReloadsTheLevelBehindBarsThatStayShut()
        {
            // Replay is clicked right after entering. BottomBlackBar is read at once, while the
            // bars still cover the reload.
            var output = new BootRun().Play(BootRun.EnterFirstLevel + "click ReplayButton\nshow BottomBlackBar\nwait 0.5\nshow Actor");

            Assert.Equal("(1.00, 0.50)", BootRun.Shown(output, "BottomBlackBar", "anchorMax"));
            Assert.Equal(2, Count(output, "加载世界 : Level1-1"));
            // After 0.5 s the actor's y must still be above -2, which shows that it restarted from
            // the reloaded level.
            Assert.True(BootRun.Numbers(BootRun.Shown(output, "Actor", "position"))[1] > -2f);
        }

        [Fact]
        public void ProgressIsKeptAfterARestart()
        {
            var run = new BootRun();
            // The first play finishes level 1-1. The second play on the same run starts again and
            // reads the same SavePath.
            run.Play(Finish);
            var output = run.Play("click StoryButton\nclick BigLevel1Area\nshow Star3\nshow Star1 2");

            Assert.StartsWith("StarActive", BootRun.Shown(output, "Star3", "sprite"));
            // Star1 queried with the extra argument 2 must still show StarInactive, since only the
            // first level was finished.
            Assert.StartsWith("StarInactive", BootRun.Shown(output, "Star1", "sprite"));
            Assert.Contains("WorldNameToLocalRanking", File.ReadAllText(run.SavePath));
        }
    }
}
