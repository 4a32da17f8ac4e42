/*
 * Runs the client's update flow through one lazily created instance. CheckUpdate opens an
 * UpdateForm and runs an UpdateChecker, then turns the result into UpdateEvent notifications for
 * the caller's handler, which stays attached only while a check runs. DownloadPackage does one of
 * three things: it reuses a finished package, resumes a partial one, or starts a new download. The
 * download runs on a background thread with a resuming downloader that writes each received chunk
 * at its offset into a temp file and mirrors size and offset into Configs. The completed, stopped
 * and cancelled handlers close the stream and save that progress. StartInstaller and
 * StartInstallerSilent then launch SmartUpdateInstaller.exe with arguments built from the package
 * path, the update parameters and the current process id.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Downloader;
using Downloader.DownloadBuilder;
using Downloader.Events;
using Downloader.Utils;
using PEStudio.Frameworks.Compacts.Utilities;
using SmartUpdateClient.Common;
using SmartUpdateClient.Config;
using SmartUpdateClient.EventAgrs;
using SmartUpdateClient.Language;
using SmartUpdateClient.WhatsNew;
using SmartUpdate.Common.Utility;
using PEStudio.Frameworks.Compacts;
using SmartUpdate.Common;
using SmartUpdate.Common.UpdateConfig;

namespace SmartUpdateClient
{
    public class SmartUpdateHelper
    {
        #region Fields

        /// <summary>
        /// Passed to the resuming downloader builder together with the resume offset and the
        /// expected total size.
        /// </summary>
        private const int bufferSize = 4096;
        private static readonly string AppName = CustomLanguages.AppName;
        private static readonly string TempFolder = Path.GetTempPath();

        /// <summary>
        /// Default file names, used only when GetUrlFileName cannot take a name from the package
        /// URL: a zip for patches and an exe for full packages.
        /// </summary>
        private static readonly string defPatchPackageName = string.Format("PatchFile_{0}.zip", AppName);
        private static readonly string defFullPackageName = string.Format("{0}.exe", AppName);
        private static SmartUpdateHelper smartUpdateHelper;
        private FileStream fileStream;
        /// <summary>
        /// Resume position and expected package size in bytes, copied to and from Configs so that a
        /// later DownloadPackage call can continue where the last one ended.
        /// </summary>
        private int lastOffset;
        private int totalFileSize;
        /// <summary>
        /// Set by the stopped handler. While it is true, DataReceived still writes the chunk but
        /// neither flushes, records the offset nor reports progress.
        /// </summary>
        private bool isCanceled;
        /// <summary>
        /// Keeps a second DownloadPackage from starting a parallel download, and makes
        /// CheckUpdateInfo ignore checks and check results while set.
        /// </summary>
        private bool isDownloading;
        private IDownload packageDownloader;
        private UpdateForm updateForm;
        private NewestVersionInfo newestVersionInfo;
        /// <summary>
        /// True from OnBeginUpdate until OnEndCheckUpdate. A CheckUpdateInfo call during that span
        /// only raises another UpdateChecking event.
        /// </summary>
        private bool checkingUpdate;
        private string packageFile;
        private UpdateParameter updateParameter;
        /// <summary>
        /// Serializes the setup part of download threads, from reading the saved offsets to
        /// starting the downloader.
        /// </summary>
        private readonly object initDownloaderLock = new object();
        /// <summary>
        /// Set only when an automatic check downloads an AutoNotify patch by itself.
        /// StartInstallerSilent does nothing unless it is set, and StartInstaller clears it.
        /// </summary>
        private bool isPatchAutoNotify;
        #endregion

        /// <summary>
        /// Private, so instances come only from smartUpdateHelperInstance, which creates one on
        /// first access and returns it afterwards.
        /// </summary>
        private SmartUpdateHelper()
        {
        }

        /// <summary>
        /// 是否有最新的版本
        /// </summary>
        public NewestVersionInfo NewestVersionInfo
        {
            get { return newestVersionInfo; }
        }

        public bool IsUpdating { get; set; }

        static SmartUpdateHelper smartUpdateHelperInstance
        {
            get { return smartUpdateHelper ?? (smartUpdateHelper = new SmartUpdateHelper()); }
        }
        #region Methods



        /// <summary>
        /// 是否正在更新
        /// </summary>
        public static bool AppUpdating
        {
            get
            {
                // Asks only the form. With no form open this reports false even if isDownloading
                // is set.
                if (smartUpdateHelperInstance.updateForm != null
                    && smartUpdateHelperInstance.updateForm.IsDownloading())
                    return true;

                return false;
            }
        }
        /// <summary>
        /// 设置更新周期
        /// </summary>
        /// <param name="intervalDay"></param>
        public static void SetUpdatePeriod(int intervalDay)
        {
            Configs.SetPeriod(intervalDay);
        }

        /// <summary>
        /// 手动、自动检测更新
        /// </summary>
        /// <param name="updateParameter"></param>
        public static void CheckUpdate(UpdateParameter updateParameter)
        {
            // If the form is already loaded, IsUpdateFormShown brings it to the front and the
            // whole check is skipped.
            if (smartUpdateHelperInstance.IsUpdateFormShown())
                return;

            // Automatic checks run only after Configs reports that the update period has passed;
            // manual checks always go on.
            if (updateParameter.Auto && !Configs.BeyondPeriod())
                return;

            try
            {
                // The form is created before the check starts and receives this helper through
                // InitHelper.
                smartUpdateHelperInstance.InitForm();
                smartUpdateHelperInstance.CheckUpdateInfo(updateParameter);
            }
            catch (UpdateFormInitException ex)
            {
                // Only form-initialization failures are caught here, and they are reported only
                // for manual checks. Other exceptions reach the caller.
                if (!updateParameter.Auto)
                {
                    Logger.W(string.Format("CheckUpdateError: {0}, {1}",
                        ex.Message, ex.InnerException ?? ex));

                    smartUpdateHelperInstance.OnUpdateEvent(
                        new UpdateArgs(Enums.UpdateOperateState.CheckUpdateError));
                }
            }
        }

        /// <summary>
        /// The caller's handler from UpdateParameter is added in OnBeginUpdate and removed in
        /// OnEndCheckUpdate, so events raised after the check has ended no longer reach that
        /// handler.
        /// </summary>
        public event UpdateEventHandler UpdateEvent;

        /// <summary>
        /// 暂停
        /// </summary>
        [Obsolete("Stop")]
        public void Pause()
        {
            // Before a download has been built, packageDownloader is null and the call does
            // nothing.
            if (packageDownloader != null)
                packageDownloader.Stop();
        }
        /// <summary>
        /// 停止
        /// </summary>
        public void Stop()
        {
            if (packageDownloader != null)
                packageDownloader.Stop();
        }
        /// <summary>
        /// 继续下载
        /// </summary>
        [Obsolete("Not support", true)]
        public void Resume()
        {
            // Marked obsolete as an error, so any call to it fails to compile.
            if (packageDownloader != null)
                packageDownloader.Start();
        }


        /// <summary>
        /// 下载更新包
        /// </summary>
        public void DownloadPackage()
        {
            string localPackageFile = Configs.UpdatePackageFile;

            // A stored package is reused when its version matches the newest one. A full package
            // is accepted without a hash check, while a patch must match the expected MD5 in
            // Verify.
            if (!String.IsNullOrEmpty(localPackageFile)
                && File.Exists(localPackageFile)
                && newestVersionInfo != null
                && newestVersionInfo.NewestVersion == Configs.UpdateNewestVersion
                && (newestVersionInfo.IsFullUpdate || newestVersionInfo.Verify == FileSecurityUtility.GetMD5HashFromFile(localPackageFile)))
            {
                OnDownloadPackageSuccess(localPackageFile);
                Logger.W("Exists Package.");
            }
            else if (Configs.LastOffset != 0
                     && Configs.LastOffset < Configs.TotalFileSize
                     && File.Exists(localPackageFile)
                     && (newestVersionInfo == null || newestVersionInfo.ExeUrl == Configs.ExeUrl))
            {
                // The default name matters only when GetUrlFileName cannot take a name from the
                // URL.
                DownloadPackage(Configs.ExeUrl,  defFullPackageName);
            }
            else if (newestVersionInfo != null)
            {
                string fileName = newestVersionInfo.IsFullUpdate ? defFullPackageName : defPatchPackageName;
                DownloadPackage(newestVersionInfo.ExeUrl, fileName);
            }
        }

        /// <summary>
        ///  是否有新的版本、获取更新信息
        /// </summary>
        /// <param name="para"></param>
        private void CheckUpdateInfo(UpdateParameter para)
        {
            // Checks are ignored entirely while a download or update is in progress.
            if (isDownloading || IsUpdating)
                return;

            updateParameter = para;
            // When a check is already running, this call raises only its own UpdateChecking event
            // and lets the running check's result serve it; it starts no second checker.
            bool checkRunning = checkingUpdate;
            if (!checkRunning) OnBeginUpdate();
            OnCheckUpdate(para.Auto);
            if (checkRunning) return;

            var checker = new UpdateChecker();

            checker.CheckFinish += (sender, args) =>
            {
                // The result is stored first, so NewestVersionInfo reflects it even when a
                // download or update started meanwhile and the rest of the callback is skipped.
                newestVersionInfo = checker.NewestVersionInfo;

                if (isDownloading || IsUpdating) return;

                // A null result means the check failed. Only manual checks are told about it.
                if (newestVersionInfo == null)
                {
                    if (!updateParameter.Auto)
                    {
                        Logger.W("CheckUpdateError");
                        OnUpdateEvent(new UpdateArgs() { UpdateOperateType = Enums.UpdateOperateState.CheckUpdateError });
                    }
                }
                else
                {
                    bool isSkipVersion = Configs.IsSkipVersion(newestVersionInfo.NewestVersion);
                    // On an automatic check, a version the user chose to skip counts as no new
                    // version; a manual check still offers it.
                    bool isSameAutoNewestVersion = newestVersionInfo.HasNewVersion && isSkipVersion
                                                    && para.Auto;

                    if (!newestVersionInfo.HasNewVersion || isSameAutoNewestVersion)
                    {
                        if (isSkipVersion)
                            Logger.W("IsSkipVersion:" + newestVersionInfo.NewestVersion);

                        if (!updateParameter.Auto)
                        {
                            OnUpdateEvent(new UpdateArgs()
                            {
                                UpdateOperateType = Enums.UpdateOperateState.IsNewestVersion
                            });
                        }
                    }
                    else if (newestVersionInfo.HasNewVersion)
                    {
                        // Patches follow their mode. ManualNotify always offers the update.
                        // AutoNotify downloads quietly on automatic checks and offers on manual
                        // ones. Silent reports the version as newest.
                        if (!newestVersionInfo.IsFullUpdate)
                        {
                            if (newestVersionInfo.Mode == UpdateMode.ManualNotify)
                            {
                                OnUpdateEvent(new HasNewVersionArgs()
                                {
                                    UpdateOperateType = Enums.UpdateOperateState.HasNewVersion,
                                    WhatsNewText = newestVersionInfo.WhatsNewText
                                });
                            }
                            else if (newestVersionInfo.Mode == UpdateMode.AutoNotify)
                            {
                                if (updateParameter.Auto)
                                {
                                    // The flag is set before the download, so StartInstallerSilent
                                    // later knows to launch the installer for this patch.
                                    isPatchAutoNotify = true;
                                    DownloadPackage();
                                }
                                else
                                    OnUpdateEvent(new HasNewVersionArgs()
                                    {
                                        UpdateOperateType = Enums.UpdateOperateState.HasNewVersion,
                                        WhatsNewText = newestVersionInfo.WhatsNewText
                                    });

                            }
                            else if (newestVersionInfo.Mode == UpdateMode.Silent)
                            {
                                OnUpdateEvent(new UpdateArgs() { UpdateOperateType = Enums.UpdateOperateState.IsNewestVersion });
                            }
                        }
                        else if (newestVersionInfo.IsFullUpdate)
                        {
                            // Full updates are always offered, whatever their mode.
                            OnUpdateEvent(new HasNewVersionArgs()
                            {
                                UpdateOperateType = Enums.UpdateOperateState.HasNewVersion,
                                WhatsNewText = newestVersionInfo.WhatsNewText
                            });
                        }
                    }
                }

                // Sent after every handled result. It also records the update time and detaches
                // the caller's handler.
                OnEndCheckUpdate(true);

            };
            checker.BeginCheck(para);
        }

        private bool IsUpdateFormShown()
        {
            // A form counts as shown only once it reports Loaded, not merely when the field is
            // set.
            var formLoaded = (updateForm != null && updateForm.Loaded);

            if (formLoaded)
                CommonTool.BringFormToFront(updateForm.Handle);

            return formLoaded;
        }

        /// <summary>
        /// 初始化下载界面
        /// </summary>
        private void InitForm()
        {
            // Only one form exists at a time; it is reused until closed.
            if (updateForm == null)
            {
                updateForm = new UpdateForm();
                updateForm.InitHelper(this);
                updateForm.FormClosed += updateForm_FormClosed;
            }
        }

        void updateForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Clearing the field lets the next CheckUpdate build a new form, and makes
            // IsDownloadCanceled treat the running download as canceled.
            updateForm = null;
        }

        private bool IsDownloadCanceled()
        {
            // A download counts as canceled when it is flagged, or when its form is missing,
            // disposed or not yet created.
            return isCanceled || updateForm == null || updateForm.IsDisposed || !updateForm.Created;
        }

        /// <summary>
        /// 下载更新文件
        /// </summary>
        /// <param name="packageUrl"></param>
        /// <param name="defFileName"></param>
        private void DownloadPackage(string packageUrl, string defFileName)
        {
            // Only one download runs at a time; a further call returns silently.
            if (isDownloading)
                return;

            isDownloading = true;
            isCanceled = false;
            // Any stream from an earlier download is closed before the new thread opens the file
            // again.
            CloseFileStream();

            var threadDownloader = new Thread(() =>
            {
                try
                {
                    lock (initDownloaderLock)
                    {
                        if (updateForm != null)
                        {
                            // Waits in 100 ms steps until the form reports Created. With no form,
                            // it goes on at once.
                            while (!updateForm.Created)
                            {
                                Thread.Sleep(100);
                            }
                        }

                        totalFileSize = Configs.TotalFileSize;
                        lastOffset = Configs.LastOffset;

                        // Reports the saved progress before any network work. For example, offset
                        // 2048 of 8192 gives 2048*100/8192 = 25%. A total of 0 reports 0 instead
                        // of dividing by zero.
                        OnDownloadPackageProgressChanged(new DownloadProgressChangedArgs()
                        {
                            BytesReceived = lastOffset,
                            TotalBytesToReceive = totalFileSize,
                            ProgressPercentage = totalFileSize==0?0:Convert.ToInt32((lastOffset * 100f) / totalFileSize)
                        });

                        var checker = new DownloadChecker();
                        var result = checker.CheckDownload(new Uri(packageUrl), 2);

                        // A failed probe raises an error event only if the user has not canceled;
                        // either way the thread ends and another download can start.
                        if (!result.Success)
                        {
                            if (!IsDownloadCanceled())
                                OnDownloadPackageError();

                            isDownloading = false;
                            return;
                        }

                        // Cancellation is checked again after the probe, and the thread then ends
                        // without an error event.
                        if (IsDownloadCanceled())
                        {
                            isDownloading = false;
                            return;
                        }

                        int netFileSize = result.Size;
                        // The package goes into the system temp folder. Its path and URL are
                        // stored in Configs, which the resume branch of DownloadPackage reads.
                        packageFile = GetUrlFileName(packageUrl, defFileName);
                        Configs.UpdatePackageFile = packageFile;
                        Configs.ExeUrl = packageUrl;

                        // A true result means the saved state cannot be resumed. The file is
                        // deleted and the download restarts at offset 0 with the size from the
                        // network.
                        if (CheckDownloadInfo(totalFileSize, lastOffset, netFileSize, packageFile))
                        {
                            FileUtility.SafeDeleteFile(packageFile);
                            totalFileSize = netFileSize;
                            lastOffset = 0;
                            Configs.TotalFileSize = netFileSize;
                            Configs.LastOffset = 0;
                        }

                        // OpenOrCreate keeps existing bytes, so resumed chunks land after the part
                        // already written.
                        fileStream = File.Open(packageFile, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);

                        ResumingDownloadBuilder builder = ResumingDownloadBuilder.Create();
                        packageDownloader = builder.Build(new Uri(packageUrl),
                            bufferSize, lastOffset, totalFileSize);

                        // Handlers are attached before Start so that no event is missed.
                        packageDownloader.DataReceived += packageDownloader_DataReceived;
                        packageDownloader.DownloadCompleted += packageDownloader_DownloadCompleted;
                        packageDownloader.DownloadStopped += packageDownloader_DownloadStopped;
                        packageDownloader.DownloadCancelled += packageDownloader_DownloadCancelled;

                        packageDownloader.Start();
                    }
                }
                catch
                {
                    // Any setup exception resets the flag, closes the file and reports an error
                    // unless the download was canceled. Catching here also stops the exception
                    // from leaving the thread, which would end the process.
                    isDownloading = false;
                    CloseFileStream();
                    if (!IsDownloadCanceled())
                        OnDownloadPackageError();
                }
            });

            // A background thread does not keep the process alive once the application exits.
            threadDownloader.IsBackground = true;
            threadDownloader.Start();
        }

        private void packageDownloader_DownloadCancelled(DownloadCancelledEventArgs args)
        {
            // Progress is saved before the error event, so a later call can still resume.
            isDownloading = false;
            CloseFileStream();
            SaveConfig();
            OnDownloadPackageError();
        }
        private void packageDownloader_DownloadStopped(DownloadEventArgs args)
        {
            // Stopping is treated as a user cancel: progress is saved and no error event is
            // raised.
            isCanceled = true;
            isDownloading = false;
            CloseFileStream();
            SaveConfig();
        }
        private void packageDownloader_DownloadCompleted(DownloadEventArgs args)
        {
            // The offset is set to the full size. A total of 0 leaves it at 0, which is then
            // reported as an error.
            lastOffset = totalFileSize;
            CloseFileStream();
            // Saves the finished size and offset first; after the success or error event both are
            // reset to 0 and saved again, so the next download does not try to resume.
            SaveConfig();

            isDownloading = false;
            if (lastOffset == 0)
                OnDownloadPackageError();
            else
                OnDownloadPackageSuccess();

            lastOffset = 0;
            totalFileSize = 0;
            SaveConfig();
        }

        private void packageDownloader_DataReceived(DownloadDataReceivedEventArgs args)
        {
            // If the write fails, the chunk is not flushed and neither progress nor the offset in
            // Configs advances.
            lastOffset = args.Offset;

            if (StreamUtility.WriteBuffer2File(fileStream, lastOffset,
                                                args.Data, args.Count))
            {
                if (isCanceled) return;

                fileStream.Flush();
                // The offset goes to Configs only after the flush, so a recorded offset never runs
                // ahead of bytes on disk.
                Configs.LastOffset = lastOffset;

                OnDownloadPackageProgressChanged(new DownloadProgressChangedArgs()
                {
                    BytesReceived = lastOffset,
                    TotalBytesToReceive = totalFileSize,
                    ProgressPercentage = totalFileSize==0?0:Convert.ToInt32((lastOffset * 100f) / totalFileSize)
                });
            }
        }

        private bool CheckDownloadInfo(int totalFileSize, int offset, int netFileSize, string filePath)
        {
            // Returns false (resume) only if the network size is nonzero, the saved total equals
            // it, the offset fits and the file exists with a length between the offset and that
            // size. For example, net 8192, saved 8192, offset 4096 and local 4096 resumes. A
            // server size of 9000 restarts.
            if (netFileSize != 0
                && totalFileSize == netFileSize
                && offset <= netFileSize
                && File.Exists(filePath))
            {
                var localFileInfo = new FileInfo(filePath);
                var localFileSize = Convert.ToInt32(localFileInfo.Length);

                if (localFileSize <= netFileSize && localFileSize >= offset)
                    return false;
            }

            return true;
        }

        private static string GetUrlFileName(string packageUrl, string defName)
        {
            try
            {
                // Takes the text after the last slash of the URL, so a URL ending in
                // "/dl/App_2.zip" maps to App_2.zip in the temp folder. The default name is used
                // only if Path.GetFileName or Path.Combine throws.
                return Path.Combine(TempFolder, Path.GetFileName(packageUrl));
            }
            catch
            {
                return Path.Combine(TempFolder, defName);
            }
        }

        private void SaveConfig()
        {
            Configs.TotalFileSize = totalFileSize;
            Configs.LastOffset = lastOffset;
        }

        private void CloseFileStream()
        {
            // Safe to call repeatedly; the field is nulled so later calls do nothing.
            if (fileStream != null)
            {
                fileStream.Close();
                fileStream = null;
            }
        }

        /// <summary>
        /// 下载更新包相关
        /// </summary>
        /// <param name="e"></param>
        private void OnDownloadPackageProgressChanged(DownloadProgressChangedArgs e)
        {
            // The downloader's progress is re-sent tagged as PackageDownloading.
            OnUpdateEvent(new DownloadProgressChangedArgs()
            {
                UpdateOperateType = Enums.UpdateOperateState.PackageDownloading,
                BytesReceived = e.BytesReceived,
                TotalBytesToReceive = e.TotalBytesToReceive,
                ProgressPercentage = e.ProgressPercentage
            });
        }

        private void OnDownloadPackageSuccess()
        {
            // A resumed package of another version than the newest is recorded with no version.
            Configs.WriteDownloadCompleteInfo(packageFile, newestVersionInfo.ExeUrl == Configs.ExeUrl ? newestVersionInfo.NewestVersion : null,
                updateParameter.Email, newestVersionInfo.RegKeyCode, newestVersionInfo.Confirm, false);
            OnDownloadPackageSuccess(packageFile);
        }

        /// <summary>
        /// Also used directly for a reused package. The success event goes only to manual checks or
        /// full updates, so a quietly downloaded automatic patch stays silent until
        /// StartInstallerSilent.
        /// </summary>
        private void OnDownloadPackageSuccess(string downloadPackageFile)
        {
            packageFile = downloadPackageFile;

            if (!updateParameter.Auto || newestVersionInfo.IsFullUpdate)
            {
                OnUpdateEvent(new UpdateArgs()
                {
                    UpdateOperateType = Enums.UpdateOperateState.PackageDownloadSuccess
                });
            }
        }

        private void OnDownloadPackageError()
        {
            OnUpdateEvent(new UpdateArgs() { UpdateOperateType = Enums.UpdateOperateState.PackageDownloadError });
        }

        /// <summary>
        /// 是否有更新相关
        /// </summary>
        /// <param name="auto"></param>
        private void OnCheckUpdate(bool auto)
        {
            OnUpdateEvent(new CheckUpdateArgs() { UpdateOperateType = Enums.UpdateOperateState.UpdateChecking, Auto = auto });
        }

        private void OnBeginUpdate()
        {
            // Attaches the caller's handler from UpdateParameter for the span of the check.
            checkingUpdate = true;
            UpdateEvent += updateParameter.UpdateEventHanlder;
        }

        private void OnEndCheckUpdate(bool isHandled)
        {
            OnUpdateEvent(new EndUpdateArgs()
            {
                IsHandled = isHandled,
                UpdateOperateType = Enums.UpdateOperateState.EndUpdate
            });
            Configs.UpdateLastUpdateTime();
            checkingUpdate = false;
            UpdateEvent -= updateParameter.UpdateEventHanlder;
        }

        private void OnUpdateEvent(UpdateArgs args)
        {
            // Handlers run on the raising thread, which for download setup is the background
            // download thread, not the UI thread.
            if (UpdateEvent != null)
                UpdateEvent(args);
        }

        /// <summary>
        /// 退出程序并启动安装程序
        /// </summary>
        /// <returns></returns>
        public Process StartInstaller()
        {
            isPatchAutoNotify = false;
            // If any handler sets Cancel during Application.Exit, no installer starts and null is
            // returned.
            var cancelArgs = new CancelEventArgs(false);
            bool exitFailed = false;

            try
            {
                Application.Exit(cancelArgs);
            }
            catch (Exception)
            {
                exitFailed = true;
            }

            if (!cancelArgs.Cancel)
            {
                // If the first exit attempt threw, a plain Application.Exit is tried before
                // launching.
                if (exitFailed)
                    Application.Exit();

                if (File.Exists(packageFile))
                    return StartInstallerProcess(GetArguments());
            }

            return null;
        }

        public static void StartInstallerSilent(bool crashExceptionClose)
        {
            // Acts only after an automatic AutoNotify patch download. In every other case nothing
            // is launched.
            if (!smartUpdateHelperInstance.isPatchAutoNotify)
                return;

            if (crashExceptionClose)
            {
                // After a crash-related close, only Configs.InitUpdateLastUpdateTime is called and
                // no installer starts.
                Configs.InitUpdateLastUpdateTime();
                return;
            }

            NewestVersionInfo versionInfo = smartUpdateHelperInstance.NewestVersionInfo;
            string arguments = smartUpdateHelperInstance.GetArguments();
            // Adds the package URL and its Verify value to the common arguments.
            arguments = string.Format("{0} -pckurl \"{1}\" -verify {2}",
                arguments, EscapeArgument(versionInfo.ExeUrl), versionInfo.Verify);
            StartInstallerProcess(arguments);
        }

        private string GetArguments()
        {
            // For example: -ver 1.2 -pck "C:\Temp\App.zip" -urls "..." -lan en. Only the package
            // path, URL and log directory pass through EscapeArgument.
            string arguments = string.Format("-ver {0} -pck \"{1}\" -urls \"{2}\" -lan {3}",
                updateParameter.Version, EscapeArgument(packageFile), EscapeArgument(updateParameter.URL), Configs.Language);

            try
            {
                // The relative file name is resolved against the current working directory. Any
                // error while checking it simply omits -debug.
                if (File.Exists("SmartupdateDebug.config"))
                    arguments += " -debug";
            }
            catch
            {
            }

            // The current process id goes to the installer with -pid.
            arguments = arguments + " -pid " + Process.GetCurrentProcess().Id.ToString();

            if (updateParameter.LogDir != null)
                arguments = arguments + " -logdir \"" + EscapeArgument(updateParameter.LogDir) + "\"";

            return arguments;
        }

        private static string EscapeArgument(string value)
        {
            // Strips embedded quotes and doubles a trailing backslash, so that in a quoted
            // argument C:\logs\ becomes "C:\logs\\" and the closing quote is not read as escaped.
            if (string.IsNullOrEmpty(value))
                return value;

            value = value.Replace("\"", string.Empty);
            return value.EndsWith("\\") ? value + "\\" : value;
        }

        private static Process StartInstallerProcess(string arguments)
        {
            Process process = null;

            try
            {
                // The installer is looked up in the application's base directory, and launched
                // through the shell.
                var startInfo = new ProcessStartInfo(
                    Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SmartUpdateInstaller.exe"), arguments)
                {
                    UseShellExecute = true
                };
                process = Process.Start(startInfo);
                // Downloaded-version info is cleared only after Process.Start returns without
                // throwing. A failure is logged and null is returned.
                Configs.ClearDownloadedVersionRegInfo();
            }
            catch (Exception ex)
            {
                Logger.W("StartInstallerError: " + ex.Message);
            }

            return process;
        }
        #endregion
    }
}
