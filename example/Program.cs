// An example host program: a main window that embeds the update client.
// Arguments: <patch-config URL> <full-config URL> <current version> <product id> <email> [auto [days]]
using System;
using System.Drawing;
using System.Windows.Forms;
using SmartUpdateClient;
using SmartUpdateClient.EventAgrs;

namespace SmartUpdateExample
{
    internal static class Program
    {
        [STAThread]
        private static void Main(string[] args)
        {
            // With fewer than five arguments this prints the usage and returns before any window
            // exists; the code below reads args[0] to args[4] without checks.
            if (args.Length < 5)
            {
                Console.WriteLine("usage: SmartUpdateExample.exe <patch-config URL> <full-config URL> <version> <product id> <email> [auto [days]]");
                return;
            }
            // Auto mode needs the sixth argument to be exactly "auto", compared case-sensitively.
            bool auto = args.Length > 5 && args[5] == "auto";
            if (args.Length > 6)
            {
                // A seventh argument sets the period even when the sixth is not "auto"; a value
                // that is not a number makes int.Parse throw before the window opens.
                SmartUpdateHelper.SetUpdatePeriod(int.Parse(args[6]));
            }

            Form mainForm = new Form { Text = "Example host " + args[2], ClientSize = new Size(320, 120) };
            Button checkButton = new Button { Text = "Check for Updates", Location = new Point(90, 40), Size = new Size(140, 30) };
            checkButton.Click += (sender, e) => SmartUpdateHelper.CheckUpdate(CreateParameter(args, false));
            mainForm.Controls.Add(checkButton);
            if (auto)
            {
                // The automatic check waits for Shown, so it runs once, with the window already on
                // screen.
                mainForm.Shown += (sender, e) => SmartUpdateHelper.CheckUpdate(CreateParameter(args, true));
            }

            Application.Run(mainForm);
            // Run returns only after the main window closes, so this call comes after the host's
            // UI has ended.
            SmartUpdateHelper.StartInstallerSilent(false);
        }

        private static UpdateParameter CreateParameter(string[] args, bool auto)
        {
            return new UpdateParameter
            {
                UpdateConfigUriFile = args[0],
                FullUpdateConfigUriFile = args[1],
                Version = args[2],
                ProductId = args[3],
                Email = args[4],
                Auto = auto,
                UpdateEventHanlder = updateArgs => Console.WriteLine("UpdateEvent: " + updateArgs.UpdateOperateType)
            };
        }
    }
}
