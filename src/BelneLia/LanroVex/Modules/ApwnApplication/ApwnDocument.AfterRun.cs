/*
 * Handles the end of a simulation run and messages about connecting to the engine. AfterRun resets
 * the run flags, refreshes flowsheet screens and the status bar, then branches on the message type
 * and on the code of the run that just ended to start column, energy or economics analysis, show
 * prompts, or trigger an EO run. A finally block marks each post-run processing step complete
 * unless this call started it. A pending economics request is then carried out, and the autorun
 * setting, switched off near the start, is restored. Smaller helpers abort economics, auto-run
 * energy analysis, flag the energy-analysis config tab for refresh, and copy utility and plant
 * setup values from the case into the energy-analysis parameters object.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Linq;
using System.Windows.Controls;
using System.Reflection;
using System.Runtime.InteropServices;


using BelneLia.LanroVex.Infrastructure;
using BelneLia.ActivationDashboard.Infrastructure.Contracts;
using BelneLia.LanroVex.MMControls;
using BelneLia.LanroVex.MMControls.CompositeEvents;
using BelneLia.LanroVex.MMControls.Scripting;
using BelneLia.LanroVex.Localization;
using BelneLia.CommonShell.Controls;
using BelneLia.LanroVex.ColumnAnalysisIntegration.Contracts;
using BelneLia.LanroVex.UnmanagedWrapper;
using BelneLia.LanroVex.WpfSimdll;
using BelneLia.AspenCxs;
using BelneLia.AspenCxs.CxsViewModel;

using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;

using Marshal = System.Runtime.InteropServices.Marshal;
using BelneLia.Visualisation.CommonShell;
using BelneLia.LanroVex.AddInContracts;
using ValvoTec;
using BelneLia.WpfControls.Engineering;
using BelneLia.Engineering.GridControls;
using ValvoTec.Infrastructure;
using BelneLia.LanroVex.Modules.ApwnApplication;
using BelneLia.LanroVex.Modules.ApwnFlowsheet;
using BelneLia.CommonShell.Controls;
using BelneLia.LanroVex.ColumnAnalysisIntegration.Contracts;
using global::LanroVex.Modules.ApwnSimulation;
using BelneLia.LanroVex.Modules.ActivationDashboard;
using BelneLia.Visualisation.CommonShell;
using BelneLia.LanroVex.Modules;
using System.Windows.Media;
using BelneLia.LanroVex.Modules.ActivationDashboard;
using BelneLia.ColumnAnalysis.UserInterfaces.Contracts;

namespace BelneLia.LanroVex.Modules.ApwnApplication
{
   public sealed partial class ApwnDocument : DependencyObject, IApwnDocument
   {
       #region Private Methods

       /// <summary>
       /// call back after run completes
       /// </summary>
       /// <param name="msg">information</param>
       private void AfterRun(CxsMessage msg)
       {
           // Increment after a run is complete.
           runID = runID + 1;

           // This flag and the two steps after it come before the early returns, so they are reset
           // on every call even when the rest of the post-run work is skipped.
           _bCalledfromPartialFlowsheetCosting = false;

           // Called with false on every completion, before either early return, so it happens
           // whether or not the later updates run.
           AesXamValueEdit.LockCommand(false);
           
           // Set before the early returns, so the document reports the simulation as stopped even
           // when the economics or closed-document checks end the method.
           IsSimNotRunning = true;

           // Returning here also skips the finally block and the pending economics request,
           // because both follow the try that has not been entered yet.
           if (economicsRunning)
           {
               // avoid multiple update all forms when economics analysis is running
               return;
           }
           // A closed document stops here. The autorun setting has not been changed yet, so there
           // is nothing to restore.
           if (IsClosed)
           {
                return;
           }
           // mmAutorun keeps the entry value so the last line of the method can put it back. Only
           // a value of 1 is switched off and later restored.
           int mmAutorun = MmgSor.MMinqautorun();
           /* Bad hack!  We must turn off the autoupdate flag in the case that
            * the run was started from a data box (like flowsheet results) and then
            * the run finishes before the hack can restore the autoupdate in ::UpdateAllForms
            */
           if (mmAutorun == 1) MmgSor.MMsetautorun(0);

           // The finished run's code is kept in lastRunCode and the field is zeroed, so every
           // branch below decides on this run's code and a later completion does not see it again.
           int lastRunCode = this.runCode;
           this.runCode = 0;

           // window is null when the active window is not a ValvoTecWindow. Each use of window
           // below is guarded by a null check.
           ValvoTec.ValvoTecWindow window = ((Application as IShellApplication).ActiveWindow as ValvoTecWindow);

           IColumnAnalyzerModel columnAnalyzerModel = null;
           this.UnityContainer.Resolve<IColumnAnalyzerModel>();
           // The column analyzer model is resolved only when "goodpdf" on Top.appmodelV8 converts
           // to 1. Otherwise columnAnalyzerModel stays null, and each column-analysis block below
           // is skipped.
           bool showcolumnanalysisnow = CxsConverter.ValueToInt32(this.Case.BatchGet("Top.appmodelV8", "goodpdf")) == 1;
           if (showcolumnanalysisnow)
           {
               // Refresh ColumnAnalysis data             
               columnAnalyzerModel = this.UnityContainer.Resolve<IColumnAnalyzerModel>();
           }          
           // The energy analysis agent is told the simulation ended only when
           // SystemEnvironment.IsAspenProperties is false, the mode is Simulation and
           // energy-analysis auto-run is requested.
           if (SystemEnvironment.IsAspenProperties == false && ActiveMode == ProblemModes.Simulation && IsEnergyAnalysisAutoRun)
           {
               IEnergyAnalysisAgent eaAgent = UnityContainer.Resolve<IEnergyAnalysisAgent>();
               if (eaAgent != null)
               {
                   eaAgent.EndRunningSimulation();
               }
           }
           // Each new-flowsheet screen in the active window has its streams refreshed, so the
           // unconverted-stream styling matches the finished run.
           if (window != null && this.TopFlowsheet!=null)
           {
               // update unconverted streams icons for style
               var screens = window.SelectScreens(ssc => ssc.ScreenFactoryKey == ScreenFactoryKeys.NewFlowsheetScreenFactory);
               foreach (ScreenContentControl screen in screens)
               {
                   ApwnNewFlowsheetControl p = screen as ApwnNewFlowsheetControl;
                   p.RefreshStreams();
               }
           }

           // The list is rebuilt with the three post-run steps on each call that gets past the
           // early returns. The finally block then marks the steps complete that this call did not
           // start.
           _lstPostRunProcessing = new List<PostRunProcessing>();
           _lstPostRunProcessing.Add(PostRunProcessing.EconomicEvaluation);
           _lstPostRunProcessing.Add(PostRunProcessing.EnergyAnalysis);
           _lstPostRunProcessing.Add(PostRunProcessing.ColumnAnalysis);

           // These flags record whether economics or column analysis was started in this call. If
           // a flag stays false, the finally block completes that step at once.
           bool bRunPostRunProcessing_Economics = false;
           bool bRunPostRunProcessing_ColumnAnalysis = false;

           try
           {
               // The watch comes from _provider when it is set, otherwise from a provider resolved
               // from the container.
               ICxsDataWatch dw;
               if (_provider == null)
               {
                   CxsDataProvider value = this.UnityContainer.Resolve<CxsDataProvider>();
                   dw = value.CreateWatch();
               }
               else
               {
                   dw = _provider.CreateWatch();
               }
               // Two values are watched, but only the first, the status, is read into msgtext.
               dw.AddWatch("Top.appmodelV8", "status");
               dw.AddWatch("Top.appmodelV8", "status_code");
               string msgtext = string.Empty;
               object[] array = dw.Values;
               if (array != null)
               {
                   if (array.Length > 0)
                   {
                       msgtext = CxsConverter.ValueToString(array[0]);
                   }
               }

               // When a window exists, msgtext is replaced by the window's status text. The
               // watched status is therefore used only when there is no window.
               if (window != null)
               {
                   if (window.ActiveScreen != null)
                   {
                       // Focus goes back to the active screen unless that screen is the control
                       // panel and already holds keyboard focus.
                       if (!(window.ActiveScreen is ControlPanelView) || !window.ActiveScreen.IsKeyboardFocusWithin)
                       {
                           window.ActiveScreen.Focus();
                       }
                   }

                   //Get current status.
                   msgtext = window.StatusText;

                   // Forms are refreshed here only when SaveFlag is false.
                   if (this.SaveFlag == false)
                   {
                        UpdateAllForms(new BelneLia.LanroVex.MMControls.CompositeEvents.UpdateAllEventArgs(), this);
                   }
                   // The status is cleared. If the saved text equals AllBlocksHaveBeenExecuted, it
                   // is written back with a transparent background.
                   window.UpdateStatus(null);
                   if (msgtext == ApwnResources.AllBlocksHaveBeenExecuted)
                   {
                       window.StatusTextBackground = System.Windows.Media.Brushes.Transparent;
                       window.StatusText = msgtext;
                   }
               }

               // bFirstTimeToEO is set when the status mentions "EO Synchronization", when
               // MMinqeorsl returns 0, or when the last run code was 4135. The EO-run checks later
               // in both message branches consume it.
               if (((msgtext.IndexOf("EO Synchronization") != (-1)) || (MmgSor.MMinqeorsl() == 0)) || (lastRunCode == 4135))
               {
                   // reset to true the next time EclObject changes its state from !InSync to InSync
                   bFirstTimeToEO = true;
               }

               // Complete and Error share this branch, and Information takes the else-if. Any
               // other message type skips both and goes straight to the common updates after them.
               if ((msg.MessageType == CxsMessageType.Complete) || (msg.MessageType == CxsMessageType.Error))
               {
                   // Only a Complete message sets bRunComplete and calls UpdateEDRApps. Exceptions
                   // from that call are swallowed so the rest of the post-run handling still runs.
                   if (msg.MessageType == CxsMessageType.Complete)
                   {
                       bRunComplete = true;
                            
                       // Update EDR apps
                       try
                       {
                           this.UpdateEDRApps();
                       }
                       catch(Exception)
                       {
                           // Updating EDR is a miscellaneous operation. No need to care about the exceptions.
                       }
                   }
                   // hasOverlaysShown becomes 1 only when the control panel view is loaded and has
                   // a visual parent. It is passed to HasErrorRunStatus together with the last run
                   // code.
                   int hasOverlaysShown = 0; 
                   if(null != window)
                   {
                        // Get the control panel view and act differently based on if it is shown
                        ControlPanelView control = window.FindNamedPaneScreen(ScreenFactoryKeys.ControlPanelScreenFactory) as ControlPanelView;
                        if (null != control)
                        {
                            if(control.IsLoaded && null != VisualTreeHelper.GetParent(control)) 
                            {
                               	hasOverlaysShown = 1;
                           }
                       }
                   }

                   // A nonzero result from HasErrorRunStatus takes this error path. A zero result
                   // goes to the switch on lastRunCode below.
                   if (MmgSor.HasErrorRunStatus(lastRunCode, hasOverlaysShown) != 0)
                   {
                       if(null != window)
                       {
                            window.NextStatus(-1); // clears the status if it is other status
                            // Economics runs silently only when it is activated, the status is not
                            // RUNSTATUS_RETURN_LICENSE, auto_evaluate is 1, the mode is Simulation
                            // and the run did not come from a form. A return-license status aborts
                            // economics instead.
                            int nStatus = MmgSor.HAQueryRunStatusM();
                            if (this.IsEconomicsAnalysisActivated && nStatus != (int)(enum_RUNSTATUS.RUNSTATUS_RETURN_LICENSE))
                            {
                                if ((int)this.Case.BatchGet("Top.appModelV8.Settings.auto_evaluate", "value") == 1 && ActiveMode == ProblemModes.Simulation && _bFormRunRun == false)
                                {                           
                                    //run economics analysis
                                    bRunPostRunProcessing_Economics = true;
                                    ActivateAndRunEconomicSilentlyNew();
                                }
                            }
                            else if (nStatus == (int)(enum_RUNSTATUS.RUNSTATUS_RETURN_LICENSE))
                            {
                                AbortEconomicsAnalysisRun();
                            }
                            // Even on the error path, energy analysis and column analysis still
                            // run in Simulation mode unless the status is return-license.
                            if (ActiveMode == ProblemModes.Simulation && nStatus != (int)(enum_RUNSTATUS.RUNSTATUS_RETURN_LICENSE))
                            {
                                //do not abort EA, because EA can be RE done without economics analysis.

                                AutoRunEnergyAnalysis();                                
                                //Send CA results to CA data provider for updating live CA results

                                ColumnAnalysisIntegration.Contracts.SimulatorCADataProvider._dictCAStages.Clear();
                                // Column analysis starts only when the model was resolved and has
                                // registered sections. Setting the flag stops the finally block
                                // from completing that step early, and the dialog counter is reset
                                // to 0.
                                if (columnAnalyzerModel != null && columnAnalyzerModel.NumofRegisteredSections() > 0)
                                {
                                    bRunPostRunProcessing_ColumnAnalysis = true;
                                    // Send msg to Document indicating to send the analysisModelContext data to ColumnAnalyzer
                                    columnAnalyzerModel.Run(true);
                                    ColumnAnalysisIntegration.Contracts.SimulatorCADataProvider._runDialog_Numberoftimes_shown = 0;
                                }                                
                            }                            
                        }
                   }
                   else
                   {
                       // Without an error status, only run codes 1, 5, 31 and 4097 trigger
                       // post-run analyses. Any other code falls through to the common steps.
                       switch (lastRunCode)
                       {
                           case 1:
                           case 5:
                           case 31:
                           case 4097:
                               {
                                   int nStatus = MmgSor.HAQueryRunStatusM();                                                                      
                                   // The status must equal one of these two flag combinations
                                   // exactly. For example, GOOD|CONVERGED|RESULTS_AVAILABLE
                                   // passes, but the same value with any further flag bit set
                                   // fails both comparisons.
                                   if (nStatus == (int)(enum_RUNSTATUS.RUNSTATUS_GOOD | enum_RUNSTATUS.RUNSTATUS_CONVERGED) || 
                                       nStatus == (int)(enum_RUNSTATUS.RUNSTATUS_GOOD | enum_RUNSTATUS.RUNSTATUS_CONVERGED | enum_RUNSTATUS.RUNSTATUS_RESULTS_AVAILABLE))
                                   {
                                       //run column analysis
                                       //Send CA results to CA data provider for updating live CA results

                                       ColumnAnalysisIntegration.Contracts.SimulatorCADataProvider._dictCAStages.Clear();
                                       if (columnAnalyzerModel != null && columnAnalyzerModel.NumofRegisteredSections() > 0)
                                       {
                                           bRunPostRunProcessing_ColumnAnalysis = true;
                                           // Send msg to Document indicating to send the analysisModelContext data to ColumnAnalyzer
                                           columnAnalyzerModel.Run(true);
                                           ColumnAnalysisIntegration.Contracts.SimulatorCADataProvider._runDialog_Numberoftimes_shown = 0;
                                       }

                                       //run energy analysis
                                       bool bAutoRun = IsEnergyAnalysisAutoRun;                                       
                                       // With auto-run on, energy analysis runs in Simulation mode
                                       // and the auto-run flag is cleared. With it off, the
                                       // energy-analysis config tab is only marked for update.
                                       if (bAutoRun)
                                       {
                                           if (ActiveMode == ProblemModes.Simulation)
                                           {
                                                this.AutoRunEnergyAnalysis();
                                           }
                                       }
                                       else
                                       {
                                           this.RefreshEAConfig();
                                       }

                                       //run economics analysis
                                       Nullable<int> iecondontshownextsession;
                                       // Economics is auto-evaluated under the same conditions as
                                       // on the error path, plus no script running. With energy
                                       // auto-run off it runs now. With auto-run on, the agent is
                                       // told to send its run-complete event later instead.
                                       if ((int)this.Case.BatchGet("Top.appModelV8.Settings.auto_evaluate", "value") == 1 && ScriptRunning == false && ScriptingSupport.ScriptRunning== false && ActiveMode == ProblemModes.Simulation && _bFormRunRun == false)
                                       {
                                           bRunPostRunProcessing_Economics = true;
                                           if (!bAutoRun) 
                                           {
                                               this.AutoRunEconomicAnalyzer();                                               
                                           }
                                           else
                                           {
                                               EnergyAnalysisAgent p = UnityContainer.Resolve<IEnergyAnalysisAgent>() as EnergyAnalysisAgent;
                                               if (p != null)
                                               {
                                                   p.NeedsToSendRuncompleteEvent = true; // because RefreshEAConfig will cause dashboard to reset on run complete. Therefore want to delay until all ea config have been updated
                                               }
                                           }                                                                                  
                                       }

                                       //show canbe reported dialog
                                       iecondontshownextsession = DontAskAgain.GetSettingValue("econdontshow", 0);
                                       // The economics prompt appears only when suppression is not
                                       // 1, the "econdontshow" setting is not 1, no script is
                                       // running, the mode is Simulation, the run did not come
                                       // from a form, and economics is not yet activated.
                                       if (MmgSor.MMGetSuppressM() != 1 &&
                                           (iecondontshownextsession != 1) && 
                                           ScriptRunning == false &&
                                           ScriptingSupport.ScriptRunning == false &&
                                           ActiveMode == ProblemModes.Simulation && 
                                           _bFormRunRun == false &&
                                           !this.IsEconomicsAnalysisActivated) 
                                       {                                    
                                           // Dispatcher.Invoke runs the block synchronously on the
                                           // UI thread at Input priority. The simulation view
                                           // model is told the run stopped before the modal dialog
                                           // opens.
                                           System.Windows.Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Input, new Action(() =>
                                           {
                                               var vm = this.UnityContainer.Resolve<IApwnSimulationViewModel>();
                                               vm.OnSimStopped();
                                               // The prompt: its Activate button activates economics, and its check box keeps it from showing again.
                                               new BelneLia.LanroVex.Modules.ApwnDialogs.EconomicAnalysisDialog { Owner = System.Windows.Application.Current.MainWindow }.ShowDialog();
                                               // Show Economics tab if Economics Screen docked in application.
                                               if (this.IsEconomicsAnalysisActivated)
                                               {
                                                   // If the dialog activated economics, each main
                                                   // window switches its ribbon to the Economics tab.
                                                   foreach (var wnd in ((ApwnApplication)Application).MainWindows)
                                                   {
                                                        // Get the Economics tab name
                                                       ((ValvoTecWindow)wnd).SetRibbonSelectedTab("Economics");
                                                   }
                                               }
                                           }));
                                       }
                                   }
                                   else if (nStatus == (int)(enum_RUNSTATUS.RUNSTATUS_RETURN_LICENSE))
                                   {
                                       // A return-license status on the success path also aborts
                                       // economics, which puts the dashboard back to ReadyToRun.
                                       AbortEconomicsAnalysisRun();
                                   }
                               }
                               break; 
                       }
                   }
                   // _bFormRunRun is cleared only here, after a Complete or Error message and only
                   // when a window exists. Form-run suppression therefore lasts until that point.
                   if (window != null)
                   {
                       window.MakeCanReport(true);
                       this._bFormRunRun = false;
                   }

                   // In this branch bFirstTimeToEO is consumed only when umwControlPanel exists,
                   // and otherwise stays true. An EO run follows only for a non-normal run with
                   // paradigm 1, a last code other than 31, and commands of the concrete
                   // ApwnSimulationCommands type.
                   if (bFirstTimeToEO == true && ActiveMode == ProblemModes.Simulation)
                   {
                       if (this.umwControlPanel != null)
                       {
                           bFirstTimeToEO = false;
                           // Should do a EORun here for abnormal run of EO paradigm
                           // NOTE - only do this if using Excel (or eventually other parnters)
                           if (!ControlPanel.IsNormalRun())
                           {
                               if (umwControlPanel.GetParadigm() == 1 &&
                                  lastRunCode != 31)
                               {
                                   if (UnityContainer.Resolve<IApwnSimulationCommands>() is global::LanroVex.Modules.ApwnSimulation.ApwnSimulationCommands)
                                   {
                                       ControlPanel.EORun();
                                   }
                               }
                           }
                       }
                   }
               }
               else if (msg.MessageType == CxsMessageType.Information)
               {
                   // For an Information message, the first HasErrorRunStatus call uses the
                   // original code with hasOverlaysShown still 0. The window can report is turned
                   // off only when that result is exactly 1.
                   int hasOverlaysShown = 0;
                   int resultRuncode = lastRunCode;
                   int errorRunStatus = MmgSor.HasErrorRunStatus(resultRuncode, hasOverlaysShown);
                   if ((window != null) && errorRunStatus == 1 && !_bFormRunRun)
                   {
                       window.MakeCanReport(false);
                   }
                   if (window != null)
                   {
                       // Get the control panel view and act differently based on if it is shown
                       ControlPanelView control = window.FindNamedPaneScreen(ScreenFactoryKeys.ControlPanelScreenFactory) as ControlPanelView;
                       if (null != control)
                       {
                           if (control.IsLoaded && null != VisualTreeHelper.GetParent(control))
                           {
                               hasOverlaysShown = 1;
                           }
                       }
                   }
                   // Example: with text containing "Simulation stopped before completion" and
                   // lastRunCode 1, resultRuncode becomes 5 and the second call rechecks it with
                   // the real overlay state. A code of 12 is never replaced.
                   if((ActiveMode == ProblemModes.Simulation) && msg.Text.Contains("Simulation stopped before completion") && (resultRuncode != 12))
                   {
                       // When there is a convergence error, only code 5 will return. We need to treat this as a converge error in addition to status in order to popup dialog to ask if users
                       // want to look at convergence errors.
                       resultRuncode = 5;
                   }
                   errorRunStatus = MmgSor.HasErrorRunStatus(resultRuncode, hasOverlaysShown);
                   if ((window != null) && errorRunStatus != 0 && !_bFormRunRun)
                   {
                       window.NextStatus(-1); // clears the status if it is other status
                   }

                    // Unlike the Complete/Error branch, the flag is cleared here before
                    // umwControlPanel is checked, so it is consumed even when there is no control
                    // panel.
                    if (bFirstTimeToEO == true && ActiveMode == ProblemModes.Simulation)
                    {
                        bFirstTimeToEO = false;
                        // Should do a EORun here for abnormal run of EO paradigm when used with Excel
                        // NOTE - only do this if using Excel (or eventually other parnters)
                        if (this.umwControlPanel != null && !ControlPanel.IsNormalRun())
                        {
                            if (umwControlPanel.GetParadigm() == 1 && lastRunCode != 31)
                            {
                                if (UnityContainer.Resolve<IApwnSimulationCommands>() is global::LanroVex.Modules.ApwnSimulation.ApwnSimulationCommands)
                                {
                                    ControlPanel.EORun();
                                }
                            }
                        }
                    }

                    // For codes 1, 5 and 4097 with auto_evaluate requested, economics is bypassed.
                    // A note goes to the simulation output and a warning box is shown, but only
                    // when the view model resolves.
                    if (ActiveMode == ProblemModes.Simulation)
                    {
                        switch (lastRunCode)
                        {
                            case 1:
                            case 5:
                            case 4097:
                                {
                                    if ((int)this.Case.BatchGet("Top.appModelV8.Settings.auto_evaluate", "value") == 1 && ScriptRunning == false && ScriptingSupport.ScriptRunning == false && ActiveMode == ProblemModes.Simulation && _bFormRunRun == false)
                                    {
                                        // bypassing
                                        IApwnSimulationViewModel smp = this.UnityContainer.Resolve<IApwnSimulationViewModel>();
                                        if (smp != null)
                                        {
                                            smp.WriteLine("\n\n" + ApwnResources.ByPassingEconomics + "\n");
                                            MMMessageBox.Show((ValvoTecWindow)((ApwnApplication)Application).ActiveWindow, ApwnResources.ActivatedUnableToExportResults,
                                                            MMVersionHelper.MVGetI18nProductNameM(),
                                                            MMMessageBoxButton.Ok,
                                                            MMMessageBoxImage.Warning, isExportableToExcel: false,
                                                            inDefaultButton: 1,
                                                            helpFile: "apwn.chm", contextId: -1);
                                        }

                                    }
                                }
                                break;
                        }
                    }

                    // After each Information message in Simulation mode, the economics dashboard
                    // is reset but left on.
                    if (ActiveMode == ProblemModes.Simulation)
                    {
                        IEconomicAnalysisAgent eaAgent = UnityContainer.Resolve<IEconomicAnalysisAgent>();
                        if (eaAgent != null)
                        {
                            eaAgent.ResetDashboardButLeaveDashboardOn();
                        }
                    }
               }

               // The steps from here on run for every message type that reaches the try.
               if (!SaveFlag)
               {
                    UpdateAllForms();
               }
               // SimStopedFun runs first, then the ShowStopPointManger event is raised.
               this.SimStopedFun();
               this.ShowStopPointMangerFun();

               // Codes 12 and 0, or a missing window, leave the document flag alone. The flag
               // becomes true only for code 4099 triggered from sim services, which also clears
               // that trigger; otherwise it becomes false. InvalidateRequerySuggested makes WPF
               // re-query each command's CanExecute.
               if (lastRunCode != 12 && lastRunCode != 0 && window != null)
               {
                   if (window.m_triggerfromsimservices && lastRunCode == 4099)
                   {
                       this.SetDocumentFlag(true, "ApwnDocument");                       
                       window.m_triggerfromsimservices = false;
                   }
                   else
                   {
                       this.SetDocumentFlag(false, "ApwnDocument");
                   }                   
                   CommandManager.InvalidateRequerySuggested();
               }
               if (!SaveFlag)
               {
                    // Stream styles, live column-analysis data and the sim-changed notice are
                    // refreshed only when SaveFlag is false.
                    UpdateStreamsStyleAfterRunEvent();

                    //Send CA results to CA data provider for updating live CA results
                    ColumnAnalysisIntegration.Contracts.SimulatorCADataProvider._dictCAStages.Clear();
                    // Same start rule as the earlier column-analysis blocks: a resolved model with
                    // at least one registered section, which also sets the flag that holds back
                    // the finally block's completion.
                    if (columnAnalyzerModel != null && columnAnalyzerModel.NumofRegisteredSections() > 0)
                    {
                        bRunPostRunProcessing_ColumnAnalysis = true;
                        // Send msg to Document indicating to send the analysisModelContext data to ColumnAnalyzer
                        columnAnalyzerModel.Run(true);
                        ColumnAnalysisIntegration.Contracts.SimulatorCADataProvider._runDialog_Numberoftimes_shown = 0;
                    }
                    //updated since the sim file could be new created       
                    if (1 == MMVersionHelper.MVGetProductCodeM() || ActiveMode == ProblemModes.Simulation)
                    {
                        this.UnityContainer.Resolve<IEventAggregator>().GetEvent<SimChangedEvent>().Publish(new SimChangedEventArgs());
                    }
               }                
           }// end of try 

           finally
           {
               // Energy analysis is marked complete in every case that reaches the try. Economics
               // and column analysis are marked complete only when this call did not start them.
               // None of these calls updates the data share.
               this.CompletedPostRunProcessing(PostRunProcessing.EnergyAnalysis, updateDataShare: false);

               if (bRunPostRunProcessing_Economics == false)
               {
                   this.CompletedPostRunProcessing(PostRunProcessing.EconomicEvaluation, updateDataShare: false);
               }

               if (bRunPostRunProcessing_ColumnAnalysis == false)
               {
                   this.CompletedPostRunProcessing(PostRunProcessing.ColumnAnalysis, updateDataShare: false);
               }
           }
           // _economicsAnalysisAfterRun holds a pending request: 1 maps, 2 sizes, and 3 evaluates
           // and then updates the shell status. Each passes a native pointer to
           // EconCallBackPtrNew. Any value other than -1 is reset to -1, so a request runs once.
           if (_economicsAnalysisAfterRun != -1)
           {
                if (_economicsAnalysisAfterRun == 1)
                {
                    // On run
                    _economicsAnalysisHelperNew.Map(Marshal.GetFunctionPointerForDelegate(EconCallBackPtrNew));
                }
                else if (_economicsAnalysisAfterRun == 2)
                {
                    // After run
                    _economicsAnalysisHelperNew.Size(Marshal.GetFunctionPointerForDelegate(EconCallBackPtrNew));
                }
                else if (_economicsAnalysisAfterRun == 3)
                {
                    // After run
                    _economicsAnalysisHelperNew.Evaluate(Marshal.GetFunctionPointerForDelegate(EconCallBackPtrNew), 0);
                    // Dashboard updating has been moved to inside Evaluate.
                    _economicsAnalysisHelperNew.UpdateShellStatus();
                }
                _economicsAnalysisAfterRun = -1;
           }
           // The autorun setting is restored only if it was 1 on entry. Like the pending request
           // above, this is reached only when the try finishes without an exception.
           if (mmAutorun == 1) MmgSor.MMsetautorun(mmAutorun); // set it back if it was set
       }

        private void AbortEconomicsAnalysisRun()
        {
            // When economics is activated, the dashboard is set to ReadyToRun without triggering
            // its action. Otherwise the method does nothing.
            if (this.IsEconomicsAnalysisActivated)
            {
                // Reset ReadyToRun button on Dashboard.
                IEconomicAnalysisAgent eaAgent = UnityContainer.Resolve<IEconomicAnalysisAgent>();
                if (eaAgent != null)
                {
                    eaAgent.SetDashboardStateWithoutAction(DashboardState.ReadyToRun);
                }
            }
        }

        private void AutoRunEnergyAnalysis()
        {
            // The flag is cleared even when the agent does not resolve to an EnergyAnalysisAgent,
            // so one request leads to at most one auto run.
            if (IsEnergyAnalysisAutoRun)
            {
                EnergyAnalysisAgent eaAgent = UnityContainer.Resolve<IEnergyAnalysisAgent>() as EnergyAnalysisAgent;
                if (eaAgent != null)
                {
                    eaAgent.AutoRun();
                }
                // set it back to false
                IsEnergyAnalysisAutoRun = false;
            }
        }

        private void RefreshEAConfig()
        {
            // Nothing happens when the active window is not a ValvoTecWindow.
            ValvoTec.ValvoTecWindow window = (((Application as ApwnApplication)).ActiveWindow as ValvoTec.ValvoTecWindow);
            if(window!=null){
                window.EAConfigTabNeedsUpdate();
            }
        }

        private void UpdateEACValues()
        {
            // Reads utility and plant setup values from the case in fixed units and stores them on
            // the resolved parameters object. Missing values fall back to defaults.
            CxsDataProvider provider = UnityContainer.Resolve<CxsDataProvider>();

            Belnelia.EnergyAnalysis.ClassLibrary.HYSYSParameters hysysParameters = UnityContainer.Resolve<Belnelia.EnergyAnalysis.ClassLibrary.HYSYSParameters>();

            if (hysysParameters != null)
            {
                string[] flowsheetsNames = (string[])hysysParameters.FlowsheetsName;
                string[] UtilityNames = (string[])hysysParameters.UtilityNames;
                double[] UtilityCarbonFactors = null;

                double[] UtilityMinTAPP = null;
                double operatingHourperYear;
                double operatingLifeOfPlant;
                double carbonFee;

                //get Utility Carbon factor by divide utility co2 factor divide utility efficiency
                if (UtilityNames.Length > 0)
                {
                    // Each utility's factor is CO2FACTOR in kg/kJ divided by EFFICIENCY. For
                    // example, 0.0002 with efficiency 0.8 gives 0.00025. A missing CO2 value gives
                    // 0, and a missing efficiency divides by 1.
                    UtilityCarbonFactors = new double[UtilityNames.Length];
                    int i = 0;

                    foreach (var utilityname in UtilityNames)
                    {
                        if (!string.IsNullOrEmpty(utilityname))
                        {
                            string utilitycarbonpath = "Top.appModel.Utilities." + utilityname + ".Input.CO2FACTOR";
                            Nullable<double> CO2factor_utility = CxsConverter.ValueToDouble(provider.BatchGet(utilitycarbonpath, "value", "kg/kJ"));
                            UtilityCarbonFactors[i] = (CO2factor_utility != null && CO2factor_utility.HasValue) ? (CO2factor_utility.Value) : 0;

                            string utilityefficiencypath = "Top.appModel.Utilities." + utilityname + ".Input.EFFICIENCY";
                            Nullable<double> efficiency_utility = CxsConverter.ValueToDouble(provider.BatchGet(utilityefficiencypath, "value", null));
                            UtilityCarbonFactors[i] = UtilityCarbonFactors[i] / ((efficiency_utility != null && efficiency_utility.HasValue) ? (efficiency_utility.Value) : 1);
                            // i advances only for non-empty names. Empty names therefore leave
                            // unused zero slots at the end of the array, not gaps between entries.
                            i++;
                        }
                    }
                }

                //get Utility min_tapp
                if (UtilityNames.Length > 0)
                {
                    // Minimum approach temperatures are read in C and default to 25. They are
                    // packed the same way as the carbon factors.
                    UtilityMinTAPP = new double[UtilityNames.Length];
                    int i = 0;
                    foreach (var utilityname in UtilityNames)
                    {
                        if (!string.IsNullOrEmpty(utilityname))
                        {
                            string utilityMinTappPath = "Top.appModel.Utilities." + utilityname + ".Input.MIN_TAPP";
                            Nullable<double> MinTAPP_utility = CxsConverter.ValueToDouble(provider.BatchGet(utilityMinTappPath, "value", "C"));
                            UtilityMinTAPP[i] = (MinTAPP_utility != null && MinTAPP_utility.HasValue) ? (MinTAPP_utility.Value) : 25;
                            i++;
                        }
                    }
                }

                //straight forward scalar values
                string operatorHourPerYearpath = "Top.appModel.Setup.Main.Input.OPER_YEAR";
                Nullable<double> operatorHourPerYear = CxsConverter.ValueToDouble(provider.BatchGet(operatorHourPerYearpath, "value",
                                                                                                                "hr"));
                // When missing, operating hours default to -1, plant life to 5 years and the
                // carbon fee to 0.
                operatingHourperYear = (operatorHourPerYear != null && operatorHourPerYear.HasValue) ? (operatorHourPerYear.Value) : -1;


                string pathofplantLife = "Top.appModel.Setup.Sim-Options.Input.PLANT_LIFE";
                Nullable<double> plantLife = CxsConverter.ValueToDouble(provider.BatchGet(pathofplantLife, "value", 
                                                                                                                "year"));
                operatingLifeOfPlant = (plantLife != null && plantLife.HasValue) ? (plantLife.Value) : 5; 
                

                string carbonFeepath = "Top.appModel.Setup.Sim-Options.Input.CARBON_FEE";
                Nullable<double> carbonFeevalue = CxsConverter.ValueToDouble(provider.BatchGet(carbonFeepath, "value",
                                                                                        "$/kg"));
                carbonFee = (carbonFeevalue != null && carbonFeevalue.HasValue) ? (carbonFeevalue.Value) : 0;

                // When there are no utility names, both arrays stay null and are stored as null.
                hysysParameters.OperatingLifeOfPlant = operatingLifeOfPlant;
                hysysParameters.OperationHoursPerYear = operatingHourperYear;
                hysysParameters.UtilityDeltaMinTemprature = UtilityMinTAPP;
                hysysParameters.UtilityFactors = UtilityCarbonFactors;
                hysysParameters.CarbonFee = carbonFee;
            }
        }

        /// <summary>
        /// Event that requests showing the stop point manager
        /// </summary>
        [Description("Raise When Need To Show Stop Point Manager")]
        public event OnShowStopPointManger ShowStopPointManger;

        /// <summary>
        /// Notify the subscriber that the event is happened
        /// </summary>
        public void ShowStopPointMangerFun()
        {
            // Nothing happens when no handler is attached.
            if (ShowStopPointManger != null)
            {
                ShowStopPointManger();
            }
        }

       private void OnSimulationConnectingMessage(int nCode, string strMessage)
       {
           // Code 1 sets the wait cursor, publishes the connecting prompt and returns without
           // clearing the cursor. It stays until a later call with another code clears it.
           if (nCode == 1)
           {
               // connecting
               this.OnWaitCursor(AppProgressIndicator.Set);
               IEventAggregator eventAggregator =
                   UnityContainer.Resolve<IEventAggregator>();
               DisplayPromptEventArgs DisplayPromptArgs = new DisplayPromptEventArgs
               {
                   Prompt = ApwnResources.ConnectingToEngine,

               };
               eventAggregator.GetEvent<DisplayPromptEvent>().Publish(DisplayPromptArgs);
               return;
           }
           else if (nCode == 0)
           {
               // connected  - clear the gears icon
               ValvoTec.ValvoTecWindow window = ((Application as IShellApplication).ActiveWindow as ValvoTecWindow);
               // Code 0 clears the status icon and publishes the connected prompt. Any other code
               // publishes the failure prompt. Both then clear the wait cursor at the end.
               if (window != null)
               {
                   window.UpdateStatus(null);
               }
               IEventAggregator eventAggregator =
                   UnityContainer.Resolve<IEventAggregator>();
               DisplayPromptEventArgs DisplayPromptArgs = new DisplayPromptEventArgs
               {
                   Prompt = ApwnResources.ConnectedToEngine,

               };
               eventAggregator.GetEvent<DisplayPromptEvent>().Publish(DisplayPromptArgs);
           }
           else
           {
               //failed - bring back mouse state
               IEventAggregator eventAggregator =
                   UnityContainer.Resolve<IEventAggregator>();
               DisplayPromptEventArgs DisplayPromptArgs = new DisplayPromptEventArgs
               {
                   Prompt = ApwnResources.FailedToConnect,

               };
               eventAggregator.GetEvent<DisplayPromptEvent>().Publish(DisplayPromptArgs);
           }
           // balance between acquiring/releasing mouse.
           this.OnWaitCursor(AppProgressIndicator.Clear);
       }
       #endregion
   }
}
