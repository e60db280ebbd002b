using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GalriTec.Tests
{
    /// <summary>
    /// Plays the game as its users do: Boot with a typed command script, in its own data folder,
    /// its output read back.
    /// </summary>
    internal sealed class BootRun
    {
        private static readonly string Root = Path.Combine(Path.GetTempPath(), "galritec-tests");

        static BootRun()
        {
            // The data folders of an earlier run of the tests go.
            if (Directory.Exists(Root))
            {
                Directory.Delete(Root, true);
            }
        }

        public string DataPath { get; } = Path.Combine(Root, Guid.NewGuid().ToString("N"));

        public BootRun()
        {
            var assets = Path.Combine(AppContext.BaseDirectory, "GameAssets");
            foreach (var file in Directory.GetFiles(assets, "*", SearchOption.AllDirectories))
            {
                var target = Path.Combine(DataPath, "GameAssets", Path.GetRelativePath(assets, file));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
        }

        public string SavePath => Path.Combine(DataPath, "GameData", "save.dat");

        /// <summary>
        /// Starts Boot, types the commands (one a line) and gives back all it printed.
        /// </summary>
        public string Play(string commands, bool mobile = false)
        {
            var info = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                UseShellExecute = false
            };
            info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Boot.dll"));
            info.ArgumentList.Add("--data");
            info.ArgumentList.Add(DataPath);
            if (mobile)
            {
                info.ArgumentList.Add("--mobile");
            }

            using var process = Process.Start(info);
            var output = process.StandardOutput.ReadToEndAsync();
            process.StandardInput.Write(string.Join("\n", commands.Split('\n').Select(l => l.Trim())) + "\n");
            process.StandardInput.Close();
            Assert.True(process.WaitForExit(120000), "Boot did not end");
            return output.Result;
        }

        /// <summary>
        /// The value of a member in the n-th `show` block of the object.
        /// </summary>
        public static string Shown(string output, string objectName, string member, int n = 1)
        {
            var blocks = Regex.Split(output, @"\n(?=\S)").Where(b => b.StartsWith(objectName + " active=")).ToList();
            Assert.True(blocks.Count >= n, "no show of " + objectName);
            var match = Regex.Match(blocks[n - 1], @"[ :,]" + Regex.Escape(member) + @"=(\w*\([^)]*\)|\[[^\]]*\]|[^,\n]*)");
            Assert.True(match.Success, objectName + " shows no " + member);
            return match.Groups[1].Value;
        }

        /// <summary>
        /// The numbers of a shown vector, e.g. "(1.00, -2.00)".
        /// </summary>
        public static float[] Numbers(string shown)
        {
            return shown.Trim('(', ')').Split(", ").Select(n => float.Parse(n, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
        }

        /// <summary>
        /// The commands that open the first level of the first big level from the start menu.
        /// </summary>
        public const string EnterFirstLevel = "click StoryButton\nclick BigLevel1Area\nclick LevelButton(Clone) 1\nwait 0.1\n";

        /// <summary>
        /// A full-strength rush to the right, which reaches the Destination.
        /// </summary>
        public const string RushRight = "begin FullDragArea left 960 540\nmove FullDragArea left 1300 540\nend FullDragArea left 1300 540\n";
    }
}
