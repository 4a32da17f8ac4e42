namespace SmartUpdateClient.EventAgrs
{
    /// <summary>
    /// 下载进度回调参数
    /// </summary>
    public class DownloadProgressChangedArgs : UpdateArgs
    {
        /// <summary>
        /// 已接收字节数
        /// </summary>
        public long BytesReceived { get; set; }

        /// <summary>
        /// 总字节数
        /// </summary>
        public long TotalBytesToReceive { get; set; }

        /// <summary>
        /// 进度百分比
        /// </summary>
        public int ProgressPercentage { get; set; }
    }
}
