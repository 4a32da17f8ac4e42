using System.ComponentModel;

namespace SmartUpdateClient.Enums
{
    /// <summary>
    /// 下载类型
    /// </summary>
    enum DownloadType
    {
        /// <summary>
        /// 更新日志
        /// </summary>
        [Description("Wil")]
        WhatsNew,
        /// <summary>
        /// 增量更新补丁描述文件
        /// </summary>
        [Description("Cfgp")]
        PatchConfig,
        /// <summary>
        /// 增量或统一完整包
        /// </summary>
        [Description("Pat")]
        Package,
        /// <summary>
        /// 完整包描述文件
        /// </summary>
        [Description("Cfgf")]
        FullPackageConfig,
    }
}
