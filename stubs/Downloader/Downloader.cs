// Stand-in for the resuming HTTP downloader library that SmartUpdateHelper uses, which can't be had
// here: the members SmartUpdateHelper calls, doing the real work over HttpWebRequest.
using System;
using System.IO;
using System.Net;
using System.Threading;
using Downloader.Events;

namespace Downloader
{
    /// <summary>
    /// A download that runs on a background thread and reports what it receives.
    /// </summary>
    public interface IDownload
    {
        event Action<DownloadDataReceivedEventArgs> DataReceived;
        event Action<DownloadEventArgs> DownloadCompleted;
        event Action<DownloadEventArgs> DownloadStopped;
        event Action<DownloadCancelledEventArgs> DownloadCancelled;

        void Start();
        void Stop();
    }

    /// <summary>
    /// Reads a URL from an offset in buffers, resuming from what it has after a network error.
    /// </summary>
    internal class ResumingDownload : IDownload
    {
        private const int maxRetries = 3;
        private readonly Uri url;
        private readonly int bufferSize;
        private readonly int maxReadBytes;
        private int position;
        private volatile bool stopped;
        private HttpWebRequest request;

        public ResumingDownload(Uri url, int bufferSize, int offset, int maxReadBytes)
        {
            this.url = url;
            this.bufferSize = bufferSize;
            this.position = offset;
            this.maxReadBytes = maxReadBytes;
        }

        public event Action<DownloadDataReceivedEventArgs> DataReceived;
        public event Action<DownloadEventArgs> DownloadCompleted;
        public event Action<DownloadEventArgs> DownloadStopped;
        public event Action<DownloadCancelledEventArgs> DownloadCancelled;

        public void Start()
        {
            Thread thread = new Thread(Run);
            thread.IsBackground = true;
            thread.Start();
        }

        public void Stop()
        {
            stopped = true;
            HttpWebRequest current = request;
            if (current != null)
            {
                current.Abort();
            }
        }

        private void Run()
        {
            int failures = 0;
            while (true)
            {
                bool completed = false;
                try
                {
                    completed = ReadFromPosition();
                }
                catch (Exception ex)
                {
                    if (!stopped && (ex is WebException || ex is IOException) && ++failures <= maxRetries)
                    {
                        Thread.Sleep(200);
                        continue;
                    }
                    if (!stopped)
                    {
                        Raise(DownloadCancelled, new DownloadCancelledEventArgs());
                        return;
                    }
                }
                Raise(completed ? DownloadCompleted : DownloadStopped, new DownloadEventArgs());
                return;
            }
        }

        /// <summary>
        /// Reads from the current position to the end; false when stopped on the way.
        /// </summary>
        private bool ReadFromPosition()
        {
            request = (HttpWebRequest)WebRequest.Create(url);
            if (position > 0)
            {
                request.AddRange(position);
            }
            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            using (Stream stream = response.GetResponseStream())
            {
                // A server that ignores the range sends the whole file: skip what is already here.
                int skip = response.StatusCode == HttpStatusCode.PartialContent ? 0 : position;
                byte[] buffer = new byte[bufferSize];
                while (!stopped && (maxReadBytes <= 0 || position < maxReadBytes))
                {
                    int count = stream.Read(buffer, 0, buffer.Length);
                    if (count == 0)
                    {
                        break;
                    }
                    if (skip > 0)
                    {
                        int skipped = Math.Min(skip, count);
                        skip -= skipped;
                        count -= skipped;
                        Buffer.BlockCopy(buffer, skipped, buffer, 0, count);
                        if (count == 0)
                        {
                            continue;
                        }
                    }
                    if (maxReadBytes > 0)
                    {
                        count = Math.Min(count, maxReadBytes - position);
                    }
                    byte[] data = new byte[count];
                    Buffer.BlockCopy(buffer, 0, data, 0, count);
                    Raise(DataReceived, new DownloadDataReceivedEventArgs(data, count, position));
                    position += count;
                }
            }
            if (!stopped && maxReadBytes > 0 && position < maxReadBytes)
            {
                throw new IOException("The connection closed before the end of the file.");
            }
            return !stopped;
        }

        private static void Raise<T>(Action<T> handler, T args)
        {
            if (handler != null)
            {
                handler(args);
            }
        }
    }
}

namespace Downloader.DownloadBuilder
{
    public class ResumingDownloadBuilder
    {
        public static ResumingDownloadBuilder Create()
        {
            return new ResumingDownloadBuilder();
        }

        /// <summary>
        /// A download of url from offset up to maxReadBytes, read in buffers of bufferSize.
        /// </summary>
        public IDownload Build(Uri url, int bufferSize, int offset, int maxReadBytes)
        {
            return new ResumingDownload(url, bufferSize, offset, maxReadBytes);
        }
    }
}

namespace Downloader.Events
{
    public class DownloadEventArgs : EventArgs
    {
    }

    public class DownloadCancelledEventArgs : DownloadEventArgs
    {
    }

    public class DownloadDataReceivedEventArgs : DownloadEventArgs
    {
        public DownloadDataReceivedEventArgs(byte[] data, int count, int offset)
        {
            Data = data;
            Count = count;
            Offset = offset;
        }

        public byte[] Data { get; private set; }

        public int Count { get; private set; }

        /// <summary>
        /// Where this buffer starts in the file.
        /// </summary>
        public int Offset { get; private set; }
    }
}

namespace Downloader.Utils
{
    public class DownloadCheckResult
    {
        public bool Success { get; set; }

        public int Size { get; set; }
    }

    public class DownloadChecker
    {
        /// <summary>
        /// Asks the server for the file's length, up to tries attempts.
        /// </summary>
        public DownloadCheckResult CheckDownload(Uri url, int tries)
        {
            for (int attempt = 0; attempt < tries; attempt++)
            {
                try
                {
                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                    request.Method = "HEAD";
                    using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                    {
                        return new DownloadCheckResult { Success = true, Size = (int)response.ContentLength };
                    }
                }
                catch (WebException)
                {
                }
            }
            return new DownloadCheckResult();
        }
    }
}
