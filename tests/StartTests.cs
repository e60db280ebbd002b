/*
 * Boots with no input and checks the startup log lines, the open start menu and a moving Sheep.
 */
using Xunit;

namespace GalriTec.Tests
{
    public class StartTests
    {
        [Fact]
        public void BootOpensTheStartMenuAndThrowsTheSheep()
        {
            var output = new BootRun().Play("show StartMenu(Clone)\nshow Sheep");

            Assert.Contains("当前语言 : Chinese", output);
            // A fresh run has no saved WorldDataManager data yet.
            Assert.Contains("没有储存过这个IDWorldDataManager", output);
            Assert.Contains("GameApplication 已进入状态: GameStartMenuState", output);
            Assert.Equal("True", BootRun.Shown(output, "StartMenu(Clone)", "IsOpen"));
            Assert.NotEqual("(0.00, 0.00)", BootRun.Shown(output, "Sheep", "velocity"));
        }
    }
}
