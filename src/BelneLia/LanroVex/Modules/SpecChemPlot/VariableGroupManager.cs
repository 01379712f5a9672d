/*
 * Turns CXS variable paths into pairs of path and defined-variable id for plotting, adding
 * variables to the "$PLOTVG" variable group when they need it and removing them again.
 * EnsureVariables sorts each path into one of three cases. Paths already in a variable group are
 * mapped back to their original path, and paths holding the EO flowsheet or engine keyword use
 * their own variable name. All other paths are added to $PLOTVG through a view model; that model,
 * and the group itself, are set up on the first such path. The data provider is resolved from the
 * Unity container on first use and kept.
 */
using BelneLia.AspenCxs.CxsViewModel;
using BelneLia.LanroVex.MMControls;
using BelneLia.LanroVex.MMControls.ViewModelExtensions;
using BelneLia.LanroVex.UnmanagedWrapper;
using Microsoft.Practices.Composite.Logging;
using Microsoft.Practices.Unity;
using System;
using System.Collections.Generic;
using BelneLia.LanroVex.Infrastructure;

namespace BelneLia.LanroVex.Modules.SpecChemPlot
{
    public class VariableGroupManager
    {
        private readonly IUnityContainer _unityContainer;
        /// <summary>
        /// Matched against the upper-cased path, so the keywords must stay in upper case to match
        /// paths in any case.
        /// </summary>
        private const string EOVariableKeyWord = ".EO FLOWSHEET.";
        private const string EngineVariableKeyWord = ".ENGINE.";
        private const string CustomActions = "Top.appModelV8.Custom Actions";
        private const string HappNode = "HappNode";
        private const string VariableGroupsPath = "Top.appModelV8.Setup.Variable-Groups";
        private const string InsertChild = "InsertChild";
        private const string PlotVariableGroupName = "$PLOTVG";

        /// <summary>
        /// Equals VariableGroupsPath plus "." plus PlotVariableGroupName; change all three
        /// together.
        /// </summary>
        private const string PlotVariableGroupPath = "Top.appModelV8.Setup.Variable-Groups.$PLOTVG";

        private const string VariableGroupsPathSegment = ".Setup.Variable-Groups.";

        private CxsDataProvider _dataProvider;

        private CxsDataProvider DataProvider
        {
            get
            {
                if (_dataProvider == null)
                {
                    _dataProvider = _unityContainer.Resolve<CxsDataProvider>();
                }

                return _dataProvider;
            }
        }

        public VariableGroupManager(IUnityContainer unityContainer)
        {
            if (unityContainer == null)
            {
                throw new ArgumentNullException("unityContainer");
            }
            _unityContainer = unityContainer;
        }

        /// <summary>
        /// Returns null when there is no active case or the path has no original variable path. The
        /// id is the text after the last dot, so "A.B.X1" gives "X1"; a path without a dot becomes
        /// its own id.
        /// </summary>
        public VariableGroupDataItem CxsPathParsefromVarGroup(string cxsPath)
        {
            var activeCxsCase = _unityContainer.GetActiveCxsCase();
            if (activeCxsCase != null)
            {
                var variablePath = CxsAndAdsPathConverter.GetOriginalVariablePath(activeCxsCase, cxsPath);
                if (!string.IsNullOrWhiteSpace(variablePath))
                {
                    var dotIndex = cxsPath.LastIndexOf('.');
                    var definedVariableId = cxsPath.Substring(dotIndex + 1);
                    return new VariableGroupDataItem() { DefinedVariableId = definedVariableId, CxsPath = variablePath };
                }
            }
            return null;
        }

