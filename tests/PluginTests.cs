/*
 * xUnit tests drive the plugin through a Game helper and check the console output and the config
 * and internal files it leaves in the game folder. Each test starts from a new Game that its using
 * statement disposes at the end. Files are written before a run, or edited while a Host runs it.
 * Run takes the answer to the update popup. StartToIdle keeps the game running so live reloads and
 * quitting can be checked.
 */
using System.IO;
using System.Threading;
using System.Text.RegularExpressions;
using Xunit;

namespace Eternal_Legends.Tests
{
    /// <summary>
    /// Checks what a first run writes to the config and logs when it registers pieces and items.
    /// </summary>
    public class StartTests
    {
        [Fact]
        public void StartBindsTheSettingsAndRegistersPiecesAndItems()
        {
            using Game game = new();

            // A first run shows the update popup, so "n" answers it and keeps the current
            // settings.
            string output = game.Run("n");

            string config = File.ReadAllText(game.Config);
            // The Lock Configuration line must come right after a comment line ending in [Synced
            // with Server], with either line ending allowed.
            Assert.Matches(new Regex(@"## .*\[Synced with Server\]\r?\nLock Configuration = On"), config);
            Assert.Contains("Enable Generated Configs = Off", config);
            // Generated configs default to Off, so no per-piece cost entries may appear.
            Assert.DoesNotContain("Crafting Costs", config);
            Assert.Contains("Build piece CelestialForgeDO: category Distant Origins, station Forge; costs " +
                            "CrystalDualisDO x1 (recovered), Bronze x20 (recovered), BlackMarble x20 (recovered), Eitr x6 (recovered)",
                output);
            Assert.Contains("Item ScytheThanatosDO: amount 1; crafted at CelestialForgeDO level 2;", output);
            // Any warning in the log fails the test.
            Assert.DoesNotContain("[Warning", output);
        }

        [Fact]
        public void StartRemovesTheOldTranslationsFolder()
        {
            using Game game = new();
            string old = Path.Combine(game.Folder, "BepInEx", "config", "SolvaVioTranslations", "Eternal_Legends");
            game.Write(Path.Combine(old, "Eternal_Legends.English.yml"), "old: text");

            game.Run("n");

            Assert.False(Directory.Exists(old));
        }

        [Fact]
        public void GeneratedConfigsHoldEachPiecesCostsAndChangeThem()
        {
            using Game game = new();
            // Only the switch is written; the run fills in the rest of the file, as the later
            // reads show.
            game.Write(game.Config, "[General]\nEnable Generated Configs = On\n");

            game.Run("n");

            string config = File.ReadAllText(game.Config);
            Assert.Contains("[CelestialForgeDO]", config);
            Assert.Contains("Crafting Costs = CrystalDualisDO:1:True,Bronze:20:True,BlackMarble:20:True,Eitr:6:True", config);
            // Exactly five entries, so an extra or missing section fails.
            Assert.Equal(5, Regex.Matches(config, "Crafting Costs = ").Count);

            // Changing the amount from 20 to 25 must reach the registered piece on the next run.
            game.Write(game.Config, config.Replace("Bronze:20:True", "Bronze:25:True"));
            // The popup for this version was answered on the first run, so no answer is passed.
            string output = game.Run();

            Assert.Contains("costs CrystalDualisDO x1 (recovered), Bronze x25 (recovered)", output);
        }
    }

    public class PopupTests
    {
        /// <summary>
        /// "y" resets Lock Configuration to its default On; "n" keeps the Off written before the
        /// run.
        /// </summary>
        [Theory]
        [InlineData("y", "On", "ResetToDefaults")]
        [InlineData("n", "Off", "KeepCurrentSettings")]
        public void AnswerResetsOrKeepsTheSettingsAndIsRecorded(string answer, string lockConfiguration, string decision)
        {
            using Game game = new();
            game.Write(game.Config, "[General]\nLock Configuration = Off\n");

            string output = game.Run(answer);

            // Carriage returns are stripped so the text matches on either line ending.
            Assert.Contains("Popup: Eternal Legends Updated\nEternal Legends has been updated to version 1.0.4.\n" +
                            "This update includes new config values.\n\nReset the configs to the new default values?\n" +
                            "- YES - apply the recommended defaults.\n- NO - keep your current settings.\nButtons: Yes / No",
                output.Replace("\r", ""));
            Assert.Contains($"Lock Configuration = {lockConfiguration}", File.ReadAllText(game.Config));
            string recorded = File.ReadAllText(game.Internal);
            Assert.Contains("LastHandledVersion = 1.0.4", recorded);
            Assert.Contains($"LastDecision = {decision}", recorded);
        }

        [Fact]
        public void PopupShowsOncePerVersion()
        {
            using Game game = new();

            Assert.Contains("Popup:", game.Run("n"));
            // Once answered, the same version does not show the popup again.
            Assert.DoesNotContain("Popup:", game.Run());

            // Recording 1.0.3 makes 1.0.4 count as new again.
            game.Write(game.Internal, "[Version]\nLastHandledVersion = 1.0.3\n");
            Assert.Contains("Popup:", game.Run());
            // The input ended with no answer, so it is asked again.
            Assert.Contains("Popup:", game.Run());
        }

        [Fact]
        public void TranslationsAreUsedAndABrokenTemplateShowsAsWritten()
        {
            using Game game = new();
            game.Write(Path.Combine(game.Folder, "BepInEx", "plugins", "Eternal_Legends.English.yml"),
                "config_update_title_DO: New in {0}\nconfig_update_line_1_DO: Version {2} is out\n");

            string output = game.Run("n").Replace("\r", "");

            // {0} becomes "Eternal Legends", but {2} has no argument, so that line shows as
            // written; the untranslated third line keeps its default text.
            Assert.Contains("Popup: New in Eternal Legends\nVersion {2} is out\nThis update includes new config values.", output);
            Assert.Contains("LastDecision = KeepCurrentSettings", File.ReadAllText(game.Internal));
        }
    }

    public class ConfigFileTests
    {
        [Fact]
        public void EditsAreReloadedLiveAndABadValueIsReported()
        {
            using Game game = new();
            using Host host = game.StartToIdle();

            // Edit changes the file while the host runs, so the change must be picked up live.
            game.Edit(game.Config, File.ReadAllText(game.Config).Replace("Lock Configuration = On", "Lock Configuration = Off"));
            host.WaitFor("ReadConfigValues called");
            // The log line comes just before the reload: give the reload time to read the file.
            Thread.Sleep(1000);
            // "Maybe" is not a valid value for this setting.
            game.Edit(game.Config, File.ReadAllText(game.Config).Replace("Lock Configuration = Off", "Lock Configuration = Maybe"));
            host.WaitFor("There was an issue loading your Solrirex.Eternal_Legends.cfg");
            host.Quit();

            // A bad value is reported but does not fail the process.
            Assert.Equal(0, host.ExitCode);
            // The last good value Off is written back in place of Maybe.
            Assert.Contains("Lock Configuration = Off", File.ReadAllText(game.Config));
        }

        [Fact]
        public void QuittingWritesADeletedConfigAgain()
        {
            using Game game = new();
            using Host host = game.StartToIdle();

            // Quitting must write the missing config again with its defaults.
            File.Delete(game.Config);
            host.Quit();

            Assert.Contains("Enable Generated Configs = Off", File.ReadAllText(game.Config));
        }
    }
}
