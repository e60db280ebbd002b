/*
 * Drives the rush and rope skills through drag, enter and exit commands on the input areas. It
 * checks their Ready, Running and Cooling states, the slow motion and aim prediction while aiming,
 * and release over the cancel area. It also checks the separate mobile areas and a refresh pickup
 * that ends cooling.
 */
using Xunit;

namespace GalriTec.Tests
{
    public class SkillTests
    {
        /// <summary>
        /// A left-button drag from the screen centre (960, 540) to 260 px left, left unreleased so
        /// that each caller ends it.
        /// </summary>
        private const string AimLeft = "begin FullDragArea left 960 540\nmove FullDragArea left 700 540\n";
        /// <summary>
        /// A right-button drag 360 px straight up from the centre. In these tests the left button
        /// drives rush and the right button drives rope.
        /// </summary>
        private const string RopeUp = "begin FullDragArea right 960 540\nmove FullDragArea right 960 900\n";

        [Fact]
        public void RushAimsInSlowMotionThenThrowsAndCools()
        {
            // State and world are read mid-aim, the actor and icon right after release, and the
            // skill again once 1.2 s have passed.
            var output = new BootRun().Play(BootRun.EnterFirstLevel + "begin FullDragArea left 960 540\nmove FullDragArea left 960 900\n"
                + "show RushSkill(Clone)\nshow World\nshow PredictPoint(Clone)\nend FullDragArea left 960 900\nshow RushSkill(Clone)\nshow Actor\n"
                + "show Icon\nwait 1.2\nshow RushSkill(Clone)");

            Assert.Equal("Running", BootRun.Shown(output, "RushSkill(Clone)", "CurrentState"));
            // While aiming, the world runs at a tenth of normal speed.
            Assert.Equal("0.1", BootRun.Shown(output, "World", "TimeSpeed"));
            Assert.Equal("True", BootRun.Shown(output, "PredictPoint(Clone)", "enabled"));
            Assert.Contains("发送事件 : RushEvent", output);
            // Releasing an upward aim throws the actor up faster than 4.5 units a second.
            Assert.True(BootRun.Numbers(BootRun.Shown(output, "Actor", "velocity"))[1] > 4.5f);
            Assert.Equal("Cooling", BootRun.Shown(output, "RushSkill(Clone)", "CurrentState", 2));
            Assert.Contains("_CoolingProgress", BootRun.Shown(output, "Icon", "material"));
            Assert.Equal("Ready", BootRun.Shown(output, "RushSkill(Clone)", "CurrentState", 3));
        }

        [Fact]
        public void MobileAreasDriveTheirOwnSkills()
        {
            // With mobile: true, LeftDragArea starts rush and RightDragArea starts rope, both with
            // a left press.
            var output = new BootRun().Play(BootRun.EnterFirstLevel + "begin LeftDragArea left 400 540\nshow RushSkill(Clone)\n"
                + "end LeftDragArea left 400 540\nbegin RightDragArea left 1400 540\nshow RopeSkill(Clone)", mobile: true);

            Assert.Equal("Running", BootRun.Shown(output, "RushSkill(Clone)", "CurrentState"));
            Assert.Equal("Running", BootRun.Shown(output, "RopeSkill(Clone)", "CurrentState"));
        }

        [Fact]
        public void RopeShowsItsAimAndHangsFromTheTerrain()
        {
            // A downward aim colours RopeRange red, and releasing it leaves the skill Ready. An
            // upward aim colours it green, and releasing it starts cooling and hangs a rope. A
            // second upward aim 0.4 s later follows, then a rush.
            var output = new BootRun().Play(BootRun.EnterFirstLevel + "begin FullDragArea right 960 540\nmove FullDragArea right 960 200\n"
                + "show RopeRange\nend FullDragArea right 960 200\nshow RopeSkill(Clone)\n" + RopeUp + "show RopeRange\n"
                + "end FullDragArea right 960 900\nshow RopeSkill(Clone)\nwait 0.4\n" + RopeUp + "end FullDragArea right 960 900\n"
                + "show Rope(Clone)\nshow Rope(Clone) 2\nwait 0.4\n" + BootRun.RushRight + "show Rope(Clone)");

            Assert.Equal("RGBA(1.000, 0.000, 0.000, 1.000)", BootRun.Shown(output, "RopeRange", "color"));
            Assert.Equal("Ready", BootRun.Shown(output, "RopeSkill(Clone)", "CurrentState"));
            Assert.Equal("RGBA(0.000, 1.000, 0.000, 1.000)", BootRun.Shown(output, "RopeRange", "color", 2));
            Assert.Equal("Cooling", BootRun.Shown(output, "RopeSkill(Clone)", "CurrentState", 2));
            Assert.Equal("Rope(Clone)", BootRun.Shown(output, "RopeSkill(Clone)", "CurrentRope", 2));
            // Only the first Rope(Clone) reading finds the rope. No second rope exists, and after
            // the rush the rope is gone, which gives the two missing-object lines checked next.
            Assert.NotNull(BootRun.Shown(output, "Rope(Clone)", "RopeLength"));
            Assert.Contains("no active object named Rope(Clone)", output);
            Assert.Equal(2, output.Split("no active object named Rope(Clone)").Length - 1);
            // The failure log line appears once, for the downward aim that could not reach
            // terrain.
            Assert.Equal(1, output.Split("绳子无法接触墙面").Length - 1);
        }

        [Fact]
        public void ReleasingOverTheCancelAreaCancels()
        {
            // Entering the cancel area turns it red and leaving turns it grey. Entering again and
            // releasing there leaves rush Ready with no RushEvent.
            var output = new BootRun().Play(BootRun.EnterFirstLevel + AimLeft + "enter CancelAreaImage\nshow CancelAreaImage\n"
                + "exit CancelAreaImage\nshow CancelAreaImage\nenter CancelAreaImage\nend FullDragArea left 700 540\nshow RushSkill(Clone)");

            Assert.Equal("RGBA(1.000, 0.000, 0.000, 1.000)", BootRun.Shown(output, "CancelAreaImage", "color"));
            Assert.Equal("RGBA(0.500, 0.500, 0.500, 1.000)", BootRun.Shown(output, "CancelAreaImage", "color", 2));
            Assert.Equal("Ready", BootRun.Shown(output, "RushSkill(Clone)", "CurrentState"));
            Assert.DoesNotContain("RushEvent", output);
        }

        [Fact]
        public void RefreshPickupEndsTheCooling()
        {
            // Rush is released and starts cooling. During the 0.5 s wait the refresh pickup is
            // collected, which fires RefreshSkillEvent, returns the skill to Ready and deactivates
            // the pickup.
            var output = new BootRun().Play(BootRun.EnterFirstLevel + AimLeft + "end FullDragArea left 700 540\nshow RushSkill(Clone)\n"
                + "wait 0.5\nshow RushSkill(Clone)\nshow RefreshSkillPickUp");

            Assert.Equal("Cooling", BootRun.Shown(output, "RushSkill(Clone)", "CurrentState"));
            Assert.Contains("发送事件 : RefreshSkillEvent", output);
            Assert.Equal("Ready", BootRun.Shown(output, "RushSkill(Clone)", "CurrentState", 2));
            Assert.Contains("no active object named RefreshSkillPickUp", output);
        }
    }
}
