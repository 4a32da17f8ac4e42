/*
 * Runs an update wizard whose pages change in response to events from a SmartUpdateHelper. Each
 * event is handled through SafeInvoke and moves the form to a page with GotoStep. Each page is
 * tagged with an UpdateStep, so GetCurrentStep can read the step back from the active page.
 * Entering the Download step starts the package download, and later progress, success and error
 * events update the download page. FormClosed and the CheckUpdate step use the helper without a
 * null check, so InitHelper must run before them.
 */
using SmartUpdate.Common;
using SmartUpdate.Common.Utility;
using SmartUpdateClient.Config;
using SmartUpdateClient.EventAgrs;
using SmartUpdateClient.WhatsNew;
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using SmartUpdateClient.Enums;
using WUL.Ctrls;
using PEStudio.Frameworks.Compacts.Utilities;
using SmartUpdateClient.Common;
using SmartUpdateClient.Language;


namespace SmartUpdateClient
{
    public partial class UpdateForm : CommonForm
    {
        #region variable
        SmartUpdateHelper smartUpdateHelper;
        /// <summary>
        /// Built in code and added to the form itself rather than to a wizard page, so StepChanging
        /// must hide it on every step except WhatsNew.
        /// </summary>
        GWebBrowser wbWhatsNew;

        /// <summary>
        /// Set by the PackageDownloadSuccess event; after that IsDownloading returns false and the
        /// Cancel button no longer closes the form.
        /// </summary>
        bool downloadSuccess;
        /// <summary>
        /// Set by Install just before it closes the form, so FormClosing does not stop the helper
        /// once the installer is about to run.
        /// </summary>
        bool installClose;
        /// <summary>
        /// The EndUpdate event closes the form only after this is set by Load.
        /// </summary>
        public bool Loaded;
        /// <summary>
        /// GotoStep resets the form to defaultSize on every step and enlarges it only for WhatsNew.
        /// </summary>
        Size defaultSize = new Size(522, 212).ScaleByDPI();
        Size whatsNewSize = new Size(570, 418).ScaleByDPI();

        /// <summary>
        /// Static readonly, so each text is read once when the type is initialised, not each time
        /// the form opens.
        /// </summary>
        static readonly string cancelDownloadInfo = CustomLanguages.INF_Areyousurecancel;

        static readonly string downloadInfo = CustomLanguages.INF_UpdateDownloading;
        static readonly string readyInstallInfo = CustomLanguages.INF_ReadyInstall;
        static readonly string downloadBtnInfo = CustomLanguages.INF_DownloadCancelBtn;
        static readonly string readyInstallBtnInfo = CustomLanguages.INF_ReadyInstallBtn;

        static readonly string updateFailedInfo = CustomLanguages.INF_UpdateFaildToDownladXML;
        static readonly string updateLastVersionInfo = CustomLanguages.INF_UpdateLastVersion;
        static readonly string checkNewVersionInfo = CustomLanguages.INF_UpdateConnectServer;

        static readonly string installAppRunningInfo = CustomLanguages.INF_InstallAppRunningInfo;

        #endregion
        public UpdateForm()
        {
            // Init tags the designer-created pages, so it must run after InitializeComponent.
            InitializeComponent();
            Init();
        }

        protected override void OnPreviewKeyDown(PreviewKeyDownEventArgs e)
        {
            base.OnPreviewKeyDown(e);

            // Detect the ESC key
            if (e.KeyCode == Keys.Escape)
            {
                // Close raises FormClosing, which stops an unfinished download.
                DialogResult = DialogResult.Cancel;
                Close();
            }
        }

