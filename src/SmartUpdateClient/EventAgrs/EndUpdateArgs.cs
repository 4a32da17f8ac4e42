namespace SmartUpdateClient.EventAgrs
{
    /// <summary>
    /// 结束更新回调参数
    /// </summary>
    public class EndUpdateArgs : UpdateArgs
    {
        /// <summary>
        /// 是否已处理
        /// </summary>
        public bool IsHandled { get; set; }
    }
}
