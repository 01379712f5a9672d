/*
 * Hosts a market-place control, resolved from the Unity container, inside a document screen, and
 * offers helpers to refresh the model library, open a file, or import a file into the active
 * document. CreateScreen resolves the screen through the container and then calls
 * InitializeScreen. InitializeScreen sets the content only when the control resolves; otherwise it
 * returns early. The event aggregator is a static field set by CreateScreen and shared by every
 * instance, so RefreshModelPalette needs CreateScreen to have run at least once. ImportFile falls
 * back to OpenFile when no document is active.
 */
namespace BelneLia.LanroVex.Modules.MarketPlace
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Windows;
    using Microsoft.Practices.Unity;
    using Microsoft.Practices.Composite.Events;
    using BelneLia.Visualisation.CommonShell;
    using BelneLia.LanroVex.Infrastructure;
    using BelneLia.LanroVex.MMControls.CompositeEvents;
    using BelneLia.LanroVex.Localization;
    using BelneLia.LanroVex.Modules.ApwnApplication;
    using BelneLia.LanroVex.UnmanagedWrapper;

    public class MarketPlaceScreen : ApwnDocumentControl
    {
        /// <summary>
        /// Returns the shell's factory key for this screen type, read from the shared
        /// infrastructure keys.
        /// </summary>
        public static string FactoryKey
        {
            get
            {
                return ValvoTec.Infrastructure.ScreenFactoryKeys.AspenMarketPlaceScreenFactory;
            }
        }

        /// <summary>
        /// Constructs a new MarketPlaceScreen instance. The unity container is registered as
        /// an instance at the time a screen is created.
        /// </summary>
        ///<param name="container">Unity container</param>
        /// <param name="screenSubject">Screen subject</param>
        ///<param name="screenState">Screen state</param>
        ///<returns>ScreenContentControl instance</returns>
        public static ScreenContentControl CreateScreen(IUnityContainer container, ScreenSubject screenSubject, ScreenState screenState)
        {
            // Each call overwrites the static aggregator, so the container passed most recently
            // serves RefreshModelPalette on all screens.
            _eventAggregator = container.Resolve<IEventAggregator>();
            MarketPlaceScreen result = container.Resolve<MarketPlaceScreen>();
            // InitializeScreen runs after resolution because the constructor receives only the
            // application; the subject and state are supplied here.
            result.InitializeScreen(container, screenSubject, screenState);
            return result;
        }

        private static IEventAggregator _eventAggregator = null;

        /// <summary>
        /// Constructor.
        /// </summary>
        public MarketPlaceScreen(IApwnApplication app)
        {
            IApp = app;
            Header = "Exchange";    // Exchange string is not localized
        }

        public override void InitializeScreen(IUnityContainer container, ScreenSubject screenSubject, ScreenState screenState)
        {
            base.InitializeScreen(container, screenSubject, screenState);

            // Get Model library pallet tree
            IMarketPlaceControl marketPlaceControl = null;
            // Resolution failures are swallowed, so a missing control leads to the early return
            // below instead of an exception.
            try
            {
                marketPlaceControl = container.Resolve<IMarketPlaceControl>();
            }
            catch (Exception)
            {
                // Do nothing, just pass a null to ScreenContentControl.Content to trigger the shell to destroy the BarControl
            }

            if (marketPlaceControl == null)
            {
                return;
            }

            ((System.Windows.Controls.ContentControl)this).Content = marketPlaceControl as FrameworkElement;

            // Content is null here when the resolved control is not a FrameworkElement, because
            // the as cast yields null; zoom binding is then skipped.
            if (((System.Windows.Controls.ContentControl)this).Content != null)
            {
                // Scale content
                ShellHelpers.BindScreenZoomToScaleTransform(this);
            }
        }

        public IApwnApplication IApp { get; set; }

        public void RefreshModelPalette()
        {
            _eventAggregator.GetEvent<RefreshModelLibraryEvent>().Publish(new RefreshModelLibraryEventArgs());
        }

        private void OpenFile(string pathName)
        {
            var app = IApp as ApwnApplication;
            // A null path skips the existence check and is passed to the open command unchanged.
            if (pathName != null && !File.Exists(pathName))
            {
                string sCaption = ApwnResources.LanroVex;
                // The caption switches to the properties resource when the version helper reports
                // that mode; ImportFile picks its caption the same way.
                if (MMVersionHelper.MVIsAspenProperties())
                {
                    sCaption = ApwnResources.LanroVexProperties;
                }
                MMMessageBox.Show(Window.GetWindow(this), string.Format(ApwnResources.InvalidFile, pathName), sCaption,
                                  MMMessageBoxButton.OK, MMMessageBoxImage.Warning, false, 1, "apwn.chm", -1);
                return;
            }

            // The command runs only when IApp is an ApwnApplication and CanExecute allows it;
            // otherwise the call does nothing.
            if (app != null && app.FileOpenCommand.CanExecute(null))
            {
                app.FileOpenCommand.Execute(pathName);
            }
        }

        private void ImportFile(string pathName)
        {
            string sCaption = ApwnResources.LanroVex;
            if (MMVersionHelper.MVIsAspenProperties())
            {
                sCaption = ApwnResources.LanroVexProperties;
            }

            var app = IApp as ApwnApplication;
            if (pathName != null && !File.Exists(pathName))
            {
                MMMessageBox.Show(Window.GetWindow(this), string.Format(ApwnResources.InvalidFile, pathName), sCaption,
                                  MMMessageBoxButton.OK, MMMessageBoxImage.Warning, false, 1, "apwn.chm", -1);
                return;
            }

            // With no active document the user is warned, then the file is opened instead of
            // imported, and OpenFile repeats its own existence check.
            if (app.ActiveDocument == null)
            {
                MMMessageBox.Show(Window.GetWindow(this), string.Format(ApwnResources.NoDocOpened, pathName), sCaption,
                                  MMMessageBoxButton.OK, MMMessageBoxImage.Warning, false, 1, "apwn.chm", -1);
                // Open new document and open file and import file content
                OpenFile(pathName);
                return;
            }

            if (app != null && app.ActiveDocument != null)
            {
                var activeDoc = app.ActiveDocument as ApwnDocument;
                Debug.Assert(activeDoc != null);
                activeDoc.Import(pathName);
            }
        }
    }
}
