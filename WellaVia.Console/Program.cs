/*
 * Entry point that allows only one running instance. The first process creates a named mutex and
 * runs MainForm while holding it. A later process looks for another process with the same name
 * whose main window title contains the product title, restores that window if minimized, brings it
 * to the front and exits. The "NoCheckForUpdates" and "HardDiskMode" arguments are passed to
 * MainForm as flags, and any exception escaping the form is shown in a message box with exit code
 * 1.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security.Permissions;

using System.Threading;
using Microsoft.Win32;

using WellaVia.Core;
using WellaVia.UI;

namespace WellaVia.Console
{
    static class Program
    {
        // for RestoreWindow
        public const int SW_HIDE = 0;
        public const int SW_SHOWNORMAL = 1;
        public const int SW_NORMAL = 1;
        public const int SW_SHOWMINIMIZED = 2;
        public const int SW_SHOWMAXIMIZED = 3;
        public const int SW_MAXIMIZE = 3;
        public const int SW_SHOWNOACTIVATE = 4;
        public const int SW_SHOW = 5;
        public const int SW_MINIMIZE = 6;
        public const int SW_SHOWMINNOACTIVE = 7;
        public const int SW_SHOWNA = 8;
        public const int SW_RESTORE = 9;
        public const int SW_SHOWDEFAULT = 10;
        public const int SW_FORCEMINIMIZE = 11;  // Win2000/XP: Minimizes a window, even if the thread that owns the window is not responding. This flag should only be used when minimizing windows from a different thread.
        public const int SW_MAX = 11;

        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool ShowWindowAsync(IntPtr hWnd, int flags);
        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool SetForegroundWindow(IntPtr hWnd);
        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool IsIconic(IntPtr hWnd);


        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        private static void Main(string[] args)
        {
            List<string> argList = new List<string>(args);
            
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            
            // Flags are matched as whole arguments with case-sensitive comparison, so
            // "nocheckforupdates" is ignored.
            bool allowCheckForUpdates = argList.Contains("NoCheckForUpdates") == false;
            bool hardDiskMode = argList.Contains("HardDiskMode");
            bool createdNew;
            // createdNew is false when another process already created the mutex; the using block
            // keeps it held for as long as the message loop runs.
            using (Mutex m = new Mutex(true, "WellaVia", out createdNew))
            {
                if (createdNew == false)
                {
                    Process[] localByName = Process.GetProcessesByName("WellaVia.Console");
                    foreach (Process p in localByName)
                    {
                        // Comparing handles skips the current process; a process with no main
                        // window yet is passed over.
                        if (p.Handle != Process.GetCurrentProcess().Handle && p.MainWindowTitle.Contains(RuntimeInformation.ProductTitle) && p.MainWindowHandle != IntPtr.Zero)
                        {
                            // bring an already running app in to the focus
                            if (IsIconic(p.MainWindowHandle))
                                ShowWindowAsync(p.MainWindowHandle, SW_RESTORE);
                            SetForegroundWindow(p.MainWindowHandle);
                            // and exit, because we don't want more than one instance open
                            return;
                        }
                    }
                    // Exits even when no matching window is found, so a second instance never
                    // starts.
                    return;
                }

                // show main form
                try
                {
                    MainForm mainForm = new MainForm(allowCheckForUpdates, hardDiskMode);
                    // Blocks until the main form closes.
                    Application.Run(mainForm);
                }
                catch (Exception exception)
                {
                    MessageForm.Show(null, "WellaVia", exception.Message, MessageFormIcon.Error, MessageFormButtons.OK);
                    Environment.ExitCode = 1;
                }
            }
        }
    }
}
