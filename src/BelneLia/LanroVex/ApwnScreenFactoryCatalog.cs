/*
 * Wraps a ScreenFactoryCatalog, passing lookup and registration through unchanged, while
 * CreateScreen adds filtering and post-processing. A screen key listed as expired yields null, and
 * so does restoring a form screen whose form ProgId is expired. A screen that is created can get
 * in-context guidance for a specific key or assembly, and always gets a PreviewKeyDown handler
 * that maps Shift+PageUp and Shift+PageDown to zoom in and zoom out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using ValvoTec;
using BelneLia.LanroVex.Modules.ApwnApplication;
using BelneLia.LanroVex.Modules.InContextGuidance;
using BelneLia.LanroVex.MMControls;
using BelneLia.Visualisation.CommonShell;
using Microsoft.Practices.Unity;

namespace BelneLia.LanroVex
{
    public class ApwnScreenFactoryCatalog : IScreenFactoryCatalog
    {
        /// <summary>
        /// Matched with the default array Contains, so the comparison is case-sensitive.
        /// </summary>
        static readonly String[] ExpiredFormProgIds = { "MMFORMSVCLib.SSTab", "MMBATCHSEP.MMBATCHSEP_MAIN" };
        /// <summary>
        /// Matched with List.Contains, which is case-sensitive, unlike the case-insensitive key
        /// checks in CanRestoreScreen and DoSpecialProcess.
        /// </summary>
        static readonly List<String> ExpiredScreenFactoryKeys = new List<String>() { "StartPageScreenFactory" };
        readonly ScreenFactoryCatalog _sfc;

        public ApwnScreenFactoryCatalog()
        {
            _sfc = new ScreenFactoryCatalog();
        }


        /// <summary>
        /// This implemenation is to wrap the class ScreenFactoryCatalog,
        /// which is located in WpfShell. 
        /// Mainly, it's just calling the CreateScreen method of ScreenFactoryCatalog
        /// It should also add the PreviewKeyDown event, and deal with the Zoom in/out controls
        /// </summary>
        public ScreenContentControl CreateScreen(IUnityContainer container, string screenKey, ScreenSubject screenSubject, ScreenState screenState)
        {
            if (ExpiredScreenFactoryKeys.Contains(screenKey))
                return null;

            // The ProgId check runs only when a saved state is supplied; a new screen with null
            // state is never filtered by it.
            if (screenState != null && !CanRestoreScreen(container, screenKey, screenSubject, screenState))
                return null;

            // A null result from the wrapped catalog is returned as it is, with no guidance and no
            // hot keys.
            ScreenContentControl screen = _sfc.CreateScreen(container, screenKey, screenSubject, screenState);

            if (screen != null)
            {
                DoSpecialProcess(screen, screenKey, screenSubject, screenState);

                // Register hot keys to created content controls.
                GeneralScreenHelper.RegisterHotKeysForZooming(screen);

            }
            return screen;
        }

        public IScreenFactory FindScreenFactory(string key)
        {
            return _sfc.FindScreenFactory(key);
        }

        public void RegisterScreenFactory(string key, Type screenType)
        {
            _sfc.RegisterScreenFactory(key, screenType);
        }

        public void RegisterScreenFactory(string key, Func<IUnityContainer, ScreenSubject, ScreenState, ScreenContentControl> createScreenFunction)
        {
            _sfc.RegisterScreenFactory(key, createScreenFunction);
        }

        public void RegisterScreenFactory(IScreenFactory factory)
        {
            _sfc.RegisterScreenFactory(factory);
        }

        /// <summary>
        /// Only the form host key is checked; every other key can always be restored.
        /// </summary>
        private bool CanRestoreScreen(IUnityContainer container, string screenKey, ScreenSubject screenSubject, ScreenState screenState)
        {
            if (String.Equals(screenKey, ApwnFormContentHost.FactoryKey, StringComparison.InvariantCultureIgnoreCase))
            {
                if (!CanRestoreForm(container,
                    screenSubject as ApwnFormScreenSubject,
                    screenState as ApwnFormScreenState))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// If the subject or state is missing or of another type, the cast gives null and the form
        /// is allowed. It is refused only when its ProgId is in ExpiredFormProgIds.
        /// </summary>
        private bool CanRestoreForm(IUnityContainer container, ApwnFormScreenSubject subject, ApwnFormScreenState state)
        {
            if (subject != null && state != null)
            {
                if (subject.ShowFormArgs != null &&
                    ExpiredFormProgIds.Contains(subject.ShowFormArgs.FormProgId))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns null when the container is null, when no shell application resolves, or when the
        /// active window is not a ValvoTecWindow.
        /// </summary>
        private ValvoTecWindow GetCurrentShellWindow(IUnityContainer container)
        {
            if (container != null)
            {
                var app = container.Resolve<IShellApplication>();
                if (app != null)
                {
                    return app.ActiveWindow as ValvoTecWindow;
                }
            }
            return null;
        }

        /// <summary>
        /// Sets up in-context guidance for specific screens
        /// </summary>
        private void DoSpecialProcess(ScreenContentControl screen, string screenKey, ScreenSubject screenSubject, ScreenState screenState)
        {
            // The hydraulic plots key gets a fixed help file and help id. Otherwise, screens from
            // assemblies whose full name starts with the online prefix are checked for guidance
            // injection.
            if (String.Equals(screenKey, "HydraulicPlotsScreenFactoryKey", StringComparison.InvariantCultureIgnoreCase))
            {
                MMInContextGuidance.SetHelpFile(screen, "Radfrac");
                MMInContextGuidance.SetHelpId(screen, 16);
                MMInContextGuidanceButton.SetUsedInTemplate(screen, true);
            }
            else if (screen.GetType().Assembly.FullName.StartsWith("BelneLia.BravilioOnLine.", StringComparison.CurrentCultureIgnoreCase))
            {
                AOLInContextGuidanceAgent.CheckScreenForInjection(screen);
            }
        }

        private static class GeneralScreenHelper
        {
            public static void RegisterHotKeysForZooming(ScreenContentControl screen)
            {
                if (screen == null)
                    throw new ArgumentNullException("screen");

                // Each call adds one more subscription. The handler is static, so it holds no
                // reference to the catalog.
                screen.PreviewKeyDown += screen_PreviewKeyDown;
            }

            /// <summary>
            /// Key.Prior and Key.Next are PageUp and PageDown. The modifier test uses equality, so
            /// Ctrl+Shift+PageUp does not zoom. Setting Handled stops further processing of the key
            /// only when the command could run.
            /// </summary>
            static void screen_PreviewKeyDown(object sender, KeyEventArgs e)
            {
                var screN = sender as ScreenContentControl;

                if (Keyboard.Modifiers == ModifierKeys.Shift &&
                    e.Key == Key.Prior &&
                    screN.ZoomInCommand.CanExecute(null))
                {
                    screN.ZoomInCommand.Execute(null);
                    e.Handled = true;
                }
                else if (Keyboard.Modifiers == ModifierKeys.Shift &&
                    e.Key == Key.Next &&
                    screN.ZoomOutCommand.CanExecute(null))
                {
                    screN.ZoomOutCommand.Execute(null);
                    e.Handled = true;
                }
            }
        }
    }
}
