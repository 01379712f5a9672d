/*
 * Drives ad hoc plotting for the form host. It resolves the ribbon plot wizard manager from the
 * Unity container and shows its dialog against the page of the active tab. It then publishes a
 * ShowScreenEvent that opens a plot screen built from a ready IAdhocPlot's variable lists.
 * AdhocPlot decides whether to show the wizard first or go straight to the plot screen, and both
 * plot-screen methods clear the plot's variable lists once the screen is requested. Other helpers
 * attach the current CXS node to chosen plot wizard types, collect configuration from a plot's
 * input dialog and report the shown node's path, sharing fields for the current manager,
 * container, paths and float choice.
 */
using BelneLia.AspenCxs;
using BelneLia.AspenCxs.CxsViewModel;
using BelneLia.LanroVex.Happ;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Infrastructure.Events;
using BelneLia.LanroVex.Localization;
using BelneLia.LanroVex.Localization.WpfPlotWizards;
using BelneLia.LanroVex.Modules;
using BelneLia.LanroVex.Modules.ApwnApplication;
using BelneLia.LanroVex.Modules.SpecChemPlot;
using BelneLia.LanroVex.MMControls;
using BelneLia.LanroVex.MMControls.CompositeEvents;
using BelneLia.LanroVex.MMControls.Plotting;
using BelneLia.LanroVex.MMForms.GridForms;
using BelneLia.LanroVex.UnmanagedWrapper;
using BelneLia.LanroVex.WpfSimdll;
using BelneLia.Engineering.GridControls;
using BelneLia.InContextGuidance.ExchangeIntegration;
using BelneLia.InContextGuidance.Widgets;
using BelneLia.Visualisation.CommonShell;
using BelneLia.Visualisation.CommonShell.Infrastructure.Wpf;
using BelneLia.WpfControls;
using BelneLia.WpfControls.Engineering;
using ValvoTec.Infrastructure;
using Microsoft.CSharp.RuntimeBinder;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Presentation.Commands;
using Microsoft.Practices.Composite.Presentation.Events;
using Microsoft.Practices.Unity;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Dynamic;
using System.Linq;
using System.Resources;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Markup;
using WSI = BelneLia.LanroVex.WpfSimdll;