        /// <summary>
        /// Resizes, sets browser visibility, switches the page, then lets StepDo act on whatever
        /// page is now active. For example, GotoStep(WhatsNew) gives whatsNewSize, a visible
        /// browser and no further action, while GotoStep(Download) starts a download every time,
        /// including a retry.
        /// </summary>
        public void GotoStep(UpdateStep step)
        {
            Size = defaultSize;
            StepChanging(step);
            switch (step)
            {
                case UpdateStep.WhatsNew:
                    wcStep.ActivePage = wpWhatsNew;
                    Size = whatsNewSize;
                    break;
                case UpdateStep.Download:
                    wcStep.ActivePage = wpDownLoad;
                    break;
                case UpdateStep.DownloadError:
                    wcStep.ActivePage = wpDownloadError;
                    break;
                case UpdateStep.NetError:
                    wcStep.ActivePage = wpNetError;
                    break;
                case UpdateStep.CheckUpdate:
                    // A download resumed as the window loaded keeps its page.
                    if (!smartUpdateHelper.IsUpdating)
                        wcStep.ActivePage = wpCheckUpdate;
                    break;
            }
            // StepDo works from the page now active, not from the requested step.
            StepDo();
        }

        public void InitHelper(SmartUpdateHelper smartUpdateHelper)
        {
            this.smartUpdateHelper = smartUpdateHelper;
            // The handler is removed again in FormClosed.
            this.smartUpdateHelper.UpdateEvent += smartUpdateHelper_UpdateEvent;
        }

        public bool IsDownloading()
        {
            // True only while the download page is shown and no success event has arrived.
            return GetCurrentStep() == UpdateStep.Download && !downloadSuccess;
        }

        private void UpdateForm_Load(object sender, EventArgs e)
        {
            Loaded = true;
            // Resumes a partial download recorded in Configs. With LastOffset 4000, TotalFileSize
            // 10000 and the package file present, the form opens on the Download step. An offset
            // of 0, or one equal to the total size, does not resume.
            if (Configs.LastOffset != 0 && Configs.LastOffset < Configs.TotalFileSize && File.Exists(Configs.UpdatePackageFile))
            {
                smartUpdateHelper.IsUpdating = true;
                GotoStep(UpdateStep.Download);
            }
            else
                wbWhatsNew.Visible = wcStep.ActivePage == wpWhatsNew;

            // Runs after a resumed download has started, so the download labels get the
            // downloading texts.
            LoadCustomLanguages();
        }

        private void LoadCustomLanguages()
        {
            lblProgressState.Text = downloadInfo;
            btnDownloadCancel.Text = downloadBtnInfo;
            lblCheckUpdate.Text = checkNewVersionInfo;

            LanguageLayout();
        }

        private void LanguageLayout()
        {
            // Each call that names a second button passes the one it sits beside: Try Again with
            // Close, and Remind Later with Update Now.
            btnDownloadErrorTry.AdjustTextLayout(LayoutDirection.RightToLeft, btnDownloadErrorClose);
            btnWhatsNewUpdateNow.AdjustTextLayout(LayoutDirection.RightToLeft);
            btnWhatsNewRemindLater.AdjustTextLayout(LayoutDirection.RightToLeft, btnWhatsNewUpdateNow);
            btnWhatsNewSkipVersion.AdjustTextLayout(LayoutDirection.LeftToRight);
        }

        private void Init()
        {
            // GetCurrentStep casts Tag back to UpdateStep, so a page left untagged would make that
            // cast fail.
            wpCheckUpdate.Tag = UpdateStep.CheckUpdate;
            wpDownLoad.Tag = UpdateStep.Download;
            wpDownloadError.Tag = UpdateStep.DownloadError;
            wpNetError.Tag = UpdateStep.NetError;
            wpWhatsNew.Tag = UpdateStep.WhatsNew;

            try
            {
                InitWhatsNewControl();
            }
            catch (Exception ex)
            {
                // The original exception is kept as the inner exception.
                throw new UpdateFormInitException(ex.Message, ex);
            }
        }

