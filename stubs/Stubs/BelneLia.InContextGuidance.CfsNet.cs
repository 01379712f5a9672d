// Stand-in for the maker's in-context guidance library, help-content part
// (BelneLia.InContextGuidance.CfsNet): product names and the map from help ids to help pages.
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Media;
using Microsoft.Win32;
using System;
using System.Windows;
using BelneLia.InContextGuidance.Widgets;

namespace BelneLia.InContextGuidance.CfsNet
{
    public enum CfsProductName
    {
        LanroVex,
        AspenManager
    }

    public enum CfsProductVersion
    {
        LanroVex120,
        V9_0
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

    /// <summary>The answer of the help-content service: its data, or none.</summary>
    public partial class CfsResponse<T>
    {
        public T Data { get; set; }
    }

    /// <summary>The help-content items of one context.</summary>
    public partial class IndexedContent
    {
        public IndexedContent()
        {
            ContextItems = new List<IndexedContentItem>();
        }

        public List<IndexedContentItem> ContextItems { get; set; }
    }

    public partial class IndexedContentItem
    {
        public string Title { get; set; }

        public string Description { get; set; }

        public string URL { get; set; }

        public ImageSource LargeIcon { get; set; }
    }

    /// <summary>Client of the online help-content service; the stand-in has no service and answers nothing.</summary>
    public static partial class CfsClient
    {
        public static Task<CfsResponse<IndexedContent>> GetIndexedContentAsync(CfsProductName productName, CfsProductVersion productVersion, string contextId)
        {
            return Task.FromResult<CfsResponse<IndexedContent>>(null);
        }
    }

    /// <summary>The application-wide settings of the guidance controls.</summary>
    public partial class AppLevelControlSettings : DependencyObject
    {
        private static readonly AppLevelControlSettings _default = new AppLevelControlSettings();

        public static AppLevelControlSettings Default
        {
            get { return _default; }
        }

        public static readonly DependencyProperty HideInContextGuidanceButtonsProperty =
            DependencyProperty.Register("HideInContextGuidanceButtons", typeof(bool), typeof(AppLevelControlSettings), new PropertyMetadata(false));

        public bool HideInContextGuidanceButtons
        {
            get { return (bool)GetValue(HideInContextGuidanceButtonsProperty); }
            set { SetValue(HideInContextGuidanceButtonsProperty, value); }
        }

        public CfsProductName CfsUsedProductName { get; set; }

        public CfsProductVersion CfsUsedProductVersion { get; set; }

        public Func<InContextGuidanceContextIdGenerationArgs, string> InContextGuidanceContextIdGenerator { get; set; }
    }
}
