/*
 * Routes user-interface requests to the right screen and handles work that follows a run. Status
 * messages are filtered and then shown on the shell's main windows. Requests for a data browser, a
 * stream plot or a PSV summary are moved onto the document's dispatcher and become navigation or
 * ShowScreen calls built from the current selection. Post-run steps are tracked in a shared list,
 * so the completion event fires only when the last pending step reports in. The remaining handlers
 * import an assay file through a file dialog, refresh forms after batch sets, and answer
 * stream-group queries through presenters that are resolved lazily from the Unity container.
 */
using LanroVex.Modules.ApwnBrowser;
using BelneLia.Adb.Acs;
using BelneLia.Adb.Interfaces;
using BelneLia.AspenCxs;
using BelneLia.AspenCxs.CxsViewModel;
using BelneLia.AspenCxs.CxsViewModel.CompositeEvents;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Infrastructure.Events;
using BelneLia.LanroVex.Localization;
using BelneLia.LanroVex.MMControls;
using BelneLia.LanroVex.MMControls.CompositeEvents;
using BelneLia.LanroVex.Modules.SpecChemPlot;
using BelneLia.LanroVex.UnmanagedWrapper;
using BelneLia.EquipmentAnalysis.Infrastructure;
using BelneLia.EquipmentAnalysis.UserInterface;
using BelneLia.Visualisation.CommonShell;
using ValvoTec;
using ValvoTec.Infrastructure;
using Microsoft.Practices.Composite.Presentation.Events;
using Microsoft.Practices.Unity;
using PSVSizingEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Principal;
using System.Windows;
using System.Windows.Input;
using Microsoft.Practices.Composite.Logging;
using Microsoft.Practices.Composite.Events;
using BelneLia.WpfControls.Engineering;
using System.ComponentModel;
using System.Windows.Threading;

namespace BelneLia.LanroVex.Modules.ApwnApplication
{
    /// <summary>
    /// LanroVex Batch ADB data interface implementation
    /// </summary>
    public sealed partial class ApwnDocument : DependencyObject, IApwnDocument, IDisposable, INotifyPropertyChanged
    {
        #region Properties