        private void InitWhatsNewControl()
        {
            wbWhatsNew = new GWebBrowser();
            // 
            // wbWhatsNew
            // 
            wbWhatsNew.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            wbWhatsNew.Location = new Point(3, 3);
            wbWhatsNew.MinimumSize = new Size(20, 20).ScaleByDPI();
            wbWhatsNew.Name = "wbWhatsNew";
            wbWhatsNew.Size = new Size(554, 305).ScaleByDPI();
            wbWhatsNew.TabIndex = 1;
            wbWhatsNew.Visible = false;
            wbWhatsNew.DocumentCompleted += wbWhatsNew_DocumentCompleted;
            this.GControls.Add(wbWhatsNew);
        }

        void wbWhatsNew_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            if (wbWhatsNew.Document.Body != null)
            {
                // Scroll bars appear only when the content is taller than the control. For
                // example, a body of 500 pixels in a 305-pixel browser enables them.
                wbWhatsNew.ScrollBarsEnabled = wbWhatsNew.Document.Body.ScrollRectangle.Height > wbWhatsNew.Height;
            }
        }

        private UpdateStep GetCurrentStep()
        {
            if (wcStep.ActivePage == null)
            {
                // With no active page, the form reports the NetError step.
                return UpdateStep.NetError;
            }
            return (UpdateStep)wcStep.ActivePage.Tag;
        }

        private void StepChanging(UpdateStep step)
        {
            wbWhatsNew.Visible = (step == UpdateStep.WhatsNew);
        }

        private void StepDo()
        {
            switch (GetCurrentStep())
            {
                case UpdateStep.Download:
                    Download();
                    break;
                default:
                    break;
            }
        }

        private void Download()
        {
            // Only starts the download; progress, success and error come back later through
            // UpdateEvent.
            smartUpdateHelper.DownloadPackage();
        }

        private void btnUpdateNow_Click(object sender, EventArgs e)
        {
            GotoStep(UpdateStep.Download);
        }

        private void btnDownloadCancel_Click(object sender, EventArgs e)
        {
            // After success the button shows the ready-to-install text, and clicking it does
            // nothing.
            if (!downloadSuccess)
            {
                this.Close();
            }
        }

