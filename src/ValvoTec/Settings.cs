using System.Configuration;

namespace ValvoTec
{
    /// <summary>
    /// The shell's own user settings, kept between sessions.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// True until the main window has been shown once after the help was extracted.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool MainWnd_FIRSTUSE
        {
            get { return (bool)this["MainWnd_FIRSTUSE"]; }
            set { this["MainWnd_FIRSTUSE"] = value; }
        }
    }
}
