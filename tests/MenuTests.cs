/*
 * Checks the UI menu system in two ways. The first fact drives the scene's UIManager singleton
 * directly: it opens a menu on an inactive object, creates one from a registered prefab and
 * destroys it. The other facts feed newline-separated command scripts to BootRun and read the
 * results back from its text output. The singleton is shared state, so the first fact tears it
 * down in a finally block.
 */
using System.IO;
using GalriTec.Common.Attributes;
using GalriTec.Common.Core.UIManager;
using UnityEngine;
using UnityEngine.AddressableAssets;
using Xunit;

namespace GalriTec.Tests
{
    public class MenuTests
    {
        /// <summary>
        /// The same key is registered as a prefab below, and CreateMenuAsync&lt;PlainMenu&gt;
        /// relies on that registration.
        /// </summary>
        [ResourceConfig("Tests/PlainMenu")]
        private class PlainMenu : UIMenu { }

        [Fact]
        public void ASceneUIManagerRegistersMenusOpensThemInactiveAndForgetsThemDestroyed()
        {
            var placed = new GameObject("UIManager").AddComponent<UIManager>();
            var inactive = new GameObject("Inactive", typeof(Canvas));
            // The object is deactivated first so the assertion after OpenMenu can show that
            // opening a menu reactivates its object.
            inactive.SetActive(false);
            try
            {
                Assert.Same(placed, UIManager.Instance);

                var menu = inactive.AddComponent<PlainMenu>();
                placed.OpenMenu(menu);
                Assert.True(menu.IsOpen && inactive.activeSelf);

                using (Host.Prefabs())
                {
                    Addressables.RegisterPrefab("Tests/PlainMenu", new GameObject("PlainMenu", typeof(Canvas), typeof(PlainMenu)));
                }
                EngineLoop.Install();
                var created = placed.CreateMenuAsync<PlainMenu>();
                // One loop step must complete the async creation before Result is read.
                EngineLoop.Step();
                Assert.True(placed.TryGetMenu(out PlainMenu found) && found == created.Result);
                placed.DestroyMenu((UIMenu)found);
                Assert.False(placed.TryGetMenu(out found));
            }
            finally
            {
                // Teardown runs even when an assertion fails, so later facts never see this
                // singleton or canvas.
                UIManager.DestroyInstance();
                Object.DestroyImmediate(inactive);
                EngineLoop.Step();
            }
        }

        [Fact]
        public void StartMenuButtonsLogOpenTheLevelsAndQuit()
        {
            var run = new BootRun();
            // After StoryButton opens the level chooser, StartMenu(Clone) is no longer active, so
            // showing it yields the missing-object message.
            var output = run.Play("click SettingButton\nclick ContinueStoryButton\nclick StoryButton\nshow LevelChooseMenu(Clone)\nshow StartMenu(Clone)");

            Assert.Contains("Click Setting Button", output);
            Assert.Contains("Click Continue Story Button", output);
            Assert.Equal("True", BootRun.Shown(output, "LevelChooseMenu(Clone)", "IsOpen"));
            Assert.Contains("no active object named StartMenu(Clone)", output);

            // The same BootRun is reused, so this script continues from the state left by the
            // first one.
            output = run.Play("click ExitGameButton\nclick StoryButton");
            Assert.Contains("Quit GameApplication", output);
            Assert.DoesNotContain("no active object", output);
            Assert.True(File.Exists(run.SavePath));
        }

        [Fact]
        public void ChoosingABigLevelExpandsItAndCentresIt()
        {
            // The 0.3 wait comes before any show, so the asserted values are read after that
            // delay.
            var output = new BootRun().Play("click StoryButton\nclick BigLevel2Area\nwait 0.3\nshow BigLevel2\nshow BigLevel1\nshow ScrollContent\n"
                + "show LevelIndexText\nshow Star1\nclick BackButton\nshow StartMenu(Clone)");

            Assert.Equal("(600.00, 100.00)", BootRun.Shown(output, "BigLevel2", "sizeDelta"));
            Assert.Equal("(300.00, 100.00)", BootRun.Shown(output, "BigLevel1", "sizeDelta"));
            // The offset of -150 is half of the 300 of width that BigLevel2 gains (600 against
            // 300).
            Assert.Equal("(-150.00, 0.00)", BootRun.Shown(output, "ScrollContent", "anchoredPosition"));
            Assert.Equal("1", BootRun.Shown(output, "LevelIndexText", "text"));
            Assert.StartsWith("StarInactive", BootRun.Shown(output, "Star1", "sprite"));
            Assert.Equal("True", BootRun.Shown(output, "StartMenu(Clone)", "IsOpen"));
        }
    }
}