        private void UpdateForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (GetCurrentStep() == UpdateStep.Download)
            {
                // Install is closing the form and the helper is left running for the installer.
                if (installClose)
                    return;

                // A full bar means the download finished, so there is nothing to stop.
                if (smartUpdateHelper == null || pbDownload.Value == pbDownload.Maximum)
                    return;

                smartUpdateHelper.Stop();
            }
        }

        private void btnNetErrorClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void btnDownloadErrorClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void btnDownloadErrorTry_Click(object sender, EventArgs e)
        {
            // Restores the downloading texts and resets the bar to 0 before GotoStep starts the
            // download again.
            lblProgressState.Text = downloadInfo;
            btnDownloadCancel.Text = downloadBtnInfo;
            btnDownloadCancel.AdjustTextLayout(LayoutDirection.RightToLeft);
            lblDownloadTotal.Visible = true;

            pbDownload.Value = 0;
            GotoStep(UpdateStep.Download);
        }

        private void btnWhatsNewRemindLater_Click(object sender, EventArgs e)
        {
            // Remind Later clears any recorded skip instead of adding one.
            Configs.CancelSkipVersion();
            this.Close();
        }

        private void btnWhatsNewSkipVersion_Click(object sender, EventArgs e)
        {
            // The form closes first; the skip is recorded only when the helper has newest-version
            // info.
            this.Close();
            NewestVersionInfo nvi = smartUpdateHelper.NewestVersionInfo;
            if (nvi != null)
                Configs.SkipVersion(nvi.NewestVersion);
        }


        private void smartUpdateHelper_UpdateEvent(UpdateArgs updateArgs)
        {
            // The switch runs inside SafeInvoke, so every control update below goes through the
            // form's invoke path.
            SafeInvoke(new MethodInvoker(delegate
            {
                switch (updateArgs.UpdateOperateType)
                {
                    case UpdateOperateState.UpdateChecking:
                        // Automatic checks stay silent; only a manual check shows the form on the
                        // CheckUpdate page.
                        if (!((CheckUpdateArgs)updateArgs).Auto)
                        {
                            Show();
                            GotoStep(UpdateStep.CheckUpdate);
                        }
                        break;
                    case UpdateOperateState.IsNewestVersion:
                        // The NetError page is reused to report that the current version is the
                        // newest.
                        lblNetError.Text = updateLastVersionInfo;
                        Logger.W("IsNewestVersion:");
                        GotoStep(UpdateStep.NetError);
                        Win32Native.BringFormToFront(Handle);
                        break;
                    case UpdateOperateState.HasNewVersion:
                        Show();
                        wbWhatsNew.DocumentText = ((HasNewVersionArgs)updateArgs).WhatsNewText;
                        GotoStep(UpdateStep.WhatsNew);
                        Win32Native.BringFormToFront(Handle);
                        break;
                    case UpdateOperateState.CheckUpdateError:
                        lblNetError.Text = updateFailedInfo;
                        GotoStep(UpdateStep.NetError);
                        Win32Native.BringFormToFront(Handle);
                        break;
                    case UpdateOperateState.PackageDownloading:
                        DownloadProgressChangedArgs dpcEventArgs = (DownloadProgressChangedArgs)updateArgs;
                        // Switches from marquee to blocks once real progress is known. A
                        // ProgressPercentage of 45 sets the bar to 45 and the label to "45%".
                        pbDownload.Style = ProgressBarStyle.Blocks;
                        lblDownloadTotal.Visible = true;
                        lblDownloadTotal.Text = string.Format("{0}/{1}", dpcEventArgs.BytesReceived.GetFileSizeStr(), dpcEventArgs.TotalBytesToReceive.GetFileSizeStr());
                        pbDownload.Value = dpcEventArgs.ProgressPercentage;
                        lblPercent.Text = string.Format("{0}%", dpcEventArgs.ProgressPercentage);
                        break;
                    case UpdateOperateState.PackageDownloadSuccess:
                        pbDownload.Value = pbDownload.Maximum;
                        lblPercent.Text = "100%";
                        lblProgressState.Text = readyInstallInfo;
                        btnDownloadCancel.Text = readyInstallBtnInfo;
                        btnDownloadCancel.AdjustTextLayout(LayoutDirection.RightToLeft);
                        lblDownloadTotal.Visible = false;
                        // Set before Install, so the Cancel button and IsDownloading already treat
                        // the download as complete.
                        downloadSuccess = true;
                        Win32Native.BringFormToFront(Handle);
                        Install();
                        break;
                    case UpdateOperateState.PackageDownloadError:
                        GotoStep(UpdateStep.DownloadError);
                        Win32Native.BringFormToFront(Handle);
                        break;
                    case UpdateOperateState.EndUpdate:
                        // Closes only a loaded form, and only when no other handler has marked the
                        // end event as handled.
                        if (Loaded)
                        {
                            if (!((EndUpdateArgs)updateArgs).IsHandled)
                                this.Close();
                        }
                        break;
                    default:
                        break;
                }
            }));
        }

        private void UpdateForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Clears the helper's updating flag and unsubscribes, so later helper events no longer
            // reach this form.
            smartUpdateHelper.IsUpdating = false;
            smartUpdateHelper.UpdateEvent -= smartUpdateHelper_UpdateEvent;
        }

        private void Install()
        {
            // Asks OK or Cancel while the form is still open. installClose is set before Close so
            // FormClosing does not stop the helper, and the installer starts only after the form
            // has closed and only on OK.
            DialogResult dialogResult = MsgForm.ShowOKCancel(this, installAppRunningInfo, Text);
            installClose = true;
            Close();
            if (dialogResult == DialogResult.OK)
            {
                smartUpdateHelper.StartInstaller();
            }
        }
    }
}
