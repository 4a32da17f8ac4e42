/*
 * Drives the update window end to end against a local FeedServer. A Client checks from version
 * 1.0.0, and the download is either started with UpdateNow or resumed from saved state. The tests
 * then wait for the install question and check the package bytes, the values in Configs and the
 * installer's log. UI steps go through UiThread, and waits go through Wait.Until with a
 * description. The resume tests rely on the settings file outliving a Client.
 */
using System;
using System.Diagnostics;
using System.IO;
using SmartUpdate.Tests.Support;
using SmartUpdateClient;
using SmartUpdateClient.Common;
using SmartUpdateClient.Config;
using Xunit;

namespace SmartUpdate.Tests
{
    /// <summary>
    /// Downloading the package from the update window, and installing it.
    /// </summary>
    public class DownloadTests
    {
        [Fact]
        public void UpdateNowDownloadsThePackageAndCancelInstallsNothing()
        {
            // The 20 ms package delay keeps the download running long enough to see AppUpdating
            // and a percentage above 0%.
            using (FeedServer server = new FeedServer { PackageDelayMs = 20 })
            using (Client client = new Client(server.BaseUrl))
            {
                client.Check("1.0.0", false);
                client.UpdateNow();
                Wait.Until(() => SmartUpdateHelper.AppUpdating, "the download");
                Wait.Until(() => client.Text("lblPercent") != "0%", "progress");

                WaitForInstallQuestion(client);
                // By the time the install question is shown, the updating state has already been
                // cleared.
                Assert.False(SmartUpdateHelper.AppUpdating);
                Assert.Equal(FeedServer.Package, File.ReadAllBytes(Client.PackageFile));
                UiThread.Click<MsgForm>("Cancel");
                Wait.Until(() => UiThread.FindShown<UpdateForm>() == null, "the window to close");
                Assert.False(File.Exists(Client.InstallerLog));
            }
        }

        [Fact]
        public void ClosingStopsTheDownloadAndOpeningAfterARestartResumesIt()
        {
            using (FeedServer server = new FeedServer { PackageDelayMs = 100 })
            using (Client client = new Client(server.BaseUrl))
            {
                client.Check("1.0.0", false);
                client.UpdateNow();
                // Closes the window once more than 8192 bytes are recorded, so the download is cut
                // off partway.
                Wait.Until(() => Configs.LastOffset > 8192, "part of the package");
                UiThread.Run(() => client.Form.Close());
                int offset = Configs.LastOffset;
                System.Threading.Thread.Sleep(500);
                // An offset still unchanged half a second later shows that closing stopped the
                // download, and the range check shows the file is partial.
                Assert.Equal(offset, Configs.LastOffset);
                Assert.InRange(offset, 1, Configs.TotalFileSize - 1);

                server.PackageDelayMs = 10;
                client.Restart();
                // No UpdateNow is called after the restart; the check alone leads on to the
                // install question, with the full package on disk.
                client.Check("1.0.0", false, false);
                WaitForInstallQuestion(client);
                Assert.Equal(FeedServer.Package, File.ReadAllBytes(Client.PackageFile));
                UiThread.Click<MsgForm>("Cancel");
            }

            // A partial package of an older version is neither recorded as the newest nor retried.
            string oldFeedPackage = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "feed", "PatchFile_1.0.5.zip");
            string oldPackage = Path.Combine(Path.GetTempPath(), "PatchFile_1.0.5.zip");
            using (FeedServer server = new FeedServer { PackageDelayMs = 100 })
            using (Client client = new Client(server.BaseUrl))
            {
                // A copy of the package under the 1.0.5 name lets the resumed request for that
                // name succeed.
                File.WriteAllBytes(oldFeedPackage, FeedServer.Package);
                ResumeFrom(server.BaseUrl + "PatchFile_1.0.5.zip", oldPackage);
                client.Check("1.0.0", false, false);
                WaitForInstallQuestion(client);
                Assert.NotNull(client.Helper.NewestVersionInfo);
                Assert.Null(Configs.UpdateNewestVersion);
                UiThread.Click<MsgForm>("Cancel");
                File.Delete(oldFeedPackage);
            }
            using (FeedServer server = new FeedServer())
            using (Client client = new Client(server.BaseUrl))
            {
                // This time no 1.0.5 file is served, so the resumed request fails. Try Again then
                // ends with the 1.1.0 package, and 1.1.0 is recorded.
                ResumeFrom(server.BaseUrl + "PatchFile_1.0.5.zip", oldPackage);
                client.Check("1.0.0", false, false);
                Wait.Until(() => client.Shown("btnDownloadErrorTry") && client.Helper.NewestVersionInfo != null, "the resumed download to fail");
                UiThread.Click<UpdateForm>("Try Again");
                WaitForInstallQuestion(client);
                Assert.Equal(FeedServer.Package, File.ReadAllBytes(Client.PackageFile));
                Assert.Equal("1.1.0", Configs.UpdateNewestVersion);
                UiThread.Click<MsgForm>("Cancel");
            }
        }

