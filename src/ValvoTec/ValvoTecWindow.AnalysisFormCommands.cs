/*
 * Opens analyses from the main window. The show-analysis command maps a string argument to a form
 * definition and inserts a uniquely numbered child node under the model's analysis folder. When
 * the analysis needs one, it links the node to the selected object, then either navigates to the
 * node's input section or opens its form in the analysis pane. Around node creation, three values
 * read through MmgSor are saved and written back on every exit path, and interactive result
 * loading that was switched off beforehand is switched back on when the analysis is abandoned or
 * its screen unloads. The can-execute check and the early return both stop a second analysis
 * screen from opening while one exists. The remaining members lazily build dialog,
 * performance-timer and garbage-collection commands and locate HTML help.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

using Microsoft.Practices.Unity;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Presentation.Commands;

using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Modules.ApwnApplication;
using BelneLia.LanroVex.UnmanagedWrapper;
using BelneLia.LanroVex.MMControls.CompositeEvents;
using BelneLia.LanroVex.MMDialogs;

using BelneLia.Visualisation.CommonShell;
using ValvoTec.Infrastructure;

using BelneLia.AspenCxs.CxsViewModel;
using BelneLia.AspenCxs;


using BelneLia.LanroVex.MMForms;
using LanroVex.Modules.ApwnBrowser;
using BelneLia.Visualisation.CommonShell.Infrastructure.Wpf;

using System.Windows.Interop;

using BelneLia.LanroVex.Localization;
using BelneLia.LanroVex.Infrastructure.Events;
using System.ComponentModel;

namespace ValvoTec
{
    /// <summary>
    /// Interaction logic for ValvoTecWindow.xaml
    /// </summary>
    public partial class ValvoTecWindow : IDialogManager, INotifyPropertyChanged
    {
        /// <summary>
        /// Delegate to execute when the DisplayFormCommand event is fired
        /// </summary>
        /// <param name="o"></param>
        private void ExecuteShowAnalysisFormCommand(object o)
        {
            //If an Analysis screen already exists, don't launch analysis screen
            if (FindNamedPaneScreen(ScreenFactoryKeys.AnalysisScreenFactory) is ApwnDocumentControl)
            {
                // Only one analysis screen may exist at a time; CanExecuteShowAnalysisFormCommand
                // returns false in the same case, so this return only guards direct calls.
                return;
            }

            // The store-value event is published before the model is read or changed, so its
            // subscribers act before the new node exists.
            var edit = UnityContainer.Resolve<IEventAggregator>();
            edit.GetEvent<BelneLia.LanroVex.MMControls.CompositeEvents.StoreValueEvent>().Publish(new BelneLia.LanroVex.MMControls.CompositeEvents.StoreValueEventArgs());

            string arg;
            // A non-string or null argument becomes null here, matches no switch case below and
            // ends in the default return.
            arg = o as string;

            // Only the eight stream-based analyses pass through SetPartialResultsOnAnalysis, which
            // may switch off interactive loading and ask to leave non-normal run mode; a refusal
            // or a data error ends the command before any node is created.
            if ((arg == "Stm_Point") ||
                (arg == "Stm_Compfl") ||
                (arg == "Stm_Compsi") ||
                (arg == "Stm_Petrol") ||
                (arg == "Stm_Discur") ||
                (arg == "Stm_Bubble") ||
                (arg == "Stm_Pvcur") ||
                (arg == "Stm_Tvcur"))
            {
                //Bug 495879

                if (!SetPartialResultsOnAnalysis(1))
                {
                    return;
                }
            }           

            // The same provider instance is resolved again in the unload handler and helper
            // methods below.
            var dataProvider = UnityContainer.Resolve<CxsDataProvider>();

            //Get the display form
            string strCxsPath = null;
            string strFormID = null;
            string strFormProgID = null;
            string strHeader = null;
            string strName = null;
            string strStreamName = null;
            string[] childIds = null;
            String nodeName;
            int count;
            string val;

            // Each case sets the analysis folder path, the form program id, the form type id, the
            // node name prefix and the tab header. strStreamName is set only for PTEnvelope,
            // MiAnalysis and the Stm_ cases; it names the input that later receives the selected
            // object's name. Every case uses the same analysis folder path.
            switch (arg)
            {
                case "PTEnvelope":
                    strCxsPath = "Top.appModelV8." + "Properties.Analysis";
                    strFormProgID = "MMAnalysis_PTEn.MMAnalysis_PTEn_In_PTEn";
                    strFormID = @"PTENVELOPE";
                    strName = "PTENV";
                    strHeader = ApwnResources.ValvoTecPTEnvelope;
                    strStreamName = "SID";
                    break;

                case "MiAnalysis":
                    strCxsPath = "Top.appModelV8." + "Properties.Analysis";
                    strFormProgID = "MMAnalysis_Mix.MMAnalysis_Mix_In_Stream";
                    strFormID = @"MIXTURE";
                    strName = "SPROP";
                    strHeader = ApwnResources.ValvoTecStrProAnalysis;
                    strStreamName = "SID";
                    break;

                case "APr_PTEnvelope":
                    strCxsPath = "Top.appModelV8." + "Properties.Analysis";
                    strFormProgID = "MMAnalysis_Mix.MMAPr_Anal_PTEn_In_Syst";
                    strFormID = @"PTENVELOPE";
                    strName = "PTENV";
                    strHeader = ApwnResources.ValvoTecPTEnvelope;
                    break;

                case "PAnalysis":
                    strCxsPath = "Top.appModelV8." + "Properties.Analysis";
                    strFormProgID = "MMAnalysis_Pure.MMAnalysis_Pure_In_Pure";
                    strFormID = @"PURE";
                    strName = "PURE";
                    strHeader = ApwnResources.PlotAnalysisPUREHeader;
                    break;

                case "ResCurve":
                    // ValueToBoolean returns a nullable value, and the dialog below opens only
                    // when the setting reads exactly false, so a null setting skips it just as
                    // true does.
                    bool? bShowDialog = CxsConverter.ValueToBoolean(dataProvider.BatchGet("Top.appmodelV8.Settings.distdontshow", "value"));

                    strCxsPath = "Top.appModelV8." + "Properties.Analysis";
                    strFormProgID = "MMAnalysis_Res.MMAnalysis_Res_In_Resi";
                    strFormID = @"RESIDUE";
                    strName = "RESID";
                    strHeader = ApwnResources.ValvoTecResidueCurves;
                    if (bShowDialog == false)
                    {
                        //Need to show dialog
                        DialogCommonHelper helper = new DialogCommonHelper();
                        // The license check result is passed to the dialog along with the header
                        // text.
                        Boolean haveSplitLicense = false;
                        haveSplitLicense = helper.CheckSplitLicense();

                        DistillationSynthesis dlg = new DistillationSynthesis(ApwnResources.ValvoTecResidueCurves, haveSplitLicense);
                        dlg.Owner = Window.GetWindow(this);
                        dlg.WindowStartupLocation = WindowStartupLocation.CenterOwner;

                        dlg.ShowDialog();

                        // Closing or cancelling the dialog leaves DialogResult null or false, and
                        // nothing is created.
                        if (dlg.DialogResult == null || dlg.DialogResult == false)
                        {
                            return;
                        }
                        // Choosing residue curves, or an unlisted value, falls through to node
                        // creation; the azeotrope search and ternary map choices start that work
                        // on the active document's application and end the command without
                        // creating an analysis node.
                        switch (dlg.DistillationUserChoose)
                        {
                            case ((int)DistillationChooseType.ResidueCurves):
                                break;
                            case ((int)DistillationChooseType.AzeoSearch):
                                (_activeDocument.Application as ApwnApplication).SplitAzeotropeSearch();
                                return;

                            case ((int)DistillationChooseType.TernaryMaps):
                                (_activeDocument.Application as ApwnApplication).SplitTenaryMap();
                                return;
                            default:
                                break;
                        }

                        // The "don't show again" setting is written only when the user continues
                        // past the choice switch, so the dialog still appears next time after an
                        // azeotrope or ternary map choice.
                        if (dlg.DontShowDistillationDialog == true)
                        {
                            dataProvider.BatchSet("Top.appmodelV8.Settings.distdontshow", "value", null, 1);
                        }

                        // A continue value of 0 stops here after the setting has already been
                        // stored.
                        if (dlg.DistillationContinue == 0)
                        {
                            return;
                        }
                    }
                    break;

                case "TernaryMap":
                    // Reads the same shared setting as ResCurve, so one "don't show again" answer
                    // hides the dialog for both entry points.
                    bool? bShowDialogTernary = CxsConverter.ValueToBoolean(dataProvider.BatchGet("Top.appmodelV8.Settings.distdontshow", "value"));
                    strCxsPath = "Top.appModelV8." + "Properties.Analysis";
                    strFormProgID = "MMAnalysis_Ter.MMAnalysis_Ter_In_Tern";
                    strFormID = @"TERDIAGRAM";
                    strName = "TERDI";
                    strHeader = ApwnResources.PlotAnalysisTERDIAGRAMHeader;
                    if (bShowDialogTernary == false)
                    {
                        //Need to show dialog
                        DialogCommonHelper helper = new DialogCommonHelper();
                        Boolean haveSplitLicense = false;
                        haveSplitLicense = helper.CheckSplitLicense();

                        DistillationSynthesis dlg = new DistillationSynthesis(ApwnResources.ValvoTecTernaryMaps, haveSplitLicense);
                        dlg.Owner = Window.GetWindow(this);
                        dlg.WindowStartupLocation = WindowStartupLocation.CenterOwner;

                        dlg.ShowDialog();

                        if (dlg.DialogResult == null || dlg.DialogResult == false)
                        {
                            return;
                        }
                        switch (dlg.DistillationUserChoose)
                        {
                            // Here ternary curves is the choice that proceeds to node creation,
                            // unlike ResCurve where residue curves proceeds.
                            case ((int)DistillationChooseType.TernaryCurves):
                                break;
                            case ((int)DistillationChooseType.AzeoSearch):
                                (_activeDocument.Application as ApwnApplication).SplitAzeotropeSearch();
                                return;

                            // As in the ResCurve case this choice returns after starting
                            // the ternary map.
                            case ((int)DistillationChooseType.TernaryMaps):
                                (_activeDocument.Application as ApwnApplication).SplitTenaryMap();
                                return;
                            default:
                                break;
                        }

                        if (dlg.DontShowDistillationDialog == true)
                        {
                            dataProvider.BatchSet("Top.appmodelV8.Settings.distdontshow", "value", null, 1);
                        }

                        if (dlg.DistillationContinue == 0)
                        {
                            return;
                        }
                    }
                    break;

                case "BiAnalysis":
                    strCxsPath = "Top.appModelV8." + "Properties.Analysis";
                    strFormProgID = "MMAnalysis_Bi.MMAnalysis_Bi_Inp_Binary";
                    strFormID = @"BINARY";
                    strName = "BINRY";
                    strHeader = ApwnResources.ValvoTecBinaryTip;
                    break;

                case "Apr_MiAnalysis":
                    strCxsPath = "Top.appModelV8." + "Properties.Analysis";
                    strFormProgID = "MMAPr_Anal_Mix.MMAPr_Anal_Mix_In_Mixture";
                    strFormID = @"MIXTURE";
                    strName = "MIX";
                    strHeader = ApwnResources.ValvoTecMixtyreTip;
                    break;

                case "SolubilityAnalysis":
                    strCxsPath = "Top.appModelV8." + "Properties.Analysis";
                    strFormProgID = "MMAnalysis_Solubility.MMAnalysis_Solubility_Solubility";
                    strFormID = @"SOLUBILITY";
                    strName = "SOLUB";
                    strHeader = ApwnResources.ValvoTecSolubilityTip;
                    break;

                case "Stm_Point":
                    strCxsPath = "Top.appModelV8." + "Properties.Analysis";
                    strFormProgID = "MMAnalysis_Stm.MMAnalysis_Stm_Point";
                    strFormID = @"POINT";
                    strName = "POINT";
                    strHeader = ApwnResources.PlotAnalysisPointHeader;
                    strStreamName = "STREAMNAME";
                    break;

                case "Stm_Compfl":
                    strCxsPath = "Top.appModelV8." + "Properties.Analysis";
                    strFormProgID = "MMAnalysis_Stm.MMAnalysis_Stm_Compfl";
                    strFormID = @"COMPFL";
                    strName = "CMPFL";
                    strHeader = ApwnResources.PlotAnalysisCOMPFLHeader;
                    strStreamName = "STREAMNAME";
                    break;

                case "Stm_Compsi":
                    strCxsPath = "Top.appModelV8." + "Properties.Analysis";
                    strFormProgID = "MMAnalysis_Stm.MMAnalysis_Stm_Compsi";
                    strFormID = @"COMPSI";
                    strName = "CMPST";
                    strHeader = ApwnResources.PlotAnalysisCOMPSIHeader;
                    strStreamName = "STREAMNAME";
                    break;

                case "Stm_Petrol":
                    strCxsPath = "Top.appModelV8." + "Properties.Analysis";
                    strFormProgID = "MMAnalysis_Stm.MMAnalysis_Stm_Petrol";
                    strFormID = @"PETROL";
                    strName = "PETRO";
                    strHeader = ApwnResources.PlotAnalysisPETROLHeader;
                    strStreamName = "STREAMNAME";
                    break;

                case "Stm_Discur":
                    strCxsPath = "Top.appModelV8." + "Properties.Analysis";
                    strFormProgID = "MMAnalysis_Stm.MMAnalysis_Stm_Discur";
                    strFormID = @"DISCUR";
                    strName = "DISTC";
                    strHeader = ApwnResources.PlotAnalysisDISCURHeader;
                    strStreamName = "STREAMNAME";
                    break;

                case "Stm_Bubble":
                    strCxsPath = "Top.appModelV8." + "Properties.Analysis";
                    strFormProgID = "MMAnalysis_Stm.MMAnalysis_Stm_Bubble";
                    strFormID = @"BUBBLE";
                    strName = "BUBBL";
                    strHeader = ApwnResources.PlotAnalysisBUBBLEHeader;
                    strStreamName = "STREAMNAME";
                    break;

                case "Stm_Pvcur":
                    strCxsPath = "Top.appModelV8." + "Properties.Analysis";
                    strFormProgID = "MMAnalysis_Stm.MMAnalysis_Stm_Pvcur";
                    strFormID = @"PVCUR";
                    strName = "PVCRV";
                    strHeader = ApwnResources.PlotAnalysisPVCURHeader;
                    strStreamName = "STREAMNAME";
                    break;

                case "Stm_Tvcur":
                    strCxsPath = "Top.appModelV8." + "Properties.Analysis";
                    strFormProgID = "MMAnalysis_Stm.MMAnalysis_Stm_Tvcur";
                    strFormID = @"TVCUR";
                    strName = "TVCRV";
                    strHeader = ApwnResources.PlotAnalysisTVCURHeader;
                    strStreamName = "STREAMNAME";
                    break;

                // Unknown arguments end the command before any model change or MmgSor call.
                default:
                    return;
            }

            // The folder's current child ids are read to choose a node name not already in use.
            childIds = CxsConverter.ValueToStringArray(dataProvider.BatchGet(strCxsPath, "child_ids"));

            // Numbering starts at 1 and rises until the name is free. For example, with prefix
            // PTENV and children PTENV-1 and PTENV-2, the loop ends at PTENV-3; a null child list
            // leaves PTENV-1.
            nodeName = strName + "-" + "1";
            count = 1;
            while ((childIds != null) && (childIds.Contains(nodeName) == true))
            {
                count = count + 1;
                nodeName = strName + "-" + count.ToString();
            }

            // The insert argument joins node id and form type with '!', for example
            // PTENV-3!PTENVELOPE.
            val = nodeName + "!" + strFormID;

            int canned;
            int partialEnabled;
            int limitEnabled;
            // The three values are captured before SetCanned(1) so every exit below can write them
            // back through MMsetpgc, MMsetnec and MMsetcpt.
            canned = MmgSor.MMinqcpt();
            partialEnabled = MmgSor.MMinqpgc();
            limitEnabled = MmgSor.MMinqnec();
            MmgSor.SetCanned(1);

            //create the analysis node
            try
            {
                // InitializeNewNode is called with 1 before the insert and 0 after it, bracketing
                // the InsertChild action on the analysis folder.
                dataProvider.InvokeAction("Top.appModelV8.Custom Actions", "InitializeNewNode", false, new object[] { 1 });
                dataProvider.InvokeAction(strCxsPath, "InsertChild", false, new object[] { val });
                dataProvider.InvokeAction("Top.appModelV8.Custom Actions", "InitializeNewNode", false, new object[] { 0 });
            }
            catch (CxsException)
            {
                MmgSor.SetCanned(0);
                MmgSor.MMsetpgc(partialEnabled);
                MmgSor.MMsetnec(limitEnabled);
                MmgSor.MMsetcpt(canned);
                return;
            }
            // The full node path is kept in a field because the unload handler and the flag reset
            // below work on it after this method has returned.
            _analysisNodePath = strCxsPath + '.' + nodeName;
            try
            {
                // A failure to set the flag is ignored and creation continues.
                dataProvider.BatchSet(_analysisNodePath, "analysis_flag", null, 1);
            }
            catch (CxsException)
            {
            }
            // Analyses with a stream input need a selected object; the others skip this block.
            if (strStreamName != null)
            {
                // With no selection the node already inserted is deleted again before returning.
                if (CurrentSelection == null || String.IsNullOrEmpty(CurrentSelection.ObjectName))
                {
                    try
                    {
                        dataProvider.InvokeAction(strCxsPath, "DeleteChild", false, new object[] { nodeName });
                    }
                    catch (CxsException)
                    { }
                    _analysisNodePath = null;
                    // Interactive loading is switched back on only when _partialResultsOnAnalysis
                    // holds 1.
                    if (_partialResultsOnAnalysis == 1)
                    {
                        InteractiveLoadResultsOnOff(1);
                    }
                    MmgSor.SetCanned(0);
                    MmgSor.MMsetpgc(partialEnabled);
                    MmgSor.MMsetnec(limitEnabled);
                    MmgSor.MMsetcpt(canned);
                    return;
                }
                try
                {
                    // The selected object's name goes into the node's input, for example
                    // Top.appModelV8.Properties.Analysis.POINT-1.Input.STREAMNAME for the first
                    // Stm_Point node; then the selected-object update event is published.
                    dataProvider.BatchSet(_analysisNodePath + ".Input." + strStreamName, "value", null, CurrentSelection.ObjectName);
                    var pfsselected = UnityContainer.Resolve<IEventAggregator>();
                    pfsselected.GetEvent<BelneLia.LanroVex.MMControls.CompositeEvents.UpdatedSelectedPFSObjectEvent>().Publish(new BelneLia.LanroVex.MMControls.CompositeEvents.UpdatedSelectedPFSObjectEventArgs());
                }
                catch (CxsException)
                {
                    // If writing the selection fails, the saved values are written back and canned
                    // mode is reset before returning.
                    MmgSor.SetCanned(0);
                    MmgSor.MMsetpgc(partialEnabled);
                    MmgSor.MMsetnec(limitEnabled);
                    MmgSor.MMsetcpt(canned);
                    return;
                }
            }

            // The saved values are written back on the success path too; canned mode itself is
            // reset later, in the branch below or in the unload handler.
            MmgSor.MMsetpgc(partialEnabled);
            MmgSor.MMsetnec(limitEnabled);
            MmgSor.MMsetcpt(canned);
            // These nine kinds, including PTEnvelope and MiAnalysis which have a stream input,
            // show the node's input section in the navigator. Only the eight Stm_ kinds open a
            // form in the analysis pane.
            if ((arg == "PTEnvelope") ||
                (arg == "PAnalysis") ||
                (arg == "ResCurve") ||
                (arg == "TernaryMap") ||
                (arg == "BiAnalysis") ||
                (arg == "Apr_MiAnalysis") ||
                (arg == "APr_PTEnvelope") ||
                (arg == "MiAnalysis") ||
                (arg == "SolubilityAnalysis"))
            {
                //For performance, rather than display the analysis form, display the global section
                MmgSor.SetCanned(0);
                // Navigation needs the active document to be an ApwnDocument and a navigator view
                // model; without them the node is still created and its flag is still cleared.
                if (((Application as ApwnApplication).ActiveDocument as ApwnDocument) != null)
                {
                    ApwnNavigatorViewModel nvvm = GetNavigatorViewModel();
                    if (nvvm != null)
                    {
                        //update the cache so navigation to the global section occurs quickly
                        dataProvider.UpdateDataCache();

                        // Navigation is queued at input priority, so it runs after this method
                        // returns, for example to Analysis.PTENV-3.Input.
                        Dispatcher.BeginInvoke(DispatcherPriority.Input,
                            new Action(() =>
                            {
                                nvvm.NavigateTo("Analysis." + nodeName + ".Input", new ShowScreenOptions());
                            }));
                    }
                }

                // Command sources re-query CanExecuteShowAnalysisFormCommand so buttons reflect
                // the new state.
                if (_showAnalysisFormCommand != null)
                {
                    _showAnalysisFormCommand.RaiseCanExecuteChanged();
                }

                //Hack
                //need async call for naviation so that global section is shown prior to clearing analysis_flag
                CxsBatchRequestData req = new CxsBatchRequestData();
                // The request clears the flag set to 1 after insertion, using a write without
                // refresh.
                req.AddRequest(_analysisNodePath, "analysis_flag", null, 0);
                try
                {
                    dataProvider.BatchSetNoRefresh(req);
                }
                catch (CxsException)
                { }
            }
            else
            {
                // The form receives the node path as "main" and the node name as "id"; the path
                // also serves as the form's path key.
                var args = new ShowFormEventArgs
                {
                    FormProgId = strFormProgID,
                    FormKey = "Analysis",
                    Header = strHeader,
                    Parameters =
                           {
                               {"main", _analysisNodePath},
                               {"id", nodeName}
                           },
                    PathKey = _analysisNodePath,
                };

                var aggregator = UnityContainer.Resolve<IEventAggregator>();
                // The form is shown in the named analysis pane at the top location, without a new
                // tab or window; that pane is what the single-screen checks look for.
                aggregator.GetEvent<ShowScreenEvent>().Publish(new ShowScreenEventArgs
                {
                    PaneName = ScreenFactoryKeys.AnalysisScreenFactory,
                    ScreenFactoryKey = ScreenFactoryKeys.ApwnFormContentFactory,
                    ScreenSubject = new ApwnFormScreenSubject() { ShowFormArgs = args },
                    CreateNewTab = false,
                    CreateNewWindow = false,
                    InitialLocation = BelneLia.Visualisation.CommonShell.ScreenLocation.Top,
                });
                if (_showAnalysisFormCommand != null)
                {
                    _showAnalysisFormCommand.RaiseCanExecuteChanged();
                }

                // Only when the analysis pane control is found after publishing is the summary
                // buffer created and the Unloaded handler attached. The handler does the node
                // cleanup and resets canned mode when the screen closes.
                ApwnDocumentControl control = FindNamedPaneScreen(ScreenFactoryKeys.AnalysisScreenFactory) as ApwnDocumentControl;
                if (control != null)
                {
                    MmgSor.CreateAnalysisSumbuf();

                    // The analysis screen is kept out of docking and out of the document host.
                    control.AllowDocking = false;
                    control.AllowInDocumentHost = false;
                    control.Unloaded += new RoutedEventHandler(AnalysisScreen_Unloaded);
                }
            }
        }

        /// <summary>
        /// Delegate to determine whether the DataBrowserCommand event can be fired
        /// </summary>
        /// <param name="arg"></param>
        /// <returns></returns>
        private bool CanExecuteShowAnalysisFormCommand(object arg)
        {
            //If a model hasn't been loaded yet, return false
            if (HasActiveDocument(null) == false)
            {
                // Without a loaded model no analysis can be created.
                return false;
            }

            // While an analysis screen is open, every analysis argument is disabled.
            if (FindNamedPaneScreen(ScreenFactoryKeys.AnalysisScreenFactory) is ApwnDocumentControl)
            {
                return false;
            }

            // The comparison is exact and case-sensitive, so APr_PTEnvelope and Apr_MiAnalysis
            // must match their casing. The 17 accepted strings are the same set the switch in
            // ExecuteShowAnalysisFormCommand handles.
            string argStr = arg as string;
            if ((argStr == "PTEnvelope") ||
                (argStr == "APr_PTEnvelope") ||
                (argStr == "PAnalysis") ||
                (argStr == "ResCurve") ||
                (argStr == "TernaryMap") ||
                (argStr == "BiAnalysis") ||
                (argStr == "Apr_MiAnalysis") ||
                (argStr == "MiAnalysis") ||
                (argStr == "Stm_Point") ||
                (argStr == "Stm_Compfl") ||
                (argStr == "Stm_Compsi") ||
                (argStr == "Stm_Petrol") ||
                (argStr == "Stm_Discur") ||
                (argStr == "Stm_Bubble") ||
                (argStr == "Stm_Pvcur") ||
                (argStr == "Stm_Tvcur") ||
                (argStr == "SolubilityAnalysis")
                )
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// The handler detaches itself first, so it runs once per analysis screen. It does nothing
        /// to the model when no node path is pending.
        /// </summary>
        public void AnalysisScreen_Unloaded(object sender, RoutedEventArgs e)
        {
            (sender as ScreenContentControl).Unloaded -= new RoutedEventHandler(AnalysisScreen_Unloaded);
            if (!String.IsNullOrEmpty(_analysisNodePath))
            {
                var dataProvider = UnityContainer.Resolve<CxsDataProvider>();

                // When interactive loading was switched off for this analysis, the node cache is
                // cleared on close.
                if (_partialResultsOnAnalysis == 1)
                {
                    //Bug 495879
                    //On close analysis screen, clear the node data cache to destory the scratch data
                    dataProvider.InvokeAction("Top.appModelV8.Custom Actions", "ClearNodeCache");
                }

                // A missing or non-integer SAVEDFORM value counts as 0, which leads to deleting
                // the node.
                Nullable<int> iSaved = CxsConverter.ValueToInt32(dataProvider.BatchGet(_analysisNodePath + ".Input.SAVEDFORM", "value"));
                // A saved form keeps its node: the analysis flag is cleared, and the summary
                // buffer is moved and then deleted.
                if (iSaved.GetValueOrDefault(0) == 1)
                {
                    CxsBatchRequestData req = new CxsBatchRequestData();
                    req.AddRequest(_analysisNodePath, "analysis_flag", null, 0);
                    try
                    {
                        dataProvider.BatchSetNoRefresh(req);
                    }
                    catch (CxsException)
                    { }
                    // re-use historic summary file
                    MmgSor.MoveAnalysisSumbuf();
                    MmgSor.DeleteAnalysisSumbuf();
                }
                else
                {
                    //otherwise delete the node
                    MmgSor.DeleteAnalysisSumbuf();
                    // The node is removed through its parent's DeleteChild action using its leaf
                    // id; a failure there is ignored so the remaining cleanup still runs.
                    String parent = CxsPath.ParentPath(_analysisNodePath);
                    String leaf = CxsPath.LeafId(_analysisNodePath);
                    try
                    {
                        dataProvider.InvokeAction(parent, "DeleteChild", false, new object[] { leaf });
                    }
                    catch (CxsException)
                    { }
                }

                // Canned mode is reset here, matching the SetCanned(1) left active when the form
                // branch opened the screen.
                MmgSor.SetCanned(0);
                _analysisNodePath = null;
                if (_partialResultsOnAnalysis == 1)
                {
                    InteractiveLoadResultsOnOff(1);
                }
            }
            // This runs whether or not a node was pending, so the analysis commands become
            // available again once the screen has gone.
            _showAnalysisFormCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Returns false when the user declines leaving non-normal run mode or when a data call
        /// throws CxsException; otherwise returns true.
        /// </summary>
        private bool SetPartialResultsOnAnalysis(int flag)
        {
            // Bug 495879

            try
            {
                var dataProvider = UnityContainer.Resolve<CxsDataProvider>();
                Nullable<int> onoff = CxsConverter.ValueToInt32(dataProvider.BatchGet("Top.Solver.InteractivelyLoad", "value"));
                // Only a nonzero setting is remembered and switched off; when it is already 0,
                // _partialResultsOnAnalysis keeps its earlier value.
                if (onoff.GetValueOrDefault(0) != 0)
                {
                    _partialResultsOnAnalysis = onoff.GetValueOrDefault(0);
                    CxsBatchRequestData req = new CxsBatchRequestData();
                    req.AddRequest("Top.Solver.InteractivelyLoad", "value", null, 0);
                    dataProvider.BatchSetNoRefresh(req);
                }
                // The auto-run check runs after interactive loading has been switched off.
                return SetAutoRunOnAnalysis(flag);
            }
            catch (CxsException)
            {
                return false;
            }
        }

        /// <summary>
        /// Returns false with no active document. When the document is not in normal run mode, a
        /// nonzero flag asks the user first, and any answer other than Yes returns false. A zero
        /// flag switches to normal run silently. A document already in normal run returns true
        /// unchanged.
        /// </summary>
        private bool SetAutoRunOnAnalysis(int flag)
        {
            if (_activeDocument == null)
            {
                return false;
            }
            if (_activeDocument.IsNormalRun == false)
            {
                if (flag != 0)
                {
                    var result = MMMessageBox.Show(this,
                                ApwnResources.DisableAutoRun,
                                ApwnResources.AutoRun,
                                MMMessageBoxButton.YesNo, MMMessageBoxImage.Question);
                    if (result != MMMessageBoxResult.Yes)
                    {
                        return false;
                    }
                }
                _activeDocument.IsNormalRun = true;
            }
            return true;
        }
        /// <summary>
        /// Writes the given value to the interactive-load setting without a refresh; CxsException
        /// is not caught here and reaches the caller.
        /// </summary>
        private void InteractiveLoadResultsOnOff(int onoff)
        {
            var dataProvider = UnityContainer.Resolve<CxsDataProvider>();
            CxsBatchRequestData req = new CxsBatchRequestData();
            req.AddRequest("Top.Solver.InteractivelyLoad", "value", null, onoff);
            dataProvider.BatchSetNoRefresh(req);
        }


        #region - ShowMMDialog Command -
        /// <summary>
        /// The command is built on first access and the same instance is returned afterwards; the
        /// command properties below follow this pattern.
        /// </summary>
        public ICommand ShowMMDialog
        {
            get
            {
                if (_showMMDialog == null)
                {
                    _showMMDialog = new DelegateCommand<object>(ExecuteShowMMDialogCommand);
                }
                return _showMMDialog;
            }
        }

        private void ExecuteShowMMDialogCommand(object arg)
        {
            // The direct cast throws for a non-string argument, while null passes through to
            // DialogDriver.
            string DlgName = (string)arg;
            //When add a new dialog, we also need add a setcase  in DialogDriver.cs ShowDialog function.
            DialogDriver dlg = new DialogDriver();
            dlg.ShowDialog(DlgName);
        }
        #endregion

        #region - StartPerformanceTiming Command -
        public ICommand StartPerformanceTiming
        {
            get
            {
                if (_startPerformanceTiming == null)
                {
                    _startPerformanceTiming = new DelegateCommand<object>(ExecutStartPerformanceTiming);
                }
                return _startPerformanceTiming;
            }
        }

        private void ExecutStartPerformanceTiming(object arg)
        {
            // The timer commands only switch the static Running flag or call Report; they keep no
            // state in this window.
            BelneLia.WpfControls.Engineering.AesPerformancTimer.Running = true;
        }
        #endregion

        #region - ReportPerformanceTiming Command -
        public ICommand ReportPerformanceTiming
        {
            get
            {
                if (_reportPerformanceTiming == null)
                {
                    _reportPerformanceTiming = new DelegateCommand<object>(ExecutReportPerformanceTiming);
                }
                return _reportPerformanceTiming;
            }
        }

        private void ExecutReportPerformanceTiming(object arg)
        {
            BelneLia.WpfControls.Engineering.AesPerformancTimer.Report();
        }
        #endregion

        #region - StopPerformanceTiming Command -
        public ICommand StopPerformanceTiming
        {
            get
            {
                if (_stopPerformanceTiming == null)
                {
                    _stopPerformanceTiming = new DelegateCommand<object>(ExecutStopPerformanceTiming);
                }
                return _stopPerformanceTiming;
            }
        }

        private void ExecutStopPerformanceTiming(object arg)
        {
            BelneLia.WpfControls.Engineering.AesPerformancTimer.Running = false;
        }
        #endregion

        #region - CollectCommand Command -
        /// <summary>
        /// Gets the command for issuing a garbage collection
        /// </summary>
        public ICommand DoCollect
        {
            get
            {
                // Lazy Initialize
                if (_collectCommand == null)
                {
                    _collectCommand = new DelegateCommand<object>(ExecuteCollect);
                }
                return _collectCommand;
            }
        }

        /// <summary>
        /// Delegate to execute when the garbase collection event is fired
        /// </summary>
        /// <param name="o"></param>
        private void ExecuteCollect(object arg)
        {
            // GC.Collect with no arguments forces a blocking collection of all generations.
            GC.Collect();
        }
        #endregion

        public static string HelpFile
        {
            get
            {
                // The environment flag selects which of the two help file names is returned.
                if (SystemEnvironment.IsAspenProperties)
                {
                    return "aspenproperties.chm";
                }
                else
                {
                    return "apwn.chm";
                }
            }
        }
        private static string GetDefaultBrowserPath()
        {
            string strPath = "http\\shell\\open\\command";
            // The default value of the HTTP open command key is split on double quotes, and index
            // 1 is the text between the first pair. For example, "path" "%1" splits into an empty
            // string, path, a space, %1 and an empty string, giving path.
            string val = (string)Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(strPath, false).GetValue(null, null);
            string[] strValues = val.Split('"');
            return strValues[1];
        }

        private static string Gethtml5HelpPath()
        {
            //example:
            //   C:!Program Files!lanrovexhelp!LanroVex_Simulation_Help!eng!Output!HTML5Help!HelpContent!spenPlus!Content!Plx_Shell_Itm_gui1.htm

            if (!String.IsNullOrEmpty(_sHtmlRoot))
                return _sHtmlRoot;

            _sHtmlRoot = null;
            string sUrl;
            // The mapped help URL is cut at the first '#', so the anchor is dropped. When there is
            // no '#' or no URL, the result stays null and the lookup is repeated on the next call.
            HelperFuncs.GetHtml5HelpMapUrlMM("apwn", "0", out sUrl);
            if (!String.IsNullOrEmpty(sUrl))
            {
                int iHash = sUrl.IndexOf('#');
                if (iHash != -1)
                    _sHtmlRoot = sUrl.Substring(0, iHash);
            }

            return _sHtmlRoot;
        }
        private static int GetUseBuiltInBrowser()
        {
            // The default is 1 and is returned when the key is missing, when reading throws, or
            // when the stored value is not an integer, because the as-conversion then yields null.
            Nullable<int> value = 1;
            // The registry key path includes the application's internal version string, so each
            // version reads its own setting under the current user.
            string regMmgKey = @"SOFTWARE\BelneLia\LanroVex\" + ApwnApplication.InternalVersionString + @"\mmgini";
            Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(regMmgKey, false);

            if (key == null)
            {
                return value.Value;
            }

            try
            {
                value = key.GetValue("UseBuiltInBrowser") as Nullable<int>;
            }
            catch (Exception)
            {

            }
            key.Close();

            if (value == null)
                return 1;

            return value.Value;
        }

        // help is opened in separate window
        // mmaterr.cpp: MMgErrorMsg defers calling showhtmlhelp
        public void OnDelayShowHtmlHelp(string sChmFile, int iHelpCode)
        {
            // Queuing at ApplicationIdle lets the caller finish and the dispatcher drain
            // higher-priority work before help opens.
            Dispatcher.BeginInvoke(
                new Action(() =>
                {
                    OnShowHtmlHelp(sChmFile, iHelpCode);
                }), DispatcherPriority.ApplicationIdle);
        }

        #region IDialogManager Members

        public void OnShowHtmlHelp(string sChmFile, int iHelpCode)
        {
            //example:
            //   C:!Program Files!lanrovexhelp!LanroVex_Simulation_Help!eng!Output!HTML5Help!HelpContent!spenPlus!Content!Plx_Shell_Itm_gui1.htm
            string sHtmlHelpPath = Gethtml5HelpPath();
            // When no HTML5 help root can be found, the request is dropped without showing
            // anything.
            if (!String.IsNullOrEmpty(sHtmlHelpPath))
            {
                ShowHtml5Help(this, sHtmlHelpPath, sChmFile, iHelpCode);
            }
        }
        #endregion
    }
}
