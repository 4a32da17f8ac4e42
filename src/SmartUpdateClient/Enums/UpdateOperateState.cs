using System.ComponentModel;

namespace SmartUpdateClient.Enums
{
    /// <summary>
    /// 更新操作状态
    /// </summary>
    public enum UpdateOperateState
    {
        /// <summary>
        /// 开始更新
        /// </summary>
	    [Description("BeginUpdate")]
        BeginUpdate = 0,

        /// <summary>
        /// 正在检查更新
        /// </summary>
	    [Description("UpdateChecking")]
        UpdateChecking = 1,

        /// <summary>
        /// 是最新版
        /// </summary>
	    [Description("IsNewestVersion")]
        IsNewestVersion = 2,

        /// <summary>
        /// 有新版
        /// </summary>
	    [Description("HasNewVersion")]
        HasNewVersion = 3,

        /// <summary>
        /// 检查更新失败
        /// </summary>
	    [Description("CheckUpdateError")]
        CheckUpdateError = 4,

        /// <summary>
        /// 包文件下载中
        /// </summary>
	    [Description("PackageDownloading")]
        PackageDownloading = 5,

        /// <summary>
        /// 包文件下载成功
        /// </summary>
	    [Description("PackageDownloadSuccess")]
        PackageDownloadSuccess = 6,

        /// <summary>
        /// 包文件下载失败
        /// </summary>
	    [Description("PackageDownloadError")]
        PackageDownloadError = 7,

        /// <summary>
        /// 结束更新
        /// </summary>
	    [Description("EndUpdate")]
        EndUpdate = 8,
    }
}
