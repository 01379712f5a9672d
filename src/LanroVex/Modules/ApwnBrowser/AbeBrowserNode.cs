/*
 * Supplies the ABE datasheets node in the browser tree. It has a fixed icon, a localized tooltip
 * and a screen that always counts as available. Opening it publishes a ShowScreenEvent through the
 * shell's event aggregator, carrying a subject built by AbeBrowserMetadata.ReflectionInstance.
 */
using System.Windows.Media;

using BelneLia.AspenCxs;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.MMControls;
using BelneLia.Visualisation.CommonShell;

using Microsoft.Practices.Composite.Presentation.Events;
using Microsoft.Practices.Unity;
using LanroVex.Modules.ApwnBrowser;
using ValvoTec.Images;

namespace LanroVex.Modules.ApwnBrowser
{

    /// <summary>
    /// The browser node for the ABE
    /// </summary>
    public class AbeBrowserNode : ApwnBrowserNode
    {
        public AbeBrowserNode(IUnityContainer container)
            : base(container)
        {
        }

        /// <summary>
        /// Each read first stores the datasheet image into base.Image and then returns it, so once
        /// the getter has run the base property holds this icon.
        /// </summary>
        public override ImageSource ImageReadOnly
        {
            get
            {
                base.Image = ValvoTec.Images.ImageResources.ABEDataSheets;
                return base.Image;
            }
        }

        public override bool HasScreenToShow()
        {
            return true;
        }

        public override string TooltipReadOnly
        {
            get
            {
                // Like the image, each read writes the localized datasheet tooltip into
                // base.Tooltip before returning it.
                base.Tooltip = BelneLia.LanroVex.Localization.ApwnResources.BrowserDatasheetsToolTip;
                return base.Tooltip;
            }
        }

        /// <summary>
        /// Without a container the shell cannot be resolved, so the request is dropped without any
        /// message.
        /// </summary>
        protected override void InternalExecuteShowScreen(ShowScreenOptions options)
        {
            if (this.UnityContainer == null)
            {
                return;
            }
            ExecuteOpenDatasheetEditorCommand();
        }
        private void ExecuteOpenDatasheetEditorCommand()
        {
            try
            {
                // The result is passed on with an as-cast, so anything that is not a ScreenSubject
                // reaches the event as a null subject.
                object objectToViewEdit = AbeBrowserMetadata.ReflectionInstance();

                // Asks for a new tab in the Mapper pane, but FocusIfOpen lets an already open
                // screen be focused instead.
                this.UnityContainer.Resolve<IShellMainWindow>().EventAggregator.GetEvent<ShowScreenEvent>().Publish(new ShowScreenEventArgs()
                {
                    ScreenFactoryKey = "SimulationHostControl",
                    InitialLocation = ScreenLocation.Default,
                    PaneName = "Mapper",
                    CreateNewTab = true,
                    ReuseExisting = ShowScreenReuseOptions.FocusIfOpen,
                    ScreenSubject = objectToViewEdit as ScreenSubject
                });

            }
            catch (System.Exception ex)
            {
                // Any failure in this method, including resolving the shell, is shown to the user
                // and then logged at low priority. Nothing is rethrown.
                MMMessageBox.Show(ex.Message, "", MMMessageBoxButton.Ok, MMMessageBoxImage.Error);
                SystemEnvironment.Logger.Log(ex.ToString(), Microsoft.Practices.Composite.Logging.Category.Exception, Microsoft.Practices.Composite.Logging.Priority.Low);
            }
        }
    }
}
