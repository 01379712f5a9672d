/*
 * Provides a browser tree node that shows the flowsheet screen. When asked to show its screen, it
 * publishes a request for that screen in the document host through the container's event
 * aggregator. It always reports that it has a screen to show and displays the localized flowsheet
 * text with the form-node image. Its child collection is created lazily, and this class never adds
 * to it.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Media;
using BelneLia.LanroVex.Localization;
using BelneLia.Visualisation.CommonShell;

using ValvoTec.Infrastructure;
using ValvoTec.Images;

using ModelFile = System.String;
using Microsoft.Practices.Unity;
using Microsoft.Practices.Composite.Events;

namespace LanroVex.Modules.ApwnBrowser
{
    public class PFSBrowserNode : ApwnBrowserNode
    {
        /// <summary>
        /// Stays null until Children is first read.
        /// </summary>
        private NavigatorTreeNodeCollection _children;

        /// <summary>
        /// The container goes to the base class, and InternalExecuteShowScreen later uses it to
        /// resolve the event aggregator.
        /// </summary>
        public PFSBrowserNode(ApwnBrowserNode parent, IUnityContainer container) : base(container)
        {
            Parent = parent;
        }

        #region TreeNodePopulatorBase Implementation

        public override System.Windows.Media.ImageSource ImageReadOnly
        {
            get { return ImageResources.FormNode; }
        }
        #endregion

        #region BeaBrowserNodeBase Implementation
        protected override void InternalExecuteShowScreen(ShowScreenOptions options)
        {
            // The flowsheet factory key doubles as the pane name, and the subject is a new
            // StringScreenSubject built with no arguments.
            var args = new ShowScreenEventArgs
            {
                ScreenFactoryKey = ScreenFactoryKeys.FlowsheetScreenFactory,
                PaneName = ScreenFactoryKeys.FlowsheetScreenFactory,
                ScreenSubject = new BelneLia.LanroVex.Infrastructure.StringScreenSubject(),
                InitialLocation = ScreenLocation.DocumentHost
            };
            // This runs after the initializer, so anything the options set overrides these
            // defaults.
            args.ApplyShowScreenOptions(options);
            // The aggregator is resolved on every call rather than cached; whoever subscribes to
            // ShowScreenEvent opens the screen.
            UnityContainer.Resolve<IEventAggregator>().GetEvent<ShowScreenEvent>().Publish(args);
        }

        public override bool HasScreenToShow()
        {
            return true;
        }

        public override String TextReadOnly
        {
            get { return ApwnResources.FlowsheetDisplay; }
        }

        public override NavigatorTreeNodeCollection Children
        {
            get
            {
                // The first read allocates an empty collection, and every later read returns that
                // same instance.
                if(_children == null)
                {
                    _children = new NavigatorTreeNodeCollection();
                }
                return _children;
            }
        }
        #endregion
    }
}
