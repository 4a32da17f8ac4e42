namespace SmartUpdateClient.EventAgrs
{
    /// <summary>
    /// 有新版本回调参数
    /// </summary>
    public class HasNewVersionArgs : UpdateArgs
    {
        /// <summary>
        /// 更新内容
        /// </summary>
        public string WhatsNewText { get; set; }
    }
}
