// Stand-in for SmartUpdateInstaller.exe, the installer program that SmartUpdateHelper starts from the
// application folder. It installs nothing: it writes the command line it was given to standard output
// and to SmartUpdateInstaller.log beside itself.
using System;
using System.IO;
using System.Linq;

namespace SmartUpdateInstaller
{
    internal static class Program
    {
        private static void Main(string[] args)
        {
            string commandLine = string.Join(" ", args.Select(arg => arg.Contains(" ") ? "\"" + arg + "\"" : arg));
            Console.WriteLine(commandLine);
            File.WriteAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SmartUpdateInstaller.log"), commandLine + Environment.NewLine);
        }
    }
}
