using System;

namespace SmartUpdateClient
{
    /// <summary>
    /// Being a struct, this is copied on assignment, so changes to a copy do not reach the caller's
    /// value.
    /// </summary>
    public struct UpdateParameter
    {
        #region 属性

        /// <summary>
        /// 补丁更新配置URL
        /// </summary>
        public string UpdateConfigUriFile;
        //完整包配置文件URL
        public string FullUpdateConfigUriFile;
        /// <summary>
        /// 是否全自动更新
        /// </summary>
        public bool Auto;
        /// <summary>
        /// 产品标识符
        /// </summary>
        public string ProductId;
        /// <summary>
        /// 当前软件版本号
        /// </summary>
        public string Version;
        /// <summary>
        /// 客户Email
        /// </summary>
        public string Email;
        /// <summary>
        /// 日志目录
        /// </summary>
        public string LogDir;
        /// <summary>
        /// 统计上传URL
        /// </summary>
        public string URL;
        /// <summary>
        /// 更新状态机事件处理函数
        /// </summary>
        public EventAgrs.UpdateEventHandler UpdateEventHanlder;
        #endregion
    };
}
