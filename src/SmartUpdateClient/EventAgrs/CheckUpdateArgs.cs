namespace SmartUpdateClient.EventAgrs
{
    /// <summary>
    /// 检查更新回调参数
    /// </summary>
    public class CheckUpdateArgs : UpdateArgs
    {
        /// <summary>
        /// 是否自动检查
        /// </summary>
        public bool Auto { get; set; }
    }
}
