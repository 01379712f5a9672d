/*
 * Adds heat exchanger retrofit commands, a modal progress window, an energy analysis snapshot
 * command, application menu building, recent case handling, EO variable event handlers and
 * pressure relief navigation to the main window. Most actions resolve the IEventAggregator from
 * Container and publish tree, node selection and workflow control events. The two exchanger
 * commands share _disableModifyHeatExchanger: relocating sets it, and that turns off the modify
 * command. ShowProcessProgress and CloseProcessProgress share _progress, one progress window that
 * start keys replace, status messages update and the close call releases. The menu grids are
 * emptied and rebuilt each time the menu loads, and each recent case button keeps its file path in
 * its tooltip.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Dynamic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Threading;
using Infragistics.Windows;
using Infragistics.Windows.Controls;
using Infragistics.Windows.Ribbon;
using Microsoft.Practices.Composite;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Presentation.Commands;
using Microsoft.Practices.Composite.Presentation.Events;
using Microsoft.Practices.Unity;
using System.Diagnostics.CodeAnalysis;

using BelneLia.AspenCxs.CxsViewModel;
using BelneLia.CommonShell.Controls.Startup;

using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Infrastructure.Events;
using BelneLia.LanroVex.Localization;
using BelneLia.LanroVex.MMControls.CompositeEvents;
using BelneLia.LanroVex.Modules.ApwnApplication;
using BelneLia.LanroVex.Modules.ApwnFlowsheet;
using BelneLia.LanroVex.UnmanagedWrapper;
using BelneLia.LanroVex.WpfSimdll;
using BelneLia.WpfControls.Engineering;
using Belnelia.EnergyAnalysis.UserInterface;
using BelneLia.LanroVex.MMControls;

using UnityContainerExtensions = Microsoft.Practices.Unity.UnityContainerExtensions;

namespace ValvoTec
{
    public partial class ValvoTecWindow
    {
        #region Hex Xchanger
        /// <summary>
        /// 
        /// </summary>
        public ICommand RelocateXchangerCommand
        {
            get
            {
                // A new command is built on every read. Raising a property change for a command
                // name therefore makes a binding fetch a fresh command, whose CanExecute reflects
                // the current flags.
                _relocateXchangerCommand = new DelegateCommand<object>(
                   arg =>
                   {
                       // Without a container no event aggregator can be resolved, so the command
                       // does nothing.
                       if (Container == null)
                           return;

                       // Setting this flag makes ModifyXchangerCommand's CanExecute return false.
                       // The property change on the next lines tells bindings to re-read that
                       // command.
                       _disableModifyHeatExchanger = true;
                       EnergyAnalysisInstance.DashboardGenerate = false;
                       OnPropertyChanged("ModifyXchangerCommand");
                       this.Container.Resolve<IEventAggregator>().GetEvent<UpdateTreeEvent>().Publish(new UpdateTreeEventArgs
                       {
                           Action = OperationEnum.Load,
                           Category = FormCategory.HeatExchangerBySelectedStreams
                       });
                       this.Container.Resolve<IEventAggregator>().GetEvent<UITreeNodeSelectionEvent>().Publish(new UITreeNodeSelectionArgs
                       {
                           NodeKey = _uiTreeNodekey,
                           State = new object[] { true }
                       });
                       // The exchanger workflow control is disabled once more than one scenario
                       // exists. For example, _scenarioCounter 2 gives DISABLE and 1 gives IDLE.
                       this.Container.Resolve<IEventAggregator>().GetEvent<WorkflowControlStateEvent>().Publish(
                           new WorkflowControlStateArgs()
                           {
                               State = (_scenarioCounter > 1) ? ObjectState.DISABLE : ObjectState.IDLE,
                               ControlType = WorkflowControl.HeatExchanger
                           }

                           );
                       // "heatexchanger3" is one of the start keys ShowProcessProgress recognises,
                       // so it discards any existing window and opens a new modal one. Execution
                       // stays here until that window closes.
                       ShowProcessProgress("heatexchanger3");
                   },
                   e =>
                   {

                       // Relocation needs a selected scenario node, a case loaded and ready for
                       // the exchanger network, and retrofit operations not disabled.
                       return _isScenarioNodeSelected && _isLoadedReadyForHXNet && !_disableRetrofitOpers;
                   }
                   );

                return _relocateXchangerCommand;
            }

        }

        /// <summary>
        /// 
        /// </summary>
        public ICommand ModifyXchangerCommand
        {
            get
            {
                // Rebuilt on every read, like the relocate command, so a property change for this
                // name refreshes its availability.
                _modifyXchangerCommand = new DelegateCommand<object>(
                    arg =>
                    {
                        if (Container == null)
                            return;
                        // Unlike relocation, this leaves _disableModifyHeatExchanger untouched, so
                        // the command stays available for repeated use.
                        EnergyAnalysisInstance.DashboardGenerate = false;

                        this.Container.Resolve<IEventAggregator>().GetEvent<UpdateTreeEvent>().Publish(new UpdateTreeEventArgs
                        {
                            Action = OperationEnum.Load,
                            Category = FormCategory.ModifyHeatExchanger
                        });
                        this.Container.Resolve<IEventAggregator>().GetEvent<UITreeNodeSelectionEvent>().Publish(new UITreeNodeSelectionArgs
                        {
                            NodeKey = _uiTreeNodekey,
                            State = new object[] { true }
                        });

                        this.Container.Resolve<IEventAggregator>().GetEvent<WorkflowControlStateEvent>().Publish(
                            new WorkflowControlStateArgs()
                            {
                                State = (_scenarioCounter > 1) ? ObjectState.DISABLE : ObjectState.IDLE,
                                ControlType = WorkflowControl.HeatExchanger
                            }

                            );
                        // "heatexchanger1" is a start key, so a fresh modal progress window
                        // replaces any existing one.
                        ShowProcessProgress("heatexchanger1");

                    },

                    e =>

                        _isScenarioNodeSelected &
                        !_disableModifyHeatExchanger &&
                        _isLoadedReadyForHXNet && !_disableRetrofitOpers
                    );

                return _modifyXchangerCommand;
            }
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="arg"></param>
        private void ShowProcessProgress(object arg)
        {
            // A plain string argument equal to one of the four start keys, ignoring case, drops
            // the current window reference so a new window is built below. Any other argument
            // reuses the existing window.
            if (_progress != null)
            {
                if (arg != null && (!(arg is object[])) && arg != null)
                {
                    if (string.Compare(arg.ToString(), "analyzer", StringComparison.CurrentCultureIgnoreCase) == 0 ||
                        string.Compare(arg.ToString(), "heatexchanger1", StringComparison.CurrentCultureIgnoreCase) == 0 ||
                            string.Compare(arg.ToString(), "heatexchanger2", StringComparison.CurrentCultureIgnoreCase) == 0 ||
                                string.Compare(arg.ToString(), "heatexchanger3", StringComparison.CurrentCultureIgnoreCase) == 0)

                        _progress = null;
                }               
            }
            
            if (_progress == null)
            {
                // Even a status message builds a window when none exists, so the fields set below
                // always have a target.
                _progress = new ProcessBarWindow(60, this.Container.Resolve<IEventAggregator>());
            }

            object[] messages = arg as object[];
            // Any array of two or more elements returns at the end of this block without showing
            // the window. Only a first element of "Message" updates the window's fields.
            if (messages != null && messages.Length > 1)
            {
                if (string.Compare(messages[0].ToString(), "Message", StringComparison.CurrentCultureIgnoreCase) == 0)
                {
                    // int.Parse throws on a non-numeric status. A null solution number becomes 0,
                    // and a missing or null log file becomes an empty string. Example: {
                    // "Message", "37", "2", "run.log", "1" } gives status 37, SolutionNumber 2,
                    // LogFile "run.log" and ProgressValue 100.
                    var solutionStatus = int.Parse(messages[1].ToString());
                    _progress.SolutionNumber = messages.Length > 2 ? int.Parse((messages[2] ?? 0).ToString()) : 0;
                    _progress.SolutionFoundStatus = solutionStatus;
                    _progress.LogFile = messages.Length > 3 ? (messages[3] ?? string.Empty).ToString() : string.Empty;

                    // For these three statuses the window is not closed directly. A timer
                    // publishes a close request for the progress bar control five seconds later.
                    if (solutionStatus == 28 || solutionStatus == 7 || solutionStatus == 31)
                    {
                        var progressShowTimer = new DispatcherTimer();
                        progressShowTimer.Interval = new TimeSpan(0, 0, 5);
                        // The tick handler stops its own timer first, so the close request is
                        // published once.
                        progressShowTimer.Tick += (sender, e) =>
                            {
                                (sender as DispatcherTimer)?.Stop();
                                this.Container.Resolve<IEventAggregator>().GetEvent<WorkflowControlStateEvent>().Publish(new WorkflowControlStateArgs()
                                {
                                    State = "close",
                                    ControlType = WorkflowControl.ProgressBar
                                });
                            };
                        progressShowTimer.Start();
                        return;
                    }

                    if (solutionStatus == 37)
                    {
                        long current;
                        if (messages.Length > 4 && messages[4] != null && long.TryParse(messages[4].ToString(), out current))
                        {
                            // The parsed value is multiplied by 100 before the cast. An element of
                            // "1" gives 100, and a missing or unparsable element leaves
                            // ProgressValue unchanged.
                            _progress.ProgressValue = (int)(current * 100);
                        }
                    }
                    else if (solutionStatus != 36)
                    {
                        // Every status other than 36 and 37 that reaches here asks the tree to
                        // recolor the node held in _uiTreeNodekey.
                        this.Container.Resolve<IEventAggregator>().GetEvent<UpdateTreeEvent>().Publish(new UpdateTreeEventArgs
                        {
                            Action = OperationEnum.NodeColor,
                            State = _uiTreeNodekey
                        });

                    }
                }
                return;
            }

            if (arg != null)
            {
                // A plain argument such as "heatexchanger3" becomes the window title.
                _progress.WindowTitle = arg.ToString();
            }
            // Centers the progress window over this window. For example, Left 100, ActualWidth
            // 1000 and a progress Width of 400 give a Left of 400.
            _progress.Left = this.Left + (this.ActualWidth - _progress.Width) / 2;
            _progress.Top = this.Top + (this.ActualHeight - _progress.Height) / 2;
            // ShowDialog is modal, so the caller, including the exchanger commands, blocks until
            // the window closes.
            _progress.ShowDialog();
        
        }
        /// <summary>
        /// 
        /// </summary>
        private void CloseProcessProgress()
        {
            if (_progress != null)
                _progress.Close();
            // The reference is cleared even when it was already null, so the next
            // ShowProcessProgress call always builds a new window.
            _progress = null;
        }
        #endregion


        public ICommand RetrofitReprotCommand
        {
            get
            {
                if (_retrofitReportCommand == null)
                {
                    _retrofitReportCommand = new DelegateCommand<object>(arg =>
                        { return; });
                }
                return _retrofitReportCommand;
            }
        }

        public ICommand CrossPinchReportCommand
        {
            get
            {
                if (_crossPinchCommand == null)
                {
                    _crossPinchCommand = new DelegateCommand<object>(
                       arg =>
                       {
                           return;
                       }
                       );
                }
                return _crossPinchCommand;
            }
        }

        public ICommand ViewCopyIndepentlyCommand
        {
            get
            {
                return new DelegateCommand<object>(
                  arg =>
                  {
                      string fileName = string.Empty;
                      try
                      {
                          ApwnDocument currentDoc = _activeDocument;
                          if (currentDoc == null || currentDoc.Case == null || string.IsNullOrEmpty(currentDoc.Case.CaseFullFilePath))
                          {
                              MessageBox.Show(string.Format(CultureInfo.CurrentCulture, ApwnResources.EnergyAnalysis_NoWritePermission,
                                  string.Empty), SystemEnvironment.ApplicationName, MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK);
                              return;
                          }

                          fileName = currentDoc.Case.CaseFullFilePath;
                          // Write permission is tested by creating and then deleting a temporary file
                          // next to the case file. Any IO or permission failure lands in the catch
                          // block.
                          string tempFilePath = Path.Combine(Path.GetDirectoryName(fileName), Path.GetRandomFileName());
                          // FileMode.CreateNew throws if the file already exists. With a random
                          // name that is unlikely, so an exception here points to a missing
                          // directory or missing rights.
                          new FileStream(tempFilePath, FileMode.CreateNew).Dispose();
                          File.Delete(tempFilePath);
                      }
                      catch
                      {

                          // The warning names the parent directory of the case file, which is
                          // where the probe file was attempted.
                          MessageBox.Show(string.Format(
                              CultureInfo.CurrentCulture, ApwnResources.EnergyAnalysis_NoWritePermission, Directory.GetParent(fileName).FullName),
                              SystemEnvironment.ApplicationName, MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK);
                          return;
                      }

                      // The prompt is shown only until the user ticks its never-show-again option.
                      // That choice is saved only when the dialog is accepted.
                      if (!SystemEnvironment.ApplicationSettings.EnergyAnalyzerIndependencyInstanceDialog)
                      {
                          var energyAnalysisDialog = new OpenFileDialog(SystemEnvironment.ApplicationName);

                          var result = energyAnalysisDialog.ShowDialog();
                          if (result.HasValue && result.Value)
                          {
                              // A cancelled dialog skips the snapshot entirely.
                              StartEnergyAnalysis.Snapshoot();
                              SystemEnvironment.ApplicationSettings.EnergyAnalyzerIndependencyInstanceDialog = energyAnalysisDialog.IsNeverShowAgain;
                          }
                      }
                      else
                      {
                          StartEnergyAnalysis.Snapshoot();
                      }
                  },
                  e =>
                  {
                      // CanExecute repeats the same write probe, so each evaluation creates and
                      // deletes a file next to the case. Any failure, or no case path, disables
                      // the command.
                      try
                      {
                          string fileName = string.Empty;
                          ApwnDocument currentDoc = _activeDocument;
                          if (currentDoc == null
                              || currentDoc.Case == null
                              || string.IsNullOrEmpty(currentDoc.Case.CaseFullFilePath))
                          {
                              return false;
                          }
                     
                          fileName = currentDoc.Case.CaseFullFilePath;
                          string tempFilePath = Path.Combine(Path.GetDirectoryName(fileName), Path.GetRandomFileName());
                          new FileStream(tempFilePath, FileMode.CreateNew).Dispose();
                          File.Delete(tempFilePath);
                          return true;
                      }
                      catch
                      {
                          return false;
                      }
                  });

            }
        }

        void BS_Click(object sender, RoutedEventArgs e)
        {
            // The control panel is shown before the script command is sent.
            this.ExecuteShowControlPanelCommand(null);
            EOScript.EOCommand("OMMF");
        }

        void MS_Click(object sender, RoutedEventArgs e)
        {
            this.ExecuteShowControlPanelCommand(null);
            EOScript.EOCommand("OOMF");
        }

        public void UpdateRecentCases()
        {
            // Runs only in the properties-only product mode, and only while that application menu
            // is visible.
            if (SystemEnvironment.IsAspenProperties && AspenPropertiesApplicationMenu.Visibility == Visibility.Visible)
            {
                ApplicationMenu ApplicationMenu = AspenPropertiesApplicationMenu;
                System.Collections.Specialized.StringCollection files = SystemEnvironment.MostRecentlyUsedFiles;
                // A null or empty list leaves the existing recent items in place. Otherwise the
                // menu is cleared and refilled.
                if (files != null && files.Count > 0)
                {
                   ApplicationMenu.RecentItems.Clear();
                   int count = 0;
                   const int maxRecentFiles = 16;
                   ButtonTool bt;
                    foreach (var filename in files)
                    {
                        // Empty or missing paths are skipped and do not count toward the limit of
                        // 16 buttons.
                        if (filename != null && !filename.Equals(string.Empty) && File.Exists(filename))
                        {
                            bt = new ButtonTool()
                            {
                                // Update the tab caption. Only used to show the file name
                                Caption = Path.GetFileName(filename).Replace("_", "__"),
                                // Hold the file path in the tooltip. Used by Open command
                                ToolTip = filename
                            };
                            bt.Click += new RoutedEventHandler(RecentCase_Clicked);
                            ApplicationMenu.RecentItems.Add(bt);
                            // The count rises only for files that get a button, so at most 16
                            // buttons are added.
                            if (++count == maxRecentFiles)
                            {
                                break;
                            }
                        }
                    }
                }
            }
        }


        void ApplicationMenu2010_Loaded(object sender, RoutedEventArgs e)
        {
            // Each grid is rebuilt in its own try block, so a failure in one grid does not stop
            // the others from being rebuilt or SetShortcutFunction from running.
            try
            {
                if (gridNew.Children.Count > 0)
                {
                    // Each FileMenuControl child is cleared before the grid drops it.
                    foreach (var ch in gridNew.Children)
                    {
                        var fileControl = ch as BelneLia.Engineering.Controls.FileMenu.FileMenuControl;
                        if (fileControl != null)
                            fileControl.Clear();
                    }
                    gridNew.Children.Clear();
                }
                // CreateOpenMenuItemControl is async void, so the catch around it only sees
                // exceptions thrown before its first await.
                CreateNewMenuItemControl();
            }
            catch (Exception)
            {
            }
            try
            {
                if (gridOpen.Children.Count > 0)
                {
                    foreach (var ch in gridOpen.Children)
                    {
                        var fileControl = ch as BelneLia.Engineering.Controls.FileMenu.FileMenuControl;
                        if (fileControl != null)
                            fileControl.Clear();
                    }
                    gridOpen.Children.Clear();
                }
                CreateOpenMenuItemControl();
            }
            catch (Exception)
            {
            }
            try
            {
                if (_gridTool.Children.Count > 0)
                {
                    foreach (var ch in _gridTool.Children)
                    {
                        var fileControl = ch as BelneLia.Engineering.Controls.FileMenu.FileMenuControl;
                        if (fileControl != null)
                            fileControl.Clear();
                    }
                    _gridTool.Children.Clear();
                }
                CreateToolMenuItemControl();
            }
            catch (Exception)
            {
            }
            try
            {
                if (_gridPrint.Children.Count > 0)
                {
                    foreach (var ch in _gridPrint.Children)
                    {
                        var fileControl = ch as BelneLia.Engineering.Controls.FileMenu.FileMenuControl;
                        if (fileControl != null)
                            fileControl.Clear();
                    }
                    _gridPrint.Children.Clear();
                }
                CreatePrintMenuItemControl();
            }
            catch (Exception)
            {
            }
            SetShortcutFunction();
        }

        private void CreatePrintMenuItemControl()
        {
            // The print entry is enabled only with an active document, but its control is added to
            // the grid in either case.
            if (HasActiveDocument(null))
            {
                PrintMenuItem.IsEnabled = true;
            }
            else
            {
                PrintMenuItem.IsEnabled = false;
            }
            var printControl = PlusFileMenu.CreatePrintMenuItemControl(this);
            _gridPrint.Children.Add(printControl);

        }
        private void CreateNewMenuItemControl()
        {
            var newControl = PlusFileMenu.CreateNewMenuItemControl(this);

            gridNew.Children.Add(newControl);

        }

        private void CreateToolMenuItemControl()
        {
            // The tools entry follows the same rule as print: enabled only with an active
            // document, while its control is always added.
            if (HasActiveDocument(null))
            {
                tools.IsEnabled = true;
            }
            else
            {
                tools.IsEnabled = false;
            }
            var toolControl = PlusFileMenu.CreateToolMenuItemControl(this);
            _gridTool.Children.Add(toolControl);
            
        }

        private async void CreateOpenMenuItemControl()
        {
            var opencontrol = new BelneLia.Engineering.Controls.FileMenu.FileMenuControl();
            var items = PlusFileMenu.CreateOpenMenuItemControl(this);
            opencontrol.SetData(items);
            foreach (var item in items)
            {
                // Only the item with Uid "OpenCaseTabControl" gets example and training entries.
                // They are added at Background priority, after the menu has been built.
                if (string.Equals(item.Uid, "OpenCaseTabControl"))
                {
                    // Awaiting the dispatcher operation finishes when the async lambda reaches its
                    // first await, not when both lists are filled.
                    await this.Dispatcher.BeginInvoke(new Action(async () =>
                    {
                        await PlusFileMenu.AddExampleItems(item);
                        await PlusFileMenu.AddTrainingItems(item);

                    }), DispatcherPriority.Background);
                }
            }
            // The grid is cleared again here because this runs after the awaits above.
            gridOpen.Children.Clear();
            gridOpen.Children.Add(opencontrol);
        }

        public void OpenDefaultFileMenu()
        {
            // ApplicationIdle priority defers opening until the dispatcher has finished pending
            // work, then selects the Open tab.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                ApplicationMenu2010.IsOpen = true;
                ApplicationMenu2010.SelectedTabItem = FileOpen;
            }), DispatcherPriority.ApplicationIdle);
        }

        public void OpenNewFileMenu()
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                ApplicationMenu2010.IsOpen = true;
                ApplicationMenu2010.SelectedTabItem = FileNew;
            }), DispatcherPriority.ApplicationIdle);
        }
  
        private void RecentCase_Clicked(object sender, RoutedEventArgs e)
        {
            // The path comes from the tooltip set in UpdateRecentCases.
            var clickedFileName = (sender as ButtonTool).ToolTip as string;
            var thisApp = Application as ApwnApplication;
             // A file deleted since the list was built produces a warning titled with the product
             // name for the current mode, and nothing is opened.
             if (clickedFileName != null && !System.IO.File.Exists(clickedFileName))
                    {
                      
                        string productname = ApwnResources.LanroVex;
                        if (MMVersionHelper.MVIsAspenProperties())
                        {
                            productname = ApwnResources.LanroVexProperties;
                        }

                        MMMessageBox.Show(
                            this,
                            string.Format(ApwnResources.InvalidFile, clickedFileName),
                            productname,
                            MMMessageBoxButton.OK,
                            MMMessageBoxImage.Warning);

                        return;
                    }
                    else if (thisApp != null)
                    {
                        // The path is passed only when the application's open command reports it
                        // can run.
                        if (thisApp.FileOpenCommand.CanExecute(null))
                        {
                            thisApp.FileOpenCommand.Execute(clickedFileName);
                        }
                    
                    }
         }

        #region

        public void CloseApplicationMenu()
        {
            if (ApplicationMenu2010 != null && ApplicationMenu2010.IsOpen)
            {
                ApplicationMenu2010.IsOpen = false;
                
                // Showing, focusing and closing a 1 by 1 window moves focus away from the closed
                // menu.
                var win = new Window() { Height = 1, Width = 1 };
                win.Show();
                win.Focus();
                win.Close();
            }
        }

        private void OnEOVariableQueryCanExecuteEvent(EOVariableQueryCanExecuteEventArgs e)
        {
            // The presenter is resolved on each event. If none is registered, the event arguments
            // are left as they were.
            var oEOVariableListPresenter = CxvUnityContainerExtensions.TryResolve<IEOVariableListPresenter>(UnityContainer);
            if (oEOVariableListPresenter != null)
            {
                e.CanExecute = oEOVariableListPresenter.CanExecuteListVariables(e.EditBrowse.Editor);
            }
        }

        private void OnEOVariableListingEvent(EOVariableListingEventArgs e)
        {
            var oEOVariableListPresenter = CxvUnityContainerExtensions.TryResolve<IEOVariableListPresenter>(UnityContainer);
            if (oEOVariableListPresenter != null)
            {
                e.DialogResult = oEOVariableListPresenter.ExecuteListVariables(e.EditBrowse.Editor);
            }
        }

        private void OnHybridVariableListingEvent(HybridVariableListingEventArgs e)
        {
            // Works like the EO listing handler but resolves the hybrid presenter, leaving
            // DialogResult untouched when none is registered.
            var oHybridVariableListPresenter  = CxvUnityContainerExtensions.TryResolve<IHybridVariableListPresenter>(UnityContainer);
            if (oHybridVariableListPresenter != null)
            {
                e.DialogResult = oHybridVariableListPresenter.ExecuteListVariables(e.EditBrowse.Editor);
            }
        }

        private void OnEOModeChanged(EOModeChangedEventArgs e)
        {
            // Mode changes are forwarded only when the application has an active ApwnDocument;
            // otherwise they are dropped.
            var app = Application as ApwnApplication;
            if (app != null)
            {
                var doc = app.ActiveDocument as ApwnDocument;
                if (doc != null)
                {
                    doc.OnEOModeChanged(e.Scope, e.Mode);
                }
            }
        }

        private void OnEOObjective(EOObjectiveEventArgs e)
        {
            var app = Application as ApwnApplication;
            if (app != null)
            {
                var doc = app.ActiveDocument as ApwnDocument;
                if (doc != null)
                {
                    doc.OnEOObjective(e);
                }
            }
        }

        private void OnEOScope(EOScopeEventArgs e)
        {
            // Scope events are ignored entirely in the properties-only mode.
            if (SystemEnvironment.IsAspenProperties)
            {
                return;
            }

            var app = Application as ApwnApplication;
            if (app != null)
            {
                var doc = app.ActiveDocument as ApwnDocument;
                if (doc != null)
                {
                    doc.OnEOScope(e.Operation, e.Name1, e.Name2);
                }
            }
        }

        private void EoImport_Click(object sender, RoutedEventArgs e)
        {
            // The application menu is closed before the import wizard opens.
            CloseApplicationMenu();
            var i = EoVariableIOHelp.GetLocalHost();
            var oDlgDriver = new DialogDriver();
            // The imported event is published only when the wizard returns a positive value and an
            // event aggregator exists.
            if (oDlgDriver.ShowEOExportWzd(GetWindow(this), ApwnResources.NavigatorPane_ContextMeu_ImportEOVar, "root", i, 1, 1) > 0)
            {
                if (EventAggregator != null)
                    EventAggregator.GetEvent<EOVariableImportedEvent>().Publish(new EOVariableImportedEventArgs());
            }

        }

        private void EoExport_Click(object sender, RoutedEventArgs e)
        {
            var i = EoVariableIOHelp.GetLocalHost();
            var oDlgDriver = new DialogDriver();
            oDlgDriver.ShowEOExportWzd(GetWindow(this), ApwnResources.NavigatorPane_ContextMeu_ExportEOVar, "root", i, 0, 1);


        }
        private void import_Opened(object sender, RoutedEventArgs e)
        {
            // Availability is recomputed each time the submenu opens, so it reflects the current
            // state rather than the state at load.
            EoImport.IsEnabled = EoVariableIOHelp.CanEoVariableIO();
        }

        private void export_Opened(object sender, RoutedEventArgs e)
        {
            EoExport.IsEnabled = EoVariableIOHelp.CanEoVariableIO();
        }
        #endregion

        #region PSV
        public ICommand PressureReliefCommand
        {
            get
            {
                // Created once and cached, unlike the exchanger commands. Its availability is the
                // value of CanGoToPSVEnvironment.
                if (_pressureReliefCommand == null)
                {
                    _pressureReliefCommand = new DelegateCommand<object>(
                        ExecutePressureReliefCommand,
                        CanExecutePressureReliefCommand);
                }
                return _pressureReliefCommand;
            }
        }

        private void ExecutePressureReliefCommand(object arg)
        {
            this.NavigateTo(NavigationGroupKeys.PSVPlusGroup, null);
        }

        private bool CanExecutePressureReliefCommand(object arg)
        {
            return this.CanGoToPSVEnvironment;
        }

        public Boolean IsPSVGroupEnabled
        {
            get
            {
                var APPdocument = Application as ApwnApplication;
                if (APPdocument != null)
                {
                    IApwnDocument doc = APPdocument.ActiveDocument;
                    // Optimization mode enables the group even when CanGoToPSVEnvironment would be
                    // false.
                    if (doc != null && doc.ActiveMode == ProblemModes.Optimization)
                    {
                        return true;
                    }
                }
                return this.CanGoToPSVEnvironment;
               
            }
        }
        public Boolean CanGoToPSVEnvironment
        {
            get
            {
                bool isEnable = false;
                // True only with an active document whose current flowsheet is not a batch-process
                // flowsheet.
                if (this._activeDocument != null && !ApwnFlowsheetControl.IsFlowsheetBatchProcess(this._activeDocument.Case, this._activeDocument.CurrentFlowsheetPath))
                {
                    isEnable = true;
                }
               return isEnable;
            }
        }

        private bool EnterPSVWhenResultsAvailableWithErrors()
        {
            // When the status is anything other than results available with errors, this returns
            // true without a prompt. Otherwise it returns true only when the user answers Yes.
            return !SimulationStatus.RESULTS_AVAILABLE_WITH_ERRORS_FIMMTOP.Equals(StatusText) ||
                    MMMessageBox.Show(
                        this,
                        ApwDlgRes.EnterPSVWarning,
                        MMVersionHelper.MVGetI18nProductNameM(),
                        MMMessageBoxButton.YesNo,
                        MMMessageBoxImage.Warning) == MMMessageBoxResult.Yes;
        }
 
        #endregion

    }
}
