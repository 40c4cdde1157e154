using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace Infra.Service
{
    /// <summary>
    /// Wires WinForms-level global exception handlers that write uncaught
    /// UI-thread and AppDomain-level exceptions to a log file.
    /// Call <see cref="WireOnce"/> BEFORE Application.Run so the handlers are active.
    /// Idempotent — safe to call multiple times.
    /// </summary>
    public static class GlobalExceptionLogger
    {

        private static int wired;
        private static readonly object logLock = new object();
        private static readonly string logPath = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
            "UnhandledExceptions.log");

        /// <summary>Idempotent — only the first call installs handlers.</summary>
        public static void WireOnce()
        {
            // Exchange does the check and the set in one atomic step, so concurrent first calls
            // still subscribe each handler only once.
            if (Interlocked.Exchange(ref wired, 1) == 1) return;

            Application.ThreadException += onThreadException;
            // This covers exceptions on non-UI threads; when IsTerminating is true the process
            // ends after the handler returns.
            AppDomain.CurrentDomain.UnhandledException += onUnhandledException;
        }

        private static void onThreadException(object sender, ThreadExceptionEventArgs e)
        {
            safeWrite($"[{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff}] [GLOBAL] ThreadException | {e.Exception}");
        }

        private static void onUnhandledException(object sender, System.UnhandledExceptionEventArgs e)
        {
            safeWrite($"[{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff}] [GLOBAL] AppDomain.UnhandledException | IsTerminating={e.IsTerminating} | {e.ExceptionObject}");
        }

        private static void safeWrite(string line)
        {
            try
            {
                // Both handlers can fire on different threads at once; the lock keeps lines
                // appended by this process from interleaving.
                lock (logLock)
                {
                    File.AppendAllText(logPath, line + Environment.NewLine);
                }
            }
            catch { /* never fail the handler */ }

            // Runs even when the file write failed, so the line still reaches an attached
            // debugger.
            System.Diagnostics.Debug.WriteLine(line);
        }
    }
}
