namespace BelneLia.LanroVex.Modules.SpecChemPlot
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using BelneLia.AspenCxs;
    using BelneLia.LanroVex.Happ;
    using BelneLia.LanroVex.Infrastructure;
    using BelneLia.LanroVex.Infrastructure.Events;
    using BelneLia.LanroVex.Modules.ApwnApplication;
    using BelneLia.LanroVex.MMControls.ViewModelExtensions;
    using BelneLia.LanroVex.UnmanagedWrapper;
    using BelneLia.Visualisation.CommonShell;
    using Microsoft.Practices.Unity;

    /// <summary>
    /// Helper class for SpecChemPlotScreen
    /// </summary>
    public static class SpecChemPlotScreenHelper
    {
        /// <summary>
        /// Creates the Profile Plot Subject for Batch Sep
        /// </summary>
        /// <param name="pPath">The path.</param>
        /// <param name="mode">The PLOTXML Mode</param>
        /// <param name="pPlotTitle">Default 4.</param>
        /// <param name="pHierarchyContext"></param>
        /// <param name="pNodePath"></param>
        /// <param name="isBuiltIn">Indicates If it's a built in plot</param>
        /// <param name="pTabTitle">The title of the tab</param>
        /// <returns>The subject.</returns>
        public static SpecChemPlotScreenSubject CreateSubjectBatchSep(string pPath, SpecChemPlotMode mode, string pPlotTitle, string pHierarchyContext, bool isBuiltIn, string pNodePath, string pTabTitle = "")
        {
            // Only paths under a "Subobjects.Plots" folder get a subject; any other path,
            // including null, yields null so callers can tell the record is not a batch separation
            // plot.
            if (!IsBatchSepPlot(pPath))
            {
                return null;
            }

            // Built-in plots keep the caller's tab and plot titles and get no navigation group,
            // while user plots derive both titles from the path, so a user plot at
            // "...Subobjects.Plots.P2" is titled "P2".
            return new SpecChemPlotScreenSubject
            {
                UniqueId = pPath,
                IsBatchSep = true,
                IsBatchSepDefPlots = true,
                IsBuiltInBatchSepPlot = isBuiltIn,
                IsControllerspDefPlots = false,
                PlotMode = mode,
                TabTitle = isBuiltIn ? pTabTitle : CreateScreenHeader(pPath),
                PlotTitle = isBuiltIn ? pPlotTitle : GetPlotIDFromPath(pPath),
                HierarchyContext = pHierarchyContext,
                NavigationGroupKey = (isBuiltIn) ? string.Empty : NavigationGroupKeys.SimulationGroup,
                NodePath = pNodePath
            };
        }

        /// <summary>
        /// Parses the config data state as string.
        /// </summary>
        /// <param name="sConfigData">The s configuration data.</param>
        /// <param name="sType">The type.</param>
        /// <param name="sVarPathsList">The variable paths list.</param>
        /// <param name="snStage">The n stage string.</param>
        /// <param name="nStage">The n stage integer.</param>
        /// <param name="sPlotTitle">The plot title.</param>
        /// <param name="sYAxisNamesList">The y axis names list.</param>
        /// <param name="sBlockPath">The block path.</param>
        /// <param name="sTabTitle">The tab title</param>
        /// <param name="XAxisName">The XAxisName</param>
        /// <param name="XVarPaths">The X-Axis Variables</param>
        /// <param name="initialXLabels">The initialXLabels</param>
        /// <param name="plotSettings">The plotSettings</param>
        public static void BatchSepStateParser(string sConfigData, ref string sType, ref List<string> sVarPathsList, ref string snStage, ref int nStage, ref string sPlotTitle, ref List<string> sYAxisNamesList, ref string sBlockPath, ref string sTabTitle, ref string XAxisName, ref List<string> XVarPaths, ref List<string> initialXLabels, ref string plotSettings)
        {
            // Every output is reset before parsing, so a key absent from the config text leaves
            // its default (empty text, cleared list, nStage -1, plotSettings null) rather than a
            // value from an earlier call.
            sType = string.Empty;
            sVarPathsList.Clear();
            snStage = string.Empty;
            nStage = -1;
            sPlotTitle = string.Empty;
            sYAxisNamesList.Clear();
            sBlockPath = string.Empty;
            sTabTitle = string.Empty;
            XAxisName = string.Empty;
            XVarPaths.Clear();
            initialXLabels.Clear();
            plotSettings = null;

            // Sections are separated by '!' and values within a section by '$'; the first '$'
            // piece holds the key and the rest are values, so "VarPaths:$A$B" gives the values A
            // and B.
            var tempLst = sConfigData.Split('!');
            int tempLstCount = tempLst.Length;

            for (int i = 0; i < tempLstCount; i++)
            {
                var tempSubLst = tempLst[i].Split('$');
                int tempSubLstCount = tempSubLst.Length;
                // Keys are found by substring anywhere in the section, not by prefix, so a section
                // that contains two key names fills both outputs, and a later section with the
                // same key overwrites single values but appends to lists.
                if (tempLst[i].IndexOf("Type:") >= 0 && tempSubLstCount >= 2)
                {
                    sType = tempSubLst[1].Trim();
                }

                // "XVarPaths:" also contains "VarPaths:", so it is excluded here to keep X-axis
                // paths out of the Y variable list.
                if (tempLst[i].IndexOf("VarPaths:") >= 0 && !tempLst[i].Contains("XVarPaths") && tempSubLstCount >= 2)
                {
                    for (int j = 1; j < tempSubLstCount; j++)
                    {
                        sVarPathsList.Add(tempSubLst[j].Trim());
                    }
                }

                if (tempLst[i].IndexOf("XVarPaths:") >= 0 && tempSubLstCount >= 2)
                {
                    for (int j = 1; j < tempSubLstCount; j++)
                    {
                        XVarPaths.Add(tempSubLst[j].Trim());
                    }
                }

                if (tempLst[i].IndexOf("InitialXLabels:") >= 0 && tempSubLstCount >= 2)
                {
                    for (int j = 1; j < tempSubLstCount; j++)
                    {
                        initialXLabels.Add(tempSubLst[j].Trim());
                    }
                }

                // When the stage text is not an integer, TryParse sets nStage to 0, not -1, while
                // snStage keeps the raw text.
                if (tempLst[i].IndexOf("nStage:") >= 0 && tempSubLstCount >= 2)
                {
                    snStage = tempSubLst[1].Trim();
                    int.TryParse(snStage, out nStage);
                }

                if (tempLst[i].IndexOf("PlotTitle:") >= 0 && tempSubLstCount >= 2)
                {
                    sPlotTitle = tempSubLst[1].Trim();
                }

                if (tempLst[i].IndexOf("XAxisName:") >= 0 && tempSubLstCount >= 2)
                {
                    XAxisName = tempSubLst[1].Trim();
                }

                if (tempLst[i].IndexOf("YAxisNames:") >= 0 && tempSubLstCount >= 2)
                {
                    for (int j = 1; j < tempSubLstCount; j++)
                    {
                        sYAxisNamesList.Add(tempSubLst[j].Trim());
                    }
                }

                if (tempLst[i].IndexOf("BlockPath:") >= 0 && tempSubLstCount >= 2)
                {
                    sBlockPath = tempSubLst[1].Trim();
                }

                if (tempLst[i].IndexOf("TabTitle:") >= 0 && tempSubLstCount >= 2)
                {
                    sTabTitle = tempSubLst[1].Trim();
                }

                // Stays null when the key is absent, which GetVariablesAndSettings treats as "use
                // the whole config text as the settings".
                if (tempLst[i].IndexOf("PlotSettings:") >= 0 && tempSubLstCount >= 2)
                {
                    plotSettings = tempSubLst[1].Trim();
                }
            }
        }

        /// <summary>
        /// Parses the settings of a batch separation ad hoc plot, in the same form as the overload
        /// above: sections separated by '!', each "Key:$value$value...", the keys named after the
        /// outputs. Every output is reset first, so an absent key leaves it empty (the stage -1,
        /// the hold-up null).
        /// </summary>
        public static void BatchSepStateParser(string sConfigData, ref string sBatchSepDetails, ref List<string> sSelectedStreams, ref string sCylinderProfileSpec, ref int iSelectedStageProfile, ref string sSelectedTimePoint, ref List<string> sSelectedTopProduct, ref List<string> sSelectedFinalProduct, ref string sTimeProfileSpec, ref string sSelectedSubStream, ref List<string> sSelectedTopStreamAtTime, ref List<string> sSelectedEndProductAtTime, ref string sTimeHoldUp)
        {
            sBatchSepDetails = string.Empty;
            sSelectedStreams.Clear();
            sCylinderProfileSpec = string.Empty;
            iSelectedStageProfile = -1;
            sSelectedTimePoint = string.Empty;
            sSelectedTopProduct.Clear();
            sSelectedFinalProduct.Clear();
            sTimeProfileSpec = string.Empty;
            sSelectedSubStream = string.Empty;
            sSelectedTopStreamAtTime.Clear();
            sSelectedEndProductAtTime.Clear();
            sTimeHoldUp = null;

            foreach (string section in (sConfigData ?? string.Empty).Split('!'))
            {
                var tempSubLst = section.Split('$');
                if (tempSubLst.Length < 2)
                {
                    continue;
                }
                var values = new List<string>();
                for (int j = 1; j < tempSubLst.Length; j++)
                {
                    values.Add(tempSubLst[j].Trim());
                }
                switch (tempSubLst[0].Trim().TrimEnd(':'))
                {
                    case "BatchSepDetails": sBatchSepDetails = values[0]; break;
                    case "SelectedStreams": sSelectedStreams.AddRange(values); break;
                    case "CylinderProfileSpec": sCylinderProfileSpec = values[0]; break;
                    case "SelectedStageProfile": int.TryParse(values[0], out iSelectedStageProfile); break;
                    case "SelectedTimePoint": sSelectedTimePoint = values[0]; break;
                    case "SelectedTopProduct": sSelectedTopProduct.AddRange(values); break;
                    case "SelectedFinalProduct": sSelectedFinalProduct.AddRange(values); break;
                    case "TimeProfileSpec": sTimeProfileSpec = values[0]; break;
                    case "SelectedSubStream": sSelectedSubStream = values[0]; break;
                    case "SelectedTopStreamAtTime": sSelectedTopStreamAtTime.AddRange(values); break;
                    case "SelectedEndProductAtTime": sSelectedEndProductAtTime.AddRange(values); break;
                    case "TimeHoldUp": sTimeHoldUp = values[0]; break;
                }
            }
        }

        /// <summary>
        /// Shows profile plot for plot record.
        /// </summary>
        /// <param name="unityContainer">The unity container.</param>
        /// <param name="path">The path.</param>
        /// <param name="createNew">if set to <c>true</c> [create new].</param>
        /// <param name="isBatchSep">If it's batchsep</param>
        public static void ShowScreenForPlotRecord(Microsoft.Practices.Unity.IUnityContainer unityContainer, string path, bool createNew = false, bool isBatchSep = false)
        {
            if (unityContainer == null)
            {
                throw new ArgumentNullException("unityContainer");
            }

            // The subject is built first because the existing-tab search compares against its
            // screen requirements.
            var subject = CreateScreenSubject(unityContainer, path, isBatchSep);

            // Look for already existing screen with same screen requirements
            if (!createNew)
            {
                IShellMainWindow mainWindow = unityContainer.Resolve<IShellApplication>().ActiveWindow;
                // Unless a new tab is asked for, a matching open tab is activated and nothing is
                // published, so a plot record opens only once per window.
                var existingScreen = mainWindow.FindScreen(x => subject.SatisfiesScreenRequirements(x.ScreenSubject));
                if (existingScreen != null)
                {
                    mainWindow.ActivateScreen(existingScreen);
                    return;
                }
            }

            SpecChemPlotScreenState screenState = ParseScreenState(unityContainer, path, isBatchSep);
            if (isBatchSep)
            {
                // A batch separation plot with no stored settings is treated as new: the
                // find-variables dialog runs so the user can choose what to plot before the tab
                // opens.
                if (screenState == null || string.IsNullOrEmpty(screenState.PlotSettings))
                {
                    IRibbonPlotWizardMgr plotWizardMgr = PlotWizardsManager.ResolvePlotWizardMgr(unityContainer, "WpfPLBATCHSEP.RibbonPlotWizardMgr");
                    ApwnDocument apwnDocument = unityContainer.Resolve<global::BelneLia.LanroVex.Infrastructure.IApwnApplication>().ActiveDocument as ApwnDocument;
                    BelneLia.AspenCxs.CxsCase pCxsCase = apwnDocument?.Case;
                    IHNode pHNode = pCxsCase?.InvokeAction("Top.appModelV8.Custom Actions", "HappNode", path) as IHNode;
                    // The dialog returns an empty string when the wizard manager, the node or the
                    // case cannot be resolved.
                    string pConfigString = SpecChemPlotScreenHelper.ShowFindVariablesDialog(plotWizardMgr, pHNode, pCxsCase, path);
                    (List<SpecChemPlotVariable>, string, string) result = SpecChemPlotScreenHelper.GetVariablesAndSettings(pConfigString, pCxsCase, path, pHNode == null ? null : (string)pHNode.AttributeValue[eATTRIBUTE.ATTRIBUTE_PATH]);
                    for (int i = 0; i < result.Item1.Count; i++)
                    {
                        subject.InitialVariables.Add(result.Item1[i]);
                    }

                    // The stored state is replaced with settings from the dialog result and marked
                    // as not restored from a saved layout.
                    screenState = new SpecChemPlotScreenState()
                    {
                        PlotSettings = result.Item2,
                        IsRestoreFromSavedLayout = false,
                    };
                    // A batch separation plot is titled by the last path segment, replacing any
                    // persisted title read during subject creation.
                    subject.PlotTitle = SpecChemPlotScreenHelper.GetPlotIDFromPath(subject.UniqueId);
                    subject.HierarchyContext = apwnDocument?.CurrentFlowsheetPath ?? string.Empty;
                }
            }

            ShowScreenEventArgs args = new ShowScreenEventArgs()
            {
                ScreenFactoryKey = ValvoTec.Infrastructure.ScreenFactoryKeys.SpecChemPlotScreenFactory,
                ScreenSubject = subject,
                ScreenState = screenState,
                CreateNewTab = createNew,
            };
            // The tab opens through the ShowScreenEvent with the factory key, not directly, so the
            // shell decides how the screen is created.
            unityContainer.Resolve<Microsoft.Practices.Composite.Events.IEventAggregator>().GetEvent<ShowScreenEvent>().Publish(args);
        }

        /// <summary>
        /// Creates a new SpecChemPlotScreenSubject
        /// </summary>
        /// <param name="unityContainer">The unity container.</param>
        /// <param name="path">The path of the plot record.</param>
        /// <param name="isBatchSep">If it's batchsep</param>
        /// <returns>Created SpecChemPlotScreenSubject</returns>
        public static SpecChemPlotScreenSubject CreateScreenSubject(Microsoft.Practices.Unity.IUnityContainer unityContainer, string path, bool isBatchSep)
        {
            if (unityContainer == null)
            {
                throw new ArgumentNullException("unityContainer");
            }

            if (path == null)
            {
                throw new ArgumentNullException("path");
            }

            // Defaults are strip chart mode and no plot title; both are overwritten only when an
            // active case is found.
            var subject = new SpecChemPlotScreenSubject
            {
                UniqueId = path,
                IsBatchSep = isBatchSep,
                IsBatchSepDefPlots = isBatchSep,
                TabTitle = SpecChemPlotScreenHelper.CreateScreenHeader(path),
                PlotMode = SpecChemPlotMode.StripChart,
                NavigationGroupKey = NavigationGroupKeys.SimulationGroup
            };

            string title = null;
            SpecChemPlotMode plotMode = SpecChemPlotMode.StripChart;
            if (SpecChemPlotScreenHelper.ParseNodeInformation(unityContainer, path, out title, out plotMode, isBatchSep))
            {
                // An empty persisted title leaves the subject's plot title unset rather than
                // blank.
                if (!string.IsNullOrEmpty(title))
                {
                    subject.PlotTitle = title;
                }

                subject.PlotMode = plotMode;
            }

            return subject;
        }

        /// <summary>
        /// Creates the screen header used for tab headers.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns>The header string.</returns>
        public static string CreateScreenHeader(string path)
        {
            // The tab header is the simple plot path with the "Batch Process Plots" segment
            // removed.
            return CxsPathHelper.RemoveSegment(CxsPathHelper.GetPlotNodeSimplePath(path), "Batch Process Plots");
        }

        /// <summary>
        /// Check whether this PlotRecord node still exists.
        /// </summary>
        /// <param name="container">The Unity Container.</param>
        /// <param name="nodePath">The path of PlotRecord node.</param>
        /// <returns>Whether the PlotRecord node exists</returns>
        public static bool IsNodePathExisting(Microsoft.Practices.Unity.IUnityContainer container, string nodePath)
        {
            if (container != null && !string.IsNullOrEmpty(nodePath))
            {
                BelneLia.AspenCxs.CxsCase activeCase = container.GetActiveCxsCase();
                if (activeCase != null)
                {
                    try
                    {
                        // A node that no longer resolves can come back null or DBNull or throw a
                        // COM error; each of these counts as not existing.
                        object result = activeCase.InvokeAction("Top.appModelV8.Custom Actions", "HappNode", nodePath);
                        if (result != null && result != DBNull.Value)
                        {
                            return true;
                        }
                    }
                    catch (System.Runtime.InteropServices.COMException)
                    {
                        // The Tree Node has been renamed
                        return false;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Generates the context hierarchy.
        /// </summary>
        /// <param name="container">Unity Container</param>
        /// <param name="uniqueId">The UniqueId.</param>
        /// <returns>The hierarchy.</returns>
        public static string GenerateContextHierarchy(Microsoft.Practices.Unity.IUnityContainer container, string uniqueId)
        {
            ApwnDocument doc = container.Resolve<global::BelneLia.LanroVex.Infrastructure.IApwnApplication>().ActiveDocument as ApwnDocument;

            if (doc == null || doc.Case == null)
            {
                return string.Empty;
            }

            // With no uniqueId the current flowsheet path is the context; batch separation plots
            // have no hierarchy context.
            if (string.IsNullOrWhiteSpace(uniqueId))
            {
                return doc.CurrentFlowsheetPath;
            }

            if (IsBatchSepPlot(uniqueId))
            {
                return string.Empty;
            }

            return GetFirstBatchHierarchy(uniqueId, doc.Case);
        }

        /// <summary>
        /// Determines whether [is still in batch process] [the specified container].
        /// </summary>
        /// <param name="container">The container.</param>
        /// <param name="uniqueId">The unique identifier.</param>
        /// <returns></returns>
        public static bool IsStillInBatchProcess(Microsoft.Practices.Unity.IUnityContainer container, string uniqueId)
        {
            return IsBatchProcessContainer.IsBatchContainer(container, uniqueId);
        }

        /// <summary>
        /// Gets the context batch process plots path.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <returns>the path of the appropriate batch process plot folder.</returns>
        public static string GetContextBatchProcessPlotsPath(Microsoft.Practices.Unity.IUnityContainer container)
        {
            ApwnDocument doc = container.Resolve<global::BelneLia.LanroVex.Infrastructure.IApwnApplication>().ActiveDocument as ApwnDocument;
            if (doc != null && !string.IsNullOrWhiteSpace(doc.CurrentFlowsheetPath))
            {
                string hierarchy = GetFirstBatchHierarchy(doc.CurrentFlowsheetPath, doc.Case);
                if (!string.IsNullOrWhiteSpace(hierarchy))
                {
                    // Build the CxsPath and remove the unused nodes.
                    StringBuilder sbPath = new StringBuilder();
                    // A dotted hierarchy "B1.B2" becomes "Top.appModelV8.Blocks.B1.Data.Blocks.B2"
                    // and then "...B2.Data.Flowsheet.Batch Process Plots".
                    foreach (string h in hierarchy.Split('.'))
                    {
                        if (sbPath.Length == 0)
                        {
                            sbPath.Append("Top.appModelV8").Append(".Blocks.").Append(h);
                        }
                        else
                        {
                            sbPath.Append(".Data.Blocks.").Append(h);
                        }
                    }

                    return CxsPathHelper.JoinPath(sbPath.ToString(), "Data", "Flowsheet", "Batch Process Plots");
                }
            }

            // With no batch hierarchy found, the top-level batch process plots folder is used.
            return CxsPathHelper.JoinPath("Top.appModelV8", "Flowsheet", "Batch Process Plots");
        }

        /// <summary>
        /// Gets the context batch Sep plots path.
        /// </summary>
        /// <param name="pContainer">The container.</param>
        /// <param name="pHNode">The Happ Node from Right Click Plot</param>
        /// <returns>The path of the appropriate batchsep folder.</returns>
        public static string GetContextBatchSepPlotsPath(Microsoft.Practices.Unity.IUnityContainer pContainer, IHNode pHNode = null)
        {
            ApwnDocument doc = pContainer.Resolve<global::BelneLia.LanroVex.Infrastructure.IApwnApplication>().ActiveDocument as ApwnDocument;
            string batchSepPlotsPath = null;
            if (doc != null && !string.IsNullOrWhiteSpace(doc.CurrentFlowsheetPath))
            {
                // Takes the hierarchy from the current flowsheet; the node's last path segment is
                // then added as the block that owns the plots.
                string hierarchy = GetBatchSepHierarchy(doc.CurrentFlowsheetPath, pContainer.GetActiveCxsCase());

                if (!string.IsNullOrWhiteSpace(hierarchy))
                {
                    string[] lstPath = hierarchy.Split('.');
                    if (lstPath != null && lstPath.Length > 0)
                    {
                        // Build the CxsPath and remove the unused nodes.
                        StringBuilder sbPath = new StringBuilder();
                        for (int i = 0; i < lstPath.Length; i++)
                        {
                            string h = lstPath[i];
                            if (i < 1)
                            {
                                sbPath.Append("Top.appModelV8").Append(".Blocks.").Append(h);
                            }
                            else
                            {
                                sbPath.Append(".Data.Blocks.").Append(h);
                            }
                        }

                        batchSepPlotsPath = CxsPathHelper.JoinPath(sbPath.ToString(), "Data", "Blocks");
                    }

                    if (pHNode != null)
                    {
                        lstPath = (pHNode.AttributeValue[eATTRIBUTE.ATTRIBUTE_PATH] as string)?.Split('.');
                        @batchSepPlotsPath = CxsPathHelper.JoinPath(@batchSepPlotsPath, lstPath[lstPath.Length - 1], "Subobjects.Plots");
                    }
                }
            }
            else
            {
                // At top level the node's full dotted path is expanded, so "B3.B7" becomes
                // "Top.appModelV8.Blocks.B3.Data.Blocks.B7.Subobjects.Plots".
                batchSepPlotsPath = CxsPathHelper.JoinPath("Top.appModelV8", "Blocks");

                if (pHNode != null)
                {
                    var lstPath = (pHNode.AttributeValue[eATTRIBUTE.ATTRIBUTE_PATH] as string)?.Split('.');
                    if (lstPath != null && lstPath.Length > 0)
                    {
                        // Build the CxsPath and remove the unused nodes.
                        StringBuilder sbPath = new StringBuilder();
                        for (int i = 0; i < lstPath.Length; i++)
                        {
                            string h = lstPath[i];
                            if (i > 0)
                            {
                                sbPath.Append(".").Append("Data").Append(".").Append("Blocks").Append(".");
                            }

                            sbPath.Append(h);
                        }

                        batchSepPlotsPath = CxsPathHelper.JoinPath(batchSepPlotsPath, sbPath.ToString(), "Subobjects.Plots");
                    }
                }
            }

            // Null is returned when there is a current flowsheet but no batch separation hierarchy
            // is found for it.
            return batchSepPlotsPath;
        }

        /// <summary>
        /// Gets the plot title using a plot record path.
        /// </summary>
        /// <param name="unityContainer">The unity container.</param>
        /// <param name="uniqueId">The unique id (plot record path).</param>
        /// <param name="isBatchSep">If it's batchsep</param>
        /// <returns>The plot title.</returns>
        public static string GetPlotTitleForPlotRecord(Microsoft.Practices.Unity.IUnityContainer unityContainer, string uniqueId, bool isBatchSep)
        {
            if (unityContainer == null)
            {
                throw new ArgumentNullException("unityContainer");
            }

            if (uniqueId == null)
            {
                throw new ArgumentNullException("uniqueId");
            }

            BelneLia.AspenCxs.CxsCase @case = unityContainer.GetActiveCxsCase();
            if (@case != null)
            {
                return GetPersistentPlotTitle(ref @case, uniqueId, isBatchSep);
            }

            return null;
        }

        /// <summary>
        /// Gets the persisted XML in plot record.
        /// </summary>
        /// <param name="unityContainer">The unity container.</param>
        /// <param name="plotRecordPath">The plot record path.</param>
        /// <param name="isBatchSep">If thsi is a BatchSep</param>
        /// <returns>The plot setting string.</returns>
        public static string GetPersistedXmlInPlotRecord(Microsoft.Practices.Unity.IUnityContainer unityContainer, string plotRecordPath, bool isBatchSep)
        {
            if (unityContainer == null)
            {
                throw new ArgumentNullException("unityContainer");
            }

            if (plotRecordPath == null)
            {
                throw new ArgumentNullException("plotRecordPath");
            }

            BelneLia.AspenCxs.CxsCase @case = unityContainer.GetActiveCxsCase();
            if (@case != null)
            {
                string plotSettings = @case.BatchGet(SpecChemPlotScreenHelper.GetPathPLOTXML(plotRecordPath, isBatchSep), "value") as string;
                if (!string.IsNullOrWhiteSpace(plotSettings))
                {
                    // BUG 269705: Update the plot title with what is persisted in the INPUT_TITLE attribute
                    string inputTitle = @case.BatchGet(SpecChemPlotScreenHelper.GetPathTITLE(plotRecordPath, isBatchSep), "value") as string;
                    // The stored settings get the title from the INPUT_TITLE attribute, because
                    // the title can be changed apart from the stored plot XML.
                    return SpecChemPlotPersistence.UpdateSettingsPlotTitle(plotSettings, inputTitle);
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the Title CXS path.
        /// </summary>
        /// <param name="path">The CXS path of a PlotRecord.</param>
        /// <param name="isBatchSep">Whether this is a BatchSep or not.</param>
        /// <returns>The Title CXS path.</returns>
        public static string GetPathTITLE(string path, bool isBatchSep)
        {
            string cxsPath = string.Join(".", path, "Input", "TITLE");
            if (isBatchSep)
            {
                // Batch separation records keep their attributes indexed by plot id, so
                // "X.Plots.P1" maps to "X.Plots.P1.Input.TITLE.P1"; the same rule applies to the
                // PLOTXML, PLOTVARS and TYPE paths below.
                int plotIndex = path.LastIndexOf('.');
                string plotId = path.Substring(plotIndex + 1);
                cxsPath = string.Join(".", cxsPath, plotId);
            }

            return cxsPath;
        }

        /// <summary>
        /// Gets the PlotXML CXS path.
        /// </summary>
        /// <param name="path">The CXS path of a PlotRecord.</param>
        /// <param name="isBatchSep">Whether this is a BatchSep or not.</param>
        /// <returns>The PlotXML CXS path.</returns>
        public static string GetPathPLOTXML(string path, bool isBatchSep)
        {
            string cxsPath = string.Join(".", path, "Input", "PLOTXML");
            if (isBatchSep)
            {
                int plotIndex = path.LastIndexOf('.');
                string plotId = path.Substring(plotIndex + 1);
                cxsPath = string.Join(".", cxsPath, plotId);
            }

            return cxsPath;
        }

        /// <summary>
        /// Gets the PlotVars CXS path.
        /// </summary>
        /// <param name="path">The CXS path of a PlotRecord.</param>
        /// <param name="isBatchSep">Whether this is a BatchSep or not.</param>
        /// <returns>The PlotVars CXS path.</returns>
        public static string GetPathPLOTVARS(string path, bool isBatchSep)
        {
            string cxsPath = string.Join(".", path, "Input", "PLOTVARS");
            if (isBatchSep)
            {
                int plotIndex = path.LastIndexOf('.');
                string plotId = path.Substring(plotIndex + 1);
                cxsPath = string.Join(".", cxsPath, plotId);
            }

            return cxsPath;
        }

        /// <summary>
        /// Gets the Type CXS path.
        /// </summary>
        /// <param name="path">The CXS path of a PlotRecord.</param>
        /// <param name="isBatchSep">Whether this is a BatchSep or not.</param>
        /// <returns>The Type path.</returns>
        public static string GetPathTYPE(string path, bool isBatchSep)
        {
            string cxsPath = string.Join(".", path, "Input", "TYPE");
            if (isBatchSep)
            {
                int plotIndex = path.LastIndexOf('.');
                string plotId = path.Substring(plotIndex + 1);
                cxsPath = string.Join(".", cxsPath, plotId);
            }

            return cxsPath;
        }

        /// <summary>
        /// Walks the plot hierarchy and stops before the last segment when that segment, added to
        /// the hierarchy built so far, is not a block hierarchy, so a trailing non-block segment is
        /// dropped.
        /// </summary>
        private static string GetBatchSepHierarchy(string uniqueId, BelneLia.AspenCxs.CxsCase pCxsCase)
        {
            string hierarchy = string.Empty;
            string batchSepHierarchy = CxsPathHelper.GetPlotNodeHierarchyPath(uniqueId);
            if (!string.IsNullOrWhiteSpace(batchSepHierarchy))
            {
                StringBuilder sbPath = new StringBuilder();
                StringBuilder sbHierarchy = new StringBuilder();
                string[] lstHierarchy = batchSepHierarchy.Split('.');
                if (lstHierarchy != null && lstHierarchy.Length > 0)
                {
                    for (int i = 0; i < lstHierarchy.Length; i++)
                    {
                        string h = lstHierarchy[i];
                        bool isLast = i + 1 == lstHierarchy.Length;

                        if (i < 1)
                        {
                            sbPath.Append("Top.appModelV8").Append(".Blocks.").Append(h);
                        }
                        else
                        {
                            sbPath.Append(".Data.Blocks.").Append(h);
                        }

                        // Only the last segment is checked, and only when at least one segment is
                        // already present; a single segment is always kept.
                        if (isLast && !string.IsNullOrEmpty(sbHierarchy.ToString()))
                        {
                            StringBuilder blockSb = new StringBuilder(sbHierarchy.ToString());
                            blockSb.Append('.');
                            blockSb.Append(h);
                            if (!MMPFSHelper.IsBlockHierarchy(blockSb.ToString()))
                            {
                                break;
                            }
                        }

                        if (sbHierarchy.Length > 0)
                        {
                            sbHierarchy.Append('.');
                        }

                        sbHierarchy.Append(h);
                    }
                }

                if (sbHierarchy.Length > 0)
                {
                    hierarchy = sbHierarchy.ToString();
                }
            }

            return hierarchy;
        }

        /// <summary>
        /// Returns the shortest leading hierarchy whose solve options say BATCH, or empty when the
        /// top-level flowsheet itself is in batch mode or no level is.
        /// </summary>
        private static string GetFirstBatchHierarchy(string uniqueId, BelneLia.AspenCxs.CxsCase @case)
        {
            // Use Solve Option to determine if we are in batch mode:
            const string BatchFlag = "Top.appModelV8.EO Configuration.Solve-Options.Input.PROCESS";
            // A top-level batch process has no sub-hierarchy, so empty here means the plot belongs
            // to the top flowsheet.
            if (IsBatchTag(@case, BatchFlag))
            {
                return string.Empty;
            }

            string batchPlotHierarchy = CxsPathHelper.GetPlotNodeHierarchyPath(uniqueId);
            if (!string.IsNullOrWhiteSpace(batchPlotHierarchy))
            {
                StringBuilder sbPath = new StringBuilder();
                StringBuilder sbHierarchy = new StringBuilder();
                foreach (string h in batchPlotHierarchy.Split('.'))
                {
                    if (sbPath.Length > 0)
                    {
                        sbPath.Append(".Data.Blocks.").Append(h);
                    }
                    else
                    {
                        sbPath.Append("Top.appModelV8").Append(".Blocks.").Append(h);
                    }

                    if (sbHierarchy.Length > 0)
                    {
                        sbHierarchy.Append('.');
                    }

                    sbHierarchy.Append(h);
                    string batchOpt = CxsPathHelper.JoinPath(sbPath.ToString(), "Data", @"EO Configuration.Solve-Options.Input.PROCESS");
                    if (IsBatchTag(@case, batchOpt))
                    {
                        return sbHierarchy.ToString();
                    }
                }
            }

            return string.Empty;
        }

        private static bool IsBatchTag(BelneLia.AspenCxs.CxsCase @case, string path)
        {
            // The comparison ignores case, and a missing or non-string value counts as not batch.
            return string.Equals(@case.BatchGet(path, "value") as string, "BATCH", StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Determines if a path is within the MMData's batchsep plot folder
        /// </summary>
        /// <param name="path">CXS path of the plot</param>
        /// <returns>True if the path is that of a batch sep plot, false otherwise</returns>
        public static bool IsBatchSepPlot(string path)
        {
            // Matches the folder name anywhere in the path, so it is a substring test, not a parse
            // of the path.
            return path?.Contains("Subobjects.Plots") ?? false;
        }

        /// <summary>
        /// Determines if this is a Batch Sep Block.
        /// </summary>
        /// <param name="pCxsCase">The active cxs case.</param>
        /// <param name="pBlockPath">The block path.</param>
        /// <returns>true if BatchSep.</returns>
        public static bool IsBatchSep(CxsCase pCxsCase, string pBlockPath)
        {
            string dbType = pCxsCase.BatchGet(pBlockPath, "type")?.ToString();
            return string.Equals(dbType, "BatchSep", StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Parses the node information.
        /// </summary>
        /// <param name="unityContainer">The unity container.</param>
        /// <param name="path">The path.</param>
        /// <param name="title">The out parameter.</param>
        /// <param name="plotMode">The plot mode.</param>
        /// <param name="isBatchSep">If thsi is a BatchSep</param>
        /// <returns>whether all info could be retrieved.</returns>
        private static bool ParseNodeInformation(Microsoft.Practices.Unity.IUnityContainer unityContainer, string path, out string title, out SpecChemPlotMode plotMode, bool isBatchSep)
        {
            BelneLia.AspenCxs.CxsCase @case = unityContainer.GetActiveCxsCase();
            if (@case != null)
            {
                title = GetPersistentPlotTitle(ref @case, path, isBatchSep);
                plotMode = GetPersistentPlotMode(ref @case, path, isBatchSep);
                return true;
            }

            title = null;
            plotMode = SpecChemPlotMode.StripChart;
            return false;
        }

        /// <summary>
        /// Gets the persistent plot title.
        /// </summary>
        /// <param name="case">The CxsCase.</param>
        /// <param name="path">The path.</param>
        /// <param name="isBatchSep">If thsi is a BatchSep</param>
        /// <returns>The plot title.</returns>
        private static string GetPersistentPlotTitle(ref BelneLia.AspenCxs.CxsCase @case, string path, bool isBatchSep)
        {
            return @case.BatchGet(SpecChemPlotScreenHelper.GetPathTITLE(path, isBatchSep), "value") as string;
        }

        /// <summary>
        /// Gets the persisted plot mode.
        /// </summary>
        /// <param name="case">The CxsCase.</param>
        /// <param name="path">The path.</param>
        /// <param name="isBatchSep">If thsi is a BatchSep</param>
        /// <returns>The plot mode.</returns>
        private static SpecChemPlotMode GetPersistentPlotMode(ref BelneLia.AspenCxs.CxsCase @case, string path, bool isBatchSep)
        {
            var type = @case.BatchGet(SpecChemPlotScreenHelper.GetPathTYPE(path, isBatchSep), "value") as int?;
            // A TYPE value of 1 means profile plot; any other value, a missing value or a
            // non-integer means strip chart.
            return type == 1 ? SpecChemPlotMode.ProfilePlot : SpecChemPlotMode.StripChart;
        }

        /// <summary>
        /// Parses variables as a text list with XPaths separated by comma.
        /// </summary>
        /// <param name="variablesText">The variables text.</param>
        /// <returns>The acceped variables.</returns>
        private static IEnumerable<SpecChemPlotVariable> ParseVaraibles(string variablesText)
        {
            if (!string.IsNullOrEmpty(variablesText))
            {
                // Empty items between commas and whitespace-only items are skipped, so "A,,B"
                // yields two variables.
                foreach (string xPath in variablesText.Split(','))
                {
                    if (!string.IsNullOrWhiteSpace(xPath))
                    {
                        yield return new SpecChemPlotVariable()
                        {
                            CxsPath = xPath.Trim(),
                        };
                    }
                }
            }
        }

        /// <summary>
        /// Parses the screen state.
        /// </summary>
        /// <param name="unityContainer">The unity container.</param>
        /// <param name="path">The path.</param>
        /// <param name="isBatchSep">If this is a BatchSep</param>
        /// <returns>The screen state.</returns>
        private static SpecChemPlotScreenState ParseScreenState(Microsoft.Practices.Unity.IUnityContainer unityContainer, string path, bool isBatchSep)
        {
            string plotSettings = GetPersistedXmlInPlotRecord(unityContainer, path, isBatchSep);
            if (!string.IsNullOrWhiteSpace(plotSettings))
            {
                return new SpecChemPlotScreenState()
                {
                    PlotSettings = plotSettings,
                };
            }

            // Null tells ShowScreenForPlotRecord that nothing was stored, which starts the
            // find-variables step for batch separation plots.
            return null;
        }

        /// <summary>
        /// Shows find variables dialog if Wizard has implemented needed interface.
        /// </summary>
        /// <param name="pRibbonPlotWizardMgr">The plot wizard manager.</param>
        /// <param name="pHNode">The HappNode.</param>
        /// <param name="pCxsCase">The CXS Case.</param>
        /// <param name="path">The cxs path.</param>
        /// <returns>The resulting string.</returns>
        public static string ShowFindVariablesDialog(IRibbonPlotWizardMgr pRibbonPlotWizardMgr, IHNode pHNode, BelneLia.AspenCxs.CxsCase pCxsCase, string path)
        {
            string pConfigString = string.Empty;
            if (pRibbonPlotWizardMgr != null && pHNode != null && pCxsCase != null)
            {
                List<string> rbList = new List<string>();
                CHWizardPlot pWizard = new CHWizardPlot();
                object oWizard = pWizard;
                pRibbonPlotWizardMgr.SetContext(pHNode, ref oWizard);
                pRibbonPlotWizardMgr.SupportedPlotTypes(ref rbList);

                IRibbonPlotWizardType w = null;
                // The wizard type is looked up by this fixed key; the code that follows assumes
                // the lookup returns a type.
                pRibbonPlotWizardMgr.GetPlotType("Custommm", ref w);
                const string BatchSepDataNode = ".Subobjects.";
                // The block path is the part before ".Subobjects.", so the wizard is bound to the
                // owning batch separation block's node.
                int batchSepAndDataLocation = path.IndexOf(BatchSepDataNode, StringComparison.CurrentCultureIgnoreCase);
                if (batchSepAndDataLocation != -1)
                {
                    string batchSepPath = path.Substring(0, batchSepAndDataLocation);
                    w.CxsNode = pCxsCase.ResolveNode(batchSepPath);
                }

                int rb = 0;
                w.Context(pHNode, ref oWizard, ref rb);
                if (w.HasInputDialog)
                {
                    // The dialog opens with empty config data, and the config string is still read
                    // back even when the wizard has no input dialog.
                    w.SetConfigData(pConfigString);
                    w.ShowInputDialog();
                }

                w.GetConfigData(ref pConfigString);
            }

            return pConfigString ?? string.Empty;
        }

        /// <summary>
        /// Parses FindVariables result to BatchSep SpecChemPlotVariables and plotSettings.
        /// </summary>
        /// <param name="pConfigData">config data returned by FindVariables.</param>
        /// <param name="pCxsCase">CxsCase.</param>
        /// <param name="pBlockPath">BatchSep block path.</param>
        /// <param name="pCxsVariablesPath">FindVariables cxspath.</param>
        /// <returns>A tuple with SpecChemPlotVariables, plotSettings and plot title.</returns>
        public static (List<SpecChemPlotVariable>, string, string) GetVariablesAndSettings(string pConfigData, BelneLia.AspenCxs.CxsCase pCxsCase, string pBlockPath, string pCxsVariablesPath)
        {
            List<SpecChemPlotVariable> variables = new List<SpecChemPlotVariable>();
            string typ = string.Empty;
            List<string> varPathsList = new List<string>();
            string nStageStr = string.Empty;
            int nStageInt = -1;
            string plotTitle = string.Empty;
            List<string> vYAxisNamesList = new List<string>();
            string blockPath = string.Empty;
            string tabTitle = string.Empty;
            string XAxisName = string.Empty;
            List<string> XVarPaths = new List<string>();
            List<string> initialXLabels = new List<string>();
            string settings = null;
            SpecChemPlotScreenHelper.BatchSepStateParser(pConfigData, ref typ, ref varPathsList, ref nStageStr, ref nStageInt, ref plotTitle, ref vYAxisNamesList, ref blockPath, ref tabTitle, ref XAxisName, ref XVarPaths, ref initialXLabels, ref settings);

            string cxspathNstage = pBlockPath + ".Input.NSTAGE";
            int nstage;
            string nstageString = BelneLia.AspenCxs.CxsConverter.ValueToString(pCxsCase?.BatchGet(cxspathNstage, "value"));
            // A positive NSTAGE value stored on the block takes precedence over the stage count in
            // the config text.
            if (int.TryParse(nstageString, out nstage) && nstage > 0)
            {
                if (nStageInt != nstage)
                {
                    nStageInt = nstage;
                }
            }

            string cxspathConfig = pBlockPath + ".Input.CONFIG";
            string configString = BelneLia.AspenCxs.CxsConverter.ValueToString(pCxsCase?.BatchGet(cxspathConfig, "value"));
            for (int i = 0; i < varPathsList.Count; i++)
            {
                string variableId = varPathsList[i];
                // "*" in a variable id stands for the stage number: stage 1 for a POT
                // configuration, otherwise the stage count, so "T*" becomes "T10" with 10 stages.
                if (configString == "POT")
                {
                    variableId = variableId.Replace("*", "1");
                }
                else
                {
                    variableId = variableId.Replace("*", nStageInt.ToString());
                }

                SpecChemPlotVariable xvar = new SpecChemPlotVariable() { CxsPath = pCxsVariablesPath, DefinedVariableId = variableId, IsControllersVar = false };
                // The Y-axis name list is indexed in parallel with the variable paths; a variable
                // path without a matching entry at the same position keeps its default name.
                if (i < vYAxisNamesList.Count && !string.IsNullOrWhiteSpace(vYAxisNamesList[i]))
                {
                    xvar.Name = vYAxisNamesList[i];
                }

                variables.Add(xvar);
            }

            // Without a PlotSettings entry, the raw config text is kept as the settings.
            settings = settings == null ? pConfigData : settings;

            return (variables, settings, plotTitle);
        }

        /// <summary>
        /// Gets the hierarchy name of a plot using one if its path. Last node that follows a '.'
        /// </summary>
        /// <param name="path">plot path</param>
        /// <returns>last path hierarchy</returns>
        public static string GetPlotIDFromPath(string path)
        {
            string id = string.Empty;
            // Returns the text after the last '.', or the whole path when it has no '.'.
            string[] vPath = path.Split('.');
            if (vPath != null && vPath.Length > 0)
            {
                id = vPath[vPath.Length - 1];
            }

            return id;
        }

        /// <summary>
        /// Builds a complete Batch Sep Path in the right manner (Top.appModelV8.Blocks.B3.Data.Blocks.B7.Subobjects.Plots)
        /// </summary>
        /// <param name="hierarchies">An array with every node in each of the strings (e.g. B1, B2, Plot1)</param>
        /// <param name="includesPlotName">A boolean indicationg if the plot name is included in the array.</param>
        /// <returns>the final path</returns>
        public static string BuildCompleteBatchSepPlotsNodePath(string[] hierarchies, bool includesPlotName = false)
        {
            string path = string.Empty;
            if (hierarchies != null && hierarchies.Length > 0)
            {
                path = CxsPathHelper.JoinPath("Top.appModelV8", "Blocks");
                StringBuilder hierarchyBuilder = new StringBuilder();

                // When the last item is the plot name, it is left out of the block chain and added
                // after "Subobjects.Plots", so {B3, B7, P1} gives
                // "...Blocks.B3.Data.Blocks.B7.Subobjects.Plots.P1".
                int length = includesPlotName ? hierarchies.Length - 1 : hierarchies.Length;
                for (int i = 0; i < length; i++)
                {
                    string h = hierarchies[i];
                    if (i > 0)
                    {
                        hierarchyBuilder.Append(".").Append("Data").Append(".").Append("Blocks").Append(".");
                    }

                    hierarchyBuilder.Append(h);
                }

                if (includesPlotName)
                {
                    path = CxsPathHelper.JoinPath(path, hierarchyBuilder.ToString(), "Subobjects.Plots", hierarchies[hierarchies.Length - 1]);
                }
                else
                {
                    path = CxsPathHelper.JoinPath(path, hierarchyBuilder.ToString(), "Subobjects.Plots");
                }
            }

            return path;
        }

        /// <summary>
        /// Check if the given event must be applied for Batch Sep or not
        /// </summary>
        /// <param name="args">The ObjectRenameEventArgs param</param>
        /// <returns>true if apply rename event for BatchSep</returns>
        public static bool IsRenameEventForBatchSep(ObjectRenameEventArgs args)
        {
            // Check if the OldName of the given ObjectRenameEventArgs begin with "Blocks" or not
            var patternBatchSepFolderRename = @"^(\.*Blocks\.[^\.]+)+$";
            System.Text.RegularExpressions.Regex regexFolder = new System.Text.RegularExpressions.Regex(patternBatchSepFolderRename);

            // Check if the OldName of the given ObjectRenameEventArgs begin with something else with "Blocks" or not
            var patternBatchSepFolderRenameNotBlocks = @"^(\.*(?!(Blocks))[^\.])+$";
            System.Text.RegularExpressions.Regex regexFolderNotBlocks = new System.Text.RegularExpressions.Regex(patternBatchSepFolderRenameNotBlocks);

            // True when the old name is a chain of "Blocks.X" segments, or when it has no '.' at
            // all, as in a single renamed name.
            return regexFolder.IsMatch(args.OldName) || regexFolderNotBlocks.IsMatch(args.OldName);
        }

        /// <summary>
        /// Check if batchsep plot id matches plot record path.  If so, return true so we can
        /// treat the rename event as a special case.
        /// </summary>
        /// <param name="args">The ObjectRenameEventArgs param</param>
        /// <returns>true if a batch sep plot id has been renamed</returns>
        public static bool BatchSepPlotIdHasBeenRenamed(ObjectRenameEventArgs args)
        {
            // Check if the given ObjectRenameEventArgs is plot id renaming or not
            var patternBatchSepPlotIdRename = @"^(.*\.Plots\.[^\.]*){1}$";
            // Matches any old name that has a ".Plots." segment followed by one final segment with
            // no '.'.
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(patternBatchSepPlotIdRename);
            return regex.IsMatch(args.OldName);
        }
    }
}
