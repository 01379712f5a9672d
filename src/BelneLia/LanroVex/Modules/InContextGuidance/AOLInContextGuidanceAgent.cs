/*
 * Attaches AOL help context ids to AOL windows and to screens from BelneLia.AlbeDex assemblies,
 * and only acts when an assembly named BelneLia.AlbeDex.AOLControls is loaded in the app domain.
 * AOL types are recognised by simple type and interface names, and the context id is read through
 * a late-bound GetHelpContextID call. ProcessOnWindowLoaded handles windows whose class chain
 * contains a type named AOLWindow. CheckScreenForInjection waits until a screen is loaded, injects
 * the guidance button into its first tab control and keeps the help id current on each tab switch.
 * Help data is stored as the "AOL" help context and an id through the MMInContextGuidance setters.
 */
using BelneLia.LanroVex.MMControls;
using BelneLia.Visualisation.CommonShell;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Windows.Controls;

namespace BelneLia.LanroVex.Modules.InContextGuidance
{
    static class AOLInContextGuidanceAgent
    {
        /// <summary>
        /// Null until IsAOLLoaded is first read, so the app domain is scanned once and the result
        /// is reused; an AOL assembly loaded after that first read is not noticed.
        /// </summary>
        private static bool? _isAOLLoaded;

        private static bool IsAOLLoaded
        {
            get
            {
                if (!_isAOLLoaded.HasValue)
                {
                    var assemblies = AppDomain.CurrentDomain.GetAssemblies();
                    // Only the simple assembly name is compared, so any version or culture of that
                    // assembly matches.
                    _isAOLLoaded = assemblies.Any(x => x.GetName().Name == "BelneLia.AlbeDex.AOLControls");
                }

                return _isAOLLoaded.Value;
            }
        }

        /// <summary>
        /// Returns true for an AOL window even when it has no help provider, and false when the AOL
        /// assembly is absent or the window is not an AOL window.
        /// </summary>
        public static bool ProcessOnWindowLoaded(Window w)
        {
            if (!IsAOLLoaded)
                return false;

            if (IsAOLWindow(w.GetType()))
            {
                if (IsHelpProviderObject(w))
                    TrySetHelpInfo(w);

                return true;
            }
            else
                return false;
        }

        public static void CheckScreenForInjection(ScreenContentControl scc)
        {
            if (!IsAOLLoaded)
                return;

            // Case-insensitive prefix test on the screen type's full assembly name; screens
            // defined in any other assembly are left alone.
            if (!scc.GetType().Assembly.FullName.StartsWith("BelneLia.AlbeDex.", StringComparison.CurrentCultureIgnoreCase))
                return;

            // Injection searches the visual tree, so a screen that is not loaded yet is processed
            // on its first Loaded event instead.
            if (scc.IsLoaded)
                InjectInContextGuidanceIntoScreen(scc);
            else
                scc.Loaded += Scc_Loaded;
        }

        /// <summary>
        /// Detaches itself before injecting, so a screen that loads again later is not injected a
        /// second time.
        /// </summary>
        private static void Scc_Loaded(object sender, RoutedEventArgs e)
        {
            (sender as ScreenContentControl).Loaded -= Scc_Loaded;
            InjectInContextGuidanceIntoScreen(sender as ScreenContentControl);
        }

        private static void InjectInContextGuidanceIntoScreen(ScreenContentControl scc)
        {
            // Screens with a tab control get the guidance button inside the tab control, but only
            // when a help provider sits above that tab control.
            var tc = MMInContextGuidanceButton.FindDescendantElement(scc, x => x is XamTabControl, 40) as XamTabControl;
            if (tc != null)
            {
                var helpParent = MMInContextGuidanceButton.FindAncestorElement(tc, x => IsHelpProviderObject(x), scc);
                if (helpParent != null)
                {
                    MMInContextGuidanceButton.InjectIntoXamTabControl(tc);

                    TrySetHelpInfo(helpParent);

                    // Re-reads the context id on every tab switch so the stored help id matches
                    // what the provider reports for the newly selected tab; the handler captures
                    // helpParent and is never detached.
                    tc.SelectionChanged += new SelectionChangedEventHandler((sender, args) =>
                    {
                        TrySetHelpInfo(helpParent);
                    });
                }
            }
            else
            {
                // Without a tab control, the first help provider found below the screen gets its
                // help info, and its type is registered for injection.
                var helpProvider = MMInContextGuidanceButton.FindDescendantElement(scc, x => IsHelpProviderObject(x), 40);
                if (helpProvider != null)
                {
                    TrySetHelpInfo(helpProvider, true);
                }
            }
        }

        private static bool IsAOLWindow(Type type)
        {
            var stopWhenReaching = typeof(Window);
            // Walks from the concrete type up through base types and stops before Window itself;
            // for MyDialog : AOLWindow : Window the second step matches and returns true.
            for (var t = type; t != stopWhenReaching; t = t.BaseType)
            {
                if (t.Name == "AOLWindow")
                    return true;
            }

            return false;
        }

        private static int? GetHelpContextId(object aolObject)
        {
            dynamic helpObject = aolObject;
            // Late-bound call, so an object without this method fails at run time; every caller
            // passes an object that already passed IsHelpProviderObject. A result that is not an
            // int becomes null.
            return helpObject.GetHelpContextID() as int?;
        }

        private static bool IsHelpProviderObject(object aolObject)
        {
            // Matches interface simple names only, so no compile-time reference to the AOL
            // assemblies is needed.
            if (aolObject != null)
                return aolObject.GetType().GetInterfaces().Any(x => x.Name == "IAOLHelpForm" || x.Name == "IAOLPage" || x.Name == "IAOLHelpProvider");
            else
                return false;
        }

        /// <summary>
        /// Sets nothing when the context id is null; the type is registered only on request and
        /// only when the provider is a ContentControl.
        /// </summary>
        private static void TrySetHelpInfo(DependencyObject aolHelpProvider, bool registerTypeToAllowInjection = false)
        {
            int? contextId = GetHelpContextId(aolHelpProvider);
            if (contextId.HasValue)
            {
                if (registerTypeToAllowInjection)
                {
                    if (aolHelpProvider is ContentControl contentControl)
                    {
                        MMInContextGuidanceButton.RegisterContentControlToAllowInjection(contentControl.GetType());
                    }
                }
                MMInContextGuidance.SetHelpContext(aolHelpProvider, "AOL");
                MMInContextGuidance.SetHelpId(aolHelpProvider, contextId);
            }
        }
    }
}
