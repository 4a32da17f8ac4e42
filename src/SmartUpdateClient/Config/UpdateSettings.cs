using System;

namespace SmartUpdateClient.Config
{
    /// <summary>
    /// The client's settings and update state, as kept in its settings file.
    /// </summary>
    public class UpdateSettings
    {
        /// <summary>
        /// What's-new URL: {0} product id, {1} current version, {2} email.
        /// </summary>
        public string WhatsNewUrl { get; set; }

        public string Language { get; set; }

        /// <summary>
        /// Days between automatic checks.
        /// </summary>
        public int Period { get; set; }

        /// <summary>
        /// UTC time of the last recorded check; MinValue when none is recorded.
        /// </summary>
        public DateTime LastUpdateTime { get; set; }

        public string SkipVersion { get; set; }

        public string NewVersion { get; set; }

        public string UpdatePackageFile { get; set; }

        public string ExeUrl { get; set; }

        public int LastOffset { get; set; }

        public int TotalFileSize { get; set; }

        public string DownloadedPackageFile { get; set; }

        public string UpdateNewestVersion { get; set; }

        public string Email { get; set; }

        public string RegKeyCode { get; set; }

        public string Confirm { get; set; }

        public bool Installed { get; set; }
    }
}
