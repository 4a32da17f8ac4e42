using System.ComponentModel;

namespace SmartUpdateClient.Enums
{
    /// <summary>
    /// Numbering starts at 1, so the default value 0 of this enum matches no named step.
    /// </summary>
    public enum UpdateStep
    {
        /// <summary>
        /// 检查更新
        /// </summary>
        [Description("CheckUpdate")]
        CheckUpdate = 1,
        /// <summary>
        /// 下载更新内容
        /// </summary>
        [Description("WhatsNew")]
        WhatsNew,
        /// <summary>
        /// 下载补丁与安装
        /// </summary>
        [Description("Download")]
        Download,
        /// <summary>
        /// 下载失败
        /// </summary>
        [Description("DownloadError")]
        DownloadError,
        /// <summary>
        /// 网络异常，一种可能是指目标站点异常了
        /// </summary>
        [Description("NetError")]
        NetError,
    }
}