        /// <summary>
        /// As an iterator it runs lazily, so even the null-argument exception appears only when
        /// enumeration starts. Each enumeration repeats the adds. Blank paths and failed lookups or
        /// adds yield nothing, so the result can be shorter than the input.
        /// </summary>
        public IEnumerable<VariableGroupDataItem> EnsureVariables(IEnumerable<string> cxsPaths)
        {
            if (cxsPaths == null)
            {
                throw new ArgumentNullException("cxsPaths");
            }

            MMViewModel viewModel = null;
            var showMessage = false;
            foreach (var cxsPath in cxsPaths)
            {
                if (!string.IsNullOrWhiteSpace(cxsPath))
                {
                    if (CxsAndAdsPathConverter.IsAVariableGroupVariable(cxsPath))
                    {
                        var dataItem = CxsPathParsefromVarGroup(cxsPath);
                        if (dataItem != null)
                        {
                            yield return dataItem;
                        }
                    }
                    else if (NeedsAddIntoVariableGroup(cxsPath))
                    {
                        // The group check and the view model happen at most once per enumeration,
                        // and only if some path needs adding.
                        if (viewModel == null)
                        {
                            this.EnsurePlotVariableGroup();

                            viewModel = _unityContainer.Resolve<MMViewModel>();
                            // The "main" parameter points the view model at $PLOTVG, so the add
                            // below lands in that group.
                            viewModel.Parameters.Add(new CxvParameter() { Name = "main", Value = PlotVariableGroupPath });
                        }

                        string definedVariableId = null;
                        // The same showMessage flag is passed by ref to every add in this
                        // enumeration.
                        var succeed = viewModel.SMVariableAccessingParse2(cxsPath,
                        VarAcessType.ADD,
                        ref showMessage,
                        ref definedVariableId);
                        if (succeed)
                        {
                            yield return new VariableGroupDataItem() { CxsPath = cxsPath, DefinedVariableId = definedVariableId };
                        }
                    }
                    else
                    {
                        var definedVariableId = CxsAndAdsPathConverter.GetVariableName(cxsPath);
                        yield return new VariableGroupDataItem() { CxsPath = cxsPath, DefinedVariableId = definedVariableId };
                    }
                }
            }
        }

        /// <summary>
        /// The helper returns the variable's row, with 0 or less meaning not found. Its child is
        /// deleted at index row - 1, and only after that succeeds is the variable removed from ADS
        /// and true returned. Any exception is logged at high priority and gives false.
        /// </summary>
        internal bool RemoveDefinedVariable(string definedVariableId, SpecChemPlotDataProvider dp)
        {
            if (!string.IsNullOrEmpty(definedVariableId))
            {
                try
                {
                    var row = SmgeHelper.RemoveDefineFromPLOTVG(definedVariableId);
                    if (row > 0)
                    {
                        var result = DataProvider.InvokeAction(
                            $"{PlotVariableGroupPath}.Input.FVN_VARTYPE",
                            "DeleteChild", true, (row - 1));
                        if (result.Succeeded)
                        {
                            dp.RemoveDefineVariableFromAds(definedVariableId);
                            return true;
                        }
                    }
                }
                catch (Exception ex)
                {
                    SystemEnvironment.Logger.Log(ex.Message, Category.Exception, Priority.High);
                }
            }
            return false;
        }
        private bool NeedsAddIntoVariableGroup(string path)
        {
            // ToUpper uses the current culture.
            var upperPath = path.ToUpper();
            //eo flowsheet
            if (upperPath.Contains(EOVariableKeyWord))
            {
                return false;
            }
            if (upperPath.Contains(EngineVariableKeyWord))
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// A null or DBNull result from the node query means $PLOTVG does not exist yet, and then
        /// it is inserted under Variable-Groups. Without a data provider nothing happens.
        /// </summary>
        public void EnsurePlotVariableGroup()
        {
            if (this.DataProvider != null)
            {
                var result = this.DataProvider.InvokeAction(CustomActions, HappNode, false, PlotVariableGroupPath);
                if (result.Result == null || result.Result == DBNull.Value)
                {
                    this.DataProvider.InvokeAction(VariableGroupsPath, InsertChild, false, PlotVariableGroupName);
                }
            }
        }
    }
    /// <summary>
    /// One plotted variable: the path used for it and the id it has in the variable group, if any.
    /// </summary>
    public class VariableGroupDataItem
    {
        public string CxsPath { get; set; }
        public string DefinedVariableId { get; set; }
    }
}
