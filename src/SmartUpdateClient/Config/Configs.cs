/*
 * Keeps the client's settings and download state in one XML file with no cache. Every getter loads
 * the whole file through XmlUtility.Load, and every setter goes through Change, which loads the
 * file, applies one edit and saves it. One static lock covers both paths, so within a process a
 * read never runs between another thread's load and save. The properties cover the check period, a
 * skipped version, the state needed to resume a download and the details of a finished one.
 */
using System;
using System.IO;
using SmartUpdate.Common.Utility;

namespace SmartUpdateClient.Config
{
    /// <summary>
    /// The client's settings and update state, read from and saved at once to the settings file
    /// beside the library, so that a restart sees every change.
    /// </summary>
    public static class Configs
    {
        private const string settingsFile = "SmartUpdateClient.Settings.xml";
        /// <summary>
        /// This lock orders the threads of this process only; it does not hold back another process
        /// that uses the same file.
        /// </summary>
        private static readonly object settingsLock = new object();

        #region Settings

        public static string Language
        {
            get { return Read().Language; }
        }

        public static string GetWhatNewUrl()
        {
            return Read().WhatsNewUrl;
        }

        #endregion

        #region Period

        public static void SetPeriod(int days)
        {
            Change(settings => settings.Period = days);
        }

        /// <summary>
        /// True when no check is recorded, or when at least the period has passed since the last.
        /// </summary>
        public static bool BeyondPeriod()
        {
            UpdateSettings settings = Read();
            // With a Period of 7, a check 6.5 days ago gives false and one 7 days ago gives true;
            // a Period of 0 gives true at any later time.
            return settings.LastUpdateTime == DateTime.MinValue
                || (DateTime.UtcNow - settings.LastUpdateTime).TotalDays >= settings.Period;
        }

        public static void UpdateLastUpdateTime()
        {
            Change(settings => settings.LastUpdateTime = DateTime.UtcNow);
        }

        public static void InitUpdateLastUpdateTime()
        {
            // MinValue marks that no check is recorded, so the next BeyondPeriod is true whatever
            // the period.
            Change(settings => settings.LastUpdateTime = DateTime.MinValue);
        }

        #endregion

        #region Skip version

        public static void SkipVersion(string version)
        {
            Change(settings => settings.SkipVersion = version);
        }

        public static void CancelSkipVersion()
        {
            Change(settings => settings.SkipVersion = null);
        }

        public static bool IsSkipVersion(string version)
        {
            string skipVersion = Read().SkipVersion;
            // This is plain string equality, so a skipped "1.1" does not match "1.1.0"; null or
            // empty means nothing is skipped.
            return !string.IsNullOrEmpty(skipVersion) && skipVersion == version;
        }

        #endregion

        #region Download state

        public static string UpdatePackageFile
        {
            get { return Read().UpdatePackageFile; }
            // Each setter does its own load and save, so setting the four resume fields writes the
            // file four times.
            set { Change(settings => settings.UpdatePackageFile = value); }
        }

        public static string ExeUrl
        {
            get { return Read().ExeUrl; }
            set { Change(settings => settings.ExeUrl = value); }
        }

        public static int LastOffset
        {
            get { return Read().LastOffset; }
            set { Change(settings => settings.LastOffset = value); }
        }

        public static int TotalFileSize
        {
            get { return Read().TotalFileSize; }
            set { Change(settings => settings.TotalFileSize = value); }
        }

        public static string UpdateNewestVersion
        {
            get { return Read().UpdateNewestVersion; }
        }

        public static void WriteDownloadCompleteInfo(string packageFile, string newestVersion, string email, string regKeyCode, string confirm, bool installed)
        {
            Change(settings =>
            {
                settings.DownloadedPackageFile = packageFile;
                settings.UpdateNewestVersion = newestVersion;
                settings.Email = email;
                settings.RegKeyCode = regKeyCode;
                settings.Confirm = confirm;
                settings.Installed = installed;
            });
        }

        public static void ClearDownloadedVersionRegInfo()
        {
            // Clears only the six completion fields. The resume fields UpdatePackageFile, ExeUrl,
            // LastOffset and TotalFileSize keep their values.
            WriteDownloadCompleteInfo(null, null, null, null, null, false);
        }

        public static void SetNewVersionInInstallConfig(string version)
        {
            Change(settings => settings.NewVersion = version);
        }

        #endregion

        private static UpdateSettings Read()
        {
            lock (settingsLock)
            {
                return XmlUtility.Load<UpdateSettings>(settingsFile);
            }
        }

        private static void Change(Action<UpdateSettings> change)
        {
            lock (settingsLock)
            {
                UpdateSettings settings = XmlUtility.Load<UpdateSettings>(settingsFile);
                change(settings);
                // Saved to a file beside it and swapped in with one rename, so that a process ending
                // meanwhile leaves the old file or the new one, whole.
                string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, settingsFile);
                string newPath = path + ".new";
                // When Save returns false nothing is renamed: the existing file keeps its old
                // content, the edit is dropped, and no exception is raised here.
                if (XmlUtility.Save(newPath, settings))
                {
                    if (File.Exists(path))
                    {
                        // File.Replace requires the destination to exist, so the first save uses
                        // File.Move instead. The null backup name keeps no copy of the old file.
                        File.Replace(newPath, path, null);
                    }
                    else
                    {
                        File.Move(newPath, path);
                    }
                }
            }
        }
    }
}
