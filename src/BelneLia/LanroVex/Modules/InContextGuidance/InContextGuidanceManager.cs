/*
 * Connects in-context guidance to the application. Initialize must run first: in the standalone
 * properties app it only hides the guidance buttons, and otherwise it starts the exchange adapter,
 * loads the help-files map named in the registry, installs this class's id generator and hooks the
 * Loaded event of every Window. Context ids are built by turning a help file and numeric id into a
 * URL, cutting out its cshid, mapping that through the help map to a link and prefixing the
 * product root. Results are cached in a static dictionary. Loaded windows go first to the AOL
 * agent, then to SpecialWindowsAgent.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.MMControls;
using BelneLia.LanroVex.UnmanagedWrapper;
using BelneLia.EquipmentAnalysis.Infrastructure;
using BelneLia.EquipmentAnalysis.PSVControlLibrary;
using BelneLia.InContextGuidance.CfsNet;
using BelneLia.InContextGuidance.ExchangeIntegration;
using BelneLia.InContextGuidance.Widgets;
using BelneLia.Visualisation.CommonShell;
using BelneLia.Visualisation.CommonShell.RibbonTools;
using BelneLia.AspenCxs.ExportToExcel;

namespace BelneLia.LanroVex.Modules.InContextGuidance
{
    internal static class InContextGuidanceManager
    {
        /// <summary>
        /// Cache keyed by "helpPath:helpId"; only resolved ids are stored, so a lookup that failed
        /// is tried again on the next request.
        /// </summary>
        private static readonly Dictionary<string, string> _contextIdMaps = new Dictionary<string, string>();

        public const string HelpContextOfEquipmentAnalysis = "EquipmentAnalysis";
        public const string HelpContextOfEnergyAnalysis = "EnergyAnalysis";
        public const string HelpContextOfEDR = "EDR";
        public const string HelpContextOfAOL = "AOL";

        /// <summary>
        /// Stays null until Initialize runs past the standalone check, and in the standalone app it
        /// stays null. The null-conditional lookups below then produce null ids.
        /// </summary>
        private static HelpFilesMap _helpMapping;

        public static void Initialize()
        {
            // Returning here leaves no generator or window handler installed, and the help map
            // stays unset.
            if (SystemEnvironment.IsAspenProperties)
            {
                AppLevelControlSettings.Default.HideInContextGuidanceButtons = true;

                return; // Itg is not available for STAND ALONE YET!
            }

            // ProcessExchangeErrorInfo is passed as the callback that reports adapter errors.
            ExchangeAdapter.Default.Initialize(
                ProductName.LanroVex, ProductVersion.LanroVex120, ProcessExchangeErrorInfo, 10);
            _helpMapping = new HelpFilesMap(
                HelpFilesMap.ReadLocalMachineRegistryKey("SOFTWARE\\BelneLia\\" + SystemEnvironment.ApplicationName + "\\" + SystemEnvironment.InternalVersionString + "\\mm", "HtmlHelpRoot")
            );
            // PrepareAsync is called without being awaited, so Initialize continues while
            // preparation proceeds.
            _helpMapping.PrepareAsync();

            // Sync HideInContextGuidanceButtons to AppLevelControlSettings
            AppLevelControlSettings.Default.HideInContextGuidanceButtons = SystemEnvironment.ApplicationSettings.HideInContextGuidanceButtons;

            // Force to use LanroVex for the time being
            AppLevelControlSettings.Default.CfsUsedProductName = CfsProductName.LanroVex;
            AppLevelControlSettings.Default.CfsUsedProductVersion = CfsProductVersion.LanroVex120;

            // Controls that ask AppLevelControlSettings for a context id are routed to the private
            // dispatcher below.
            AppLevelControlSettings.Default.InContextGuidanceContextIdGenerator = CreateInContextGuidanceContextId;

            // A class handler fires for every Window instance in the application as it loads,
            // including windows created later.
            EventManager.RegisterClassHandler(typeof(Window), FrameworkElement.LoadedEvent, new RoutedEventHandler(Window_Loaded));
        }

        private static void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // If the AOL agent handles the window, the fixed help mappings in SpecialWindowsAgent
            // are skipped.
            if (sender is Window w)
            {
                if (AOLInContextGuidanceAgent.ProcessOnWindowLoaded(w))
                {
                    return;
                }

                SpecialWindowsAgent.OnWindowLoaded(w);
            }
        }

        public static void AddSearchBoxIntoRibbon(CommonShellWindow window, StackPanel ribbonPostTabPanel)
        {
            // Uses a one-way binding, so later changes to the hide setting update the box's popup
            // suppression without further code.
            void BindBoxProperty(SearchBox targetObject, DependencyProperty targetProperty, string appLevelControlSettingsName)
            {
                targetObject.SetBinding(targetProperty, new Binding(appLevelControlSettingsName)
                {
                    Source = AppLevelControlSettings.Default,
                    Mode = BindingMode.OneWay
                });
            }

            if (SystemEnvironment.IsAspenProperties)
            {
                return;
            }
            if (ribbonPostTabPanel != null)
            {
                // ContextId is computed once, from the window's help id and file at the time the
                // box is created.
                SearchBox sb = new SearchBox
                {
                    ContextId = CreateInContextGuidanceContextId(MMHelp.GetHelpId(window), MMHelp.GetHelpFile(window)),
                    ProductName = CfsProductName.LanroVex,
                    ProductVersion = CfsProductVersion.LanroVex120
                };

                BindBoxProperty(sb, SearchBox.IsPopupSuppressedProperty, AppLevelControlSettings.HideInContextGuidanceButtonsProperty.Name);

                // Inserting at index 0 places the search box ahead of the panel's existing
                // children.
                ribbonPostTabPanel.Children.Insert(0, sb);
            }
        }

        /// <summary>
        /// Dispatches on HelpContext, compared case-insensitively. Equipment analysis uses the
        /// fixed "userguide3" help path; energy, EDR and AOL look the id up directly in the help
        /// map; any other context, including a null or non-string one, uses the item's own
        /// HelpPath. In the first four branches a missing HelpId becomes 0, but in the fallback it
        /// stays null and yields null.
        /// </summary>
        private static string CreateInContextGuidanceContextId(
            InContextGuidanceContextIdGenerationArgs args)
        {
            if (string.Equals(args.HelpContext as string, HelpContextOfEquipmentAnalysis,
                StringComparison.InvariantCultureIgnoreCase))
            {
                return CreateInContextGuidanceContextIdForPSV(
                    args.HelpId.GetValueOrDefault());
            }

            if (string.Equals(args.HelpContext as string, HelpContextOfEnergyAnalysis,
                StringComparison.InvariantCultureIgnoreCase))
            {
                return FindInContextGuidanceContextId(
                    args.HelpId.GetValueOrDefault());
            }

            if (string.Equals(args.HelpContext as string, HelpContextOfEDR,
                StringComparison.InvariantCultureIgnoreCase))
            {
                return FindInContextGuidanceContextId(
                    args.HelpId.GetValueOrDefault());
            }

            if (string.Equals(args.HelpContext as string, HelpContextOfAOL,
                StringComparison.InvariantCultureIgnoreCase))
            {
                return FindInContextGuidanceContextId(
                    args.HelpId.GetValueOrDefault());
            }

            return CreateInContextGuidanceContextId(args.HelpId, args.HelpPath);
        }

        public static string CreateInContextGuidanceContextIdForPSV(int helpId)
        {
            return CreateInContextGuidanceContextId(helpId, "userguide3");
        }

        public static string FindInContextGuidanceContextId(int resolvedId)
        {
            // Returns null while _helpMapping is unset. Otherwise it passes whatever link the map
            // returns through the path transform.
            return TransformLinkToContextId(_helpMapping?.FindLink(resolvedId));
        }

        /// <summary>
        /// Returns null for the standalone properties application, a blank path or a missing id.
        /// Otherwise the result for a given path and id is cached once it has been resolved.
        /// </summary>
        public static string CreateInContextGuidanceContextId(
            int? helpId, string helpPath)
        {
            if (SystemEnvironment.IsAspenProperties || string.IsNullOrWhiteSpace(helpPath))
            {
                return null; // Not available for AP alone
            }

            if (string.IsNullOrEmpty(helpPath) || !helpId.HasValue)
            {
                return null;
            }

            // For example, path "userguide2.chm" with id 1001 gives the key "userguide2.chm:1001".
            string key = $"{helpPath}:{helpId}";
            if (_contextIdMaps.TryGetValue(key, out var result))
            {
                return result;
            }

            string htmlFileName = helpPath;
            // Cuts at the first dot, so "userguide2.chm" becomes "userguide2" and "a.b.chm"
            // becomes "a".
            if (htmlFileName.Contains('.'))
            {
                htmlFileName = htmlFileName.Substring(0,
                    htmlFileName.IndexOf('.'));
            }

            result = null;
            HelperFuncs.GetHtml5HelpMapUrlMM(htmlFileName,
                helpId.GetValueOrDefault().ToString(CultureInfo.InvariantCulture), out string fullUrl);
            if (!string.IsNullOrWhiteSpace(fullUrl))
            {
                // The fragment form "#cshid=" is tried before the query form "?cshid=". The 7
                // added below is the length of either marker, so ".../index.htm#cshid=1234" yields
                // "1234". A marker at index 0 is treated as not found.
                int position = fullUrl.IndexOf("#cshid=");
                if (position == -1)
                {
                    position = fullUrl.IndexOf("?cshid=");
                }
                if (position > 0)
                {
                    string resolvedId = fullUrl.Substring(position + 7);
                    string id = TransformLinkToContextId(
                        _helpMapping?.FindLink(resolvedId));
                    if (!string.IsNullOrWhiteSpace(id))
                    {
                        result = id;
                    }
                }
            }

            // save to cache
            if (result != null)
            {
                _contextIdMaps[key] = result;
            }

            return result;
        }

        /// <summary>
        /// A null or empty link is returned unchanged, so callers still see null when there is no
        /// mapping.
        /// </summary>
        private static string TransformLinkToContextId(string link)
        {
            if (!string.IsNullOrEmpty(link))
            {
                // Prefixes the product root and turns URL slashes into backslashes: "a/b.htm"
                // becomes "\LanroVex V12.0\a\b.htm".
                return "\\LanroVex V12.0\\" + link.Replace('/', '\\');
            }

            return link;
        }

        /// <summary>
        /// Every error is logged with its message and stack trace. A message box is shown to the
        /// user only for errors that did not arise during initialization.
        /// </summary>
        private static void ProcessExchangeErrorInfo(ExchangeErrorInfo errorInfo)
        {
            var applicationName = SystemEnvironment.ApplicationName;
            var logger = SystemEnvironment.Logger;

            logger.Log(errorInfo.ExceptionMessage + "\n" + errorInfo.StackTrace,
                Microsoft.Practices.Composite.Logging.Category.Exception, Microsoft.Practices.Composite.Logging.Priority.High);

            if (!errorInfo.IsInitializationError)
            {
                MMMessageBox.Show(
                    errorInfo.TranslatedDescription,
                    applicationName,
                    MMMessageBoxButton.OK,
                    MMMessageBoxImage.Error,
                    false,
                    1,
                    "apwn.chm",
                    -1
                );
            }
        }
    }
}
