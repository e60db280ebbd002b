/*
 * Drives scripted game sessions through a fresh BootRun per scenario, feeding newline-separated
 * commands and asserting on the text log that Play returns.
 */
using Xunit;

namespace GalriTec.Tests
{
    public class WorldToolsTests
    {
        [Fact]
        public void ExplosionPushesTheActorAwayAndCutsTheRope()
        {
            // The drag runs straight down from (960, 540) to (960, 900); both scenarios replay it
            // so each starts with a Rope(Clone) that later show commands can find.
            const string rope = "begin FullDragArea right 960 540\nmove FullDragArea right 960 900\nend FullDragArea right 960 900\n";
            var single = new BootRun().Play(BootRun.EnterFirstLevel + rope
                + "button ExplodeTool PredictExplodeOnSingleObject 1 0 Actor\nshow Actor\nshow Rope(Clone)");
            // Showing the rope before the explosion lets the check below find it, so the
            // missing-object message can only come from the last show.
            var output = new BootRun().Play(BootRun.EnterFirstLevel + rope + "show Rope(Clone)\nbutton ExplodeTool Explode 1 0\nshow Actor\nshow Rope(Clone)");

            // One body pushed left, away from (1, 0); no event, so the rope stays.
            float pushed = BootRun.Numbers(BootRun.Shown(single, "Actor", "velocity"))[0];
            Assert.True(pushed < -10, "velocity.x " + pushed);
            BootRun.Shown(single, "Rope(Clone)", "RopeLength");
            Assert.DoesNotContain("ExplodeEvent", single);
            // The explosion adds the ray impulses to that push and cuts the rope it reaches.
            Assert.Contains("发送事件 : ExplodeEvent", output);
            // The explosion must push at least 5 further left than the single-object prediction
            // alone.
            Assert.True(BootRun.Numbers(BootRun.Shown(output, "Actor", "velocity"))[0] < pushed - 5);
            BootRun.Shown(output, "Rope(Clone)", "RopeLength");
            Assert.Contains("no active object named Rope(Clone)", output);
        }

        [Fact]
        public void F1TogglesTheDevelopmentConsoleAndFpsIs50()
        {
            // The three shows follow zero, one and two F1 presses.
            var output = new BootRun().Play("show DevelopmentConsole\nkey F1\nshow DevelopmentConsole\nkey F1\nshow DevelopmentConsole");

            Assert.Equal("False", BootRun.Shown(output, "DevelopmentConsole", "consoleVisible"));
            Assert.Equal("True", BootRun.Shown(output, "DevelopmentConsole", "consoleVisible", 2));
            Assert.Equal("False", BootRun.Shown(output, "DevelopmentConsole", "consoleVisible", 3));
            Assert.Equal("50", BootRun.Shown(output, "DevelopmentConsole", "FPS"));
        }

        [Fact]
        public void SubclassTestLogsTrue()
        {
            // Multiline mode makes a whole log line equal to True pass, with or without a trailing
            // carriage return.
            Assert.Matches(@"(?m)^True\r?$", new BootRun().Play("button TestSomething SubclassTest"));
        }
    }
}
