/*
 * Checks for a newer version by fetching three XML files in parallel (a patch config, a
 * full-package config and a what's-new document) into fixed temp paths. BeginCheck stores the
 * UpdateParameter and starts the downloads; each completion enters OnDownloaderCompleted, which
 * under a lock records the download type and parses that file. Once all three types are recorded,
 * a NewestVersionInfo is built with a fixed priority: a matching incremental patch, then a newer
 * full package, then the what's-new data. The result is exposed through NewestVersionInfo and
 * announced by CheckFinish.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using SmartUpdateClient.Download;
using SmartUpdateClient.Config;
using SmartUpdateClient.Enums;
using System.ComponentModel;
using SmartUpdate.Common;
using SmartUpdate.Common.UpdateConfig;
using SmartUpdateClient.Language;

namespace SmartUpdateClient.WhatsNew
{
    /// <summary>
    /// 保存服务器返回的综合信息
    /// </summary>
    public class NewestVersionInfo
    {
        /// <summary>
        /// 更新模式
        /// </summary>
        public UpdateMode Mode { set; get; }

        /// <summary>
        /// 是否为全量包升级
        /// 如果是同时存在增量包和全量包这两个升级包，那么是增量升级
        /// 如果只存在增量包，那么是增量包升级
        /// 如果只存在全量包，那么是全量包升级
        /// 对于是否可以增量升级，并没有在该数据结构中体现
        /// </summary>
        public bool IsFullUpdate { set; get; }

        /// <summary>
        /// 是否有新的版本
        /// </summary>
        public bool HasNewVersion { get; set; }

        /// <summary>
        ///  最新的版本的版本号
        /// </summary>
        public string NewestVersion { get; set; }

        /// <summary>
        /// 最新版本的程序地址
        /// </summary>
        public string ExeUrl { set; get; }


        /// <summary>
        /// 更新内容
        /// </summary>
        public string WhatsNewText { set; get; }

        /// <summary>
        /// 该增量包的md5值
        /// </summary>
        public string Verify { set; get; }

        /// <summary>
        /// Update dialog中,点击购买链接,需要在购买平台输入的注册码
        /// </summary>
        public string RegKeyCode { set; get; }

        /// <summary>
        /// whatNew.xml文件中的Confirm值
        /// </summary>
        public string Confirm { set; get; }
    }

    /// <summary>
    /// Starts three downloads at once and raises CheckFinish only after all three have reported,
    /// whether they succeeded or failed; a missing what's-new URL reports at once as cancelled.
    /// </summary>
    public class UpdateChecker
    {
        /// <summary>
        /// Raised from inside the lock on whichever thread delivered the last completion; when the
        /// what's-new URL is missing, that completion is raised synchronously on the thread that
        /// called BeginCheck.
        /// </summary>
        public event EventHandler CheckFinish;

        /// <summary>
        /// Read once when the type is initialized; the three temp paths below embed it, so with an
        /// application name of App the patch config lands at the temp folder's
        /// PatchUpdateConfig_App.xml.
        /// </summary>
        private static readonly string AppName = CustomLanguages.AppName;
        private static readonly string TempFolder = Path.GetTempPath();
        private static readonly string updateConfigFile = Path.Combine(TempFolder, string.Format("PatchUpdateConfig_{0}.xml", AppName));
        private static readonly string whatsNewFile = Path.Combine(TempFolder, string.Format("WhatsNewFile_{0}.xml", AppName));
        private static readonly string fullUpdateConfigFile = Path.Combine(TempFolder, string.Format("FullUpdateConfig_{0}.xml", AppName));

        /// <summary>
        /// 记录checker的下载情況
        /// 当其中包含 PatchConfig,WhatsNew,FullPackageConfig 这三个部分
        /// 是就可以生成NewestVersionInfo对象
        /// </summary>
        private List<DownloadType> checkerRecord = new List<DownloadType>();
        /// <summary>
        /// Guards checkerRecord and the parsed results, because the three download completions may
        /// arrive on different threads.
        /// </summary>
        private object checkerRecordLock = new object();

        /// <summary>
        /// Stays null when all three parsed results are null; otherwise it is created even if
        /// nothing newer is found, with HasNewVersion left false.
        /// </summary>
        private NewestVersionInfo newestVersionInfo;
        public NewestVersionInfo NewestVersionInfo
        {
            get { return newestVersionInfo; }
        }

        /// <summary>
        /// Each is set only by its success handler after a download completed without error or
        /// cancellation; a failed download leaves its field untouched.
        /// </summary>
        private UpdateInfo updateInfo;
        private FullUpdateInfo fullUpdateInfo;
        private WhatsNewContent whatsNew;

        public UpdateChecker()
        {
        }

        private UpdateParameter updateParameter;
        public void BeginCheck(UpdateParameter para)
        {
            // Must be stored before the downloads start, because the completion handlers read
            // Version, and CheckCBSUpdateInfo reads ProductId and Email, from this field.
            updateParameter = para;
            CheckCustomUpdateInfo();
            CheckCBSUpdateInfo();
        }

        /// <summary>
        /// 启动检查工作
        /// 下载增量包配置文件和全量包配置文件
        /// </summary>
        private void CheckCustomUpdateInfo()
        {
            // Constructing the Uri throws on a malformed address before that download starts, and
            // because the calls run in sequence, a throw here also stops the full-package download
            // from being started.
            DownloadUpdateConfig(updateParameter.UpdateConfigUriFile);

            DownloadFullUpdateConfig(updateParameter.FullUpdateConfigUriFile);
        }

        private void CheckCBSUpdateInfo()
        {
            string whatsNewUrl = Configs.GetWhatNewUrl();
            if (!string.IsNullOrEmpty(whatsNewUrl))
            {
                // The configured template receives ProductId at {0}, Version at {1} and Email at
                // {2}.
                whatsNewUrl = string.Format(whatsNewUrl, updateParameter.ProductId, updateParameter.Version, updateParameter.Email);
                Logger.W("DownloadWhatsNew_Start");
                DownloadWhatsNew(whatsNewUrl);
            }
            else
            {
                Logger.W("GetWhatNewUrl()'s return is null or empty!");
                // Recorded as a cancelled download, so the check still finishes with no notes.
                OnDownloaderCompleted(this, new AsyncCompletedEventArgs(null, true, DownloadType.WhatsNew));
            }
        }

        /// <summary>
        /// 下载 告诉我们什么是新的版本的文件
        /// </summary>
        /// <param name="whatsNewUrl"></param>
        private void DownloadWhatsNew(string whatsNewUrl)
        {
            // Each download gets its own WebClientDownload and passes its DownloadType as user
            // state; OnDownloaderCompleted relies on that state to tell the three results apart.
            WebClientDownload downloader = new WebClientDownload();
            downloader.Completed += new AsyncCompletedEventHandler(OnDownloaderCompleted);
            downloader.DownloadFileAsync(new System.Uri(whatsNewUrl), whatsNewFile, DownloadType.WhatsNew);
        }

        /// <summary>
        /// 下载更新配置文件
        /// </summary>
        /// <param name="updateConfigUrl">下载路径地址</param>
        private void DownloadUpdateConfig(string updateConfigUrl)
        {
            WebClientDownload downloader = new WebClientDownload();
            downloader.Completed += new AsyncCompletedEventHandler(OnDownloaderCompleted);
            downloader.DownloadFileAsync(new System.Uri(updateConfigUrl), updateConfigFile, DownloadType.PatchConfig);
        }

        /// <summary>
        /// 下载全量包config文件
        /// </summary>
        /// <param name="fullUpdateConfigUrl">下载路径地址</param>
        private void DownloadFullUpdateConfig(string fullUpdateConfigUrl)
        {
            WebClientDownload downloader = new WebClientDownload();
            downloader.Completed += new AsyncCompletedEventHandler(OnDownloaderCompleted);
            downloader.DownloadFileAsync(new System.Uri(fullUpdateConfigUrl), fullUpdateConfigFile, DownloadType.FullPackageConfig);
        }

        /// <summary>
        /// 检查小工作完成函数
        /// 某个小工作完成之后，检查是否所有的小工作都已经完成，如果都完成了，就开始解析output，获取到newestversioninfo对象
        /// </summary>
        private void OnDownloaderCompleted(object sender, AsyncCompletedEventArgs e)
        {
            lock (checkerRecordLock)
            {
                // A completion without a download type cannot be attributed, so it is ignored and
                // does not count toward the three needed to finish.
                if (e.UserState == null)
                {
                    return;
                }
                // Recorded before parsing so the type counts even when its download failed; a
                // failure only leaves the parsed field unset.
                checkerRecord.Add((DownloadType)e.UserState);
                InitUpdateInfos(e);
                // Completion order does not matter; the combine step runs on whichever completion
                // supplies the last missing type.
                if (checkerRecord.Contains(DownloadType.WhatsNew) &&
                    checkerRecord.Contains(DownloadType.FullPackageConfig) &&
                    checkerRecord.Contains(DownloadType.PatchConfig))
                {
                    //设置优先级次序
                    //无论是增量包还是全量包
                    if (updateInfo != null || fullUpdateInfo != null || whatsNew != null)
                    {
                        newestVersionInfo = new NewestVersionInfo();
                        // IsFullUpdate starts true and doubles as "no incremental patch chosen
                        // yet": only InitNewestVersionInfoByIncrementalPackageInfo sets it false,
                        // which skips the full-package and what's-new fallbacks below.
                        newestVersionInfo.IsFullUpdate = true;

                        //优先通过是否有增量包可以升级
                        if (updateInfo != null)
                        {
                            Package package = GetIncrementalPackageInfo();
                            // A found package flagged FullPackage is not used as a patch; the
                            // check then falls through to the full-package config.
                            if (package != null && !package.FullPackage)
                            {
                                InitNewestVersionInfoByIncrementalPackageInfo(package);
                            }
                        }

                        //其次通过是否有full package文件可以升级
                        if (newestVersionInfo.IsFullUpdate)
                        {
                            bool has = false;
                            if (fullUpdateInfo != null)
                            {
                                has = fullUpdateInfo.HasNewestVersion(updateParameter.Version);
                                if (has)
                                {
                                    InitNewestVersionInfoByFullUpdateInfo(fullUpdateInfo);
                                }
                            }
                            // The what's-new data is used only when the full-package config is
                            // missing or reports nothing newer than the running version.
                            if (!has)
                            {
                                if (whatsNew != null && whatsNew.HasNewVersion)
                                {
                                    InitNewestVersionInfoByCBSUpdateInfo(whatsNew);
                                }
                            }
                        }
                    }

                    if (newestVersionInfo != null && newestVersionInfo.HasNewVersion)
                    {
                        Configs.SetNewVersionInInstallConfig(newestVersionInfo.NewestVersion);
                    }

                    // Fires whether or not anything newer was found; listeners read
                    // NewestVersionInfo, which may be null or have HasNewVersion false.
                    OnCheckFinish();
                }
            }
        }

        private void OnCheckFinish()
        {
            if (CheckFinish != null)
                CheckFinish(this, EventArgs.Empty);
        }

        /// <summary>
        /// 读取每一个检查文件的结果
        /// </summary>
        /// <param name="e"></param>
        private void InitUpdateInfos(AsyncCompletedEventArgs e)
        {
            // Error takes precedence over Cancelled; a cancelled completion without error, such as
            // the one raised for a missing what's-new URL, logs nothing and parses nothing.
            switch ((DownloadType)e.UserState)
            {
                case DownloadType.WhatsNew:
                    if (e.Error != null)
                    {
                        Logger.W("CheckUpdateError:" + e.Error.Message);
                    }
                    else if (!e.Cancelled)
                    {
                        Logger.W("WhatsNewSuccess");
                        OnCheckCBSUpdateSuccess();
                    }
                    break;
                case DownloadType.PatchConfig:
                    if (e.Error != null)
                    {
                        Logger.W("PatchConfigError:" + e.Error.Message);
                    }
                    else if (!e.Cancelled)
                    {
                        Logger.W("PatchConfigSuccess");
                        OnPatchConfigSuccess();
                    }
                    break;
                case DownloadType.FullPackageConfig:
                    if (e.Error != null)
                    {
                        Logger.W("FullPackageConfigError:" + e.Error.Message);
                    }
                    else if (!e.Cancelled)
                    {
                        Logger.W("FullPackageConfigSuccess");
                        OnFullPackageConfigSuccess();
                    }
                    break;
            }
        }

        /// <summary>
        /// 检查更新情況 
        /// cbs 平台的文件下载成功后，执行的工作
        /// </summary>
        private void OnCheckCBSUpdateSuccess()
        {
            // WhatsNewContent.Parse swallows load errors and returns an empty object, so whatsNew
            // is non-null after any successful download, even if the XML is unreadable.
            whatsNew = WhatsNewContent.Parse(whatsNewFile);
        }

        private void OnFullPackageConfigSuccess()
        {
            fullUpdateInfo = FullUpdateInfo.Parse(fullUpdateConfigFile);
        }

        /// <summary>
        /// 解析下载完成的response结果
        /// 获取到增量包用于搞升级的相关信息
        /// </summary>
        private void OnPatchConfigSuccess()
        {
            updateInfo = UpdateInfo.Parse(updateConfigFile);
        }

        private Package GetIncrementalPackageInfo()
        {
            Package newestPackage = null;
            // Needs a patch config whose version is strictly higher than the running one: config
            // 2.1.0 against running 2.0.3 passes, 2.0.3 against 2.0.3 does not; a string Version
            // cannot parse throws here.
            if (updateInfo != null && !string.IsNullOrEmpty(updateInfo.Version) && new Version(updateInfo.Version) > new Version(updateParameter.Version) &&
                updateInfo.Packages != null)
            {
                newestPackage = updateInfo.Packages.Find(
                    delegate(Package item)
                    {
                        return item.CompatibleVersion == updateParameter.Version;
                    }
                );
            }
            return newestPackage;
        }

        private void InitNewestVersionInfoByIncrementalPackageInfo(Package info)
        {
            if (info != null && !info.FullPackage)
            {
                Logger.W("incremental upate");
                newestVersionInfo.HasNewVersion = true;
                newestVersionInfo.ExeUrl = info.URL;
                newestVersionInfo.IsFullUpdate = false;
                newestVersionInfo.NewestVersion = updateInfo.Version;
                newestVersionInfo.Verify = info.Verify;

                if (whatsNew != null && whatsNew.HasNewVersion)
                {
                    Version cbsVersion = new Version(whatsNew.NewestVersion);
                    Version incrementVersion = new Version(updateInfo.Version);
                    if (cbsVersion.Major == incrementVersion.Major &&
                        cbsVersion.Minor == incrementVersion.Minor &&
                        cbsVersion.Build == incrementVersion.Build)
                    {
                        newestVersionInfo.WhatsNewText = whatsNew.WhatsNewText;
                        Logger.W("cbs WhatsNew");
                    }
                }
                // Falls back to notes built from the full-package config when the what's-new notes
                // were absent or belonged to another version.
                if (fullUpdateInfo != null && string.IsNullOrEmpty(newestVersionInfo.WhatsNewText))
                {
                    string whatsNewContent = fullUpdateInfo.GetWhatsNew(updateParameter.Version, 
                                                                        CustomLanguages.INF_MultiVersion, CustomLanguages.INF_OneVersion, CustomLanguages.INF_WhatsNew, CustomLanguages.INF_UpdateVersion);
                    if (!string.IsNullOrEmpty(whatsNewContent))
                    {
                        newestVersionInfo.WhatsNewText = whatsNewContent;
                        Logger.W("fullUpdateInfo WhatsNew");
                    }
                }

                // Unlike the full-package and what's-new paths, which always set ManualNotify, the
                // patch path keeps the mode declared on the package.
                newestVersionInfo.Mode = info.Mode;
            }
        }

        private void InitNewestVersionInfoByFullUpdateInfo(FullUpdateInfo info)
        {
            if (info != null)
            {
                Logger.W("FullUpdateInfo upate");
                newestVersionInfo.HasNewVersion = true;
                newestVersionInfo.ExeUrl = info.FullPackageUrl;
                newestVersionInfo.IsFullUpdate = true;
                newestVersionInfo.NewestVersion = info.NewestVersion;
                if (whatsNew != null && whatsNew.HasNewVersion)
                {
                    Version cbsVersion = new Version(whatsNew.NewestVersion);
                    Version incrementVersion = new Version(info.NewestVersion);
                    if (cbsVersion.Major == incrementVersion.Major &&
                        cbsVersion.Minor == incrementVersion.Minor &&
                        cbsVersion.Build == incrementVersion.Build)
                    {
                        newestVersionInfo.WhatsNewText = whatsNew.WhatsNewText;
                        Logger.W("cbs WhatsNew");
                    }
                }
                // Here the full-package notes are computed even when the what's-new text was
                // already taken, but they are used only if that text is still empty.
                string whatsNewContent = info.GetWhatsNew(updateParameter.Version,
                                                          CustomLanguages.INF_MultiVersion, CustomLanguages.INF_OneVersion, CustomLanguages.INF_WhatsNew, CustomLanguages.INF_UpdateVersion);
                if (string.IsNullOrEmpty(newestVersionInfo.WhatsNewText) && !string.IsNullOrEmpty(whatsNewContent))
                {
                    newestVersionInfo.WhatsNewText = whatsNewContent;
                    Logger.W("fullUpdateInfo WhatsNew");
                }

                newestVersionInfo.Mode = UpdateMode.ManualNotify;
            }
        }

        private void InitNewestVersionInfoByCBSUpdateInfo(WhatsNewContent whatsNew)
        {
            if (whatsNew != null && whatsNew.HasNewVersion)
            {
                Logger.W("cbs upate");
                Logger.W("cbs WhatsNew");
                // RegKeyCode and Confirm are copied only on this path; the patch and full-package
                // paths leave them null.
                newestVersionInfo.HasNewVersion = whatsNew.HasNewVersion;
                newestVersionInfo.ExeUrl = whatsNew.ExeUrl;
                newestVersionInfo.IsFullUpdate = true;
                newestVersionInfo.NewestVersion = whatsNew.NewestVersion;
                newestVersionInfo.WhatsNewText = whatsNew.WhatsNewText;
                newestVersionInfo.RegKeyCode = whatsNew.RegKeyCode;
                newestVersionInfo.Confirm = whatsNew.Confirm;
                newestVersionInfo.Mode = UpdateMode.ManualNotify;
            }
        }
    }
}
