using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace ArmorKit.Tests
{
    /// <summary>
    /// A game folder of its own (a copy of the shipped scripts/) where the example is started as
    /// the program starts, fed typed commands, and its output read back.
    /// </summary>
    internal sealed class Session : IDisposable
    {
        public const string Xml = "TELMELINInventory.xml";
        public const string Ini = "HealingSystemRebuildMod.ini";
        public const string Franklin = "<Franklin_Inventory value0=\"0\" value1=\"0\" />";
        public const string FranklinMax = "<Franklin_InventoryMax MedkitMax=\"2\" ArmorMax=\"2\" />";
        static readonly string bin = AppDomain.CurrentDomain.BaseDirectory;
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "armorkit-" + Guid.NewGuid().ToString("N"));

        public Session()
        {
            foreach (string file in Directory.GetFiles(Path.Combine(bin, "scripts"), "*", SearchOption.AllDirectories))
            {
                string copy = Path.Combine(Folder, file.Substring(bin.Length).TrimStart(Path.DirectorySeparatorChar));
                Directory.CreateDirectory(Path.GetDirectoryName(copy));
                File.Copy(file, copy);
            }
        }

        public string Read(string file) => File.ReadAllText(Path.Combine(Folder, "scripts", file));

        /// <summary>Replaces text in a shipped file before a start.</summary>
        public void Edit(string file, string from, string to)
        {
            string text = Read(file);
            Assert.Contains(from, text);
            File.WriteAllText(Path.Combine(Folder, "scripts", file), text.Replace(from, to));
        }

        /// <summary>Starts the example, types the commands and returns all it printed; no script may abort.</summary>
        public string Run(params string[] commands)
        {
            string exe = Path.Combine(bin, "ArmorKit.Example.exe");
            bool mono = Type.GetType("Mono.Runtime") != null;
            var info = new ProcessStartInfo(mono ? "mono" : exe, mono ? "\"" + exe + "\"" : "")
            {
                WorkingDirectory = Folder,
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            using (Process process = Process.Start(info))
            {
                var output = process.StandardOutput.ReadToEndAsync();
                var errors = process.StandardError.ReadToEndAsync();
                foreach (string command in commands)
                    process.StandardInput.WriteLine(command);
                process.StandardInput.Close();
                Assert.True(process.WaitForExit(120000), "the example did not end");
                string text = output.Result + errors.Result;
                Assert.DoesNotContain("aborted", text);
                Assert.DoesNotContain("error:", text);
                return text;
            }
        }

        /// <summary>Opens the wheel with the medkit key, picks a half (SelectPrevWeapon: health, SelectNextWeapon: armour), uses it and lets the action finish.</summary>
        public static string[] Use(string half) =>
            new[] { "key H down", "hold " + half, "tick", "release " + half, "press Attack", "tick", "key H up", "tick", "world", "tick 40" };

        public static int Count(string text, string part) => Regex.Matches(text, Regex.Escape(part)).Count;

        /// <summary>What the last "screen" command printed.</summary>
        public static string LastScreen(string output) => output.Substring(output.LastIndexOf("screen:"));

        /// <summary>The printed lines that start with the prefix, in order.</summary>
        public static string[] Lines(string output, string prefix) =>
            output.Split('\n').Select(line => line.Trim()).Where(line => line.StartsWith(prefix)).ToArray();

        /// <summary>The last printed line that starts with the prefix.</summary>
        public static string Last(string output, string prefix) => Lines(output, prefix).LastOrDefault() ?? "";

        /// <summary>The output cut at the player line of each "world" command; [0] is what came before the first.</summary>
        public static string[] Worlds(string output) => output.Split(new[] { "\nplayer " }, StringSplitOptions.None);

        /// <summary>The output cut at each "screen" command; [0] is what came before the first.</summary>
        public static string[] Screens(string output) => output.Split(new[] { "screen:" }, StringSplitOptions.None);

        public void Dispose()
        {
            try
            {
                Directory.Delete(Folder, true);
            }
            catch (IOException) { }
        }
    }
}
