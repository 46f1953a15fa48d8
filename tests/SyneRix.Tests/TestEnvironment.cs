using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using SyneRix.Config;
using SyneRix.Properties;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SyneRix.Tests
{
    /// <summary>
    /// The program reads its configs beside Application.StartupPath, which under dotnet test is the
    /// SDK's test host folder: the bundled text is written there afresh once a run, and the
    /// settings go back to their defaults for every test.
    /// </summary>
    internal static class TestEnvironment
    {
        private static bool loaded;
        private static string template;

        public static string DefaultConfigPath => Path.Combine(GameConfigure.ConfigurationFolderPath, "Default.config");

        public static void Load()
        {
            if (!loaded)
            {
                File.WriteAllText(Path.Combine(Application.StartupPath, "ScenarioMenu.config"), Resources.ScenarioMenu);
                Directory.CreateDirectory(GameConfigure.ConfigurationFolderPath);
                foreach (var file in Directory.GetFiles(GameConfigure.ConfigurationFolderPath, "*.config"))
                {
                    File.Delete(file);
                }

                File.WriteAllText(DefaultConfigPath, Resources.Default);
                MenuConfigure.LoadConfigure();
                Program.GetScenarioMenus();
                loaded = true;
            }

            Settings.Default.Reset();
            GameConfigure.LoadConfigure();
        }

        /// <summary>
        /// A fresh copy of the sample game folder (written once a run by the stand-in), loaded as
        /// the game folder.
        /// </summary>
        public static string LoadGameFolder()
        {
            var folder = CopyGameFolder();
            Settings.Default.CurrentFolderPath = folder;
            Program.LoadGameFolder();
            return folder;
        }

        public static string CopyGameFolder()
        {
            Load();
            if (template == null)
            {
                template = NewFolder();
                SampleGame.Program.Write(template, DefaultConfigPath);
            }

            var folder = NewFolder();
            foreach (var file in Directory.GetFiles(template, "*", SearchOption.AllDirectories))
            {
                var target = Path.Combine(folder, file.Substring(template.Length + 1));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }

            return folder;
        }

        public static string SamplePath(string folder) => Path.Combine(folder, "RS", "sample.eex");

        public static string NewFolder()
        {
            var folder = Path.Combine(Path.GetTempPath(), "SyneRixTests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary> The cached values of the selected game config, dropped so they are read again. </summary>
        public static Dictionary<string, string> GameConfigureCache()
        {
            return Private.StaticField<Dictionary<string, string>>(typeof(GameConfigure), "SettingValues");
        }
    }
}
