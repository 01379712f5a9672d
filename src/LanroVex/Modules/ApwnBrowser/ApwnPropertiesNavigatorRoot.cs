using BelneLia.LanroVex.Infrastructure;
using Microsoft.Practices.Unity;

namespace LanroVex.Modules.ApwnBrowser
{
    /// <summary>
    /// Navigator node of the root.
    /// </summary>
    public class ApwnPropertiesNavigatorRoot : ApwnNavigatorRoot
    {
        /// <summary>
        /// Initializes a new instance of ApwnPropertiesNavigatorRoot.
        /// </summary>
        /// <param name="container">The dependency injection container.</param>
        /// <param name="application">The LanroVex application object.</param>
        /// <param name="browserMetaData">Metadata catalog for the browser.</param>
        /// <param name="parentViewModel">The navigator view model.</param>
        public ApwnPropertiesNavigatorRoot(IUnityContainer container, IApwnApplication application, IApwnBrowserMetadataCatalog browserMetaData, ApwnPropertiesNavigatorViewModel parentViewModel)
            : base(container, application, parentViewModel)
        {
            // Root of the properties navigator; unlike the flowsheet root it does not watch
            // PARADIGM.
            NodeMetadata = browserMetaData.GetNodeMetadata("PropertiesRootNode");

            NavigationGroupKey = NavigationGroupKeys.PropertiesGroup;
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
                rootPath + ".Components",
                rootPath + ".Properties",
                rootPath + ".Properties.Data",
                rootPath + ".Properties.Estimation",
                rootPath + ".Properties.Regression",
                rootPath + ".Properties.Analysis",
                rootPath + ".Properties.Prop-Sets",
                rootPath + ( SystemEnvironment.IsAspenProperties ? ".Chemistry" : ".Reactions.Chemistry" ),
                rootPath + ".Results Summary"
            };
        }
    }
}
