using System;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Infrastructure.Events;
using Microsoft.Practices.Unity;

namespace LanroVex.Modules.ApwnBrowser
{
    /// <summary>
    /// Apw properties navigator view model.
    /// </summary>
    public class ApwnPropertiesNavigatorViewModel : ApwnNavigatorViewModel
    {
        /// <summary>
        /// Initializes a new instance of the ApwnPropertiesNavigatorViewModel class.
        /// </summary>
        /// <param name="container">The dependency injection container.</param>
        /// <param name="application">The LanroVex application object.</param>
        /// <param name="browserMetaData">Metadata catalog for the browser.</param>
        public ApwnPropertiesNavigatorViewModel(IUnityContainer container, IApwnApplication application, IApwnBrowserMetadataCatalog browserMetaData)
            : base(container, application, browserMetaData)
        {
            RootNode = new ApwnPropertiesNavigatorRoot(container, application, browserMetaData, this);
            // Only this handler is attached, and it is never detached in this class.
            application.ActiveDocumentChanged += new EventHandler(application_ActiveDocumentChanged);
        }

        /// <summary>
        /// Handles the ActiveDocumentChanged event of the application.
        /// </summary>
        /// <param name="sender">The object that sends this event.</param>
        /// <param name="e">The event data.</param>
        private void application_ActiveDocumentChanged(object sender, EventArgs e)
        {
            // When this event occurs, validate the selection.
            OnPropertyChanged("Children");
        }

        /// <summary>
        /// Creates the event args that report a change in the ViewFilterOption.
        /// </summary>
        /// <param name="oldOption">The old ViewFilterOption.</param>
        /// <param name="newOption">The new ViewFilterOption.</param>
        /// <returns>The event args.</returns>
        protected override ViewFilterChangedEventArgs CreateViewFilterChangedEventArgs(ViewsFilterOption oldOption, ViewsFilterOption newOption)
        {
            // The Properties group key identifies which navigator's filter changed.
            return new ViewFilterChangedEventArgs(NavigationGroupKeys.PropertiesGroup, oldOption, newOption);
        }
    }
}