namespace BelneLia.LanroVex.Modules.ApwnApplication
{
    /// <summary>
    /// Interaction logic for FormContentHost.xaml
    /// </summary>
    public partial class ApwnFormContentHost : ApwnDocumentControl, IRibbonEmbeddable, IFormedScreenInfo, IAdbTopProvider,
        ITabPageScreen, IUnityContainerHost, ISimulatorStatusReceiver
    {
        /// <summary>
        /// To launch plot wiazrd dialog in Ads modules
        /// </summary>
        /// <param name="bParametric"></param>
        /// <param name="bDlgResult"></param>
        private void DisplayAdhocBatchSepDialog(bool bParametric, ref bool bDlgResult, ref string sBatchSepSettings)
        {
            // The setting starts empty, so it stays empty when the manager cannot be resolved or
            // no tab is active and the dialog is never shown.
            sBatchSepSettings = "";
            // A failed resolution is swallowed and the assignment does not happen, so whatever
            // manager _curRibbonAdhocPlotMgr already held is used if it is not null.
            try
            {
                _curRibbonAdhocPlotMgr = PlotWizardsManager.ResolveAdhocPlotMgr(UnityContainer, "WpfAdhocPlot.RibbonAdhocPlotMgr");
            }
            catch
            {
            }
            if (_curRibbonAdhocPlotMgr != null)
            {
                // The dialog works on the page of the active tab in the strip hosted by this
                // control's tab template; with no active tab nothing is shown and bDlgResult keeps
                // the caller's value.
                MMTabStrip strip = (((Content as MMTabTemplate).Content as MMTabStrip));
                if (strip != null)
                {
                    MMTabItem item = strip.ActiveTab;
                    if (item != null)
                    {
                        MMTabPage page = item.Content as MMTabPage;
                        // The manager fills both ref arguments, so the caller's dialog result and
                        // batch settings come back through this call.
                        _curRibbonAdhocPlotMgr.DisplayDialog(page, bParametric, ref bDlgResult, ref sBatchSepSettings);
                    }
                }
            }
        }

        /// <summary>
        /// Ribbon plot wizard - adhoc plot
        /// this function launches parametric plot wizard
        /// </summary>
        /// <param name="bParametric"></param>
        private void AdhocPlot(bool bParametric)
        {
            // Plots are looked up in the form's own container, so this does nothing until that
            // container exists.
            if (_formContainer == null)
            {
                return;
            }
            var resolveAll = _formContainer.ResolveAll<IAdhocPlot>();

            if (resolveAll != null)
            {
                // Focus is read first because the focused element is the command target for
                // setting the dependent variable here and the default independent variable further
                // down.
                IInputElement focusedElement = FocusManager.GetFocusedElement(this);
                if (focusedElement != null)
                {
                    // When focus rests on the host itself there is no field to take a variable
                    // from, so no dependent variable is set.
                    if (!ReferenceEquals(focusedElement, this))
                    {
                        if (!bParametric)
                        {
                            // For a non-parametric plot the focused field becomes a dependent
                            // variable before the ready plot is looked for, so this step can be
                            // what makes a plot ready.
                            PlotCommands.SetDependentVariable.Execute(null, focusedElement);
                        }
                    }
                }
                bool bDlgResult = false;
                // Only the first plot that reports ReadyToPlot is used; any other plots resolved
                // from the container are ignored.
                IAdhocPlot plot = resolveAll.FirstOrDefault<IAdhocPlot>((IAdhocPlot p) => p.ReadyToPlot);
                // A parametric request also needs parametric data chosen beforehand, tracked in
                // _bParametricDataSelected; without it the wizard is shown even when a plot is
                // ready.
                if (plot == null || (bParametric && !_bParametricDataSelected))
                {
                    //  Have no plots available or are doing parametric and dont have parametic data, launch the wizards.
                    DisplayAdhocDialog(bParametric, ref bDlgResult);
                    // The plot screen opens only when the wizard reports success; a cancelled
                    // dialog leaves bDlgResult false and nothing more happens.
                    if (bDlgResult)        // showing the Ribbon plotWizard Dialog.
                    {
                        ShowAdhocPlotScreen();
                    }
                }
                else
                {
                    // When the plot has no independent variable yet, the default one is requested
                    // through the focused element before the list count is checked below.
                    if (!plot.IsIndependentVarReady)
                    {
                        PlotCommands.SetDefaultIndependentVariable.Execute(null, focusedElement);
                    }
                    //change the condition to check whether the Independent variables list contains item or not as there is always one independent variable is expected.
                    if (plot.IndependentVariableList.Count > 0)
                    {
                        // With at least one independent variable the screen opens directly and no
                        // wizard is shown.
                        ShowAdhocPlotScreen();
                    }
                    else
                    {
                        // A ready plot that still has no independent variable falls back to the
                        // wizard, and the screen opens only if the dialog succeeds.
                        DisplayAdhocDialog(bParametric, ref bDlgResult);
                        if (bDlgResult)        // showing the Ribbon plotWizard Dialog.
                        {
                            ShowAdhocPlotScreen();
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Resolves the manager and finds the active page the same way as
        /// DisplayAdhocBatchSepDialog, but the batch settings filled by the dialog are reset
        /// locally, so only the dialog result reaches the caller.
        /// </summary>
        private void DisplayAdhocDialog(bool bParametric, ref bool bDlgResult)
        {
            try
            {
                _curRibbonAdhocPlotMgr = PlotWizardsManager.ResolveAdhocPlotMgr(UnityContainer, "WpfAdhocPlot.RibbonAdhocPlotMgr");
            }
            catch
            {
            }
            if (_curRibbonAdhocPlotMgr != null)
            {
                MMTabStrip strip = (((Content as MMTabTemplate).Content as MMTabStrip));
                if (strip != null)
                {
                    MMTabItem item = strip.ActiveTab;
                    if (item != null)
                    {
                        string sBatchSepSettings = "";
                        MMTabPage page = item.Content as MMTabPage;
                        _curRibbonAdhocPlotMgr.DisplayDialog(page, bParametric, ref bDlgResult, ref sBatchSepSettings);
                        sBatchSepSettings = "";
                    }
                }
            }
        }

        private void ShowAdsAdhocPlotScreen(object plot, string header)
        {
            //Task 610422: use [PlotWizard|ADP Makeup] as plot screen tab header
            string tabHeader = "PlotWizard";
            // The node is used only when _curoHnode implements IHNode; otherwise the header stays
            // "PlotWizard" and no regression type is added.
            IHNode hNode = _curoHnode as IHNode;
            if (hNode != null)
            {
                // The attribute is read as dynamic, and any non-null value replaces the default
                // header through a dynamic conversion to string.
                dynamic theData = hNode.get_AttributeValue(65, Type.Missing);
                if (theData != null)
                {
                    tabHeader = theData;
                }
            }
            if (hNode != null)
            {
                // A string value is localized and appended in parentheses, so header H and
                // localized type R give "H (R)"; a non-string or null value adds nothing.
                string regressionType = hNode.get_AttributeValue(6, Type.Missing) as string;
                if (regressionType != null)
                {
                    tabHeader = tabHeader + " (" + CxvCustomTooltipHelper.LocalizeRegressionType(regressionType) + ")";
                }
            }

            // title will have: [PlotWizard|ADP Makeup] - Aromatics Unit 1 - Plot
            string title = string.Format("{0} - {1} - {2}", tabHeader, header, ApwnResources.Plot);

            // title will have: Aromatics Unit 1 - Plot
            string ttlTxt = string.Format("{0} - {1}", header, ApwnResources.Plot);

            // Only a concrete AdhocPlot gets a screen; any other object leaves no screen published
            // and no lists cleared.
            AdhocPlot apwnPlot = plot as AdhocPlot;
            if (apwnPlot != null)
            {
                // Each dependent list is wrapped in its own descriptor collection, so the screen
                // subject receives the lists in the same grouping as the plot.
                PlotVariableDescriptorCollectionCollection dependentVariableList = new PlotVariableDescriptorCollectionCollection();
                if (apwnPlot.DependentVariableLists != null)
                {
                    foreach (List<PlotVariableDescriptor> dependList in apwnPlot.DependentVariableLists)
                    {
                        PlotVariableDescriptorCollection newDependentVariableList = new PlotVariableDescriptorCollection(dependList);
                        dependentVariableList.Add(newDependentVariableList);
                    }
                }

                // The screen is published only while the UseNewPlotScreen key is not open; the
                // variable lists are cleared below in either case.
                if (SystemEnvironment.IsMmgIniKeyOpen("UseNewPlotScreen") == false)
                {
                    // The subject's lists are built into new collection objects before
                    // ClearVariableLists runs; the full title goes to the screen, while the
                    // shorter ttlTxt goes to the plot display arguments.
                    UnityContainer.Resolve<IEventAggregator>().GetEvent<ShowScreenEvent>().Publish(new ShowScreenEventArgs
                    {
                        ScreenFactoryKey = ScreenFactoryKeys.ApwnPlotScreenFactory,
                        InitialLocation = _showPlotAsFloat ? ScreenLocation.Float : ScreenLocation.TradDoc,
                        ScreenSubject = new ApwnPfsPlotScreenSubject
                        {
                            Title = title,
                            PlotID = apwnPlot.PlotValue.GetInterpretedLabel(),
                            PlotPath = _scurPlotwizardPath,
                            PlotData = null,
                            AHPlot = apwnPlot,

                            // Ads plot is not calculator plot. It needs to be regenerated during re-enter plot page.
                            isAdsPlot = true,
                            IndependentVariableList = new PlotVariableDescriptorCollection(apwnPlot.IndependentVariableList),
                            DependentVariableLists = dependentVariableList,
                            ParametricVariableList = new PlotVariableDescriptorCollection(apwnPlot.ParametricVariableList),
                            DependentVariableParent = new DependentVariableParentCollection(apwnPlot.DependentVariableParent),
                            DisplayPlotArgs = new DisplayPlotEventArgs
                            {
                                Title = ttlTxt,
                                PlotValue = apwnPlot.PlotValue
                            }
                        },
                        CreateNewTab = true
                    });
                }
                // clear LDependLists, LParamList, and LIndepList after plotting, so that the next plot will not be confused by the left-overs.
                apwnPlot.ClearVariableLists();
            }
        }

        private void ShowAdhocPlotScreen()
        {
            // Unlike AdhocPlot this does not check _formContainer for null, so it needs that
            // container to be set before it is called.
            var resolveAll = _formContainer.ResolveAll<IAdhocPlot>();
            if (resolveAll != null)
            {
                // The same first-ready rule as in AdhocPlot picks the plot; with no ready plot
                // nothing is shown and no lists are cleared.
                IAdhocPlot plot = resolveAll.FirstOrDefault<IAdhocPlot>((IAdhocPlot p) => p.ReadyToPlot);
                if (plot != null)
                {
                    //Task 610422: use calculator objects caption as tab header
                    //Get the caption of the plot calculator
                    string header = Header;
                    // The header is the host's Header plus a space and the selected tab's header,
                    // so "Cooler" with tab "FEED" gives "Cooler FEED", and the title then becomes
                    // "Cooler FEED - " followed by the localized Plot text.
                    MMTabTemplate template = this.Content as MMTabTemplate;
                    if (template != null)
                    {
                        MMTabStrip strip = template.Content as MMTabStrip;
                        if (strip != null)
                        {
                            var selectedTab = strip.Items.FirstOrDefault(tabItem => tabItem.IsSelected);
                            if (selectedTab != null)
                            {
                                header += " " + selectedTab.Header.ToString();
                            }
                            // After the header is built, every scroll area on the active page has
                            // its selection cleared.
                            ClearSelection(strip);
                        }
                    }

                    // header is the plot subject, e.g FEED
                    // Example: Recycle Condenser Trim Cooler - (FEED)
                    // title will have: Cooler Trim Cooler - (FEED) - Plot
                    string title = header + " - " + ApwnResources.Plot;
                    // The document is marked not dirty, with AdhocPlot as the source, before the
                    // screen is requested.
                    UnityContainer.Resolve<IEventAggregator>().GetEvent<SetDocumentDirtyEvent>().Publish(new SetDocumentDirtyEventArg
                    {
                        DirtyFlag = false,
                        Source = "AdhocPlot"
                    });
                    PlotVariableDescriptorCollectionCollection dependentVariableList = new PlotVariableDescriptorCollectionCollection();
                    if (plot.DependentVariableLists != null)
                    {
                        foreach (List<PlotVariableDescriptor> dependList in plot.DependentVariableLists)
                        {
                            PlotVariableDescriptorCollection newDependentVariableList = new PlotVariableDescriptorCollection(dependList);
                            dependentVariableList.Add(newDependentVariableList);
                        }
                    }

                    // Same UseNewPlotScreen rule as in ShowAdsAdhocPlotScreen; here a single title
                    // string is used for both the screen and the plot display arguments.
                    if (SystemEnvironment.IsMmgIniKeyOpen("UseNewPlotScreen") == false)
                    {
                        UnityContainer.Resolve<IEventAggregator>().GetEvent<ShowScreenEvent>().Publish(new ShowScreenEventArgs
                        {
                            ScreenFactoryKey = ScreenFactoryKeys.ApwnPlotScreenFactory,
                            InitialLocation = _showPlotAsFloat ? ScreenLocation.Float : ScreenLocation.TradDoc,
                            ScreenSubject = new ApwnPfsPlotScreenSubject
                            {
                                Title = title,
                                PlotID = plot.PlotValue.GetInterpretedLabel(),
                                PlotPath = _scurPlotwizardPath,
                                PlotData = null,
                                AHPlot = plot,
                                IndependentVariableList = new PlotVariableDescriptorCollection(plot.IndependentVariableList),
                                DependentVariableLists = dependentVariableList,
                                ParametricVariableList = new PlotVariableDescriptorCollection(plot.ParametricVariableList),
                                DependentVariableParent = new DependentVariableParentCollection(plot.DependentVariableParent),
                                DisplayPlotArgs = new DisplayPlotEventArgs
                                {
                                    Title = title,
                                    PlotValue = plot.PlotValue
                                }
                            },
                            CreateNewTab = true
                        });
                    }
                    // clear LDependLists, LParamList, and LIndepList after plotting, so that the next plot will not be confused by the left-overs.
                    plot.ClearVariableLists();
                }
            }
        }

        /// <summary>
        /// Needs a non-null strip and, when a tab is active, treats its content as an MMTabPage
        /// whose scroll areas are all IMMScrollAreaPlot.
        /// </summary>
        private void ClearSelection(MMTabStrip strip)
        {
            MMTabItem item = strip.ActiveTab;
            if (item != null)
            {
                MMTabPage page = item.Content as MMTabPage;
                foreach (IMMScrollAreaPlot areaPlot in page.ScrollAreas)
                {
                    areaPlot.ClearSelection();
                }
            }
        }

        /// <summary>
        /// Builds the resource key by prefixing PlotTagID_ and turning spaces into underscores, so
        /// "Mean Size" looks up PlotTagID_Mean_Size; a null or empty key, or a missing resource,
        /// returns the key unchanged.
        /// </summary>
        private string GetPlotI18nTag(string key)
        {
            string sResult = string.Empty;
            if (!string.IsNullOrEmpty(key))
            {
                string tagID = "PlotTagID_" + key.Replace(' ', '_');
                sResult = ApwnResources.ResourceManager.GetString(tagID);
            }
            return string.IsNullOrEmpty(sResult) ? key : sResult;
        }

        /// <summary>
        /// Gives each listed plot type the current CXS node, except Rates when the reaction system
        /// input reads NO and Super-Saturation when the CRYSC value is false; those two keep
        /// whatever node they had.
        /// </summary>
        private void EnsureCxsNodeForBatchOpPlots(IRibbonPlotWizardMgr plMgr)
        {
            if (plMgr == null)
            {
                return;
            }
            IRibbonPlotWizardType ptype = null;

            CxsDataProvider dataProvider = UnityContainer.Resolve<CxsDataProvider>();
            string[] plotsNeedCxsNode = new string[]
            {
                "Rates",
                "Composition",
                "PSD",
                "Mean Size",
                "Super-Saturation",
                "Magma Density"
            };
            foreach (var item in plotsNeedCxsNode)
            {
                switch (item)
                {
                    case "Rates":
                        // The checks run only when a CXS path is known; with no path, Rates gets
                        // the node like the other names.
                        if (!string.IsNullOrEmpty(_scurcxsPath))
                        {
                            string reKey = string.Format("{0}.Input.REACSYS", _scurcxsPath);
                            // Here continue moves to the next plot name and skips the node
                            // assignment after the switch, while break only leaves the switch and
                            // lets the assignment run.
                            if (CxsConverter.ValueToString(
                                dataProvider.BatchGet(reKey, "value"))
                                .Equals("NO"))
                            {
                                continue;
                            }
                        }
                        break;
                    case "Super-Saturation":
                        //We access CRYS.use field through CRYSC which may not be existed.
                        if (!string.IsNullOrEmpty(_scurcxsPath))
                        {
                            var crysckey = string.Format("{0}.CC Nodes.CRYSC", _scurcxsPath);
                            var crysUseInCrysc =
                                   CxsConverter.ValueToBoolean(
                                       dataProvider.BatchGet(crysckey, "value"));
                            // Only an explicit false skips the assignment; a true result falls
                            // through to the node update.
                            if (crysUseInCrysc == false)
                            {
                                continue;
                            }
                        }
                        break;
                }

                // The plot type is looked up by its display name and handed back through the ref
                // argument before the node is set on it.
                plMgr.GetPlotType(item, ref ptype);
                if (ptype != null)
                {
                    ptype.CxsNode = _curCxsNode;
                }
            }
        }

        /// <summary>
        /// Component Drying Rate and Custom Time Profile get the current node, while Separation Eff
        /// has its node set to null.
        /// </summary>
        private void EnsureCxsNodeForDryerBatch(IRibbonPlotWizardMgr plMgr)
        {
            if (plMgr == null)
            {
                return;
            }
            IRibbonPlotWizardType ptype = null;
            // A separate variable holds the type for the plots that get a null node, apart from
            // the one used for the node-receiving plots.
            IRibbonPlotWizardType ptypeHasNoCxsNode = null;

            string[] plotsNeedCxsNode = new string[]
            {
                "Component Drying Rate",
                "Custom Time Profile",
            };
            foreach (var item in plotsNeedCxsNode)
            {
                plMgr.GetPlotType(item, ref ptype);
                if (ptype != null)
                {
                    ptype.CxsNode = _curCxsNode;
                }
            }

            string[] plotHasNoCxsNode = new string[]
            {
                "Separation Eff",
            };

            foreach (var item in plotHasNoCxsNode)
            {
                plMgr.GetPlotType(item, ref ptypeHasNoCxsNode);
                if (ptypeHasNoCxsNode != null)
                {
                    ptypeHasNoCxsNode.CxsNode = null;
                }
            }
        }

        /// <summary>
        /// Gets the Configuration for Custom dialog of the plot.
        /// </summary>
        /// <param name="plotWizardType">Plotwizard type of the selected plot.</param>
        /// <param name="pNode">Active node</param>
        /// <returns></returns>
        private (bool NotCancelClicked, string sBatchConfigString, string sCompletePath) GetConfigurationForPlot(
            IRibbonPlotWizardType plotWizardType, IHNode pNode)
        {
            // The defaults are empty config and path, with the flag true unless a branch below
            // changes it.
            bool notCancelClicked = true;
            string sBatchConfigString = string.Empty;
            string sCompletePath = string.Empty;
            // The context path decides the branch: a batch separation path combined with the
            // Custom Time plot goes through the add-child dialog, and everything else uses the
            // path as it is.
            string sPath = SpecChemPlotScreenHelper.GetContextBatchSepPlotsPath(UnityContainer, pNode);
            if (SpecChemPlotScreenHelper.IsBatchSepPlot(sPath)
                && plotWizardType.TagID == WpfPLBatchSepResources.CustomTime_ID)
            {
                //Always set BatchConfigSting for CustomTime
                //BatchConfigString for CustomTime is used as trigger to display sub-selection dialog
                plotWizardType.SetConfigData(sBatchConfigString);
                // In this branch the input dialog is shown without checking HasInputDialog, and
                // the returned config string decides whether the child dialog follows.
                plotWizardType.ShowInputDialog();
                plotWizardType.GetConfigData(ref sBatchConfigString);
                if (!string.IsNullOrEmpty(sBatchConfigString))
                {
                    string sRealPath = null;
                    // The view model receives a local parameter named main holding the context
                    // path, and then the child dialog opens on that path with the reverse order
                    // option.
                    MMViewModel viewModel = UnityContainer.Resolve<MMViewModel>();
                    viewModel.LocalParameters.Add(new CxvParameter { Name = "main", Value = sPath });

                    // Only an explicit true counts as accepted; a false or null dialog result
                    // leaves the path empty and the flag unchanged.
                    bool bAccepted = viewModel.ShowAddChildDialog(sPath, out sRealPath, useReverseOrder: true) == true;
                    if (bAccepted)
                    {
                        // The chosen child is appended with a dot, so path P and child C give
                        // "P.C"; without acceptance sCompletePath stays empty.
                        sCompletePath = sPath + "." + sRealPath;
                        notCancelClicked = false;
                    }
                }
            }
            else
            {
                // The context path is returned unchanged, the dialog is shown only for types that
                // declare one, and the config data is read either way.
                sCompletePath = sPath;
                if (plotWizardType.HasInputDialog == true)
                {
                    plotWizardType.SetConfigData(sBatchConfigString);
                    plotWizardType.ShowInputDialog();
                }
                plotWizardType.GetConfigData(ref sBatchConfigString);

                //If a plot has a dialog and its config string is null then user has clicked on cancel.
                notCancelClicked = plotWizardType.HasInputDialog && string.IsNullOrEmpty(sBatchConfigString);
            }

            return (NotCancelClicked: notCancelClicked, sBatchConfigString: sBatchConfigString, sCompletePath: sCompletePath);
        }

        /// <summary>
        /// The data path of the node whose form the host shows; empty while it shows none.
        /// </summary>
        public string GetMainNodePath()
        {
            // Also empty when the subject is not an ApwnFormScreenSubject or carries no form
            // arguments.
            var screenSubject = ScreenSubject as ApwnFormScreenSubject;
            return screenSubject != null && screenSubject.ShowFormArgs != null ? screenSubject.ShowFormArgs.PathKey : string.Empty;
        }
    }
}
