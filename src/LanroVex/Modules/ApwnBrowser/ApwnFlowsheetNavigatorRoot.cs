using System;
using BelneLia.AspenCxs;
using BelneLia.AspenCxs.CxsViewModel;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Infrastructure.Events;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;

namespace LanroVex.Modules.ApwnBrowser
{
    /// <summary>
    /// Navigator node of the root.
    /// </summary>
    public class ApwnFlowsheetNavigatorRoot : ApwnNavigatorRoot
    {
        /// <summary>
        /// Watch for changes to the Input.PARADIGM.
        /// </summary>
        private ICxsDataWatch _paradigmWatch;

        /// <summary>
        /// Initializes a new instance of ApwnFlowsheetNavigatorRoot.
        /// </summary>
        /// <param name="container">The dependency injection container.</param>
        /// <param name="application">The LanroVex application object.</param>
        /// <param name="browserMetaData">Metadata catalog for the browser.</param>
        /// <param name="parentViewModel">The navigator view model.</param>
        public ApwnFlowsheetNavigatorRoot(IUnityContainer container, IApwnApplication application, IApwnBrowserMetadataCatalog browserMetaData, ApwnFlowsheetNavigatorViewModel parentViewModel)
            : base(container, application, parentViewModel)
        {
            // Root of the flowsheet navigator; its children come from the fixed paths below and
            // its IsEO setting follows the case's PARADIGM value.
            NodeMetadata = browserMetaData.GetNodeMetadata("RootNode");

            NavigationGroupKey = NavigationGroupKeys.SimulationGroup;

            IEventAggregator events = container.Resolve<IEventAggregator>();
            // The subscription is never removed, so it lives as long as the event aggregator.
            events.GetEvent<ColumnInternalsInvoked>().Subscribe(
                (x) =>
                {
                    // Add this to avoid TFS 65499, regenerate navigator tree after look-back button operation will cause a crash. 
                    // Operation list: 1.EO model look-back button swith screen-> 2.Column internals navigator node -> 3.Back to flowsheet in main menu
                    if (this.Provider != null)
                    {
                        this.Provider.UpdateDataCache();
                    }
                }
            );
        }

        /// <summary>
        /// Gets data paths that are used to construct the child nodes.
        /// </summary>
        /// <returns>Data paths of child nodes.</returns>
        protected override string[] GetChildPaths()
        {
            string rootPath = DataRoot;

            // This order sets the order of the top-level nodes in the tree.
            return new string[]
            {
                rootPath + ".Setup",
                rootPath + ".Properties.Prop-Sets",
                rootPath + ".Properties.Analysis",
                rootPath + ".Blocks",
                rootPath + ".Sensors",
                rootPath + ".Controllers",
                rootPath + ".Unit Procedures",
                rootPath + ".Streams",
                rootPath + ".Flowsheet",
                rootPath + ".Utilities",
                rootPath + ".Reactions.Reactions",
                rootPath + ".Convergence",
                rootPath + ".Flowsheeting Options",
                rootPath + ".Model Analysis Tools",
                rootPath + ".EO Configuration",
                rootPath + ".Results Summary",
                rootPath + ".Dynamic Configuration"
            };
        }

        protected override void OnProviderChanged(CxsDataProvider oldValue, CxsDataProvider newValue)
        {
            base.OnProviderChanged(oldValue, newValue);

            // The old watch is unhooked and unloaded before a new one is made, so ValuesChanged
            // never fires for a stale provider.
            if (_paradigmWatch != null)
            {
                _paradigmWatch.ValuesChanged -= _paradigmWatch_ValuesChanged;
                _paradigmWatch.Unload();
                _paradigmWatch = null;
            }

            if (Provider != null)
            {
                _paradigmWatch = Provider.CreateWatch();
                _paradigmWatch.AddWatch("Top.appModelV8.Setup.Sim-Options.Input.PARADIGM", "value");
                // IsEO is set from the current value right away; with no value or an unexpected
                // count, IsEO keeps its old value.
                object[] values = _paradigmWatch.Values;
                if ((values != null) && (values.Length == 1))
                {
                    // Only the exact string "EO" sets IsEO; any other value clears it.
                    if (CxsConverter.ValueToString(values[0]) == "EO")
                    {
                        this.IsEO = true;
                    }
                    else
                    {
                        this.IsEO = false;
                    }
                }

                // The handler is attached after the first read, so that initial read does not
                // raise it.
                _paradigmWatch.ValuesChanged += new EventHandler(_paradigmWatch_ValuesChanged);
            }
        }

        private void _paradigmWatch_ValuesChanged(object sender, EventArgs e)
        {
            // Same rule as in OnProviderChanged; both places must change together.
            object[] values = _paradigmWatch.Values;
            if ((values != null) && (values.Length == 1))
            {
                if (CxsConverter.ValueToString(values[0]) == "EO")
                {
                    this.IsEO = true;
                }
                else
                {
                    this.IsEO = false;
                }
            }
        }
    }
}
