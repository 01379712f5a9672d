/*
 * Builds the Batch tab's plot gallery from the batch process plots of the active flowsheet, and
 * fills several other ribbon tabs with groups loaded from resources. PopulateBatchPlotGallery
 * rebuilds a menu holding a gallery from the list made by GetBatchPlotInfo. That method replaces
 * the shared batchPlotWatcher with one watching the plots container, then reads each plot's title
 * and description through CxsCase.BatchGet. A click on a gallery item runs the time plot command
 * with an id taken from the item's Tag. Each CreateGroupsFor method adds a resource group
 * collection to its tab, then stores named tools in fields or attaches their handlers.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.ComponentModel;
using BelneLia.AspenCxs;
using BelneLia.AspenCxs.CxsViewModel;
using BelneLia.LanroVex;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Modules.ApwnApplication;
using BelneLia.LanroVex.Modules.ApwnSimulation;
using BelneLia.LanroVex.MMControls.CompositeEvents;
using Infragistics.Windows.Ribbon.Events;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;
using Infragistics.Windows.Ribbon;
using BelneLia.LanroVex.Modules.ApwnFlowsheet;
using ValvoTec.Images;
using System.Windows.Threading;
using Infragistics.Windows.Editors;
using BelneLia.LanroVex.RibbonExtensions;
using BelneLia.LanroVex.MMControls;
using Localization = BelneLia.LanroVex.Localization;

namespace ValvoTec
{
    public partial class ValvoTecWindow: IDialogManager, INotifyPropertyChanged
    {
        /// <summary>
        /// Populate time plot data in Batch tab
        /// Only shows batch plot in Batch tab. 
        /// </summary>
        public void PopulateBatchPlotGallery(RibbonTabItem tab = null)
        {
            // Any missing view, document, application window or ribbon ends the call before
            // anything is cleared, so the gallery already shown stays as it was.
            if (View == null || _activeDocument == null)
                return;

            if ((Application == null) || (Application.ActiveWindow == null) || (xamRibbon == null))
                return;

            // With no tab passed in, the tab whose Name is exactly "Batch" is used; string.Equals
            // here is ordinal and case-sensitive.
            if (tab == null)
            {
                //The plot gallery is only shown in the Batch tab
                tab = xamRibbon.Tabs.FirstOrDefault(p => string.Equals(p.Name, "Batch"));
            }

           if (tab == null)
                return;

            // The group id is matched ignoring case; if the tab has no such group, nothing is
            // cleared or built.
            RibbonGroup resultGroup = tab.RibbonGroups.FirstOrDefault(rg => rg.Id.Equals(
                "igRibbon_GroupBatchPlots", StringComparison.OrdinalIgnoreCase));


            if (resultGroup == null)
                return;

            //Clear items.
            resultGroup.Items.Clear();

            // A new menu is built on every call, and the group's old items were cleared above, so
            // no earlier menu is reused.
            var plotMenu = new MenuTool { ShouldDisplayGalleryPreview = true };
            RibbonGroup.SetMaximumSize(plotMenu, RibbonToolSizingMode.ImageAndTextLarge);
            plotMenu.LargeImage = ImageResources.StripChart32;
            plotMenu.SmallImage = ImageResources.StripChart;
            plotMenu.Caption = "Batch Plots";

            // Besides returning the plot list, this call replaces batchPlotWatcher, so it runs on
            // every repopulation.
            var plotInfo = GetBatchPlotInfo();

            GalleryTool builtInPlotsGallery = null;

            // On the menu just created the item list is empty, so a new gallery is made and added
            // as its first item.
            if (plotMenu.Items.Count == 0)
            {
                var itemSettings = new GalleryItemSettings
                {
                    TextPlacement = TextPlacement.BelowImage,
                    HorizontalTextAlignment = TextAlignment.Center,
                    TextDisplayMode = GalleryItemTextDisplayMode.Always
                };

                // Button item behavior makes a click on an item raise ItemClicked, which the
                // handler below turns into a plot command.
                builtInPlotsGallery = new GalleryTool
                {
                    ItemSettings = itemSettings,
                    Caption = "BuiltInPlots",
                    ItemBehavior = GalleryToolItemBehavior.Button,
                    MaxPreviewColumns = 2
                };
                plotMenu.Items.Add(builtInPlotsGallery);
            }
            else
            {
                builtInPlotsGallery = plotMenu.Items[0] as GalleryTool;
            }
            // Starts from an empty gallery so the loop below adds each plot once.
            builtInPlotsGallery.Items.Clear();
            // Detaching before attaching keeps BatchPlotGallery_ItemClicked from being attached
            // more than once to this gallery.
            builtInPlotsGallery.ItemClicked -= BatchPlotGallery_ItemClicked;
            builtInPlotsGallery.ItemClicked -= BatchPlotGallery_ItemClicked;
            builtInPlotsGallery.ItemClicked += BatchPlotGallery_ItemClicked;

            // The group's visibility follows the item count: collapsed when the collection becomes
            // empty, visible as soon as it holds any item.
            builtInPlotsGallery.Items.CollectionChanged += (sd, e) =>
            {
                var collection = sd as GalleryItemCollection;
                if (collection != null)
                {
                    if (collection.Count == 0)
                    {
                        resultGroup.Visibility = Visibility.Collapsed;
                        return;
                    }
                    resultGroup.Visibility = Visibility.Visible;

                }
            };
            // The items were just cleared, so the group starts collapsed; the first Add in the
            // loop raises CollectionChanged and makes it visible. An empty plot list therefore
            // leaves it collapsed.
            if (builtInPlotsGallery.Items.Count == 0)
            {
                resultGroup.Visibility = Visibility.Collapsed;
            }
            else
            {
                resultGroup.Visibility = Visibility.Visible;
            }

            // Key, Tag and Text all hold the plot id; the title and description appear only in the
            // screen tip.
            foreach (var info in plotInfo)
            {
                var galleryItem = new GalleryItem
                {
                    Image = ImageResources.StripChart32,
                    Key = info.ID,
                    Tag = info.ID,
                    Text = info.ID
                };
                var screenTip = new XamRibbonScreenTip();
                // For the new strip chart entry the title is null, so that tip has no header text.
                screenTip.Header = info.Title;
                screenTip.Content = info.Description;
                screenTip.FooterSeparatorVisibility = Visibility.Hidden;
                ToolTipService.SetToolTip(galleryItem, screenTip);

                builtInPlotsGallery.Items.Add(galleryItem);
            }
            // The menu is added to the group only after its gallery is filled.
            resultGroup.Items.Add(plotMenu);
        }

        /// <summary>
        /// Notify ViewModel that Batch Sep plot gallery needs to populate. 
        /// When the first time the ribbon tab is loaded, MMControls view model is not loaded. Therefore, this
        /// notification is not handled. Later when ribbon tab switches, this is called and plot gallery will be 
        /// populated.
        /// </summary>
        public void NotifyPopulateBatchSepPlotGallery()
        {
            // Publishes RefreshPlotWizardRibbonEvent with a null payload; if the aggregator or the
            // event cannot be had, the null-conditional calls just skip publishing.
            IEventAggregator ea = UnityContainer.Resolve<IEventAggregator>();
            var refreshPlotRibbonEvent = ea?.GetEvent<RefreshPlotWizardRibbonEvent>();
            refreshPlotRibbonEvent?.Publish(null);
        }

        /// <summary>
        /// Get the hierarchical path (full path, instead of a containment path) for batch process root
        /// </summary>
        /// <returns>path</returns>
        private string GetBatchProcessRootHierFullPath()
        {
            // Each failed step returns null, so a null result means no batch process root for the
            // active document.
            var cxsCase = UnityContainer.Resolve<CxsCase>();

            if (cxsCase == null)
                return null;

            var app = Application as ApwnApplication;
            if (app == null)
                return null;

            var document = app.ActiveDocument as ApwnDocument;
            if (document == null)
                return null;

            // Only a batch flowsheet has a batch process root, so any other flowsheet gives null.
            if (!document.IsCurrentFlowsheetBatch)
                return null;

            // The root is found from the current flowsheet path and then turned into a model node
            // path by GetCxsModelNodePath.
            var path = ApwnFlowsheetControl.GetBatchProcessRoot(cxsCase, document.CurrentFlowsheetPath);
            if (path == null)
                return null;

            var cxsModelNodePath = ApwnFlowsheetControl.GetCxsModelNodePath(path);

            return cxsModelNodePath;
        }

        /// <summary>
        /// Set, based on the active path, the visibility of the ribbon
        /// </summary>
        /// <returns></returns>
        private bool IsBatchProcessVisibility()
        {
            // The path, null outside a batch flowsheet, goes to
            // IsBatchProcessContainer.IsBatchContainer together with the Unity container, and its
            // answer is returned unchanged.
            return IsBatchProcessContainer.IsBatchContainer(UnityContainer, GetBatchProcessRootHierFullPath());
        }

        /// <summary>
        /// Event handler for selection of batch plot in Batch tab
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">galleryItemEventArgs</param>
        private void BatchPlotGallery_ItemClicked(object sender,
            GalleryItemEventArgs e)
        {
            // The resolved commands are cast to the concrete ApwnSimulationCommands type; if the
            // cast fails the click is ignored.
            var commands = UnityContainer.Resolve<IApwnSimulationCommands>() as LanroVex.Modules.ApwnSimulation.ApwnSimulationCommands;

            if (commands == null)
                return;
            if (e == null)
                return;
            if (e.Item == null)
                return;

            var item = e.Item;
            if ((item == null) || (item.Tag == null))
                return;

            // Tag holds the plot id set in PopulateBatchPlotGallery.
            string id = item.Tag.ToString();

            // The new-chart entry's id is the localized resource text, so it is matched against
            // that same resource. It runs "StripChart" to make a new chart, while a plot id such
            // as PLOT1 runs "StripChart.PLOT1".
            if (id == Localization.ApwnResources.ValvoTecNewStripChart)
            {
                commands.TimePlotCommand.Execute("StripChart");
            }
            else
            {
                commands.TimePlotCommand.Execute("StripChart." + id);
            }
        }

        /// <summary>
        /// Get a list of batch time plot name and title
        /// </summary>
        /// <returns>a list of batch time plot information</returns>
        private List<BatchPlotInfo> GetBatchPlotInfo()
        {
            // Every early return below gives this empty list without the new-chart entry, which
            // leaves the Batch Plots group collapsed.
            var plotList = new List<BatchPlotInfo>();

            if ((Application == null) || (Application.ActiveWindow == null))
                return plotList;

            var cxsCase = UnityContainer.Resolve<CxsCase>();

            if (cxsCase == null)
                return plotList;
            // The path is null unless the active document is a batch flowsheet that has a batch
            // process root.
            var containerPath = GetContainerPathForPlotGallery(cxsCase);
            if (containerPath == null)
                return plotList;
            // Replaces any earlier watcher, so after this call batchPlotWatcher is set and watches
            // the child ids of the plots container.
            CreateBatchPlotWatcher(containerPath);

            // Values is cast to Array; each non-blank element may hold several plot ids separated
            // by whitespace.
            if (batchPlotWatcher.Values != null)
            {
                // For a container path "X" the prefix is "X.Flowsheet.Batch Process Plots.", and
                // each plot's inputs hang below it.
                string prefix = containerPath + ".Flowsheet.Batch Process Plots.";
                // maxTitleLen is 17. A 25-character title becomes its first 17 characters plus
                // "...", 20 in all; titles of 20 characters or fewer are kept whole.
                int maxTitleLen = 20 - "...".Length;
                foreach (var value in (Array)batchPlotWatcher.Values)
                {
                    if (value == null)
                        continue;
                    var strValue = value.ToString();
                    if ((string.IsNullOrWhiteSpace(strValue)))
                        continue;
                    // Split() with no arguments splits on whitespace; runs of separators give
                    // empty entries, which the check below skips.
                    var items = strValue.Split();
                    foreach (var item in items)
                    {
                        if (!string.IsNullOrWhiteSpace(item))
                        {
                            string title = null;
                            string titlePath = prefix + item + ".Input.TITLE";
                            // The title path is also added to the watcher, while the value shown
                            // comes from a direct BatchGet read.
                            batchPlotWatcher.AddWatch(titlePath, "value");
                            var titleObj = cxsCase.BatchGet(titlePath, "value");
                            if (titleObj != null)
                            {
                                title = titleObj.ToString();
                                // A null or blank title passes through unchanged and may reach the
                                // screen tip as null or blank.
                                if (!string.IsNullOrWhiteSpace(title) && title.Length > 20)
                                {
                                    title = title.Substring(0, maxTitleLen);
                                    title += "...";
                                }
                            }
                            string descPath = prefix + item + ".Input.DESCRIPTION";
                            // The description path is added to the same watcher in the same way as
                            // the title.
                            batchPlotWatcher.AddWatch(descPath, "value");
                            var descObj = cxsCase.BatchGet(descPath, "value");
                            // The localized default description stands whenever the stored
                            // description is missing or blank.
                            string descStr = Localization.ApwnResources.StripChartDefaultDescription;
                            if (descObj != null)
                            {
                                string desc = descObj.ToString();
                                if (!string.IsNullOrWhiteSpace(desc))
                                {
                                    descStr = desc;
                                }
                            }

                            plotList.Add(new BatchPlotInfo(item, title, descStr));
                        }
                    }
                }
            }

            // The new-chart entry goes to index 0 so it is the first gallery item, ahead of all
            // existing plots.
            plotList.Insert(0, new BatchPlotInfo(Localization.ApwnResources.ValvoTecNewStripChart, null,
                Localization.ApwnResources.NewStripChartDescription));
            return plotList;
        }

        /// <summary>
        /// Follows the same steps as GetBatchProcessRootHierFullPath, but uses the CxsCase passed
        /// in by the caller and returns null on the same failures.
        /// </summary>
        private string GetContainerPathForPlotGallery(CxsCase cxsCase)
        {
            var app = Application as ApwnApplication;
            if (app == null)
                return null;
            var document = app.ActiveDocument as ApwnDocument;
            if (document == null)
                return null;
            if (!document.IsCurrentFlowsheetBatch)
                return null;
            var path = ApwnFlowsheetControl.GetBatchProcessRoot(cxsCase, document.CurrentFlowsheetPath);
            if (path == null)
                return null;
            return ApwnFlowsheetControl.GetCxsModelNodePath(path);
        }

        /// <summary>
        /// Each call unloads the previous watcher first, so only one batch plot watcher exists at a
        /// time.
        /// </summary>
        private void CreateBatchPlotWatcher(string containerPath)
        {
            UnloadBatchPlotWatcher();
            // The data provider is resolved once and kept in _provider for later watchers.
            if (_provider == null)
            {
                _provider = UnityContainer.Resolve<CxsDataProvider>();
            }
            batchPlotWatcher = _provider.CreateWatch();
            // Watching child_ids of the plots container gives the list of plot ids that
            // GetBatchPlotInfo reads from Values.
            string watchPath = containerPath + ".Flowsheet.Batch Process Plots";
            batchPlotWatcher.AddWatch(watchPath, "child_ids");
            // Detaching before attaching keeps a single ValuesChanged subscription on the new
            // watcher.
            batchPlotWatcher.ValuesChanged -= batchPlotWatcher_ValuesChanged;
            batchPlotWatcher.ValuesChanged += batchPlotWatcher_ValuesChanged;
        }

        private void batchPlotWatcher_ValuesChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Does nothing when there is no watcher; otherwise it detaches the handler, unloads the
        /// watcher and clears the field.
        /// </summary>
        private void UnloadBatchPlotWatcher()
        {
            if (batchPlotWatcher != null)
            {
                batchPlotWatcher.ValuesChanged -= batchPlotWatcher_ValuesChanged;
                batchPlotWatcher.Unload();
                batchPlotWatcher = null;
            }
        }

        /// <summary>
        /// Create groups for the Dynamics Ribbon Tab and populate them.
        /// </summary>
        /// <param name="tab"></param>
        private void CreateGroupsForDynamicsRibbon(RibbonTabItem tab)
        {
            // Adds the collection found under "dynamicsRibbon"; if the lookup is not a
            // RibbonGroupCollection, the tab gets no groups.
            var grpDynamics = LoadRibbonResourceIfNotAndFind("dynamicsRibbon") as RibbonGroupCollection;
            if (grpDynamics != null)
            {
                tab.RibbonGroups.AddRange(grpDynamics);
            }
        }

        /// <summary>
        /// Create groups for the Energy Analysis Ribbon Tab and populate them.
        /// </summary>
        /// <param name="tab"></param>
        private void CreateGroupsForEERibbon(RibbonTabItem tab)
        {
            // Adds the "economicsRibbon" groups, then keeps the three label tools found by name in
            // fields for later use.
            var grpEnergyAnalysis = LoadRibbonResourceIfNotAndFind("economicsRibbon") as RibbonGroupCollection;
            if (grpEnergyAnalysis != null)
            {
                tab.RibbonGroups.AddRange(grpEnergyAnalysis);
                // The lookup returns a dictionary keyed by tool name; a name not found leaves its
                // field as it was.
                var eaTools = grpEnergyAnalysis.FindElementsByNames<LabelToolWithFixedImageSize>(
                    "ltMapping", "ltSizing", "ltEvaluation");
                if (eaTools.ContainsKey("ltMapping"))
                {
                    _ltMapping = eaTools["ltMapping"];
                }
                if (eaTools.ContainsKey("ltSizing"))
                {
                    _ltSizing = eaTools["ltSizing"];
                }
                if (eaTools.ContainsKey("ltEvaluation"))
                {
                    _ltEvaluation = eaTools["ltEvaluation"];
                }
            }
        }

        /// <summary>
        /// Create groups for the Optimization Ribbon Tab and populate them.
        /// </summary>
        /// <param name="tab"></param>
        private void CreateGroupsForEORibbon(RibbonTabItem tab)
        {
            // Adds the "eoRibbon" groups, attaches click handlers to four buttons, and keeps the
            // stop button in a field.
            var grpEnergyOptimization = LoadRibbonResourceIfNotAndFind("eoRibbon") as RibbonGroupCollection;
            if (grpEnergyOptimization != null)
            {
                tab.RibbonGroups.AddRange(grpEnergyOptimization);
                // Only ButtonTool elements with these names are returned, and each one found is
                // handled below.
                var eoTools = grpEnergyOptimization.FindElementsByNames<ButtonTool>(
                    "btConstraints", "btDOF", "btBS", "btMS", "buttonEOStop");
                if (eoTools.ContainsKey("btConstraints"))
                {
                    var buttonConstraints = eoTools["btConstraints"];
                    if (buttonConstraints != null)
                    {
                        buttonConstraints.Click += Constraints_Click;
                    }
                }
                if (eoTools.ContainsKey("btDOF"))
                {
                    var buttonDof = eoTools["btDOF"];
                    if (buttonDof != null)
                    {
                        buttonDof.Click += DOF_Click;
                    }
                }
                if (eoTools.ContainsKey("btBS"))
                {
                    var buttonBS = eoTools["btBS"];
                    if (buttonBS != null)
                    {
                        buttonBS.Click += BS_Click;
                    }
                }
                if (eoTools.ContainsKey("btMS"))
                {
                    // The btMS button gets MS_Click.
                    var buttonBS = eoTools["btMS"];
                    if (buttonBS != null)
                    {
                        buttonBS.Click += MS_Click;
                    }
                }
                if (eoTools.ContainsKey("buttonEOStop"))
                {
                    _buttonEOStop = eoTools["buttonEOStop"];
                }
            }
        }

        /// <summary>
        /// Create groups for the Developer Ribbon Tab that contains button Options, and pupulate them.
        /// </summary>
        /// <param name="tab"></param>
        private void CreateGroupsForDeveloperRibbon(RibbonTabItem tab)
        {
            // Any exception from loading, adding or finding is caught and dropped, so the tab can
            // end up with no developer groups or without its button fields set.
            try
            {
                var grpConfiguration = LoadRibbonResourceIfNotAndFind("developerRibbon") as RibbonGroupCollection;
                if (grpConfiguration != null)
                {
                    tab.RibbonGroups.AddRange(grpConfiguration);
                    // The Options and Variable Explorer buttons are only stored in fields here; no
                    // handlers are attached to them.
                    var developerTools = grpConfiguration.FindElementsByNames<ButtonTool>("butOptions",
                        "btnVariableExplorer");
                    if (developerTools != null)
                    {
                        if (developerTools.ContainsKey("butOptions"))
                        {
                            _butOptions = developerTools["butOptions"];
                        }
                        if (developerTools.ContainsKey("btnVariableExplorer"))
                        {
                            _btnVariableExplorer = developerTools["btnVariableExplorer"];
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Create groups for the Energy Analysis Home Ribbon Tab and populate them.
        /// </summary>
        /// <param name="tab"></param>
        private void CreateGroupsForEAHome(RibbonTabItem tab)
        {
            // Adds the "eaHomeRibbon" groups and stores up to eight energy analysis buttons in
            // fields; buttons not found leave their fields unchanged.
            var grpEnergyAnalysisPlus = LoadRibbonResourceIfNotAndFind("eaHomeRibbon") as RibbonGroupCollection;
            if (grpEnergyAnalysisPlus != null)
            {
                tab.RibbonGroups.AddRange(grpEnergyAnalysisPlus);
                var eaHomeTools = grpEnergyAnalysisPlus.FindElementsByNames<ButtonTool>("EnergyAnalysisSetupButton",
                    "EnergyAnalysisAnalyzeButton", "EnergyAnalysisRefreshButton",
                    "EnergyAnalysisAddScenarioButton", "EnergyAnalysisCompareScenariosButton",
                    "EnergyAnalysisModifyHXButton", "EnergyAnalysisAddHXButton", "EnergyAnalysisRelocateHXButton");

                if (eaHomeTools != null)
                {
                    if (eaHomeTools.ContainsKey("EnergyAnalysisSetupButton"))
                    {
                        _energyAnalysisSetupButton = eaHomeTools["EnergyAnalysisSetupButton"];
                    }
                    if (eaHomeTools.ContainsKey("EnergyAnalysisAnalyzeButton"))
                    {
                        _energyAnalysisAnalyzeButton = eaHomeTools["EnergyAnalysisAnalyzeButton"];
                    }
                    if (eaHomeTools.ContainsKey("EnergyAnalysisRefreshButton"))
                    {
                        _energyAnalysisRefreshButton = eaHomeTools["EnergyAnalysisRefreshButton"];
                    }
                    if (eaHomeTools.ContainsKey("EnergyAnalysisAddScenarioButton"))
                    {
                        _energyAnalysisAddScenarioButton = eaHomeTools["EnergyAnalysisAddScenarioButton"];
                    }
                    if (eaHomeTools.ContainsKey("EnergyAnalysisCompareScenariosButton"))
                    {
                        _energyAnalysisCompareScenariosButton = eaHomeTools["EnergyAnalysisCompareScenariosButton"];
                    }
                    if (eaHomeTools.ContainsKey("EnergyAnalysisModifyHXButton"))
                    {
                        _energyAnalysisModifyHXButton = eaHomeTools["EnergyAnalysisModifyHXButton"];
                    }
                    if (eaHomeTools.ContainsKey("EnergyAnalysisAddHXButton"))
                    {
                        _energyAnalysisAddHXButton = eaHomeTools["EnergyAnalysisAddHXButton"];
                    }
                    if (eaHomeTools.ContainsKey("EnergyAnalysisRelocateHXButton"))
                    {
                        _energyAnalysisRelocateHXButton = eaHomeTools["EnergyAnalysisRelocateHXButton"];
                    }
                }
            }
        }

        /// <summary>
        /// Create groups for the Properties Home Ribbon Tab and populates them.
        /// </summary>
        /// <param name="tab"></param>
        private void CreateGroupsForPropHomeRibbon(RibbonTabItem tab)
        {
            // Adds the "propertiesHomeRibbon" groups, wires the clipboard buttons and the units
            // combo, and queues quick access toolbar entries.
            var grpPropertiesHome = LoadRibbonResourceIfNotAndFind("propertiesHomeRibbon") as RibbonGroupCollection;
            if (grpPropertiesHome != null)
            {
                tab.RibbonGroups.AddRange(grpPropertiesHome);
                // Cut, copy and paste all share Clipboard_PreviewMouseLeftButtonDown, which is
                // raised on the preview mouse-down, before the button's own click.
                var propertiesTools = grpPropertiesHome.FindElementsByNames<ButtonTool>(
                    "btnCutProp", "btnCopyProp", "btnPasteProp");
                if (propertiesTools != null)
                {
                    if (propertiesTools.ContainsKey("btnCutProp"))
                    {
                        var buttonCut = propertiesTools["btnCutProp"];
                        if (buttonCut != null)
                        {
                            buttonCut.PreviewMouseLeftButtonDown += Clipboard_PreviewMouseLeftButtonDown;
                        }
                    }
                    if (propertiesTools.ContainsKey("btnCopyProp"))
                    {
                        var buttonCopy = propertiesTools["btnCopyProp"];
                        if (buttonCopy != null)
                        {
                            buttonCopy.PreviewMouseLeftButtonDown +=
                                Clipboard_PreviewMouseLeftButtonDown;
                        }
                    }
                    if (propertiesTools.ContainsKey("btnPasteProp"))
                    {
                        var buttonPaste = propertiesTools["btnPasteProp"];
                        if (buttonPaste != null)
                        {
                            buttonPaste.PreviewMouseLeftButtonDown +=
                                Clipboard_PreviewMouseLeftButtonDown;
                        }
                    }
                }

                // The units combo is looked up on its own; when found, its selection changes go to
                // comboUnitSets_SelectedItemChanged.
                _comboUnits1 = grpPropertiesHome.FindElementByName<ComboEditorTool>("comboUnits1");
                if (_comboUnits1 != null)
                {
                    _comboUnits1.SelectedItemChanged += comboUnitSets_SelectedItemChanged;
                }

                // The tab's visibility changes are handed to PropertiesHomeTab_IsVisibleChanged.
                tab.IsVisibleChanged += PropertiesHomeTab_IsVisibleChanged;
                // The toolbar additions are queued at Input priority, so they run after this
                // method returns and after already queued work of higher priority.
                Dispatcher.BeginInvoke(DispatcherPriority.Input, (Action)(() =>
                {
                    // FindResource throws when the key is not found; the as cast and null check
                    // only skip a resource of another type.
                    var qatNextProp = FindResource("qatNextProp") as QatPlaceholderTool;
                    if (qatNextProp != null)
                    {
                        // The placeholders are added in order: next, control panel, run, then
                        // reset.
                        xamRibbon.QuickAccessToolbar.Items.Add(qatNextProp);
                    }
                    var qatControlPanelProp = FindResource("qatControlPanelProp") as QatPlaceholderTool;
                    if (qatControlPanelProp != null)
                    {
                        xamRibbon.QuickAccessToolbar.Items.Add(qatControlPanelProp);
                    }
                    var qatRunProp = FindResource("qatRunProp") as QatPlaceholderTool;
                    if (qatRunProp != null)
                    {
                        xamRibbon.QuickAccessToolbar.Items.Add(qatRunProp);
                    }
                    var qatResetProp = FindResource("qatResetProp") as QatPlaceholderTool;
                    if (qatResetProp != null)
                    {
                        xamRibbon.QuickAccessToolbar.Items.Add(qatResetProp);
                    }
                }));
            }
        }
    }
}
