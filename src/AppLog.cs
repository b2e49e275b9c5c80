/*
 * Writes timestamped one-line entries to ExceptionLog.txt or UnInstallationLog.txt in the temp
 * folder. Each public method builds its text and hands it to Append.
 */
namespace Uninstaller
{
    using System;
    using System.IO;

    /// <summary>
    /// Appends to the log files in the system's temp folder, which the cleanup does not delete.
    /// </summary>
    public static class AppLog
    {
        public static void AddtoExceptionLog(Exception exc)
        {
            Append("ExceptionLog.txt", exc.ToString());
        }

        public static void AddtoExceptionLog(Exception exc, string formName, string formVersion)
        {
            Append("ExceptionLog.txt", "Form: " + formName + " Version: " + formVersion + " " + exc.ToString());
        }

        public static void AddtoUnInstallationLog(string formName, string formVersion)
        {
            Append("UnInstallationLog.txt", "Form: " + formName + " Version: " + formVersion + " uninstalled");
        }

        private static void Append(string fileName, string text)
        {
            // AppendAllText creates the file when it is missing. Each entry starts with the local
            // time in the current culture's format and ends with a newline.
            File.AppendAllText(Path.Combine(Path.GetTempPath(), fileName), DateTime.Now.ToString() + " " + text + Environment.NewLine);
        }
    }
}
