/*
 * Decides what the window does when the user asks to go on from the current run stage. NextStatus
 * reads a status value from the native layer and may move one status bit to another based on the
 * document's mode. It then switches on the exact value to show a dialog, start a run, read back
 * results, jump to a results page, or report that plain navigation may go ahead. The shared flag
 * disableITOnly is raised around run calls and then reset from a saved copy. Two helpers find
 * navigator views: one returns the index of the flowsheet view, the other returns the root node of
 * the view that is not selected.
 */
using LanroVex.Modules;
using LanroVex.Modules.ApwnBrowser;
using LanroVex.Modules.ApwnSimulation;
using BelneLia.AspenCxs;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Localization;
using BelneLia.LanroVex.Modules.ApwnApplication;
using BelneLia.LanroVex.UnmanagedWrapper;
using BelneLia.Visualisation.CommonShell;
using Microsoft.Practices.Unity;
using System;
using System.ComponentModel;
using System.Drawing.Imaging;
using System.Windows;

namespace ValvoTec
{
    public partial class ValvoTecWindow : CommonShellWindow, IDialogManager, INotifyPropertyChanged
    {
        /// <summary>
        /// Returns true only for the status values in the last case group; every other path,
        /// including the early exits, returns false. nextDone is read only by the 65552 case, where
        /// a value of 1 skips the navigation dialog.
        /// </summary>
        public bool NextStatus(int nextDone = -1)
        {
            // When this is true, the switch acts without asking: run cases start directly and
            // report cases skip their dialogs. The one exception is the running-solver box below,
            // which is shown either way.
            bool showRunMessageBoxes = MmgSor.MMGetSuppressM() == 1 || this.bRunAfterInputIsComplete;
            string hint = null;
            bool canNavigate = false;
            var command = this.SimulationCommands as ApwnSimulationCommands;
            String caption;
            String text;
            // Saved so that each branch that raises disableITOnly for a run can reset it
            // afterward.
            bool save_disableITOnly = this.disableITOnly;
            var application = this.Application as BelneLia.LanroVex.Modules.ApwnApplication.ApwnApplication;
            // Without an application of this concrete type and an open document, no status is
            // queried.
            if (application == null || application.ActiveDocument == null)
                return (false);
            // In Input mode the method does nothing, so none of the dialogs or runs below can
            // start from there.
            if ((application.ActiveDocument.ActiveMode == ProblemModes.Input))
                return (false);

            // The result is matched below as an exact value, not by testing bits, so a status with
            // any extra bit set matches no case and the method returns false.
            int runStatus = MmgSor.HAQueryRunStatusM();
            // In Properties mode, the 65536 bit is cleared and the 4194304 bit is added so that
            // the value matches the Properties cases. For example, 65552 becomes 65552 - 65536 +
            // 4194304 = 4194320, which selects the case at 372. A value with 65536 set outside
            // Properties mode is left as it is.
            if ((runStatus & 65536) != 0)
            {
                if (application.ActiveDocument.ActiveMode == ProblemModes.Properties)
                {
                    runStatus -= 65536;
                    runStatus += 4194304;
                }
            }
            else if ((runStatus & 4194304) != 0
                && application.ActiveDocument.ActiveMode == ProblemModes.Simulation)
            {
                // This is the reverse move for Simulation mode. For example, 4194314 becomes
                // 4194314 - 4194304 + 65536 = 65546, which selects the run case at 379. The else
                // means this is tested only when the 65536 bit was clear.
                runStatus -= 4194304;
                runStatus += 65536;
            }

            // A solver that is still running takes priority over any run status: one box is shown
            // and the method returns false. This happens even when showRunMessageBoxes is true.
            if (application.ActiveDocument.Case != null
                && application.ActiveDocument.Case.Solver != null
                && (application.ActiveDocument.Case.Solver.RunState == CxsSolverRunState.Running))
            {
                text = ApwnResources.SimulationRunning;
                caption = ApwnResources.EditAfterRun;
                var mb_button = MMMessageBoxButton.OKCancel;
                // The first assignment is overwritten here, so the box offers only OK.
                mb_button = MMMessageBoxButton.OK;
                MMMessageBox.Show(this, caption, text, mb_button);
                // canNavigate has not been changed yet, so this returns false.
                return (canNavigate);
            }
            // A status value that is not listed falls through with no action, and canNavigate
            // stays false.
            switch (runStatus)
            {
                // Only the dialog path does anything here. With showRunMessageBoxes true, this
                // case has no effect.
                case 1:
                    if (!showRunMessageBoxes)
                    {
                        // The control panel is opened before the restart question, so it is
                        // already visible whatever the answer.
                        ExecuteShowControlPanelCommand(null);
                        String restart_Message = String.Format(ApwnResources.ENGINE_RESTART, MMVersionHelper.MVGetI18nProductNameM());
                        if (MMMessageBox.Show(this, restart_Message, MMVersionHelper.MVGetI18nProductNameM(),
                                                     MMMessageBoxButton.OKCancel, MMMessageBoxImage.Error) == MMMessageBoxResult.OK)
                        {
                            // A new LoadResults object is created only to call Restart, and only
                            // after the user picks OK.
                            LoadResults restart = new LoadResults();
                            restart.Restart();
                        }
                    }
                    break;
                // Both paths run the command twice. The first call happens while disableITOnly may
                // be raised, and the second happens after it is reset to the saved value.
                case 2:
                    if (showRunMessageBoxes)
                    {
                        // The flag is raised only when the command reports it can run. Otherwise
                        // the first Execute sees the flag unchanged.
                        if (command.RunCommand.CanExecute(null))
                            this.disableITOnly = true;
                        command.RunCommand.Execute(null);
                        this.disableITOnly = save_disableITOnly;
                        // This second run sees disableITOnly as it was on entry, because it was
                        // reset on the line above.
                        command.RunCommand.Execute(null);
                    }
                    else if (MMMessageBox.Show(this, ApwnResources.IDS_NEXT_SPSYSTEM_ERROR, MMVersionHelper.MVGetI18nProductNameM(),
                              MMMessageBoxButton.OKCancel, MMMessageBoxImage.Error) == MMMessageBoxResult.OK)
                    {
                        // Same sequence as the path without a dialog, except that the control
                        // panel is opened between raising the flag and running.
                        if (command.RunCommand.CanExecute(null))
                            this.disableITOnly = true;
                        ExecuteShowControlPanelCommand(null);
                        command.RunCommand.Execute(null);
                        this.disableITOnly = save_disableITOnly;
                        command.RunCommand.Execute(null);
                    }
                    break;
                // Cases 3, 5, 6 and 7 follow one pattern: they act only on the dialog path,
                // showing an error box with OK and Cancel. OK opens the control panel, and nothing
                // is run.
                case 3:
                    if (!showRunMessageBoxes)
                    {
                        if (MMMessageBox.Show(this, ApwnResources.IDS_NEXT_ITERROR, MMVersionHelper.MVGetI18nProductNameM(),
                                  MMMessageBoxButton.OKCancel, MMMessageBoxImage.Error) == MMMessageBoxResult.OK)
                        {
                            ExecuteShowControlPanelCommand(null);
                        }
                    }
                    break;
                // With showRunMessageBoxes true, HappRunM(21) is called directly. Otherwise it is
                // called only if the user confirms the box.
                case 4:
                    if (showRunMessageBoxes)
                        HappFuncs.HappRunM(21);
                    else if (MMMessageBox.Show(this, ApwnResources.IDS_NEXT_ITSYSTEM_ERROR, MMVersionHelper.MVGetI18nProductNameM(),
                                          MMMessageBoxButton.OKCancel, MMMessageBoxImage.Error) == MMMessageBoxResult.OK)
                    {
                        HappFuncs.HappRunM(21);
                    }
                    // This runs on every path through case 4, including when the user cancels the
                    // box.
                    HelperFuncs.SetGlobalError(2);
                    break;
                case 5:
                    if (!showRunMessageBoxes)
                    {
                        if (MMMessageBox.Show(this, ApwnResources.IDS_NEXT_MISSPROPERTIES, MMVersionHelper.MVGetI18nProductNameM(),
                                  MMMessageBoxButton.OKCancel, MMMessageBoxImage.Error) == MMMessageBoxResult.OK)
                        {
                            ExecuteShowControlPanelCommand(null);
                        }
                    }
                    break;
                case 6:
                    if (!showRunMessageBoxes)
                    {
                        if (MMMessageBox.Show(this, ApwnResources.IDS_NEXT_FORTRAN_ERROR, MMVersionHelper.MVGetI18nProductNameM(),
                                  MMMessageBoxButton.OKCancel, MMMessageBoxImage.Error) == MMMessageBoxResult.OK)
                        {
                            ExecuteShowControlPanelCommand(null);
                        }
                    }
                    break;
                case 7:
                    if (!showRunMessageBoxes)
                    {
                        if (MMMessageBox.Show(this, ApwnResources.IDS_NEXT_UNKNOWN_ERROR, MMVersionHelper.MVGetI18nProductNameM(),
                                  MMMessageBoxButton.OKCancel, MMMessageBoxImage.Error) == MMMessageBoxResult.OK)
                        {
                            ExecuteShowControlPanelCommand(null);
                        }
                    }
                    break;
                // Cases 8 and 9 share this block. They differ only in the read-back step, which is
                // open to status 8 alone.
                case 8:
                case 9:
                    {
                        // The hint source depends on the native inquiries, and GRinquirerdy is
                        // called again for each comparison. If it returns 5 or 6, the hint comes
                        // from GRinquireexc. Otherwise, a nonzero GRinquireust or a GRinquirerdy
                        // of 1 or 2 takes the hint from GRinquirenxt. Any other result leaves no
                        // hint.
                        if (MmgSor.GRinquirerdy() == 5 ||
                            MmgSor.GRinquirerdy() == 6)
                        {
                            hint = MmgSor.GRinquireexc();
                        }
                        else if (MmgSor.GRinquireust() != 0 ||
                                 MmgSor.GRinquirerdy() == 1 ||
                                 MmgSor.GRinquirerdy() == 2)
                        {
                            hint = MmgSor.GRinquirenxt();
                        }
                        else
                            hint = null;
                        // OK and Cancel are offered when there is a hint. With no hint the box is
                        // switched to OK only, so the user cannot decline the run step that
                        // follows.
                        MMMessageBoxButton mb_button = MMMessageBoxButton.OKCancel;
                        // An empty hint is treated the same as null and selects the second
                        // message.
                        if (!String.IsNullOrEmpty(hint))
                        {
                            caption = ApwnResources.ReadytoBlock;
                            // The hint text is appended directly to the caption resource, with no
                            // separator added here.
                            caption += hint;
                            text = ApwnResources.YouCanRun;
                            text += ApwnResources.ContinSim;
                        }
                        else
                        {
                            caption = ApwnResources.ReadytoContin;
                            text = ApwnResources.StopRun;
                            mb_button = MMMessageBoxButton.OK;
                        }

                        // The saved value is read again here, so the reset at the end of this
                        // block uses the flag's value on entry to this case.
                        save_disableITOnly = this.disableITOnly;
                        if (showRunMessageBoxes)
                        {
                            if (command.RunCommand.CanExecute(null))
                                this.disableITOnly = true;
                            // The command's run is tried first. Results are read back only when
                            // the command cannot run, the status is exactly 8, and
                            // CanReadBackResult allows it.
                            if (command.RunCommand.CanExecute(null))
                                command.RunCommand.Execute(null);
                            else if ((runStatus == 8) && this.CanReadBackResult())
                                this.OnRunReadBackResult();
                        }
                        else
                        {
                            // Only an OK answer goes on. With the OK-only box used when there is
                            // no hint, closing the box by other means may still return a different
                            // result.
                            if (MMMessageBox.Show(this, text, caption, mb_button)
                                    == MMMessageBoxResult.OK)
                            {
                                if (command.RunCommand.CanExecute(null))
                                    this.disableITOnly = true;

                                // The control panel is opened after the flag is raised and before
                                // either the run or the read-back.
                                ExecuteShowControlPanelCommand(null);
                                if (command.RunCommand.CanExecute(null))
                                    command.RunCommand.Execute(null);
                                else if ((runStatus == 8) && this.CanReadBackResult())
                                    this.OnRunReadBackResult();
                            }
                        }

                        // This resets the flag on every path through cases 8 and 9, whether or not
                        // anything ran.
                        this.disableITOnly = save_disableITOnly;

                        break;
                    }
                // The next three cases report flowsheet results through DoNavigate with a matching
                // caption and message. Each of these values carries the 65536 bit, so in
                // Properties mode it is changed at 37 and never reaches these cases.
                case 65600:
                    caption = ApwnResources.SimErrs;
                    text = ApwnResources.IDS_NEXT_FLOWSHEET_RESULT_ERROR;
                    if (!showRunMessageBoxes)
                        this.DoNavigate(caption, text);
                    break;
                case 65568:
                    caption = ApwnResources.SimWarns;
                    text = ApwnResources.IDS_NEXT_FLOWSHEET_RESULT_WARNING;
                    if (!showRunMessageBoxes)
                        this.DoNavigate(caption, text);
                    break;
                case 65552:
                    caption = ApwnResources.SimComplete;
                    text = ApwnResources.IDS_NEXT_FLOWSHEET_RESULT_FINE;
                    // This is the only use of nextDone: a value of 1 skips navigation for the
                    // clean-result status, while the error and warning statuses ignore it.
                    if (!showRunMessageBoxes && nextDone != 1)
                        this.DoNavigate(caption, text);
                    break;
                // The next three cases use the same result messages with EOSynched appended and go
                // through DoNavigate2.
                case 16842816:
                    caption = ApwnResources.SimErrs;
                    text = ApwnResources.IDS_NEXT_FLOWSHEET_RESULT_ERROR
                           + ApwnResources.EOSynched;
                    if (!showRunMessageBoxes)
                        this.DoNavigate2(caption, text);
                    break;
                case 16842784:
                    caption = ApwnResources.SimWarns;
                    text = ApwnResources.IDS_NEXT_FLOWSHEET_RESULT_WARNING
                           + ApwnResources.EOSynched;
                    if (!showRunMessageBoxes)
                        this.DoNavigate2(caption, text);
                    break;
                case 16842768:
                    caption = ApwnResources.SimComplete;
                    text = ApwnResources.IDS_NEXT_FLOWSHEET_RESULT_FINE
                               + ApwnResources.EOSynched;
                    if (!showRunMessageBoxes)
                        this.DoNavigate2(caption, text);
                    break;
                // These three cases use the same pattern with EONotSynched appended and go through
                // DoNavigate3.
                case 33620032:
                    caption = ApwnResources.SimErrs;
                    text = ApwnResources.IDS_NEXT_FLOWSHEET_RESULT_ERROR
                           + ApwnResources.EONotSynched;
                    if (!showRunMessageBoxes)
                        this.DoNavigate3(caption, text);
                    break;
                case 33620000:
                    caption = ApwnResources.SimWarns;
                    text = ApwnResources.IDS_NEXT_FLOWSHEET_RESULT_WARNING
                           + ApwnResources.EONotSynched;
                    if (!showRunMessageBoxes)
                        this.DoNavigate3(caption, text);
                    break;
                case 33619984:
                    caption = ApwnResources.SimComplete;
                    text = ApwnResources.IDS_NEXT_FLOWSHEET_RESULT_FINE
                               + ApwnResources.EONotSynched;
                    if (!showRunMessageBoxes)
                        this.DoNavigate3(caption, text);
                    break;
                // Unlike the other report cases, this one shows the box itself and navigates on
                // OK.
                case 65664:
                    if (!showRunMessageBoxes)
                    {
                        caption = ApwnResources.DSAtBounds;
                        text = ApwnResources.IDS_NEXT_FLOWSHEET_RESULT_DSBOUND;
                        if (MMMessageBox.Show(this, text, caption, MMMessageBoxButton.OKCancel) == MMMessageBoxResult.OK)
                        {
                            // The target inside the Simulation group is built by joining two
                            // resource strings with a dot. For example, "A" and "B" give "A.B".
                            NavigateTo(NavigationGroupKeys.SimulationGroup,
                                       String.Format("{0}.{1}", ApwnResources.BrowserResultsSummary,
                                                                ApwnResources.BrowserRunStatus));
                        }
                    }
                    break;
                // This group of cases shows a complete, warning or error message through PutUpDB
                // on the dialog path only. Most use the Properties group, but the 131088, 131104
                // and 131136 cases use the Simulation group.
                case 262160:
                    if (!showRunMessageBoxes)
                    {
                        PutUpDB(NavigationGroupKeys.PropertiesGroup, ApwnResources.DRComplete, ApwnResources.IDS_NEXT_DRS_RESULT_FINE);
                    }
                    break;
                case 262176:
                    if (!showRunMessageBoxes)
                    {
                        PutUpDB(NavigationGroupKeys.PropertiesGroup, ApwnResources.DRWarn, ApwnResources.IDS_NEXT_DRS_RESULT_WARNING);
                    }
                    break;
                case 262208:
                    if (!showRunMessageBoxes)
                    {
                        PutUpDB(NavigationGroupKeys.PropertiesGroup, ApwnResources.DRErr, ApwnResources.IDS_NEXT_DRS_RESULT_ERROR);
                    }
                    break;
                case 524304:
                    if (!showRunMessageBoxes)
                    {
                        PutUpDB(NavigationGroupKeys.PropertiesGroup, ApwnResources.TGComplete, ApwnResources.IDS_NEXT_TGS_RESULT_FINE);
                    }
                    break;
                case 524320:
                    if (!showRunMessageBoxes)
                    {
                        PutUpDB(NavigationGroupKeys.PropertiesGroup, ApwnResources.TGWarn, ApwnResources.IDS_NEXT_TGS_RESULT_WARNING);
                    }
                    break;
                case 524352:
                    if (!showRunMessageBoxes)
                    {
                        PutUpDB(NavigationGroupKeys.PropertiesGroup, ApwnResources.TGErr, ApwnResources.IDS_NEXT_TGS_RESULT_ERROR);
                    }
                    break;
                case 2097168:
                    if (!showRunMessageBoxes)
                    {
                        PutUpDB(NavigationGroupKeys.PropertiesGroup, ApwnResources.PEComplete, ApwnResources.IDS_NEXT_PCES_RESULT_FINE);
                    }
                    break;
                case 2097184:
                    if (!showRunMessageBoxes)
                    {
                        PutUpDB(NavigationGroupKeys.PropertiesGroup, ApwnResources.PEWarn, ApwnResources.IDS_NEXT_PCES_RESULT_WARNING);
                    }
                    break;
                case 2097216:
                    if (!showRunMessageBoxes)
                    {
                        PutUpDB(NavigationGroupKeys.PropertiesGroup, ApwnResources.PEErr, ApwnResources.IDS_NEXT_PCES_RESULT_ERROR);
                    }
                    break;
                case 131088:
                    if (!showRunMessageBoxes)
                    {
                        PutUpDB(NavigationGroupKeys.SimulationGroup, ApwnResources.COSTComplete, ApwnResources.IDS_NEXT_COST_RESULT_FINE);
                    }
                    break;
                case 131104:
                    if (!showRunMessageBoxes)
                    {
                        PutUpDB(NavigationGroupKeys.SimulationGroup, ApwnResources.COSTWarn, ApwnResources.IDS_NEXT_COST_RESULT_WARNING);
                    }
                    break;
                case 131136:
                    if (!showRunMessageBoxes)
                    {
                        PutUpDB(NavigationGroupKeys.SimulationGroup, ApwnResources.COSTErr, ApwnResources.IDS_NEXT_COST_RESULT_ERROR);
                    }
                    break;
                case 1048592:
                    if (!showRunMessageBoxes)
                    {
                        PutUpDB(NavigationGroupKeys.PropertiesGroup, ApwnResources.ADAComplete, ApwnResources.IDS_NEXT_ADA_RESULT_FINE);
                    }
                    break;
                case 1048608:
                    if (!showRunMessageBoxes)
                    {
                        PutUpDB(NavigationGroupKeys.PropertiesGroup, ApwnResources.ADAWarn, ApwnResources.IDS_NEXT_ADA_RESULT_WARNING);
                    }
                    break;
                case 1048640:
                    if (!showRunMessageBoxes)
                    {
                        PutUpDB(NavigationGroupKeys.PropertiesGroup, ApwnResources.ADAErr, ApwnResources.IDS_NEXT_ADA_RESULT_ERROR);
                    }
                    break;
                // This is the value that the Properties-mode move at 37 produces from 65552. It
                // shows a plain OK box, with no navigation or run.
                case 4194320:
                    if (!showRunMessageBoxes)
                    {
                        MMMessageBox.Show(this, ApwnResources.IDS_NEXT_PROP_RESULT_FINE, ApwnResources.Properties_Analysis_Setup_Complete_Caption,
                                              MMMessageBoxButton.OK);
                    }
                    break;
                // The two values share one handler. When not in Properties mode, 65546 can also
                // come from 4194314 through the move at 48. Suppressed calls run at once, and the
                // dialog path runs only after OK.
                case 65546:
                case 50397184:
                    if (showRunMessageBoxes)
                    {
                        save_disableITOnly = this.disableITOnly;
                        // CanRun decides whether disableITOnly is raised for this run. OnRunRun is
                        // called either way.
                        if (this.CanRun())
                            this.disableITOnly = true;
                        this.OnRunRun();
                        this.disableITOnly = save_disableITOnly;
                    }
                    else
                    {
                        caption = ApwnResources.ReqIComp;
                        text = ApwnResources.IDS_NEXT_FLOWSHEET_INPUT_COMPLETE;
                        if (MMMessageBox.Show(this, text, caption, MMMessageBoxButton.OKCancel)
                            == MMMessageBoxResult.OK)
                        {
                            save_disableITOnly = this.disableITOnly;
                            if (this.CanRun())
                                this.disableITOnly = true;
                            // On the dialog path the control panel is opened before the run
                            // starts.
                            ExecuteShowControlPanelCommand(null);
                            this.OnRunRun();
                            // The flag is reset to its value from just before this run, so it is
                            // unchanged once this case ends.
                            this.disableITOnly = save_disableITOnly;
                        }
                    }
                    break;
                // The cases from 131082 to 1048586 follow the run pattern of 379. Only the caption
                // and message of the confirmation box differ.
                case 131082:
                    if (showRunMessageBoxes)
                    {
                        save_disableITOnly = this.disableITOnly;
                        if (this.CanRun())
                            this.disableITOnly = true;
                        this.OnRunRun();
                        this.disableITOnly = save_disableITOnly;
                    }
                    else
                    {
                        caption = ApwnResources.ReqCOSTIComp;
                        text = ApwnResources.IDS_NEXT_COST_INPUT_COMPLETE;
                        if (MMMessageBox.Show(this, text, caption, MMMessageBoxButton.OKCancel) == MMMessageBoxResult.OK)
                        {
                            save_disableITOnly = this.disableITOnly;
                            if (this.CanRun())
                                this.disableITOnly = true;
                            ExecuteShowControlPanelCommand(null);
                            this.OnRunRun();
                            this.disableITOnly = save_disableITOnly;
                        }
                    }
                    break;
                case 262154:
                    if (showRunMessageBoxes)
                    {
                        save_disableITOnly = this.disableITOnly;
                        if (this.CanRun())
                            this.disableITOnly = true;
                        this.OnRunRun();
                        this.disableITOnly = save_disableITOnly;
                    }
                    else
                    {
                        caption = ApwnResources.ReqDRIComp;
                        text = ApwnResources.IDS_NEXT_DRS_INPUT_COMPLETE;
                        if (MMMessageBox.Show(this, text, caption, MMMessageBoxButton.OKCancel) == MMMessageBoxResult.OK)
                        {
                            save_disableITOnly = this.disableITOnly;
                            if (this.CanRun())
                                this.disableITOnly = true;
                            ExecuteShowControlPanelCommand(null);
                            this.OnRunRun();
                            this.disableITOnly = save_disableITOnly;
                        }
                    }
                    break;
                case 524298:
                    if (showRunMessageBoxes)
                    {
                        save_disableITOnly = this.disableITOnly;
                        if (this.CanRun())
                            this.disableITOnly = true;
                        this.OnRunRun();
                        this.disableITOnly = save_disableITOnly;
                    }
                    else
                    {
                        caption = ApwnResources.ReqTGIComp;
                        text = ApwnResources.IDS_NEXT_TGS_INPUT_COMPLETE;
                        if (MMMessageBox.Show(this, text, caption, MMMessageBoxButton.OKCancel) == MMMessageBoxResult.OK)
                        {
                            save_disableITOnly = this.disableITOnly;
                            if (this.CanRun())
                                this.disableITOnly = true;
                            ExecuteShowControlPanelCommand(null);
                            this.OnRunRun();
                            this.disableITOnly = save_disableITOnly;
                        }
                    }
                    break;
                case 1048586:
                    if (showRunMessageBoxes)
                    {
                        save_disableITOnly = this.disableITOnly;
                        if (this.CanRun())
                            this.disableITOnly = true;
                        this.OnRunRun();
                        this.disableITOnly = save_disableITOnly;
                    }
                    else
                    {
                        caption = ApwnResources.ReqADAIComp;
                        text = ApwnResources.IDS_NEXT_ADA_INPUT_COMPLETE;
                        if (MMMessageBox.Show(this, text, caption, MMMessageBoxButton.OKCancel) == MMMessageBoxResult.OK)
                        {
                            save_disableITOnly = this.disableITOnly;
                            if (this.CanRun())
                                this.disableITOnly = true;
                            ExecuteShowControlPanelCommand(null);
                            this.OnRunRun();
                            this.disableITOnly = save_disableITOnly;
                        }
                    }
                    break;
                // Neither path asks for confirmation. The only difference between them is that the
                // second opens the control panel before running.
                case 2097162:
                    if (showRunMessageBoxes)
                    {
                        save_disableITOnly = this.disableITOnly;
                        if (this.CanRun())
                            this.disableITOnly = true;
                        this.OnRunRun();
                        this.disableITOnly = save_disableITOnly;
                    }
                    else
                    {
                        save_disableITOnly = this.disableITOnly;
                        if (this.CanRun())
                            this.disableITOnly = true;
                        ExecuteShowControlPanelCommand(null);
                        this.OnRunRun();
                        this.disableITOnly = save_disableITOnly;
                    }
                    break;
                // Suppressed calls run as in the other run cases. The dialog path hands off to
                // DoNavigate4 instead of showing a box here.
                case 4194314:
                    if (showRunMessageBoxes)
                    {
                        save_disableITOnly = this.disableITOnly;
                        if (this.CanRun())
                            this.disableITOnly = true;
                        this.OnRunRun();
                        this.disableITOnly = save_disableITOnly;
                    }
                    else
                    {
                        caption = ApwnResources.ReqPROPSIComp;
                        // DoNavigate4 is given a null message, with only the caption set.
                        text = null;
                        DoNavigate4(caption, text);
                    }
                    break;
                // On the dialog path a native dialog is opened, keyed by a fixed literal string
                // instead of a resource.
                case 2304:
                    {
                        if (!showRunMessageBoxes)
                        {
                            MmgSor.MMHappDialog("Flowsheet Incomplete");
                        }
                        break;
                    }
                // The box is shown only on the dialog path and offers only OK, so nothing follows
                // from the answer.
                case 10240:
                    {
                        if (!showRunMessageBoxes)
                        {
                            text = ApwnResources.FlDefn;
                            caption = ApwnResources.IDS_NEXT_FLOWSHEET_DEFINITION;
                            MMMessageBox.Show(this, caption, text, MMMessageBoxButton.OK);
                        }
                        break;
                    }
                // These values are the only ones that set canNavigate, so they are the only
                // statuses for which the method returns true. The caller, not this method, decides
                // what navigation follows.
                case 1280:
                case 1536:
                case 5120:
                case 9216:
                case 66816:
                case 67072:
                case 70656:
                case 74752:
                    canNavigate = true;
                    break;
            }

            // canNavigate was set only in the case group at 554, so any other status returns false
            // here.
            return (canNavigate);
        }

