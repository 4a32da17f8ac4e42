/*
 * Provides one lasting STA thread that runs a WinForms message loop, standing in for a host's UI
 * thread. The thread starts on first use, and a hidden control created on it lets BeginInvoke
 * queue work there. Run waits up to 30 seconds for queued work and rethrows any failure wrapped;
 * Get returns a value the same way, and Post does not wait. The form helpers read
 * Application.OpenForms on that thread, and Wait polls a condition every 50 ms until it holds or
 * times out.
 */
using System;
using System.Reflection;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace SmartUpdate.Tests.Support
{
    /// <summary>
    /// One thread with a message loop, as a host application's UI thread.
    /// </summary>
    internal static class UiThread
    {
        /// <summary>
        /// Both are set by Start; the invoker must be created on the thread so that BeginInvoke
        /// runs work there.
        /// </summary>
        private static Thread thread;
        private static Control invoker;

        public static void Run(Action action)
        {
            // On the UI thread itself the action runs inline; queuing and then blocking would stop
            // the loop that must run it.
            if (Thread.CurrentThread == thread)
            {
                action();
                return;
            }
            Exception error = null;
            ManualResetEvent done = new ManualResetEvent(false);
            Post(() =>
            {
                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    error = ex;
                }
                done.Set();
            });
            if (!done.WaitOne(TimeSpan.FromSeconds(30)))
            {
                throw new TimeoutException("The UI thread did not answer.");
            }
            if (error != null)
            {
                // The original exception becomes the inner exception, so its stack trace is kept.
                throw new TargetInvocationException(error);
            }
        }

        public static T Get<T>(Func<T> func)
        {
            T result = default(T);
            Run(() => result = func());
            return result;
        }

        /// <summary>
        /// Queues the action without waiting, for calls that open a modal dialog.
        /// </summary>
        public static void Post(Action action)
        {
            // The invoker exists only once the thread is up.
            Start();
            invoker.BeginInvoke(action);
        }

        public static T Find<T>() where T : Form
        {
            // OpenForms is read on the UI thread, where the forms live.
            return Get(() => Application.OpenForms.OfType<T>().FirstOrDefault());
        }

        public static T FindShown<T>() where T : Form
        {
            return Get(() => Application.OpenForms.OfType<T>().FirstOrDefault(form => form.Visible));
        }

        public static void CloseAll()
        {
            // If the loop never started there is nothing to close, and Run would otherwise start
            // it.
            if (thread != null && thread.IsAlive)
            {
                Run(() =>
                {
                    // Copied first, because closing a form removes it from OpenForms during
                    // enumeration.
                    foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
                    {
                        form.Close();
                    }
                });
            }
        }

        /// <summary>
        /// Clicks the button with this text on the open form of type T once it is shown.
        /// </summary>
        public static void Click<T>(string text) where T : Form
        {
            // Finding and clicking happen in one UI call, so the form cannot close between them;
            // this is retried every 50 ms for up to 20 seconds.
            Wait.Until(() => Get(() =>
            {
                T form = FindShown<T>();
                Button button = form == null ? null : FindButton(form, text);
                if (button == null)
                {
                    return false;
                }
                button.PerformClick();
                return true;
            }), "a " + typeof(T).Name + " with the button " + text);
        }

        private static Button FindButton(Control parent, string text)
        {
            foreach (Control control in parent.Controls)
            {
                Button button = control as Button;
                // Hidden buttons are skipped; the search is depth-first and returns the first
                // match in control order.
                if (button != null && button.Visible && button.Text == text)
                {
                    return button;
                }
                button = FindButton(control, text);
                if (button != null)
                {
                    return button;
                }
            }
            return null;
        }

        private static void Start()
        {
            if (thread != null && thread.IsAlive)
            {
                return;
            }
            ManualResetEvent ready = new ManualResetEvent(false);
            thread = new Thread(() =>
            {
                invoker = new Control();
                // Creating the handle is what makes BeginInvoke usable from other threads.
                invoker.CreateControl();
                ready.Set();
                // The client's Application.Exit ends a loop; the thread goes on, as the
                // synchronization context stays bound to it.
                while (true)
                {
                    // Restarted whenever a loop ends, so posted work keeps running after the
                    // client exits the application.
                    Application.Run(new ApplicationContext());
                }
            });
            // WinForms dialogs and browser controls need a single-threaded apartment.
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            // Blocks until the invoker is set, so Post never sees it null.
            ready.WaitOne();
        }
    }

    internal static class Wait
    {
        public static void Until(Func<bool> condition, string what, int seconds = 20)
        {
            DateTime end = DateTime.UtcNow.AddSeconds(seconds);
            while (!condition())
            {
                // The condition is tested at least once, even with zero seconds.
                if (DateTime.UtcNow > end)
                {
                    throw new TimeoutException("Timed out waiting for " + what);
                }
                Thread.Sleep(50);
            }
        }

        public static T For<T>(Func<T> value) where T : class
        {
            T result = null;
            // Returns the first non-null value produced.
            Until(() => (result = value()) != null, "a value");
            return result;
        }
    }
}
