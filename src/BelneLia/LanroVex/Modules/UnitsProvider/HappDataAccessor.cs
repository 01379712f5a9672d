/*
 * Looks up a hierarchical data node in the active case by path and wraps it as an IHappDataNode.
 * The constructor resolves the shell application from the Unity container and keeps it only if it
 * is an IApwnApplication. GetHappNode then rewrites the path with PathHappDataAccessorConverter,
 * asks the active case to run the "HappNode" custom action with it, and wraps an IHNode result in
 * HappDataNode.
 */
using System;
using Microsoft.Practices.Unity;
using Microsoft.Practices.Composite.UnityExtensions;
using Microsoft.Practices.Composite.Logging;
using BelneLia.LanroVex.Happ;
using BelneLia.CydaRa;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.CydaRa.CxsViewModel.ViewDataV2;
using BelneLia.Visualisation.CommonShell;

namespace BelneLia.LanroVex.Modules.UnitsProvider
{
    /// <summary>
    /// The data accessor for happ calls
    /// </summary>
    internal class HappDataAccessor : IHappDataAccessor
    {
        #region Fields
        private readonly IUnityContainer _unityContainer;
        private readonly IApwnApplication _apwnApplication;
        #endregion

        #region Constructors

        public HappDataAccessor(IUnityContainer unityContainer)
        {
            _unityContainer = unityContainer ?? throw new ArgumentNullException(nameof(unityContainer));
            // TryResolve together with the as-cast leaves the field null when no shell application
            // is registered or it is of another type.
            _apwnApplication = _unityContainer.TryResolve<IShellApplication>() as IApwnApplication;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Gets the happ data node based on the passed H cxs path
        /// </summary>
        /// <param name="cxsPath">the cxs path of hformatted cxs variable</param>
        /// <returns></returns>
        public IHappDataNode GetHappNode(string cxsPath)
        {
            if (!string.IsNullOrEmpty(cxsPath))
            {
                var activeCase = _apwnApplication.ActiveDocument?.Case;
                if (activeCase != null)
                {
                    try
                    {
                        var convertedCxsPath = PathHappDataAccessorConverter.ConvertPath(cxsPath);
                        // Any result other than an IHNode, including null, falls through to the
                        // null return below.
                        var happNode = activeCase.InvokeAction(@"Top.appModelV8.Custom Actions", "HappNode", new object[] { convertedCxsPath }) as IHNode;
                        if (happNode != null)
                            return new HappDataNode(happNode);
                    }
                    catch (Exception e)
                    {
                        // Failures from the conversion or the action are logged at high priority
                        // and reported to the caller as null, the same as a node that was not
                        // found.
                        SystemEnvironment.Logger.Log(e.ToString(), Category.Exception, Priority.High);
                        return null;
                    }
                }
            }
            return null;
        }

        #endregion
    }
}
