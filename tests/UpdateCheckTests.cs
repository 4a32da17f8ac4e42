/*
 * Runs end-to-end tests of the update client against a FeedServer. Each block creates a fresh
 * server and Client, which resets the helper and rewrites the settings file, then runs a manual or
 * automatic check. It then checks the recorded states, window text, saved settings and installer
 * log. The nested usings dispose the client before the server, so windows close and downloads stop
 * while the server still answers.
 */
using System;
using System.IO;
using System.Linq;
using SmartUpdate.Common.Utility;
using SmartUpdate.Tests.Support;
using SmartUpdateClient;
using SmartUpdateClient.Config;
using SmartUpdateClient.Enums;
using Xunit;

namespace SmartUpdate.Tests
{
    /// <summary>
    /// Manual and automatic checks, the update period, skip and remind.
    /// </summary>
    public class UpdateCheckTests
    {
        /// <summary>
        /// The same file Client writes; tests rewrite it to drop the what's-new URL or move the
        /// last check time.
        /// </summary>
        private static readonly string settingsFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SmartUpdateClient.Settings.xml");

        [Fact]
        public void ManualCheckShowsWhatsNewLatestVersionOrFailure()
        {
            using (FeedServer server = new FeedServer())
            using (Client client = new Client(server.BaseUrl))
            {
                client.Check("1.0.0", false);
                // A manual check reports exactly these three states in this order.
                Assert.Equal(new[] { UpdateOperateState.UpdateChecking, UpdateOperateState.HasNewVersion, UpdateOperateState.EndUpdate }, client.States);
                // The bullet text comes from the what's-new document served at the settings' URL.
                Assert.Contains("\u2022 Smaller download", client.Text("wbWhatsNew"));
                Assert.True(client.Shown("wbWhatsNew"));
            }
            using (FeedServer server = new FeedServer())
            using (Client client = new Client(server.BaseUrl))
            {
                client.Check("1.1.0", false);
                // 1.1.0 is already newest, so the second state changes.
                Assert.Equal(UpdateOperateState.IsNewestVersion, client.States[1]);
                Assert.StartsWith("You have the latest version now.", client.Text("lblNetError"));
            }
            using (Client client = new Client(FeedServer.ClosedUrl))
            {
                client.Check("1.0.0", false);
                // With no listener, the failure state falls between checking and end.
                Assert.Equal(new[] { UpdateOperateState.UpdateChecking, UpdateOperateState.CheckUpdateError, UpdateOperateState.EndUpdate }, client.States);
                Assert.StartsWith("Update failed.", client.Text("lblNetError"));
            }
            using (FeedServer server = new FeedServer())
            using (Client client = new Client(server.BaseUrl))
            {
                // Without a WhatsNewUrl the check still finds the new version, but the served
                // notes are not shown.
                XmlUtility.Save(settingsFile, new UpdateSettings { Language = "en" });
                client.Check("1.0.0", false);
                Assert.Equal(UpdateOperateState.HasNewVersion, client.States[1]);
                Assert.DoesNotContain("Smaller download", client.Text("wbWhatsNew"));
            }
        }

        [Fact]
        public void WithoutAPatchForTheVersionTheFullConfigBuildsTheNotes()
        {
            using (FeedServer server = new FeedServer())
            using (Client client = new Client(server.BaseUrl))
            {
                // With no patch for 0.9.0, the notes come from full.xml and the newest version is
                // marked as a full update.
                client.Check("0.9.0", false);

                Assert.Equal(UpdateOperateState.HasNewVersion, client.States[1]);
                string notes = client.Text("wbWhatsNew");
                Assert.StartsWith("Find new versions.", notes);
                Assert.Contains("Version 1.0.0:", notes);
                Assert.True(client.Helper.NewestVersionInfo.IsFullUpdate);
            }
        }

