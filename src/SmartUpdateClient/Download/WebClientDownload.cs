using System;
using System.ComponentModel;
using System.Net;
using SmartUpdateClient.Enums;

namespace SmartUpdateClient.Download
{
    /// <summary>
    /// 通过WebClient异步下载文件
    /// </summary>
    internal class WebClientDownload
    {
        /// <summary>
        /// Raised with the WebClient's completion arguments; their UserState is the DownloadType.
        /// </summary>
        public event AsyncCompletedEventHandler Completed;

        /// <summary>
        /// 下载文件
        /// </summary>
        public void DownloadFileAsync(Uri address, string fileName, DownloadType type)
        {
            WebClient webClient = new WebClient();
            webClient.DownloadFileCompleted += (sender, e) =>
            {
                webClient.Dispose();
                if (Completed != null)
                    Completed(this, e);
            };
            webClient.DownloadFileAsync(address, fileName, type);
        }
    }
}
