using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using System.Windows;
using System.Threading;
using BelneLia.LanroVex.Infrastructure;

namespace BelneLia.LanroVex.Modules.TurboStart
{
    /// <summary>
    /// Class used for the management of the Turbo Open feature
    /// </summary>
    public class TurboStartHelper
    {
        #region Methods
        /// <summary>
        /// Gets the configured application setting for the TurboStart option
        /// </summary>
        /// <returns>zero value if the setting is not set, value different than zero if the setting is enabled</returns>
        public static int GetTurboStartSetting()
        {
            var registryRunKey = Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Run", false);
            if (registryRunKey != null)
            {
                // The value name includes the application version, so each installed version has
                // its own autostart entry.
                var processName = SystemEnvironment.ApplicationNameWithVersion + "TurboStart";
                if (registryRunKey.GetValueNames().Contains(processName))
                    return 1;
            }
            return 0;
        }

        /// <summary>
        /// Sets the configured application setting for the TurboStart option
        /// </summary>        
        public static void SetTurboStartSetting(int value)
        {
            var registryRunKey = Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Run", true);
            if (registryRunKey != null)
            {
                var processName = SystemEnvironment.ApplicationNameWithVersion + "TurboStart";
                // Disabling removes the autostart entry and also closes any running background
                // instance.
                if (value == 0)
                {
                    if (registryRunKey.GetValueNames().Contains(processName))
                        registryRunKey.DeleteValue(processName);

                    if (HasTurboAppRunning())
                        ExitTurboApp();
                }
                else
                {
                    // Enabling overwrites the entry with the current executable path and starts
                    // the background instance now, without waiting for the next logon.
                    string exePath = System.Windows.Forms.Application.ExecutablePath + " /turbo";
                    registryRunKey.SetValue(processName, exePath);

                    if (!HasTurboAppRunning())
                        StartNewTurboApp();
                }
            }
        }

        /// <summary>
        /// Starts a new turbo open application process
        /// </summary>
        public static void StartNewTurboApp()
        {
            var turboStartProcess = new Process();
            var processInfo = new ProcessStartInfo
            {
                WindowStyle = ProcessWindowStyle.Hidden,
                FileName = System.Windows.Forms.Application.ExecutablePath,
                Arguments = "/turbo",
                WorkingDirectory = Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath)
            };
            turboStartProcess.StartInfo = processInfo;
            turboStartProcess.Start();
        }

        /// <summary>
        /// Signals the background instance to close through its named close event; nothing happens
        /// if that event does not exist.
        /// </summary>
        public static void ExitTurboApp()
        {
            EventWaitHandle wh;
            if (EventWaitHandle.TryOpenExisting(SystemEnvironment.ApplicationNameWithVersion + "TurboStartCloseEvent", out wh))
            {
                wh.Set();
                wh.Close();
            }
        }

        /// <summary>
        /// Waits at most 20 × 300 ms = 6 s for the old instance to release its event, then starts a
        /// new one regardless.
        /// </summary>
        public static void RestartTurboApp()
        {
            ExitTurboApp();
            for (int i = 0; i < 20; ++i)
            {
                if (!HasTurboAppRunning())
                    break;
                Thread.Sleep(300);
            }
            StartNewTurboApp();
        }

        /// <summary>
        /// A background instance counts as running when its named "TurboStartEvent" exists; the
        /// handle is only probed and closed again.
        /// </summary>
        public static bool HasTurboAppRunning()
        {
            EventWaitHandle wh;
            if (EventWaitHandle.TryOpenExisting(SystemEnvironment.ApplicationNameWithVersion + "TurboStartEvent", out wh))
            {
                wh.Close();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Activates the current turbo application
        /// </summary>
        public static void ActivateTurboApp()
        {
            EventWaitHandle wh;
            if (EventWaitHandle.TryOpenExisting(SystemEnvironment.ApplicationNameWithVersion + "TurboStartEvent", out wh))
            {
                wh.Set();
                wh.Close();
            }
        }

        /// <summary>
        /// Disables the opportunity of the to run the instance of the ValvoTec as a turbo application, i.e. it will not open the turbo file
        /// set and it will not show start page
        /// </summary>
        public static void SetAsNormalApp()
        {
            EventWaitHandle wh;
            if (EventWaitHandle.TryOpenExisting(SystemEnvironment.ApplicationNameWithVersion + "TurboStartEvent", out wh))
            {
                // A second Close on the same handle has no further effect.
                wh.Close();
                wh.Close();
            }

            EventWaitHandle whClose;
            if (EventWaitHandle.TryOpenExisting(SystemEnvironment.ApplicationNameWithVersion + "TurboStartCloseEvent", out whClose))
            {
                whClose.Close();
                whClose.Close();
            }

            // GC.Collect runs after these handles have been closed.
            GC.Collect();
        }

        /// <summary>
        /// Gets the path of the temp file used to store the path of the turbo file set
        /// </summary>
        /// <returns>the path of the temp file</returns>
        public static string GetTurboOpenTempFilePath()
        {
            // The folder is per user and per application version, and is created on demand.
            string tempTurboOpenFolderPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.Create), @"BelneLia", SystemEnvironment.ApplicationNameWithPathVersion);
            if (!Directory.Exists(tempTurboOpenFolderPath))
                Directory.CreateDirectory(tempTurboOpenFolderPath);

            return Path.Combine(tempTurboOpenFolderPath, @"TurboOpenFiles.txt");
        }

        /// <summary>
        /// Deletes the temp file used to store the case file path requested to be turbo opened
        /// </summary>
        public static void DeleteTurboOpenTempFile()
        {
            var tempTurboFilePath = GetTurboOpenTempFilePath();
            if (File.Exists(tempTurboFilePath))
            {
                try
                {
                    File.Delete(tempTurboFilePath);
                }
                catch (IOException)
                {
                    //Do nothing
                    return;
                }
            }
        }

        /// <summary>
        /// Gets the pending case file name from the temp file
        /// </summary>
        /// <returns>the name of case file requested to be turbo opened</returns>
        public static string GetCaseFileNameInPending()
        {
            var tempTurboFilePath = GetTurboOpenTempFilePath();
            if (File.Exists(tempTurboFilePath))
            {
                var fileNames = File.ReadAllLines(tempTurboFilePath);
                if (fileNames.Length == 0)
                    return null;

                return fileNames[0];
            }
            else
                return null;
        }

        public static void CloseCurrentApplication(object args)
        {
            Application.Current.Shutdown();
        }

        #endregion

    }
}
