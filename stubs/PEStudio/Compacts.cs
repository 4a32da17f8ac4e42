// Stand-in for the parts of the PEStudio.Frameworks.Compacts framework that SmartUpdateClient uses
// (its log hook and two file utilities), which can't be had here.
using System;
using System.IO;
using PEStudio.Frameworks.Compacts.LightLogs;

namespace PEStudio.Frameworks.Compacts
{
    public static class Global
    {
        /// <summary>
        /// The log the host sets; null when it sets none, and then nothing is logged.
        /// </summary>
        public static ILog Log { get; set; }
    }
}

namespace PEStudio.Frameworks.Compacts.LightLogs
{
    public interface ILog
    {
        /// <summary>
        /// Logs an information message under a tag.
        /// </summary>
        void I(string tag, string msg);
    }
}

namespace PEStudio.Frameworks.Compacts.Utilities
{
    public static class FileUtility
    {
        /// <summary>
        /// Deletes the file if it is there; IO errors are swallowed.
        /// </summary>
        public static void SafeDeleteFile(string path)
        {
            try
            {
                if (File.Exists(path))
                {
                    File.Delete(path);
                }
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
        }
    }

    public static class StreamUtility
    {
        /// <summary>
        /// Writes count bytes of data at offset; false on an IO error.
        /// </summary>
        public static bool WriteBuffer2File(FileStream stream, int offset, byte[] data, int count)
        {
            try
            {
                stream.Seek(offset, SeekOrigin.Begin);
                stream.Write(data, 0, count);
                return true;
            }
            catch (IOException)
            {
                return false;
            }
            catch (ObjectDisposedException)
            {
                return false;
            }
        }
    }
}
