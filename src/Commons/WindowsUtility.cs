using Microsoft.Win32;

namespace EldeTor.Commons
{
    /// <summary>
    /// Windows の機能を扱うのに便利な操作機能を提供するクラスです。
    /// </summary>
    public static class WindowsUtility
    {
        /// <summary>
        /// Internet Explorer のホームページの URL をレジストリから取得します。
        /// </summary>
        public static string GetIEHomePage()
        {
            // Opened read-only and closed on return. If the key is absent, OpenSubKey returns null
            // and GetValue throws.
            using (RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Internet Explorer\Main", false))
            {
                // Returns null when the "Start Page" value is not set.
                return (string)key.GetValue("Start Page");
            }
        }


    }
}