        [Fact]
        public void AutomaticCheckMarksAnAutoNotifyPatchForSilentInstall()
        {
            using (FeedServer server = new FeedServer())
            using (Client client = new Client(server.BaseUrl))
            {
                client.Check("1.0.0", true);

                // An automatic check that finds an AutoNotify patch reports no HasNewVersion and
                // opens no window.
                Assert.Equal(new[] { UpdateOperateState.UpdateChecking, UpdateOperateState.EndUpdate }, client.States);
                Assert.Null(UiThread.FindShown<UpdateForm>());
                // With true, no installer runs and the update period still counts as passed; with
                // false, the installer starts and logs its arguments.
                SmartUpdateHelper.StartInstallerSilent(true);
                Assert.True(Configs.BeyondPeriod());
                Assert.False(File.Exists(Client.InstallerLog));

                SmartUpdateHelper.StartInstallerSilent(false);
                Wait.Until(() => File.Exists(Client.InstallerLog), "the installer's log");
                string arguments = File.ReadAllText(Client.InstallerLog);
                Assert.StartsWith("-ver 1.0.0 -pck  -urls  -lan en -pid ", arguments);
                // The package URL points at this server, and the verify code is passed through.
                Assert.Contains(" -pckurl " + server.BaseUrl + FeedServer.PackageName + " -verify 421e1353518a132c52998356dca04a8b", arguments);
            }
        }

        [Fact]
        public void AutomaticCheckWaitsOutTheKeptUpdatePeriod()
        {
            using (FeedServer server = new FeedServer())
            using (Client client = new Client(server.BaseUrl))
            {
                SmartUpdateHelper.SetUpdatePeriod(5);
                Configs.UpdateLastUpdateTime();
                // The last check was just recorded and the period is 5 days, so Client.Check does
                // not wait, and nothing is requested or reported.
                client.Check("1.0.0", true);

                Assert.Empty(client.States);
                Assert.Equal(0, server.Requests("GET", "patch.xml"));
                // SetUpdatePeriod saves the period to the settings file.
                Assert.Equal(5, XmlUtility.Load<UpdateSettings>(settingsFile).Period);
            }
        }

        [Fact]
        public void PeriodCountsWholeDaysFromTheLastRecordedCheck()
        {
            // No server is needed; the Client is used only to reset the settings file.
            using (new Client(FeedServer.ClosedUrl))
            {
                SmartUpdateHelper.SetUpdatePeriod(5);
                Assert.True(Configs.BeyondPeriod());
                RecordCheck(DateTime.UtcNow.AddDays(-4.9));
                // 4.9 days is less than the 5-day period; at 5 days (next step) the period has
                // passed.
                Assert.False(Configs.BeyondPeriod());
                RecordCheck(DateTime.UtcNow.AddDays(-5));
                Assert.True(Configs.BeyondPeriod());
                Configs.UpdateLastUpdateTime();
                // A period of 0 counts as passed even right after a check.
                SmartUpdateHelper.SetUpdatePeriod(0);
                Assert.True(Configs.BeyondPeriod());
            }
        }

        [Fact]
        public void SkippedVersionStaysSilentUntilRemindMeLater()
        {
            using (FeedServer server = new FeedServer())
            using (Client client = new Client(server.BaseUrl))
            {
                client.Check("1.0.0", false);
                UiThread.Click<UpdateForm>("Skip This Version");
                Assert.True(Configs.IsSkipVersion("1.1.0"));

                client.Check("1.0.0", true);
                // Skip(3) drops the three states of the first manual check; the skipped version
                // then gets no window and no silent install.
                Assert.Equal(new[] { UpdateOperateState.UpdateChecking, UpdateOperateState.EndUpdate }, client.States.Skip(3).ToArray());
                Assert.Null(UiThread.FindShown<UpdateForm>());
                SmartUpdateHelper.StartInstallerSilent(false);
                Assert.False(File.Exists(Client.InstallerLog));

                client.Check("1.0.0", false);
                // Remind Me Later clears the skip mark.
                UiThread.Click<UpdateForm>("Remind Me Later");
                Assert.False(Configs.IsSkipVersion("1.1.0"));
            }
        }

        private static void RecordCheck(DateTime time)
        {
            // Load, change, save, so the other settings, such as Period and WhatsNewUrl, are kept.
            UpdateSettings settings = XmlUtility.Load<UpdateSettings>(settingsFile);
            settings.LastUpdateTime = time;
            XmlUtility.Save(settingsFile, settings);
        }
    }
}
