namespace Uninstaller
{
    using System;
    using System.IO;
    using System.Windows.Forms;

    static class Program
    {
        /// <summary>
        /// Lock file kept open in rootDir\iFileTmpLocks while the window is open.
        /// </summary>
        private static FileStream lockFile = null;

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            TakeLock();
            Application.Run(new Form1());
            ReleaseLock();
        }

        /// <summary>
        /// Opens a lock file of this program's own in iFileTmpLocks, where that folder exists.
        /// </summary>
        private static void TakeLock()
        {
            string lockDir = Path.Combine(Form1.rootDir, Form1.iFileTmpLocks);
            try
            {
                if (Directory.Exists(lockDir))
                {
                    lockFile = new FileStream(Path.Combine(lockDir, "Uninstaller." + System.Diagnostics.Process.GetCurrentProcess().Id + ".lock"), FileMode.Create, FileAccess.Write, FileShare.None, 4096, FileOptions.DeleteOnClose);
                }
            }
            catch (Exception exc)
            {
                AppLog.AddtoExceptionLog(exc);
            }
        }

        /// <summary>
        /// Closes the lock file, which is then deleted; does nothing when no lock is held.
        /// </summary>
        public static void ReleaseLock()
        {
            if (lockFile != null)
            {
                lockFile.Close();
                lockFile = null;
            }
        }
    }
}