        /// <summary>
        /// Returns -1 when no view matches, so callers must check before using the result as an
        /// index.
        /// </summary>
        private int GetFlowsheetView()
        {
            // The match uses the exact runtime type, so a subclass of ApwnFlowsheetNavigatorView
            // is not found. When more than one view matches, the first index is returned.
            for (int ctr = 0; ctr < this.NavigatorBar.NavigatorViews.Count; ctr++)
                if (this.NavigatorBar.NavigatorViews[ctr].GetType().Equals(typeof(ApwnFlowsheetNavigatorView)))
                    return (ctr);
            return (-1);
        }
        /// <summary>
        /// Returns null unless a group is selected and at least two navigator views exist.
        /// </summary>
        private ApwnBrowserNode GetOtherViewNode()
        {
            var theSelectedGroup = this.NavigatorBar.SelectedGroup;
            ApwnBrowserNode theRoot = null;
            if (theSelectedGroup != null && this.NavigatorBar.NavigatorViews.Count > 1)
            {
                BelneLia.Visualisation.CommonShell.NavigatorView view = null;
                // Only the first two views are considered. If the selected group is view 0, view 1
                // is used. For any other selection, including a third view, view 0 is used.
                if (theSelectedGroup.Equals(this.NavigatorBar.NavigatorViews[0]))
                    view = this.NavigatorBar.NavigatorViews[1];
                else
                    view = this.NavigatorBar.NavigatorViews[0];
                if (view != null)
                {
                    // Only the two concrete view types are handled, matched exactly. Any other
                    // type leaves theRoot null.
                    if (view.GetType().Equals(typeof(ApwnPropertiesNavigatorView)))
                    {
                        // The root is reached by going up from the first child of the view model.
                        // If that child is not an ApwnBrowserNode, the as cast gives null and
                        // reading Parent throws a NullReferenceException.
                        theRoot = (view as ApwnPropertiesNavigatorView).ViewModel.Children[0] as ApwnBrowserNode;
                        theRoot = theRoot.Parent;
                    }
                    else if (view.GetType().Equals(typeof(ApwnFlowsheetNavigatorView)))
                    {
                        theRoot = (view as ApwnFlowsheetNavigatorView).ViewModel.Children[0] as ApwnBrowserNode;
                        theRoot = theRoot.Parent;
                    }
                }
            }
            // This can be null when no group is selected, when there are fewer than two views, or
            // when the other view is of another type.
            return (theRoot);
        }
    }
}