        /// <summary>
        /// Retrieve the data share top object.
        /// </summary>
        public IAdbTop AspenDataShare
        {
            get
            {
                // Fetches the active document's top object on first read and caches it. When the
                // fetch returns null nothing is cached, so the next read tries again.
                if (_adbtop == null)
                {
                    _adbtop = MmgSor.GetActiveDocAdbTop();
                    if (_adbtop != null)
                    {
                        // The record wrapper is built only to install the unit converter on the
                        // newly fetched top and is not stored. Later reads skip this block once a
                        // top is cached, so the converter is set once per cached top.
                        AcsTopRecord topApdata;
                        topApdata = new AcsTopRecord(_adbtop);
                        topApdata.SetUnitsConverter(new UnitConverter(HelperFuncs.ConvertValue));
                    }
                }
                return _adbtop;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Logs a message to the status bar.
        /// </summary>
        /// <param name="message"></param>
        private void OnStatusMessage(string message)
        {
            // Messages are handled in order. Emergency-backup notices and the junk backup notice
            // return early, and batch messages go only to the active window's batch status. Any
            // other message is shown on every main window unless the active window shows the
            // analysis document control or a property-input form.
            ValvoTecWindow window;
            // arps-58596 Message String to identify if the save as worked or failed to any other multiple simulations/files.
            if (message.StartsWith("EmergBackupFile"))
            {
                // The prefix "EmergBackupFile" is 15 characters long, so Substring(15) is the
                // backup path. For message "EmergBackupFilecase2.bkp" the case path becomes
                // "case2.bkp". Nothing changes when that path is already the current one.
                if ((String.Compare(this.Case.CaseFilePath, message.Substring(15)) != 0))
                {
                    // Records that the case now points at an emergency backup file.
                    bChangedToEmergencyBackupFile = true;
                    this.Case.CaseFilePath = message.Substring(15);
                    // The title uses only the file name, so for a path ending in case2.bkp the
                    // title starts with "case2.bkp - " followed by the application name and
                    // version.
                    string sBkpFileName = Path.GetFileName(Case.CaseFilePath);
                    ((ApwnApplication)this.Application).ApplicationTitle = string.Format("{0} - {1} - aspenONE", sBkpFileName, SystemEnvironment.ApplicationNameWithVersion); //arps - 58587    

                }
                // Backup notices are never written to any status bar.
                return;
            }
            //since we will not able to do dt or ed in this version.junk.bkp open failed, so just ignore this status.
            //bugID-27151
            if (message.CompareTo("$junk.bkp Generated") == 0)
            {
                return;
            }

            // Null when the active window is of another type; every use in this method checks for
            // that.
            window = ((IShellApplication)this.Application).ActiveWindow as ValvoTecWindow;

            if (message.StartsWith("BatchRun"))
            {
                if (window != null)
                {
                    // The active window gets the whole message, prefix included. Batch messages go
                    // no further and are not written to any main window's status text.
                    window.UpdateBatchStatus(message);
                }
                message = message.Remove(0, 8);
            }
            else
            {
                if (window != null)
                {
                    /*
                     * arps #ID 31896 update UD for property input content status messages(eg. PPO not loaded.)
                     */
                    if (window.FindNamedPaneScreen(ScreenFactoryKeys.AnalysisScreenFactory) is ApwnDocumentControl)
                    {
                        // When the analysis pane holds the document control, the message is
                        // dropped for every window, not only the active one.
                        return;
                    }
                    // Every form host in the active window is checked. If any of them shows one of
                    // the property-input node types listed below, the method returns and no status
                    // bar changes.
                    List<ScreenContentControl> lstTabContent = window.SelectScreens((ssc) => ssc is ApwnFormContentHost).ToList<ScreenContentControl>();
                    foreach (ScreenContentControl apwnFormContent in lstTabContent)
                    {
                        bool bIsPropertyInput = false;
                        string nodeType = ((ApwnFormContentHost)apwnFormContent).GetCurrentNodeType();
                        // Node types are matched by prefix, so "POINT" followed by more text also
                        // counts as property input.
                        if (nodeType != null)
                        {
                            //APWN.BubP.Block: BUBBLE
                            //APWN.BubP.Dsgn: POINT
                            //APWN.CompFl.Block: COMPFL
                            //APWN.CompSI.Block: COMPSI
                            //APWN.Petrol.Block: PETROL
                            //APWN.DiscU.Dsgn: DISCUR
                            //APWN.PVcurve.Block: PVCUR
                            //APWN.TVcurve.Block: TVCUR
                            if (nodeType.StartsWith("BUBBLE") || nodeType.StartsWith("POINT")
                                || nodeType.StartsWith("COMPFL") || nodeType.StartsWith("COMPSI")
                                || nodeType.StartsWith("PETROL") || nodeType.StartsWith("DISCUR")
                                || nodeType.StartsWith("PVCUR") || nodeType.StartsWith("TVCUR"))
                            {
                                bIsPropertyInput = true;
                            }
                        }
                        if (bIsPropertyInput)
                        {
                            return;
                        }
                    }

                    /* loop all windows */
                }
                // Every main window gets the same message. The foreach cast expects each of them
                // to be a ValvoTecWindow.
                var windows = ((IShellApplication)this.Application).MainWindows;
                foreach (ValvoTecWindow item in windows)
                {
                    // The all-blocks-executed message is never shown as status text. It is used
                    // only below, to finish a pending export.
                    if (message != ApwnResources.AllBlocksHaveBeenExecuted)
                    {
                        item.StatusTextBackground = System.Windows.Media.Brushes.Transparent;
                        // There are three cases. "clear" empties the text. "Refresh" in any letter
                        // case, or the REFRESH status, reloads the window status. Any other text
                        // is shown as it is.
                        if (message == "clear")
                        {
                            item.StatusText = "";
                        }
                        else if (message.Equals("Refresh", StringComparison.OrdinalIgnoreCase) ||
                            SimulationStatus.REFRESH.Equals(message))
                        {
                            item.UpdateStatus();
                        }
                        else
                        {
                            item.StatusText = message;

                            // The flag is cleared at the first window that sees it. With several
                            // main windows, only that window gets the extra status update in this
                            // pass.
                            if (ReFreshAfterSave == true)// if there is ReFreshAfterSave=true, then user do not use ribbon refresh button
                            {
                                item.UpdateStatus();
                                ReFreshAfterSave = false;
                            }

                        }
                    }
                    if (message == ApwnResources.AllBlocksHaveBeenExecuted)
                    {
                        // Only windows with the export flag set and export type 9 get the
                        // completion text. Both values are then reset to false and -1, so a later
                        // all-blocks message does not repeat it.
                        if (item.bfExport9)
                        {
                            if (item.iexportType == 9)
                            {
                                item.StatusText = ApwnResources.ExportCompleted;                                
                                item.bfExport9 = false;
                                item.iexportType = -1;
                                if (ReFreshAfterSave == true)// if there is ReFreshAfterSave=true, then user do not use ribbon refresh button
                                {
                                    item.UpdateStatus();
                                    ReFreshAfterSave = false;
                                }
                            }
                        }
                    }

                }
            }
        }

        public void OnWaitCursor(int nCode)
        {
            // Codes 1 and 2 show the wait cursor and 0 restores the default, as the callers pass
            // them. Any other code leaves the cursor as it is.
            if (nCode == 1 || nCode == 2)
            {
                // The WPF override applies to every window of the application until it is set back
                // to null.
                Mouse.OverrideCursor = Cursors.Wait;
            }
            else if (nCode == 0)
            {
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Entry point for data browser requests, which may arrive on any thread.
        /// </summary>
        private void OnShowDataBrowser(object whatToShow)
        {
            // Runs at once when already on the document's dispatcher thread. Otherwise the call is
            // queued asynchronously and the caller returns before the browser appears. Both
            // optional arguments are passed explicitly because a delegate invocation does not
            // supply default values.
            if (_dispatcher == Dispatcher.CurrentDispatcher)
            {
                DoShowDataBrowser(whatToShow);
            }
            else
            {
                _dispatcher.BeginInvoke(new Action<object, bool, object>(DoShowDataBrowser), whatToShow, true, null);
            }
        }

        private void OnShowStreamPlot(object whatToShow)
        {
            // Same thread rule as the data browser. whatToShow is not passed on, because the plot
            // is always built from the active window's selection.
            if (_dispatcher == Dispatcher.CurrentDispatcher)
            {
                DoShowStreamPlot();
            }
            else
            {
                _dispatcher.BeginInvoke(new Action(DoShowStreamPlot));
            }
        }

        private void DoShowStreamPlot()
        {
            // Plot settings: multiple Y axes, with the title and legend shown.
            const string displayXML = @"<Scpc ShowMultipleYAxes=""true"">
	                    <OtherSettings>
		                    <ShowTitle>true</ShowTitle>
                            <ShowLegend>true</ShowLegend>
	                    </OtherSettings>
                    </Scpc>";
            ValvoTecWindow window;
            window = ((IShellApplication)this.Application).ActiveWindow as ValvoTecWindow;
            ApwnCurrentObject currObj = null;
            // The plot depends on the active window being a ValvoTecWindow with an object
            // selected.
            currObj = window.CurrentSelection;
            //arps-59320 additing model type to title.
            string plotTitle = currObj.ObjectNavigatorPath + "(" + currObj.ModelType + ")";

            //Batch/Seq Exec Plot with*StripChartMode*
            var screenSubject = new SpecChemPlotScreenSubject {
                HierarchyContext = CurrentFlowsheetPath,
                PlotTitle =   plotTitle,
                PlotMode = SpecChemPlotMode.StripChart,
                IsBatchSepDefPlots = true
            };
            string varId = "";
            string cxsPath = currObj.ObjectNavigatorPath;
            // The two lists are paired by index: the first name goes with the first axis group,
            // and so on. This gives four variables that all use the selected object's path as both
            // id and CXS path.
            List<string> lstvar = new List<string>() { "Mass flow of the stream", "Mole flow of the stream", "Temperature", "Pressure" };
            List<string> lstaxisgrp = new List<string>() { "Mass flow", "Mole flow", "Temperature", "Pressure" };
            for (var i = 0; i < lstvar.Count; i++)
            {
                varId = currObj.ObjectNavigatorPath;
                var variable = new SpecChemPlotVariable { DefinedVariableId = varId, CxsPath = cxsPath};
                variable.Name = lstvar[i];

                variable.AxisGroupWithoutUnit = lstaxisgrp[i];
                screenSubject.InitialVariables.Add(variable);
            }

            // Set the tab title
            screenSubject.TabTitle = currObj.ObjectNavigatorPath + "- Plot";

            
            // A new tab is created for each plot request.
            var eventArgs = new ShowScreenEventArgs
            {
                CreateNewTab = true,
                ScreenFactoryKey = ValvoTec.Infrastructure.ScreenFactoryKeys.SpecChemPlotScreenFactory,
                ScreenSubject = screenSubject,
                ScreenState = new SpecChemPlotScreenState
                {
                    PlotSettings = displayXML,
                    // Set the flag to reset the plot with its own XML settings.
                    IsRestoreFromSavedLayout = false
                }
            };
            // The screen is opened by publishing ShowScreenEvent through the event aggregator
            // rather than by calling the window directly.
            var showScreenEvent = UnityContainer.Resolve<IEventAggregator>().GetEvent<ShowScreenEvent>();
            showScreenEvent.Publish(eventArgs);
        }

        /// <summary>
        /// An int in whatToShow picks a view of the object by code, and a string is taken as a
        /// navigator path. Simulation mode navigates to the built path. Other modes look up a form
        /// in the browser metadata catalog and open it in a PSV tab. With bUseCurrentSelected
        /// false, the object comes from a FODOpenFormInPSVEventArgs parameter, and any other
        /// parameter shows nothing.
        /// </summary>
        private void DoShowDataBrowser(object whatToShow, bool bUseCurrentSelected = true, object parameter = null)
        {
            try
            {
                // Set only in the sensor results case. A non-empty value selects that tab after
                // navigation.
                string tabname = string.Empty;
                ValvoTecWindow window;
                window = ((IShellApplication)this.Application).ActiveWindow as ValvoTecWindow;

                string strUrl = "";
                ApwnCurrentObject currObj = null;
                if (bUseCurrentSelected)
                {
                    // Go to the first selected item in the browser
                    currObj = window.CurrentSelection;
                }
                else
                {
                    // Without the current selection, the object is rebuilt from the event's model
                    // type, name and navigation path.
                    if (parameter == null)
                    {
                        return;
                    }
                    else
                    {
                        if (!(parameter is FODOpenFormInPSVEventArgs))
                        {
                            return;
                        }
                    }
                    // This cast cannot give null, because the type was checked just above.
                    FODOpenFormInPSVEventArgs args = parameter as FODOpenFormInPSVEventArgs;
                    currObj = new ApwnCurrentObject()
                    {
                        ModelType = args.ModelType,
                        ObjectName = args.ObjectName,
                        ObjectNavigatorPath = args.NavigationPath
                    };
                }
                // GetType() compares exact types, so only boxed Int32 and String values take these
                // branches. Any other type leaves strUrl empty.
                if (whatToShow.GetType() == typeof(Int32))
                {
                    Int32 nTargetTab = (Int32)whatToShow;

                    // With nothing selected, nothing is shown.
                    if (currObj == null)
                    {
                        return;
                    }                    
                    if (currObj.ObjectName != null && currObj.ObjectName.Length > 0)
                    {
                        strUrl = currObj.ObjectNavigatorPath;

                        // PSV objects skip navigation and open the PSV summary screen instead. The
                        // model type match ignores letter case.
                        if (!String.IsNullOrEmpty(currObj.ModelType)&& string.Compare(currObj.ModelType, "PSVALVE", true) == 0)
                        {
                            string psvName = string.Empty;
                            string eSdrId = string.Empty;

                            int? rowNumber = null;

                            // Dotted names are nested. For "A.B.PSV1" the parents A and B give
                            // "Blocks.A.Data.Blocks.B.Data.", psvName is "PSV1", and the id
                            // becomes "Top.appModelV8.Blocks.A.Data.Blocks.B.Data.PSValve.PSV1".
                            if (currObj.ObjectName.Contains('.'))
                            {
                                var splitIds = currObj.ObjectName.Substring(0, currObj.ObjectName.LastIndexOf('.')).Split('.');
                                psvName = currObj.ObjectName.Substring(currObj.ObjectName.LastIndexOf('.') + 1);
                                string strSubPath = string.Empty;
                                foreach (string id in splitIds)
                                {
                                    strSubPath = strSubPath + "Blocks." + id + ".Data.";
                                }
                                eSdrId = "Top.appModelV8." + strSubPath + "PSValve." + psvName;
                                // The valve's Input.ROWNUMBER value becomes the id of the model
                                // key.
                                rowNumber = CxsConverter.ValueToInt32(Case.BatchGet(eSdrId + ".Input.ROWNUMBER", "value"));
                            }
                            else
                            {
                                psvName = currObj.ObjectName;
                                rowNumber = CxsConverter.ValueToInt32(Case.BatchGet("Top.appModelV8.PSValve." + currObj.ObjectName + ".Input.ROWNUMBER", "value"));
                            }

                            int dispatchId = 0;
                            // A missing row number leaves the id at 0.
                            if (rowNumber.HasValue)
                            {
                                dispatchId = rowNumber.Value;
                            }
                            // The node key is the same data path used for the row number lookup,
                            // whether nested or top level.
                            string nodeKey = string.Empty;
                            if (currObj.ObjectName.Contains('.'))
                            {
                                nodeKey = eSdrId;
                            }
                            else
                            {
                                nodeKey = "Top.appModelV8.PSValve." + currObj.ObjectName;
                            }
                            PsvModelKey modelKey = new PsvModelKey(eRecordType.Auxiliary, dispatchId);

                            var screenSubject = new BelneLia.EquipmentAnalysis.UserInterface.PSVSummaryScreenSubject
                            {
                                Id = PSVctrlIDs.View_RV_Psvs_Summary,
                                TabLabel = psvName,
                                ModelKey = modelKey,
                                PSVName = psvName,
                                NodeKey = nodeKey
                            };

                            var eventArgs = new ShowScreenEventArgs();
                            eventArgs.ScreenFactoryKey = "Main";
                            eventArgs.ScreenSubject = screenSubject;
                            // Reuse is limited to a screen with the same subject.
                            eventArgs.ReuseExisting = ShowScreenReuseOptions.ReuseSameSubject;
                            window.ShowScreen(eventArgs);
                            return;
                        }
                        //arps-57576
                        if (string.IsNullOrEmpty(strUrl))
                        {
                            return;
                        }
                        // Each code adds a fixed segment to the object path. For path "X" and code
                        // 56038 the result is "X." followed by the stream results label. A code
                        // not listed here keeps the plain object path.
                        if (nTargetTab == 56037)
                        {
                            // Under this code, HeatX gets "Thermal Results". Paths containing
                            // "Sensors." get "Setup" and then have the results tab selected by
                            // name. All other objects get the results label.
                            if (currObj.ModelType == "HeatX")//arps-59218
                            {
                                strUrl = string.Format("{0}.{1}", strUrl, "Thermal Results");
                            }
                            else
                            if(strUrl.Contains("Sensors."))
                            {
                                //arps-60749 display  setup also in results
                                strUrl = string.Format("{0}.{1}", strUrl, "Setup");//arps-60002 In a tab in browser Results, open  browsertaboverview on "Setup"
                                tabname = ApwnResources.BrowserResults;//arps-60002
                            }
                            else
                                strUrl = string.Format("{0}.{1}", strUrl, ApwnResources.BrowserResults);
                        }
                        else if (nTargetTab == 56038)
                        {
                            //arps - 60898
                            strUrl = string.Format("{0}.{1}", strUrl, ApwnResources.BrowserStreamResults);
                        }
                        else if (nTargetTab == 37036)
                        {
                            strUrl = string.Format("{0}.{1}", strUrl, ApwnResources.BrowserModelSummary);
                        }
                        else if(nTargetTab == 37037 || nTargetTab == 37038)
                        {
                            strUrl = string.Format("{0}.{1}", strUrl, ApwnResources.BrowserCustomStreamResults);
                        }
                        else if (nTargetTab == 56151)
                        {
                            strUrl = string.Format("{0}.{1}", strUrl, ApwnResources.BrowserResultsSummary);
                        }//Jira:APWN-955
                        else if (nTargetTab == 56152)
                        {
                            // This code adds two nested segments: first the results summary label,
                            // then the custom stream summary label.
                            strUrl = string.Format("{0}.{1}.{2}", strUrl, ApwnResources.BrowserResultsSummary, ApwnResources.BrowserCustomStreamSummary);
                        }
                    }
                }
                else if (whatToShow.GetType() == typeof(String))
                {
                    strUrl = (String)whatToShow;
                }



                // Simulation mode navigates by path in the simulation group. The catalog form
                // lookup below runs only in other modes.
                if (ActiveMode == ProblemModes.Simulation)
                {
                    // Pass in the url from what we pulled from whatToShow
                    window.NavigateTo(NavigationGroupKeys.SimulationGroup, strUrl);
                    if (!string.IsNullOrEmpty(tabname))
                    {
                        // Queued at Input priority on the current thread's dispatcher, so it runs
                        // after the navigation call has returned. The tab is selected only if the
                        // active screen is a loaded tab template.
                        Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Input, new Action(() =>
                        {

                            ApwnFormContentHost contentHost = window.ActiveScreen as ApwnFormContentHost;
                            if (contentHost != null)
                            {
                                MMTabTemplate mainForm = contentHost.Content as MMTabTemplate;
                                if (mainForm != null && mainForm.IsLoaded)
                                {
                                    mainForm.SetSelectedTab(tabname);
                                }
                            }
                        }));
                    }
                }
                else
                {
                    // These three values are read before the form is built and written back after
                    // the screen is shown.
                    int cpt = MmgSor.MMinqcpt();
                    int pgc = MmgSor.MMinqpgc();
                    int nec = MmgSor.MMinqnec();
                    //if "New" content, got to the new tabs
                    int nNodeType = -1;
                    // The int code is read again here as the node type. String requests keep
                    // nNodeType at -1 and are matched by path below.
                    if (whatToShow.GetType() == typeof(int))
                    {
                        nNodeType = (int)whatToShow;
                    }
                    else if (whatToShow.GetType() == typeof(string))
                    {
                        strUrl = (string)whatToShow;
                    }
                    bool isStream = false;
                    //bug-29620:To solve the issues of attached calculator data :design-spec synchronization not done on saving the input 
                    //when user changes the column selection from results.Find the corresponding totree with prefix Flowsheeting Options and Calculator/Design-Spec
                    string foldertype = currObj.ModelType.ToUpper();
                    // The upper-cased model type is the catalog key prefix. For example, model
                    // type "Pump" gives keys such as "PUMP.Input" and "PUMP.Results".
                    IApwnBrowserMetadataCatalog catalog = UnityContainer.Resolve<IApwnBrowserMetadataCatalog>();
                    string tabTitle = String.Empty;
                    // A stream path requested with code 56037 is flagged as a stream. This adds
                    // IsStream to the form data and ".Results" to the screen key.
                    if (currObj.ObjectNavigatorPath.Contains("Streams.") && nNodeType == 56037)
                    {
                        isStream = true;
                    }

                    BrowserNodeMetadata nodeMetaData = null;
                    if (nNodeType == -1 && !String.IsNullOrEmpty(strUrl))
                    {
                        // For path requests, calculator and design-spec paths get their input
                        // metadata. The EO connection metadata is used only when the path starts
                        // with that text.
                        if (strUrl.Contains("Flowsheeting Options.Calculator."))
                        {

                            nodeMetaData = catalog.GetNodeMetadata("CALCULATOR.Input");

                        }
                        else if (strUrl.Contains("Flowsheeting Options.Design-Spec."))
                        {
                            nodeMetaData = catalog.GetNodeMetadata("DESIGN-SPEC.Input");
                        }

                        if (strUrl.Contains("EO Configuration.Connection"))
                        {
                            if (strUrl.IndexOf("EO Configuration.Connection") == 0)
                            {
                                nodeMetaData = catalog.GetNodeMetadata("RootNode.EO Configuration.Connection");
                            }
                        }
                    }


                    // The lookup falls back in order: ".Input", then ".Setup", then the bare
                    // folder type. The title suffix names the view.
                    if (nNodeType == 56036)
                    {
                        nodeMetaData = catalog.GetNodeMetadata(foldertype + ".Input");
                        if (nodeMetaData == null)
                        {
                            nodeMetaData = catalog.GetNodeMetadata(foldertype + ".Setup");
                        }
                        if (nodeMetaData == null)//arps: in case of pump/power tool-pu-rs-input fails. 
                        {
                            nodeMetaData = catalog.GetNodeMetadata(foldertype);
                        }
                        tabTitle = " - Input";
                    }
                    else if (nNodeType == 56037)
                    {
                        // A heat exchanger with no Results node falls back to Thermal Results.
                        nodeMetaData = catalog.GetNodeMetadata(foldertype + ".Results");
                        if (nodeMetaData == null && string.CompareOrdinal(foldertype, "HEATX") == 0)
                        {
                            nodeMetaData = catalog.GetNodeMetadata(foldertype + ".Thermal Results");
                        }
                        tabTitle = " - Results";
                        //Jira APWN-953:New tab is opened for stream results: Fuel-Gases>Fired Heater>Stream Results.
                    }
                    else if (nNodeType == 56151)
                    {
                        nodeMetaData = catalog.GetNodeMetadata(foldertype + ".Results Summary");
                        tabTitle = " - Results Summary";
                    }
                    // Without metadata no form is known for this request, so nothing is shown.
                    if (nodeMetaData == null)
                    {
                        return;
                    }
                    string cxsUrl = string.Empty;
                    if (whatToShow.GetType() == typeof(string))
                    {
                        cxsUrl = strUrl;
                    }
                    else
                    {
                        // For a hierarchy results summary the selection's own path is extended.
                        // The header and keys built below use this extended path as well.
                        if (foldertype == "HIERARCHY" && nNodeType == 56151)
                        {
                            currObj.ObjectNavigatorPath = currObj.ObjectNavigatorPath + ".Data.Results Summary";
                        }
                        cxsUrl = currObj.ObjectNavigatorPath;
                        if (!string.IsNullOrEmpty(cxsUrl))
                        {
                            // Localized browser folder labels are replaced by the fixed names used
                            // in data paths.
                            cxsUrl = cxsUrl.Replace(ApwnResources.BrowserBlocks + ".", "Blocks.");
                            cxsUrl = cxsUrl.Replace(ApwnResources.BrowserStreams + ".", "Streams.");
                            cxsUrl = cxsUrl.Replace(ApwnResources.BrowserControllers + ".", "Controllers.");
                            cxsUrl = cxsUrl.Replace(ApwnResources.BrowserDesignSpecs + ".", "Design-Specs.");
                        }
                        if (!string.IsNullOrEmpty(cxsUrl))
                        {
                            // Nested levels gain a ".Data." step. A path "H.Blocks.B1" becomes
                            // "H.Data.Blocks.B1", so main below is
                            // "Top.appModelV8.H.Data.Blocks.B1".
                            cxsUrl = cxsUrl.Replace(".Blocks.", ".Data.Blocks.");
                            cxsUrl = cxsUrl.Replace(".Streams.", ".Data.Streams.");
                            cxsUrl = cxsUrl.Replace(".Flowsheeting Options.", ".Data.Flowsheeting Options.");
                            cxsUrl = cxsUrl.Replace(".Design Specs.", ".Design-Spec.");
                        }
                    }

                    // The data path of the form, also passed as PathKey.
                    string main = "Top.appModelV8." + cxsUrl;


                    // Form data holds the data path, the object name and, for streams, an IsStream
                    // marker.
                    Dictionary<string, object> dictData = new Dictionary<string, object>();
                    if (isStream)
                    {
                        dictData.Add("IsStream", 1);
                    }
                    dictData.Add("main", main);
                    dictData.Add("id", currObj.ObjectName);

                    string searchPathWithKey = string.Empty;
                    if (whatToShow.GetType() == typeof(string))
                    {
                        searchPathWithKey = strUrl + nodeMetaData.DefaultFormProgId;
                    }
                    else
                    {
                        searchPathWithKey = currObj.ObjectNavigatorPath +
                            nodeMetaData.DefaultFormProgId;
                    }
                    // Once added, a search path maps to the same GUID on later calls, so repeated
                    // requests for the same form get the same form key.
                    if (!string.IsNullOrEmpty(searchPathWithKey))
                    {
                        if (!m_dicPathToGUID.ContainsKey(searchPathWithKey))
                        {
                            m_dicPathToGUID.Add(searchPathWithKey, System.Guid.NewGuid().ToString());
                        }
                    }
                    // For example, object "B1" of model type "Pump" requested with code 56036 gets
                    // the header "B1 (Pump) - Input".
                    ShowFormEventArgs args = new ShowFormEventArgs(dictData)
                    {
                        FormProgId = nodeMetaData.DefaultFormProgId,
                        FormType = nodeMetaData.DefaultFormType,
                        FormKey = m_dicPathToGUID[searchPathWithKey],
                        Header = currObj.ObjectName + " (" + currObj.ModelType + ")" + tabTitle,
                        CloseContentOnUnload = nodeMetaData.CloseContentOnUnload,
                        PathKey = main
                    };
                    //load data browser             

                    string key = string.Empty;
                    // The screen key is the object path for int requests and the given path for
                    // string requests, with ".Results" added for streams.
                    if (whatToShow.GetType() == typeof(int))
                    {
                        key = isStream ? currObj.ObjectNavigatorPath + ".Results" : currObj.ObjectNavigatorPath;
                    }
                    else
                    {
                        key = isStream ? strUrl + ".Results" : strUrl;
                    }
                    ApwnFormScreenSubject screenSubject = new ApwnFormScreenSubject
                    {
                        ShowFormArgs = args,
                        NavigationGroupKey = NavigationGroupKeys.PSVPlusGroup,
                        Key = key
                    };

                    if (screenSubject != null && window != null)
                    {
                        screenSubject.NavigationGroupKey = NavigationGroupKeys.PSVPlusGroup;

                        // Now flow it through the Shell
                        var eventArgs = new ShowScreenEventArgs();
                        eventArgs.ScreenFactoryKey = ScreenFactoryKeys.ApwnFormContentFactory;
                        eventArgs.ScreenSubject = screenSubject;
                        // Reuse is turned off for this screen.
                        eventArgs.ReuseExisting = ShowScreenReuseOptions.Never;
                        window.ShowScreen(eventArgs);
                    }
                    // Restores the three values saved before the form was built.
                    MmgSor.MMsetcpt(cpt);
                    MmgSor.MMsetpgc(pgc);
                    MmgSor.MMsetnec(nec);
                }
            }
            catch (Exception ex)
            {
                // Any failure is logged at high priority and the request is dropped. The caller
                // sees no exception.
                SystemEnvironment.Logger.Log(ex.Message, Category.Exception, Priority.High);
            }
        }
        /// <summary>
        /// Excute post run process
        /// </summary>
        /// <param name="processingDone"></param>
        /// <param name="updateDataShare"></param>
        private void CompletedPostRunProcessing(PostRunProcessing processingDone, bool updateDataShare)
        {
            // Short-circuit order means Remove is called only for a step that is in the list. The
            // completion work runs when that removal empties the list, or at once when
            // updateDataShare is true. For example, with ColumnAnalysis and one other step
            // pending, the first report leaves one step and does nothing.
            if ((_lstPostRunProcessing != null &&
                _lstPostRunProcessing.Contains(processingDone) &&
                _lstPostRunProcessing.Remove(processingDone) &&
                _lstPostRunProcessing.Count == 0) || updateDataShare)
            {
                // Exceptions from resolving the provider or starting the actions are caught and
                // dropped. The queued action runs later, outside this try.
                try
                {
                    CxsDataProvider provider = UnityContainer.Resolve<CxsDataProvider>();

                    if (updateDataShare)
                    {
                        // The data share is reconnected synchronously, before the completion
                        // action is queued.
                        provider.InvokeAction(@"Top.appModelV8.Custom Actions", "ReconnectDataShare", false);
                    }

                    if (_dispatcher != null)
                    {
                        // Queued at Input priority on the document's dispatcher, so it runs later
                        // on that thread. With no dispatcher the completion action is skipped.
                        _dispatcher.BeginInvoke(DispatcherPriority.Input, new Action(() =>
                        {
                            UnityContainer.Resolve<CxsDataProvider>().InvokeAction(@"Top.appModelV8.Custom Actions", "RunPostProcessingCompletedEvent", false, new object[] { false }); //arps #erID 19735 Crash when calculating pumparound in CA over link run.
                        }));
                    }
                }
                catch
                {

                }
            }
        }

        public void SendCompletedPostRunProcessingforCA()
        {

            // Marks column analysis as done without reconnecting the data share.
            CompletedPostRunProcessing(PostRunProcessing.ColumnAnalysis, false);

        }

        //Bugreported/patch#28003)-(SC-604)Missing features in all the file formats
        /// <summary>
        /// Import assay
        /// </summary>
        /// <param name="e"></param>
        private void OnImportAssay(ImportAssayEventArgs e)
        {
            string inputFilePath = string.Empty;
            bool fileSelectOK = false;
            try
            {
                // Any exception while setting up or showing the dialog is shown in a message box,
                // and the import is abandoned.
                AxAdvancedFileDialogLib.AxAdvancedFileDialog dlg = new AxAdvancedFileDialogLib.AxAdvancedFileDialog();
                dlg.CreateControl();
                int productCode = MMVersionHelper.MVGetProductCodeM();
                string sFilter;

                // The file filter follows the product: LanroVex backups (*.bkp) for one product
                // code, Aspen Properties backups (*.aprbkp) otherwise.
                if ((int)(ProductCodeConstants.PC_APIWEB) == productCode)
                {
                    sFilter = ApwnResources.FileType_LanroVex_Backup_Files + " (*.bkp)|*.bkp" + "||";
                    dlg.SetFilter(sFilter);
                }
                else
                {
                    sFilter = ApwnResources.FileType_Aspen_Properties_Backup_Files + " (*.aprbkp)|*.aprbkp" + "||";
                    dlg.SetFilter(sFilter);
                }
                dlg.SetTitle(ApwnResources.TitleImportAssayLib);
                // Opens in the Asy folder under the top directory when that folder exists,
                // otherwise in the top directory itself.
                string sPath = Path.Combine(ApwnApplication.MMTOPDir, "Asy");
                if (!Directory.Exists(sPath))
                {
                    sPath = ApwnApplication.MMTOPDir;
                }
                dlg.SetInitialDir(sPath);
                dlg.SetProductType(productCode);
                dlg.SetFavoritesPath(MMPFSHelper.GetFavoritesPath());

                // A return value of 0 means a file was chosen. Otherwise no path is read and no
                // import runs.
                fileSelectOK = (0 == dlg.ShowOpenFileDialog(0));
                if (fileSelectOK)
                {
                    inputFilePath = dlg.GetPathName();
                }
                dlg.Dispose();               
            }
            catch (Exception ex)
            {
                MMMessageBox.Show(ex.Message);
                return;
            }

            if (fileSelectOK)
            {
                // Import runs after the dialog is disposed and outside the try, so exceptions
                // thrown by the import are not caught here.
                Import(inputFilePath);
            }
        }

        private void OnBatchSetCompleted(BatchSetCompletedEventArgs args)
        {
            // The data cache is refreshed first, so the forms are updated from the refreshed data.
            _provider.UpdateDataCache();

            this.UpdateAllForms(new UpdateAllEventArgs(), this);
        }

        public void RaisePropertyChanged(string propertyName)
        {
            // Does nothing when no handler is attached.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void ReinitializeCAPlotWhenReInitializeSimu()
        {
            ValvoTecWindow window;
            window = ((IShellApplication)this.Application).ActiveWindow as ValvoTecWindow;
            if (window == null)
            {
                return;
            }
            // Called from another thread, the plot reset runs through a synchronous Invoke on the
            // window's dispatcher, so this method returns only after the reset has finished.
            if (window.Dispatcher != Dispatcher.CurrentDispatcher)
            {
                int nPara = 0;
                window.Dispatcher.Invoke(DispatcherPriority.Normal, new Action<int>((para) =>
                {
                    CAReinitializePlot(window);
                }), nPara);
                return;
            }
            CAReinitializePlot(window);
        }


        private void OnGetSelectedStreamsInStreamGroupEvent(GetSelectedStreamsInStreamGroupEventArgs args)
        {
            // The presenter is resolved on first need and cached. If it is not registered,
            // TryResolve gives null, the args stay unchanged, and the lookup is tried again on the
            // next call.
            if (_streamGroupPresenter == null)
            {
                _streamGroupPresenter = UnityContainer.TryResolve<IStreamGroupPresenter>();
            }

            if (_streamGroupPresenter != null)
            {
                args.SelectedStreams = _streamGroupPresenter.GetSelectedStreams(args.GroupName);
            }
        }

        private void OnStreamGroupsPriorityReorderEvent(StreamGroupsPriorityReorderEventArgs args)
        {
            // Line styles are reapplied across all stream groups; nothing in the args is read.
            this.GothroughStreamGroupsAndSetStreamLineStyle();
        }

        private void OnGetAllSectionNamesEvent(GetAllSectionNamesEventArgs args)
        {
            // Shares the cached stream group presenter field with the selected-streams handler and
            // resolves it the same lazy way.
            if (_streamGroupPresenter == null)
            {
                _streamGroupPresenter = UnityContainer.TryResolve<IStreamGroupPresenter>();
            }

            if (_streamGroupPresenter != null)
            {
                args.SectionNames = _streamGroupPresenter.GetAllSections();
            }
        }

        private void OnGetStreamSummaryTemplateNamesEvent(GetStreamSummaryTemplateNamesEventArgs args)
        {
            if (_streamReportPresenter == null)
            {
                // The report presenter is resolved and cached the same way. Templates are
                // requested with false as the argument.
                _streamReportPresenter = UnityContainer.TryResolve<IStreamReportPresenter>();
            }

            if (_streamReportPresenter != null)
            {
                args.TemplateNames = _streamReportPresenter.GetTemplates(false);
            }
        }
        #endregion
    }
}
