using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using SmartUpdate.Common.Utility;
using SmartUpdateClient;
using SmartUpdateClient.Config;
using SmartUpdateClient.Enums;
using SmartUpdateClient.EventAgrs;

namespace SmartUpdate.Tests.Support
{
    /// <summary>
    /// Starts the update client as a host does, from a clean state each time.
    /// </summary>
    internal sealed class Client : IDisposable
    {
        public static readonly string InstallerLog = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SmartUpdateInstaller.log");
        public static readonly string PackageFile = Path.Combine(Path.GetTempPath(), FeedServer.PackageName);
        private static readonly FieldInfo helperField = typeof(SmartUpdateHelper).GetField("smartUpdateHelper", BindingFlags.NonPublic | BindingFlags.Static);
        private static readonly FieldInfo downloadingField = typeof(SmartUpdateHelper).GetField("isDownloading", BindingFlags.NonPublic | BindingFlags.Instance);
        private static readonly string settingsFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SmartUpdateClient.Settings.xml");
        private readonly List<UpdateOperateState> states = new List<UpdateOperateState>();

        /// <summary>
        /// A new client whose feed, what's-new document included, is at baseUrl.
        /// </summary>
        public Client(string baseUrl)
        {
            BaseUrl = baseUrl;
            UiThread.CloseAll();
            Restart();
            XmlUtility.Save(settingsFile, new UpdateSettings { WhatsNewUrl = baseUrl + "whatsnew/{1}.xml?pid={0}&email={2}", Language = "en" });
            File.Delete(InstallerLog);
            File.Delete(PackageFile);
        }

        public string BaseUrl { get; private set; }

        /// <summary>
        /// Drops the client's process-wide helper, as a restart of the host does.
        /// </summary>
        public void Restart()
        {
            helperField.SetValue(null, null);
        }

        public SmartUpdateHelper Helper
        {
            get { return (SmartUpdateHelper)helperField.GetValue(null); }
        }

        public UpdateOperateState[] States
        {
            get
            {
                lock (states)
                {
                    return states.ToArray();
                }
            }
        }

        /// <summary>
        /// Checks as the host does, on its UI thread, and waits for the check to end when it runs
        /// to its end.
        /// </summary>
        public void Check(string version, bool auto, bool ends = true)
        {
            int endCount = Count(UpdateOperateState.EndUpdate);
            bool runs = ends && (!auto || Configs.BeyondPeriod());
            UpdateParameter parameter = new UpdateParameter
            {
                UpdateConfigUriFile = BaseUrl + "patch.xml",
                FullUpdateConfigUriFile = BaseUrl + "full.xml",
                Version = version,
                ProductId = "example-1",
                Email = "user@example.com",
                LogDir = Path.GetTempPath(),
                Auto = auto,
                UpdateEventHanlder = Record
            };
            UiThread.Run(() => SmartUpdateHelper.CheckUpdate(parameter));
            if (runs)
            {
                Wait.Until(() => Count(UpdateOperateState.EndUpdate) > endCount, "the end of the check");
            }
        }

        /// <summary>
        /// Clicks Update Now; queued, as the install question may open at once.
        /// </summary>
        public void UpdateNow()
        {
            UiThread.Post(() => Form.btnWhatsNewUpdateNow.PerformClick());
        }

        public UpdateForm Form
        {
            get { return UiThread.Find<UpdateForm>(); }
        }

        /// <summary>
        /// The text of a control of the update window, found by its name.
        /// </summary>
        public string Text(string controlName)
        {
            return UiThread.Get(() => Form.Controls.Find(controlName, true)[0].Text);
        }

        /// <summary>
        /// Whether a control of the update window, found by its name, is shown.
        /// </summary>
        public bool Shown(string controlName)
        {
            return UiThread.Get(() => Form.Controls.Find(controlName, true)[0].Visible);
        }

        /// <summary>
        /// Closes the windows, which stops a running download, and waits for it to stop. (The
        /// download of an automatic check waits for a window that is never shown.)
        /// </summary>
        public void Dispose()
        {
            bool shown = UiThread.FindShown<UpdateForm>() != null;
            UiThread.CloseAll();
            SmartUpdateHelper helper = Helper;
            if (shown && helper != null)
            {
                Wait.Until(() => !(bool)downloadingField.GetValue(helper), "the download to stop");
                // The download's last handler saves the download state just after that.
                Thread.Sleep(300);
            }
        }

        private int Count(UpdateOperateState state)
        {
            return Array.FindAll(States, s => s == state).Length;
        }

        private void Record(UpdateArgs args)
        {
            lock (states)
            {
                states.Add(args.UpdateOperateType);
            }
        }
    }
}
