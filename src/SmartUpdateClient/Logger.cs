using PEStudio.Frameworks.Compacts.LightLogs;
using PEStudio.Frameworks.Compacts;

namespace SmartUpdateClient
{
    /// <summary>
    /// SmartUpdateClient 日志基类
    /// </summary>
    public class Logger
    {
        private static ILog Log
        {
            get { return Global.Log; }
        }
        /// <summary>
        /// Writes at info level under the UpdateClient tag; dropped when no global log is set.
        /// </summary>
        public static void W(string msg)
        {
            if (Log != null) Log.I("UpdateClient", msg);
        }
    }
}
