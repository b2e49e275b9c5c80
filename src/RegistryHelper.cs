namespace Uninstaller
{
    using Microsoft.Win32;

    public class RegistryHelper
    {
        /// <summary>
        /// The Add/Remove Programs key, opened writable; null where it is missing.
        /// </summary>
        public RegistryKey GetUninstallKey()
        {
            return Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall", true);
        }
    }
}
