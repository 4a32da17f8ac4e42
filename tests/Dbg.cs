namespace SmartUpdate.Tests
{
    public class DbgLog : PEStudio.Frameworks.Compacts.LightLogs.ILog
    {
        public void I(string tag, string msg) { System.IO.File.AppendAllText("/tmp/dbg.log", System.DateTime.Now.ToString("HH:mm:ss.fff ") + msg + "\n"); }
    }
}