        [Fact]
        public void FailedDownloadShowsTheErrorPageAndTryAgainRestartsIt()
        {
            // With the package missing the error page appears; once the package is served again,
            // Try Again in the same window completes the download.
            using (FeedServer server = new FeedServer { PackageMissing = true })
            using (Client client = new Client(server.BaseUrl))
            {
                client.Check("1.0.0", false);
                client.UpdateNow();
                Wait.Until(() => client.Shown("btnDownloadErrorTry"), "the error page");
                Assert.StartsWith("Failed to download file.", client.Text("lblDownloadError"));

                server.PackageMissing = false;
                UiThread.Click<UpdateForm>("Try Again");
                WaitForInstallQuestion(client);
                UiThread.Click<MsgForm>("Cancel");
            }
        }

        [Fact]
        public void AnIntactDownloadedPackageOfTheSameVersionIsReused()
        {
            using (FeedServer server = new FeedServer())
            using (Client client = new Client(server.BaseUrl))
            {
                // An intact copy recorded as the downloaded 1.1.0 package must be used as it is,
                // so the server sees no GET for the package.
                File.WriteAllBytes(Client.PackageFile, FeedServer.Package);
                Configs.UpdatePackageFile = Client.PackageFile;
                Configs.WriteDownloadCompleteInfo(Client.PackageFile, "1.1.0", "user@example.com", null, null, false);
                client.Check("1.0.0", false);
                client.UpdateNow();

                WaitForInstallQuestion(client);
                Assert.Equal(0, server.Requests("GET", FeedServer.PackageName));
                UiThread.Click<MsgForm>("Cancel");
            }
        }

        [Fact]
        public void OkEndsTheHostAndLaunchesTheInstaller()
        {
            using (FeedServer server = new FeedServer())
            using (Client client = new Client(server.BaseUrl))
            {
                client.Check("1.0.0", false);
                client.UpdateNow();
                WaitForInstallQuestion(client);
                UiThread.Click<MsgForm>("OK");

                Wait.Until(() => File.Exists(Client.InstallerLog), "the installer's log");
                // The empty -urls value leaves two spaces before -lan; -pid is this test process's
                // id, and -logdir is the temp folder.
                string expected = string.Format("-ver 1.0.0 -pck {0} -urls  -lan en -pid {1} -logdir {2}", Client.PackageFile, Process.GetCurrentProcess().Id, Path.GetTempPath());
                Assert.Equal(expected, File.ReadAllText(Client.InstallerLog).Trim());
                // Accepting the install leaves no newest version recorded.
                Assert.Null(Configs.UpdateNewestVersion);
            }
        }

        /// <summary>
        /// Fakes an interrupted download: 4096 zero bytes on disk, LastOffset set to 4096 and the
        /// real package length as the total, so the next download resumes at byte 4096 of the given
        /// URL.
        /// </summary>
        private static void ResumeFrom(string url, string file)
        {
            File.WriteAllBytes(file, new byte[4096]);
            Configs.UpdatePackageFile = file;
            Configs.ExeUrl = url;
            Configs.TotalFileSize = FeedServer.Package.Length;
            Configs.LastOffset = 4096;
        }

        /// <summary>
        /// Waits for the install question, then checks that the progress labels show a finished
        /// download.
        /// </summary>
        private static void WaitForInstallQuestion(Client client)
        {
            Wait.Until(() => UiThread.FindShown<MsgForm>() != null, "the install question");
            Assert.Equal("Ready to install.", client.Text("lblProgressState"));
            Assert.Equal("100%", client.Text("lblPercent"));
        }
    }
}
