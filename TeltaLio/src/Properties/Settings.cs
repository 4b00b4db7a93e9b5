// The designer-generated user settings (Properties/Settings.settings): the settings the program reads and saves.
using System;
using System.Configuration;
using System.Drawing;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;

namespace M4.Properties
{
    internal sealed partial class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// The single shared instance behind Default. Synchronized wraps it so reads and writes
        /// from several threads are serialized.
        /// </summary>
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// User-scoped values are kept per Windows user. When nothing is saved yet, the
        /// DefaultSettingValue text is converted to the property type. Changes stay in memory until
        /// Save is called.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("")]
        public string Username { get { return (string)this["Username"]; } set { this["Username"] = value; } }

        // Kept protected for the user (DPAPI), not as plain text; a password saved as plain text before still reads.
        [UserScopedSetting, DefaultSettingValue("")]
        public string Password
        {
            // Reverses the setter: base64 decode, DPAPI unprotect for the current Windows user,
            // then UTF-8. Exceptions other than the two caught ones reach the caller.
            get
            {
                string value = (string)this["Password"];
                try
                {
                    return Encoding.UTF8.GetString(ProtectedData.Unprotect(Convert.FromBase64String(value), null, DataProtectionScope.CurrentUser));
                }
                catch (Exception e) when (e is FormatException || e is CryptographicException)
                {
                    // Also covers a value protected by another Windows user, which cannot be
                    // unprotected here. In that case the stored base64 text itself comes back.
                    return value;
                }
            }
            // Stores base64 of the DPAPI-protected UTF-8 bytes, so the stored text is bound to
            // this Windows user. A null value makes Encoding.GetBytes throw ArgumentNullException.
            set { this["Password"] = Convert.ToBase64String(ProtectedData.Protect(Encoding.UTF8.GetBytes(value), null, DataProtectionScope.CurrentUser)); }
        }

        /// <summary>
        /// "0, 0" is parsed by the Point type converter into the point (0, 0); LastSize below
        /// parses the same way.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("0, 0")]
        public Point LastPos { get { return (Point)this["LastPos"]; } set { this["LastPos"] = value; } }

        [UserScopedSetting, DefaultSettingValue("0, 0")]
        public Size LastSize { get { return (Size)this["LastSize"]; } set { this["LastSize"] = value; } }

        /// <summary>
        /// The default is the enum member name, parsed when nothing has been saved.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("Normal")]
        public FormWindowState WindowState { get { return (FormWindowState)this["WindowState"]; } set { this["WindowState"] = value; } }

        [UserScopedSetting, DefaultSettingValue("")]
        public string Style { get { return (string)this["Style"]; } set { this["Style"] = value; } }

        [UserScopedSetting, DefaultSettingValue("")]
        public string Symbol { get { return (string)this["Symbol"]; } set { this["Symbol"] = value; } }

        /// <summary>
        /// Integer settings default to 0 until a value is saved.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("0")]
        public int Interval { get { return (int)this["Interval"]; } set { this["Interval"] = value; } }

        [UserScopedSetting, DefaultSettingValue("0")]
        public int Bars { get { return (int)this["Bars"]; } set { this["Bars"] = value; } }

        [UserScopedSetting, DefaultSettingValue("")]
        public string Script { get { return (string)this["Script"]; } set { this["Script"] = value; } }

        [UserScopedSetting, DefaultSettingValue("")]
        public string Periodicity { get { return (string)this["Periodicity"]; } set { this["Periodicity"] = value; } }

        [UserScopedSetting, DefaultSettingValue("")]
        public string ScanSymbols { get { return (string)this["ScanSymbols"]; } set { this["ScanSymbols"] = value; } }

        [UserScopedSetting, DefaultSettingValue("")]
        public string oauth_token { get { return (string)this["oauth_token"]; } set { this["oauth_token"] = value; } }

        [UserScopedSetting, DefaultSettingValue("")]
        public string oauth_secret { get { return (string)this["oauth_secret"]; } set { this["oauth_secret"] = value; } }

        [UserScopedSetting, DefaultSettingValue("")]
        public string display_name { get { return (string)this["display_name"]; } set { this["display_name"] = value; } }

        [UserScopedSetting, DefaultSettingValue("")]
        public string TweetTrades { get { return (string)this["TweetTrades"]; } set { this["TweetTrades"] = value; } }

        /// <summary>
        /// Stored as a double and defaults to 0.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("0")]
        public double Splitter { get { return (double)this["Splitter"]; } set { this["Splitter"] = value; } }

        // minutes between news refreshes (NewsListForm multiplies by 60000 for its timer, which refuses 0)
        [UserScopedSetting, DefaultSettingValue("15")]
        public int Refresh { get { return (int)this["Refresh"]; } set { this["Refresh"] = value; } }

        // days of news kept
        [UserScopedSetting, DefaultSettingValue("7")]
        public int History { get { return (int)this["History"]; } set { this["History"] = value; } }

        /// <summary>
        /// SettingsDialog writes this as trimmed, non-blank lines joined by "\r\n". It reads either
        /// line ending back.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("")]
        public string ActiveFeeds { get { return (string)this["ActiveFeeds"]; } set { this["ActiveFeeds"] = value; } }

        /// <summary>
        /// Any string may be stored, and it defaults to empty.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("")]
        public string ErrorLog { get { return (string)this["ErrorLog"]; } set { this["ErrorLog"] = value; } }
    }
}
