/*
 * Supplies the updater's user-visible strings: each public static property pairs a fixed resource
 * id with an English fallback and passes both to GetText, which looks the text up through
 * ML.GetText and turns escaped line breaks into real ones. Nothing is cached here, so each
 * property read performs a fresh lookup. Some callers copy these properties into static readonly
 * fields, which fixes the value at the moment that class is initialized.
 */
using System;
using WUL.Localization;

namespace SmartUpdateClient.Language
{
    internal class CustomLanguages
    {
        #region 应用程序名称的id和默认值
        /// <summary>
        /// Each Id constant is the lookup key handed to ML.GetText, and the paired Def or String
        /// constant is the fallback text passed with it; changing an id changes which resource
        /// entry is read.
        /// </summary>
        private const string AppNameId = "Info_AppName";
        private const string AppNameDef = "Syromex PDFelement";
        #endregion

        #region ok按钮配置
        private const string Info_OkId = "Info_Ok";
        private const string OkString = "OK";
        #endregion

        #region cancel按钮配置
        private const string Info_CancelId = "Info_Cancel";
        private const string CancelString = "Cancel";
        #endregion

        #region abort按钮配置
        private const string Info_AbortId = "Info_Abort";
        private const string AbortString = "Abort";
        #endregion

        #region igore按钮配置
        /// <summary>
        /// The id keeps the spelling Info_Igore, and the property of the same name uses it; the
        /// lookup key is this exact string, not the IgnoreString text.
        /// </summary>
        private const string Info_IgoreId = "Info_Igore";
        private const string IgnoreString = "Ignore";
        #endregion

        #region retry按钮配置
        private const string Info_RetryId = "Info_Retry";
        private const string RetryString = "Retry";
        #endregion

        #region yes按钮配置
        private const string Info_YesId = "Info_Yes";
        private const string YesString = "Yes";
        #endregion

        #region no按钮配置
        private const string Info_NoId = "Info_No";
        private const string NoString = "No";
        #endregion

        #region 是否取消更新
        private const string INF_AreyousurecancelId = "INF_Areyousurecancel";
        private const string INF_AreyousurecancelDef = "Are you sure you want to cancel the update?";
        #endregion

        #region 更新正在下载配置
        private const string INF_UpdateDownloadingId = "INF_UpdateDownloading";
        private const string INF_UpdateDownloadingDef = "Downloading update, please wait...";
        #endregion

        #region 已经准备安装
        private const string INF_ReadyInstallId = "INF_ReadyInstall";
        private const string INF_ReadyInstallDef = "Ready to install.";
        #endregion

        #region 下载过程中的cancel按钮id和默认值
        /// <summary>
        /// Kept apart from Info_CancelId so the cancel button shown during a download can carry
        /// different wording from the generic Cancel caption, although both default to the same
        /// English text.
        /// </summary>
        private const string INF_DownloadCancelBtnId = "INF_DownloadCancelBtn";
        private const string INF_DownloadCancelBtnDef = "Cancel";
        #endregion

        #region 下载完毕的install 按钮id和默认值
        private const string INF_ReadyInstallBtnId = "INF_ReadyInstallBtn";
        private const string INF_ReadyInstallBtnDef = "Install and Relaunch";
        #endregion

        #region 下载更新失败xml文件配置
        private const string INF_UpdateFaildToDownladXMLId = "INF_UpdateFaildToDownladXML";
        private const string INF_UpdateFaildToDownladXMLDef = "Update failed. Please check if the Internet connection is correct.";
        #endregion

        #region 当前已经是最新版本
        private const string INF_UpdateLastVersionId = "INF_UpdateLastVersion";
        private const string INF_UpdateLastVersionDef = "You have the latest version now. No update is available at this time.";
        #endregion

        #region 检查新版本配置
        private const string INF_UpdateConnectServerId = "INF_UpdateConnectServer";
        private const string INF_UpdateConnectServerDef = "Checking new version.";
        #endregion

        #region 应用程序正在运行，点击ok结束运行安装新版本
        private const string INF_InstallAppRunningInfoId = "INF_InstallAppRunningInfo";
        /// <summary>
        /// The default text names the OK and Cancel buttons, so a translation should stay
        /// consistent with the Info_Ok and Info_Cancel captions.
        /// </summary>
        private const string INF_InstallAppRunningInfoDef = "The program is running. Please click OK to terminate the program and install the new version. Click Cancel to install it next time.";
        #endregion

