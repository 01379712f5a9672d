// Stand-in for the maker's in-context guidance library, help-content part
// (BelneLia.InContextGuidance.CfsNet): product names and the map from help ids to help pages.
using Microsoft.Win32;

namespace BelneLia.InContextGuidance.CfsNet
{
    public enum CfsProductName
    {
        LanroVex
    }

    public enum CfsProductVersion
    {
        LanroVex120
    }

    /// <summary>Maps help ids to the pages of the help installed under a root folder.</summary>
    public partial class HelpFilesMap
    {
        public HelpFilesMap(string helpRoot)
        {
            HelpRoot = helpRoot;
        }

        public string HelpRoot { get; private set; }

        /// <summary>Reads a value of a key under HKEY_LOCAL_MACHINE; null when it is missing.</summary>
        public static string ReadLocalMachineRegistryKey(string keyPath, string valueName)
        {
            using (var key = Registry.LocalMachine.OpenSubKey(keyPath, false))
            {
                return key?.GetValue(valueName) as string;
            }
        }

        /// <summary>Reads the help's map in the background; the stand-in has no help installed.</summary>
        public void PrepareAsync()
        {
        }

        /// <summary>The help page of a help id; null, as the stand-in has no help installed.</summary>
        public string FindLink(int helpId)
        {
            return null;
        }

        public string FindLink(string resolvedId)
        {
            return null;
        }
    }
}
