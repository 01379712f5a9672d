/*
 * Puts the plot contextual tab group on the shell ribbon. The container resolves a group instance,
 * the instance gets the fixed key, and it is appended to the ribbon's contextual tab groups. The
 * container is required at construction, and a null one is rejected at once.
 */
using System;
using Infragistics.Windows.Ribbon;
using BelneLia.Visualisation.CommonShell;
using Microsoft.Practices.Unity;

namespace BelneLia.LanroVex.Modules.ApwnApplication
{
    public class PlotContextualRibbonGroupAddIn : IShellRibbonAddIn
    {
        #region Members

        /// <summary>
        /// Key given to each group this add-in adds to the ribbon.
        /// </summary>
        public const string Key = "PlotContextualRibbonGroup";

        private readonly IUnityContainer _unityContainer;

        #endregion

        #region Constructor
        public PlotContextualRibbonGroupAddIn(IUnityContainer unityContainer)
        {
            if (unityContainer == null)
            {
                throw new ArgumentNullException("unityContainer");
            }

            this._unityContainer = unityContainer;
        }

        #endregion

        #region IShellRibbonAddIn methods
        public void AddContentToRibbon(IShellMainWindow window, XamRibbon ribbon)
        {
            // The group is taken from the container rather than constructed, so the container's
            // registration decides which instance is used.
            PlotContextualRibbonGroup contextualTabGroup = this._unityContainer.Resolve<PlotContextualRibbonGroup>();
            contextualTabGroup.Key = PlotContextualRibbonGroupAddIn.Key;

            ribbon.ContextualTabGroups.Add(contextualTabGroup);
        }
        #endregion
    }
}