        #region 多个新版本提示
        /// <summary>
        /// INF_MultiVersion and INF_OneVersion are alternatives: the what's-new HTML heading uses
        /// the first when the version list holds more than one entry and the second otherwise,
        /// including when the list is empty.
        /// </summary>
        private const string INF_MultiVersionId = "INF_MultiVersion";
        private const string INF_MultiVersionDef = "Find new versions. You can update to the lastest version. Would you like to update now?";
        #endregion

        #region 一个新版本提示
        private const string INF_OneVersionId = "INF_OneVersion";
        private const string INF_OneVersionDef = "A new version is available. Would you like to update now?";
        #endregion

        #region 新版本概述
        private const string INF_WhatsNewId = "INF_WhatsNew";
        private const string INF_WhatsNewDef = "What's new";
        #endregion

        #region 版本号
        /// <summary>
        /// Label placed before each version number in the what's-new HTML, giving headings such as
        /// "Version 2.1:" with the English default.
        /// </summary>
        private const string INF_UpdateVersionId = "INF_UpdateVersion";
        private const string INF_UpdateVersionDef = "Version";
        #endregion






        #region properties


        /// <summary>
        /// 用于取得配置文件中对应的文本内容
        /// </summary>
        /// <param name="textId"></param>
        /// <param name="defText"></param>
        /// <returns></returns>
        public static string GetText(string textId, string defText)
        {
            // Replaces the two-character sequence backslash plus n with CR LF, so resource text
            // stored as "Line one\nLine two" with a literal backslash comes back as two lines; a
            // real newline already in the text is left as it is.
            return ML.GetText(textId, defText).Replace("\\n", "\r\n");
        }

        /// <summary>
        /// Besides display, this value names the temp files that UpdateChecker downloads into; that
        /// class reads it once into a static field, so a later language change does not rename
        /// those files.
        /// </summary>
        public static string AppName
        {
            get { return GetText(AppNameId, AppNameDef); }
        }

        public static string Info_Ok
        {
            get { return GetText(Info_OkId, OkString); }
        }

        public static string Info_Cancel
        {
            get { return GetText(Info_CancelId, CancelString); }
        }

        public static string Info_Abort
        {
            get { return GetText(Info_AbortId, AbortString); }
        }

        public static string Info_Igore
        {
            get { return GetText(Info_IgoreId, IgnoreString); }
        }

        public static string Info_Retry
        {
            get { return GetText(Info_RetryId, RetryString); }
        }

        public static string Info_Yes
        {
            get { return GetText(Info_YesId, YesString); }
        }

        public static string Info_No
        {
            get { return GetText(Info_NoId, NoString); }
        }

        public static string INF_Areyousurecancel
        {
            get { return GetText(INF_AreyousurecancelId, INF_AreyousurecancelDef); }
        }

        public static string INF_UpdateDownloading
        {
            get { return GetText(INF_UpdateDownloadingId, INF_UpdateDownloadingDef); }
        }

        public static string INF_ReadyInstall
        {
            get { return GetText(INF_ReadyInstallId, INF_ReadyInstallDef); }
        }

        public static string INF_DownloadCancelBtn
        {
            get { return GetText(INF_DownloadCancelBtnId, INF_DownloadCancelBtnDef); }
        }

        public static string INF_ReadyInstallBtn
        {
            get { return GetText(INF_ReadyInstallBtnId, INF_ReadyInstallBtnDef); }
        }

        public static string INF_UpdateFaildToDownladXML
        {
            get { return GetText(INF_UpdateFaildToDownladXMLId, INF_UpdateFaildToDownladXMLDef); }
        }

        public static string INF_UpdateLastVersion
        {
            get { return GetText(INF_UpdateLastVersionId, INF_UpdateLastVersionDef); }
        }

        public static string INF_UpdateConnectServer
        {
            get { return GetText(INF_UpdateConnectServerId, INF_UpdateConnectServerDef); }
        }

        public static string INF_InstallAppRunningInfo
        {
            get { return GetText(INF_InstallAppRunningInfoId, INF_InstallAppRunningInfoDef); }
        }

        public static string INF_MultiVersion
        {
            get { return GetText(INF_MultiVersionId, INF_MultiVersionDef); }
        }

        public static string INF_OneVersion
        {
            get { return GetText(INF_OneVersionId, INF_OneVersionDef); }
        }

        public static string INF_WhatsNew
        {
            get { return GetText(INF_WhatsNewId, INF_WhatsNewDef); }
        }

        public static string INF_UpdateVersion
        {
            get { return GetText(INF_UpdateVersionId, INF_UpdateVersionDef); }
        }
        #endregion
    }
}
