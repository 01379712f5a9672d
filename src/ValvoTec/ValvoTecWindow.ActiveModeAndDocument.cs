/*
 * Keeps the main window in step with the active document and its problem mode. When the
 * application's active document changes, apwnApp_ActiveDocumentChanged clears state tied to the
 * old document and stores the new one. It then queues SetupForActiveMode, refreshes the enablement
 * of every cached command, and builds or removes the check-status button and process-info items in
 * the status bar. OnActiveModeChanged selects the navigator group for the new mode, shows or hides
 * the status bar item at index 2 and the process-info items, and publishes whether the dashboard
 * should show. It also queues the event for batch plot updates. The status bar helpers share
 * _txtProcessInfo and its two separators, and only touch them once all three exist. The
 * default-layout methods and the ribbon visibility handlers move the user to the screen or ribbon
 * tab that suits a mode.
 */
namespace ValvoTec
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Automation.Peers;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;
    using System.Windows.Interop;
    using System.Windows.Media;
    using System.Windows.Threading;
    using Belnelia.EnergyAnalysis.ClassLibrary;
    using Belnelia.EnergyAnalysis.Integration;
    using Belnelia.ExchangerDesign.Infrastructure;
    using BelneLia.ActivationDashboard.Infrastructure;
    using BelneLia.ActivationDashboard.Infrastructure.Contracts;
    using BelneLia.AspenCxs;
    using BelneLia.AspenCxs.CxsViewModel;
    using BelneLia.Adb.AdsAccessor;
    using BelneLia.LanroVex.Infrastructure;
    using BelneLia.LanroVex.Infrastructure.Events;
    using BelneLia.LanroVex.Localization;
    using BelneLia.LanroVex.Modules.ApwnApplication;
    using BelneLia.LanroVex.Modules.ApwnDialogs;
    using BelneLia.LanroVex.Modules.SpecChemPlot;
    using BelneLia.LanroVex.UnmanagedWrapper;
    using BelneLia.LanroVex.WpfSimdll;
    using BelneLia.CommonShell.Controls.Startup;
    using BelneLia.EquipmentAnalysis.Infrastructure;
    using BelneLia.EquipmentAnalysis.UserInterface;
    using BelneLia.InContextGuidance.ExchangeIntegration;
    using BelneLia.Visualisation.CommonShell;
    using BelneLia.Visualisation.CommonShell.Infrastructure.Wpf;
    using BelneLia.Visualisation.Controls.Support;
    using BelneLia.Visualisation.Controls.Support.Commands;
    using FrameworkApp = System.Windows.Application;
    using Infragistics.Windows.Ribbon;
    using Infragistics.Windows.Ribbon.Events;
    using Microsoft.Practices.Composite.Modularity;
    using Microsoft.Practices.Composite.Presentation.Commands;
    using Microsoft.Practices.Composite.Presentation.Events;
    using Microsoft.Practices.Unity;
    using ValvoTec.Infrastructure;
    using System.ComponentModel;
    using BelneLia.Visualisation.CommonShell;
    using Microsoft.Practices.Composite.Events;
    using System.Windows.Markup;
using Belnelia.EnergyAnalysis.UserInterface;
using BelneLia.ActivationDashboard.Infrastructure.Events;

    /// <summary>
    /// Interaction logic for ValvoTecWindow.xaml
    /// </summary>
    public partial class ValvoTecWindow : CommonShellWindow, IDialogManager, INotifyPropertyChanged, IComponentConnector
    {
        /// <summary>
        /// Resolves the application wrapper from this container first and falls back to the parent
        /// container only when that lookup fails and a parent exists. If neither container
        /// registers one, the method returns without doing anything. Otherwise it syncs simulator
        /// units and then starts the wrapper on the active case file, so _activeDocument and its
        /// Case must be non-null by then.
        /// </summary>
        private void SyncChangesToEnergyAnalysisComponent()
        {
            IApplicationWrapper applicationWrapper = this.Container.TryResolve<IApplicationWrapper>();
            if (applicationWrapper == null && this.Container.Parent != null)
            {
                applicationWrapper = this.Container.Parent.TryResolve<IApplicationWrapper>();
            }

            if (applicationWrapper == null)
            {
                return;
            }

            // Unit sync runs before Start, and Start receives the case file path of the current
            // document with false as its second argument.
            applicationWrapper.SyncWithSimulatorUnits();
            applicationWrapper.Start(this._activeDocument.Case.CaseFilePath, false);
        }

        /// <summary>
        /// The properties layout opens the Components.Specifications screen inside the properties
        /// navigation group with default show options.
        /// </summary>
        private void OnDefaultPropertiesLayout()
        {
            this.NavigateTo(NavigationGroupKeys.PropertiesGroup, "Components.Specifications", new ShowScreenOptions());
        }

        /// <summary>
        /// Reuses an existing flowsheet pane when FindNamedPaneScreen finds one, and otherwise runs
        /// the flowsheet command with a null argument to create it. In both cases the model library
        /// palette is opened afterwards.
        /// </summary>
        private void OnDefaultSimulationLayout()
        {
            ScreenContentControl screen = this.FindNamedPaneScreen(ScreenFactoryKeys.FlowsheetScreenFactory);
            if (screen == null)
            {
                this.ExecuteFlowsheetCommand(null);
            }
            else
            {
                this.ActivateScreen(screen);
            }

            this.OpenModelLibraryPalette();
        }

        private void OnDefaultEnergyAnalysisLayout()
        {
            // Resolve is used here rather than TryResolve, and the null check below decides
            // whether the name lists are refreshed before the ribbon tab and navigation change.
            var cxsCase = this.Container.Resolve<CxsCase>();
            var ParamsData = this.Container.Resolve<HYSYSParameters>();

            if (ParamsData != null && cxsCase != null)
            {
                // InvokeAction returns one semicolon-separated string that is split into an array.
                // For example, "FS1;FS2" gives two flowsheet names, while an empty string gives
                // one empty entry.
                var names = (cxsCase.InvokeAction("Top.appModelV8.Energy Analysis", "GetEASubflowsheets") as string).Split(';');
                ParamsData.FlowsheetsName = names;
                // Utility names come from the same action target and are split the same way, then
                // stored on the parameters object next to the flowsheet names.
                var utnames = (cxsCase.InvokeAction("Top.appModelV8.Energy Analysis", "GetEAUtilityNames") as string).Split(';');
                ParamsData.UtilityNames = utnames;
            }

            // After the names are stored, the EnergyAnalysisHome ribbon tab is selected, the view
            // navigates to Project 1.Setup in the energy analysis group, and the energy analysis
            // button state is refreshed.
            this.SetRibbonSelectedTab("EnergyAnalysisHome");
            NavigateTo(NavigationGroupKeys.EnergyAnalysisGroup, "Project 1.Setup");

            UpdateEnergyAnalysisButton();
        }

        /// <summary>
        /// Returns true only for a fresh launch, meaning not reattaching to an existing session,
        /// that was started by create-new or open-file. An existing session always gives false,
        /// even when a launch flag is also set.
        /// </summary>
        private bool ShouldDisplayStartPageOrExchangePageOnTop()
        {
            if (!SystemEnvironment.IsOpenFromExistingSession)
            {
                if (SystemEnvironment.IsLaunchedByCreateNew || SystemEnvironment.IsLaunchedByOpenFile)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Unlike ShouldDisplayStartPageOrExchangePageOnTop, this also returns true for an existing
        /// session, because any one of the three flags is enough.
        /// </summary>
        private bool IsLaunchingToOpenCaseDirectly()
        {
            bool result = false;
            if (SystemEnvironment.IsOpenFromExistingSession || SystemEnvironment.IsLaunchedByCreateNew || SystemEnvironment.IsLaunchedByOpenFile)
            { 
                result = true; 
            }

            return result;
        }

        private void OpenModelLibraryPalette()
        {
            // TryResolve makes a missing presenter a silent no-op instead of an error.
            IModelLibraryPresenter modelLibraryView = this.UnityContainer.TryResolve<IModelLibraryPresenter>();
            if (modelLibraryView != null)
            {
                modelLibraryView.ShowModelLibraryPalette();
            }
        }

        /// <summary>
        /// Records the new mode before any of the following calls run. Four modes have their own
        /// branch: PropertiesTab, EnergyAnalysis, InputMode and PSVPlus. Any other mode skips the
        /// branches but still updates the menu, hides the dashboard and enqueues the event.
        /// </summary>
        private void OnActiveModeChanged(ActiveModeChangedEventArg arg)
        {
            this.DocumentActiveMode = arg.NewMode;
            if (arg.NewMode == ProblemModes.PropertiesTab)
            {
                // FirstOrDefault lets a missing navigator group be skipped. IsSelected is assigned
                // only when it is false, so an already selected group is left untouched.
                NavigatorView propertiesGroup = this.NavigatorBar.NavigatorViews.FirstOrDefault(view => view.Key == NavigationGroupKeys.PropertiesGroup);
                if (propertiesGroup != null && !propertiesGroup.IsSelected)
                {
                    propertiesGroup.IsSelected = true;
                }

                ////reset the status bar type
                if (StatusBar.Items.Count > 2 && StatusBar.Items[2] is System.Windows.Controls.ContentControl)
                {
                    ((ContentControl)StatusBar.Items[2]).Visibility = System.Windows.Visibility.Visible;
                }

                // Properties mode collapses the process-info items, while the status bar item at
                // index 2 stays visible.
                UpdateProcessStatusVisibility(Visibility.Collapsed);
            }
            else if (arg.NewMode == ProblemModes.EnergyAnalysis)
            {
                // Energy analysis mode selects its own navigator group and, further down,
                // collapses both the item at index 2 and the process-info items.
                NavigatorView energyAnalysisGroup = this.NavigatorBar.NavigatorViews.FirstOrDefault(view => view.Key == NavigationGroupKeys.EnergyAnalysisGroup);
                if (energyAnalysisGroup != null && !energyAnalysisGroup.IsSelected)
                {
                    energyAnalysisGroup.IsSelected = true;
                }
                // Selecting the EnergyAnalysisHome ribbon tab is queued on the current thread's
                // dispatcher, so it runs after this handler returns rather than inline.
                Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)
                delegate()
                {
                    if (!EnergyAnalysisHome.IsSelected)
                        EnergyAnalysisHome.IsSelected = true;
                });

                
                ////reset the status bar type
                if (StatusBar.Items.Count > 2 && StatusBar.Items[2] is System.Windows.Controls.ContentControl)
                {
                    ((ContentControl)StatusBar.Items[2]).Visibility = System.Windows.Visibility.Collapsed;
                }

                UpdateProcessStatusVisibility(Visibility.Collapsed);
            }
            else if (arg.NewMode == ProblemModes.InputMode)
            {
                // Input mode is the only branch that asks for the process-info items to be visible
                // and keeps the item at index 2 visible.
                NavigatorView simulationGroup = this.NavigatorBar.NavigatorViews.FirstOrDefault(view => view.Key == NavigationGroupKeys.SimulationGroup);
                if (simulationGroup != null && !simulationGroup.IsSelected)
                {
                    simulationGroup.IsSelected = true;
                }

                ////reset the status bar type
                if (StatusBar.Items.Count > 2 && StatusBar.Items[2] is System.Windows.Controls.ContentControl)
                {
                    ((ContentControl)StatusBar.Items[2]).Visibility = System.Windows.Visibility.Visible;
                }

                // Even with Visible requested, UpdateProcessStatusVisibility still collapses the
                // items when the process-info text is blank.
                UpdateProcessStatusVisibility(Visibility.Visible);
            }
            else if (arg.NewMode == ProblemModes.PSVPlus)
            {
                // PSVPlus mode selects its navigator group and collapses the item at index 2, in
                // the same way as energy analysis mode.
                NavigatorView pSVPlusGroup = this.NavigatorBar.NavigatorViews.FirstOrDefault(view => view.Key == NavigationGroupKeys.PSVPlusGroup);
                if (pSVPlusGroup != null && !pSVPlusGroup.IsSelected)
                {
                    pSVPlusGroup.IsSelected = true;
                }

                ////reset the status bar type
                if (StatusBar.Items.Count > 2 && StatusBar.Items[2] is System.Windows.Controls.ContentControl)
                {
                    ((ContentControl)StatusBar.Items[2]).Visibility = System.Windows.Visibility.Collapsed;
                }

                // The PSV messager is resolved and initialized every time PSVPlus mode is entered,
                // not just the first time.
                IPSVMessager psvMessager = this.UnityContainer.Resolve<IPSVMessager>();
                if (psvMessager != null)
                {
                    psvMessager.Initialize();
                }

                UpdateProcessStatusVisibility(Visibility.Collapsed);
            }

            // UpdateMenu runs after every branch-specific change has been applied.
            this.UpdateMenu();

                       
            // The dashboard is shown only in InputMode. Every other mode, including modes with no
            // branch above, publishes false.
            if (arg.NewMode == ProblemModes.InputMode)
                this.UnityContainer.Resolve<IEventAggregator>().GetEvent<ShowOrHideDashboardEvent>().Publish(new ShowOrHideDashboardEventArgs(true));
            else
                this.UnityContainer.Resolve<IEventAggregator>().GetEvent<ShowOrHideDashboardEvent>().Publish(new ShowOrHideDashboardEventArgs(false));
            

            // Every mode change is queued into BatchPlotUpdateBacklog for later plot processing,
            // whatever the mode is.
            BatchPlotUpdateBacklog.Enqueue(arg);
            
                       
        }

         /// <summary>
         /// Does nothing when there is no active document. If the Home tab becomes visible while
         /// PropertiesHome is selected, the ribbon switches to Home. If it becomes hidden while
         /// Home, Economics, Dynamics or Equation_Oriented is selected, selecting PropertiesHome is
         /// queued instead.
         /// </summary>
         private void HomeTab_IsVisibleChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            
            if (this._activeDocument == null)
            {
                return;
            }

            // The as-cast yields null when the new value is not a bool, and then both branches are
            // skipped.
            Nullable<bool> ribbonVisibilityIsBool = e.NewValue as Nullable<bool>;
            if (this.xamRibbon.SelectedTab != null)
            {
                if (ribbonVisibilityIsBool != null && ribbonVisibilityIsBool.Value && ((FrameworkElement)this.xamRibbon.SelectedTab).Name == "PropertiesHome")
                {
                    this.SetRibbonSelectedTab("Home");
                }
                else if (ribbonVisibilityIsBool != null && !ribbonVisibilityIsBool.Value)
                {
                    if (((FrameworkElement)this.xamRibbon.SelectedTab).Name == "Home" || ((FrameworkElement)this.xamRibbon.SelectedTab).Name == "Economics" || ((FrameworkElement)this.xamRibbon.SelectedTab).Name == "Dynamics"
                        || ((FrameworkElement)this.xamRibbon.SelectedTab).Name == "Equation_Oriented")
                    {
                        // Selection is posted through the dispatcher, so it happens after the
                        // current visibility change has finished.
                        this.Dispatcher.BeginInvoke(new Action(this.SelectPropertiesHome));
                    }
                }
            }
        }

         /// <summary>
         /// When the PropertiesHome tab becomes visible while Economics is selected, the ribbon
         /// switches to PropertiesHome. Unlike HomeTab_IsVisibleChanged, this handler does not
         /// check for an active document.
         /// </summary>
         private void PropertiesHomeTab_IsVisibleChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            Nullable<bool> ribbonVisibilityIsBool = e.NewValue as Nullable<bool>;
            if (this.xamRibbon.SelectedTab != null && ribbonVisibilityIsBool != null && ribbonVisibilityIsBool.Value && ((FrameworkElement)this.xamRibbon.SelectedTab).Name == "Economics")
            {
                this.SetRibbonSelectedTab("PropertiesHome");
            }
        }

        /// <summary>
        /// A parameterless wrapper, so it can be passed to Dispatcher.BeginInvoke as an Action.
        /// </summary>
        private void SelectPropertiesHome()
        {
            this.SetRibbonSelectedTab("PropertiesHome");
        }

        /// <summary>
        /// Hides the check-status button, shows the reloading text on a transparent background and
        /// drops the app model watch. _btnViewStatus must already exist, which
        /// apwnApp_ActiveDocumentChanged ensures while a document is active.
        /// </summary>
        public void setStatusBarReloading()
        {
            this._btnViewStatus.Visibility = System.Windows.Visibility.Collapsed;
            this.StatusText = ApwnResources.Reloading;
            this.StatusTextBackground = System.Windows.Media.Brushes.Transparent;
            clearAppModelWatch();
        }

        /// <summary>
        /// The opening variant clears the status text instead, and it tolerates the check-status
        /// button not having been created yet.
        /// </summary>
        public void setStatusBarOpening()
        {
            if (null != _btnViewStatus)
            {
                this._btnViewStatus.Visibility = System.Windows.Visibility.Collapsed;
            }
            this.StatusText = string.Empty;
            this.StatusTextBackground = System.Windows.Media.Brushes.Transparent;
            clearAppModelWatch();
        }
        /// <summary>
        /// The handler is detached before Unload and the field is then nulled, so a second call is
        /// a no-op. Detaching through a new EventHandler works because delegate equality compares
        /// target and method.
        /// </summary>
        private void clearAppModelWatch()
        {
            if (null != _appModelWatch)
            {                
                _appModelWatch.ValuesChanged -= new EventHandler(_appModelWatch_ValuesChanged);
                _appModelWatch.Unload();
                _appModelWatch = null;
            }
        }
        

        // Functions related to Status bar Icon for Cancel and Check Status functions
        private void apwnApp_ActiveDocumentChanged(object sender, EventArgs e)
        {
            // State tied to the previous document, namely the watch, the provider and the accessor
            // extension state, is cleared before the new document is adopted.
            clearAppModelWatch();
            this._provider = null;
            AccessorElementExtensions.Reset();
            ApwnApplication apwnApp = base.Application as ApwnApplication;
            if (null != apwnApp)
            {
                // Because of the as-cast, an active document of another type, or no document at
                // all, leaves _activeDocument null.
                ApwnDocument document = apwnApp.ActiveDocument as ApwnDocument;
                this._activeDocument = document;
                // SetupForActiveMode is queued, so it runs after this handler finishes, including
                // the status bar construction below.
                Dispatcher.BeginInvoke(new Action(SetupForActiveMode));
                SimulationCommands.Document = apwnApp.ActiveDocument;
            }

            // Each command field that has already been created is told to re-query CanExecute for
            // the new document. Fields that are still null are skipped because their getters
            // create them on first use.
            if (_checkResultCommand != null)
            {
                _checkResultCommand.RaiseCanExecuteChanged();
            }

            if (_troubleShootingCommand != null)
            {
                _troubleShootingCommand.RaiseCanExecuteChanged();
            }

            if (_clearControlPanelCommand != null)
            {
                _clearControlPanelCommand.RaiseCanExecuteChanged();
            }

            if (_showControlPanelCommand != null)
            {
                _showControlPanelCommand.RaiseCanExecuteChanged();
            }

            if (this._showFlowsheetCommand != null)
            {
                this._showFlowsheetCommand.RaiseCanExecuteChanged();
            }

            if (this._showInputSummaryCommand != null)
            {
                this._showInputSummaryCommand.RaiseCanExecuteChanged();
            }

            if (this._reportCommand != null)
            {
                this._reportCommand.RaiseCanExecuteChanged();
            }

            if (this._groupRunModeCommand != null)
            {
                this._groupRunModeCommand.RaiseCanExecuteChanged();
            }

            if (null != this._reportCommandInPropertiesMode)
            {
                this._reportCommandInPropertiesMode.RaiseCanExecuteChanged();
            }

            if (null != this._eoreportCommand)
            {
                this._eoreportCommand.RaiseCanExecuteChanged();
            }

            if (null != this._eoactiveboundsCommand)
            {
                this._eoactiveboundsCommand.RaiseCanExecuteChanged();
            }

            if (this._historyCommand != null)
            {
                this._historyCommand.RaiseCanExecuteChanged();
            }

            // The EO sync errors command is refreshed only when there is no active document or the
            // simulation is not running.
            if (this._eoSyncErrorsCommand != null)
            {
                if ((apwnApp.ActiveDocument == null) || ((ApwnDocument)apwnApp.ActiveDocument).IsSimNotRunning)
                {
                    this._eoSyncErrorsCommand.RaiseCanExecuteChanged();
                }
            }

            if (this._showOptionsCommand != null)
            {
                this._showOptionsCommand.RaiseCanExecuteChanged();
            }

            if (null != this._navigateToCommand)
            {
                this._navigateToCommand.RaiseCanExecuteChanged();
            }

            if (this._showAnalysisFormCommand != null)
            {
                this._showAnalysisFormCommand.RaiseCanExecuteChanged();
            }

            if (null != this._variableExplorerCommand)
            {
                this._variableExplorerCommand.RaiseCanExecuteChanged();
            }

            if (this._optionsCommand != null)
            {
                this._optionsCommand.RaiseCanExecuteChanged();
            }

            if (null != this._dechemaCommand)
            {
                this._dechemaCommand.RaiseCanExecuteChanged();
            }

            if (null != this._activateEconomicsCommand)
            {
                _activateEconomicsCommand.RaiseCanExecuteChanged();
            }

            if (null != this._showTDEDialogCommand)
            {
                _showTDEDialogCommand.RaiseCanExecuteChanged();
            }

            if (null != this._analysisAzeotropeCommand)
            {
                _analysisAzeotropeCommand.RaiseCanExecuteChanged();
            }

            if (null != this._conceptTenaryCommand)
            {
                _conceptTenaryCommand.RaiseCanExecuteChanged();
            }

            // After the command refresh, the dynamics buttons are updated and change notifications
            // are raised for the two checked-state properties, so their bindings re-read them for
            // the new document.
            this.UpdateDynamicsButtons();

            this.OnPropertyChanged("AutoEvaluateCommandIsChecked");
            this.OnPropertyChanged("ActivateEconomicsCommandIsChecked");

            // This is queued at Input priority. If economics activation is checked and the command
            // can run, it is executed again for the newly active document.
            Dispatcher.BeginInvoke(DispatcherPriority.Input, (Action)(() =>
            {
                if (this.ActivateEconomicsCommandIsChecked && this.ActivateEconomicsCommand != null && this.ActivateEconomicsCommand.CanExecute(null))
                {
                    this._activateEconomicsCommand.Execute(null);
                }
            }));

            if (null != apwnApp)
            {
                ApwnDocument doc = apwnApp.ActiveDocument as ApwnDocument;

                // The check-status button is built only once, when a document first appears. Its
                // command is CheckResultCommand, and it is followed by a separator, a hidden empty
                // process-info item and a second separator, all docked right. Each separator is
                // created only if its field is null, so repeated document changes do not add
                // duplicates.
                if (null != doc && null == this._btnViewStatus)
                {
                    this._btnViewStatus = new Button();
                    this._btnViewStatus.Content = ApwnResources.ControlPanel_CheckStatus;
                    this._btnViewStatus.Command = this.CheckResultCommand;
                    this.StatusBar.Items.Add(_btnViewStatus);

                    if (null == this._txtProcessInfoSeparator1)
                    {
                        this._txtProcessInfoSeparator1 = new Separator();
                        this._txtProcessInfoSeparator1.HorizontalAlignment = HorizontalAlignment.Right;
                        this._txtProcessInfoSeparator1.Width = 2;
                        this.StatusBar.Items.Add(this._txtProcessInfoSeparator1);
                        DockPanel.SetDock(_txtProcessInfoSeparator1, Dock.Right);
                    }

                    this._txtProcessInfo = new StatusBarItem();
                    this._txtProcessInfo.Content = String.Empty;
                    this._txtProcessInfo.Visibility = System.Windows.Visibility.Collapsed;
                    this._txtProcessInfo.Foreground = new SolidColorBrush(Colors.Black);
                    this.StatusBar.Items.Add(this._txtProcessInfo);
                    DockPanel.SetDock(_txtProcessInfo, Dock.Right);

                    if (null == this._txtProcessInfoSeparator2)
                    {
                        this._txtProcessInfoSeparator2 = new Separator();
                        this._txtProcessInfoSeparator2.HorizontalAlignment = HorizontalAlignment.Right;
                        this._txtProcessInfoSeparator2.Width = 2;
                        this.StatusBar.Items.Add(this._txtProcessInfoSeparator2);
                        DockPanel.SetDock(_txtProcessInfoSeparator2, Dock.Right);
                    }
                }
                else if (null == doc && null != this._btnViewStatus)
                {
                    this.StatusBar.Items.Remove(this._btnViewStatus);
                    this._btnViewStatus = null;
                    if (null != this._txtProcessInfo)
                    {
                        this.StatusBar.Items.Remove(this._txtProcessInfo);
                    }
                    this._txtProcessInfo = null;
                }

                if (doc != null)
                {
                    if (null != this._btnViewStatus && StatusBar.Items.Contains(this._btnViewStatus))
                    {
                        // The check-status button is made visible only in PropertiesTab or
                        // InputMode. Other modes leave its current visibility unchanged here.
                        if (doc.ActiveMode == ProblemModes.PropertiesTab ||
                            doc.ActiveMode == ProblemModes.InputMode)
                        {
                            this._btnViewStatus.Visibility = System.Windows.Visibility.Visible;
                        }
                    }

                 


                    if (null != _txtProcessInfo && StatusBar.Items.Contains(_txtProcessInfo))
                    {                        
                        // Process info shows only in InputMode with non-empty text. For example,
                        // text "Running" in InputMode is visible, but empty text, or the same text
                        // in PropertiesTab, is collapsed.
                        bool show = doc.ActiveMode == ProblemModes.InputMode
                            && !string.IsNullOrEmpty((_txtProcessInfo.Content as string));

                        _txtProcessInfo.Visibility = show ? Visibility.Visible : Visibility.Collapsed;
                    }

                    //Restore run control display to flowsheet path from properties tab mode, temp solution
                    if (doc.ActiveMode == ProblemModes.PropertiesTab ||
                            doc.ActiveMode == ProblemModes.InputMode)
                    {
                        // The status bar item at index 1 is checked only if it exists and is a
                        // StatusBarItem. Its first TextBlock descendant is then made visible
                        // again.
                        if (this.StatusBar.Items.Count > 1)
                        {
                            StatusBarItem sbitem = this.StatusBar.Items[1] as StatusBarItem;
                            if (sbitem != null)
                            {
                                //get the textblock descendent of statusbar
                                TextBlock tb = sbitem.GetDescendantFromType<TextBlock>(false);
                                if (tb != null && tb.Visibility != System.Windows.Visibility.Visible)
                                {
                                    tb.Visibility = Visibility.Visible;
                                }
                            }
                        }
                    }
                }
            }

            // Runs for every document change, including when no document remains.
            UpdateDashboardApplicable();
        }

        /// <summary>
        /// Set the process info in status bar based on user loop selection
        /// </summary>
        private void SetProcessStatus(string sProcStatus)
        {
            // The new text is applied only when all three process-info controls exist. Before the
            // first document builds them, the status is dropped.
            if ((null != this._txtProcessInfo) && (null != this._txtProcessInfoSeparator1) && (null != this._txtProcessInfoSeparator2))
            {
                this._txtProcessInfo.Content = sProcStatus;
                //show the progress status control in Sim mode
                UpdateProcessStatusVisibility();
            }
        }

        /// <summary>
        /// Update the visibilty of process status panel
        /// </summary>
        private void UpdateProcessStatusVisibility(Visibility visibility = Visibility.Visible)
        {
            // Changes nothing until the info item and both separators exist. The separators always
            // take the same visibility as the info item.
            if ((null != this._txtProcessInfo) && (null != this._txtProcessInfoSeparator1) && (null != this._txtProcessInfoSeparator2))
            {
                //so that the control won't be reshown in SetupForActiveMode.
                if (string.IsNullOrWhiteSpace(this._txtProcessInfo.Content as string))
                {
                    // Blank or whitespace text overrides the requested value. For example, asking
                    // for Visible while the content is "  " collapses all three items.
                    visibility = Visibility.Collapsed;
                }

                this._txtProcessInfo.Visibility = visibility;
                this._txtProcessInfoSeparator1.Visibility = visibility;
                this._txtProcessInfoSeparator2.Visibility = visibility;
            }
        }

        private void OpenAEACase(string casePath, bool isInEAEnv)
        {
            // The whole method is skipped when SystemEnvironment.IsAspenProperties is set or when
            // no energy analysis agent resolves.
            if (!SystemEnvironment.IsAspenProperties)
            {
                var eaagent = this.UnityContainer.Resolve<IEnergyAnalysisAgent>();
                if (eaagent != null)
                {
                    bool isRunEaInDashboard = eaagent.IsAutoRun();

                    // The non-short-circuit & evaluates both bools and gives the same result as
                    // &&. Document opened is published only when not already in the energy
                    // analysis environment and auto-run is on, with DoNotLaunchEA set and
                    // UpdateTree false.
                    if (!isInEAEnv & isRunEaInDashboard)
                    {
                        DocumentOpenedArgs args = new DocumentOpenedArgs();
                        args.OpenedDocumentPath = casePath;
                        args.UpdateTree = false;
                        args.State = this.UnityContainer;
                        args.SimulatorName = "lanrovex";

                        //This shuts off the EA code from starting 
                        args.DoNotLaunchEA = true;

                        this.UnityContainer.Resolve<IEventAggregator>().GetEvent<DocumentOpenedEvent>().Publish(args);

                        //control visibility of EA in the left navigation window
                        UpdateEnergyDashboardView();
                    }

                    // With auto-run off, the case document is restored from the working file for
                    // casePath. forceRestoreResults is false only on the first restore for that
                    // path. With auto-run on and isInEAEnv true, neither branch runs.
                    if (!isRunEaInDashboard)
                    {
                        CaseDocument ResultsCaseDoc = this.UnityContainer.Resolve<CaseDocument>();
                        if (ResultsCaseDoc != null)
                        {
                            ResultsCaseDoc.Restore(UnityContainer, EnergyAnalysisInstance.GetWorkingFileIfExists(casePath), displayConfigurationError: true, forceRestoreResults: !EnergyAnalysisInstance.FirstTimeEACaseRestore(casePath));
                        }
                    }
                }
            }
        }

        private void ValvoTecWindow_ApplicationTitleChanged(object sender, EventArgs e)
        {
            // The window title is copied from the application's title each time the application
            // raises its title-changed event.
            this.Title = (this.Application as ApwnApplication).ApplicationTitle;
        }

        public ICommand ShowOptionsCommand
        {
            get
            {
                // Created once on first access. CanExecute is tied to HasActiveDocument, which is
                // why apwnApp_ActiveDocumentChanged raises its CanExecuteChanged.
                if (_showOptionsCommand == null)
                {
                    _showOptionsCommand = new DelegateCommand<object>(this.ExecuteShowOptionsCommand, this.HasActiveDocument);
                }

                return _showOptionsCommand;
            }
        }

        private void ExecuteShowOptionsCommand(object arg)
        {
            // The options dialog is resolved from the container. The application menu is closed
            // and FlowsheetOptionChangedEvent is published before the dialog opens modally,
            // centered on this window, which becomes its owner.
            Window window = this.Container.Resolve<OptionsDialog>();
            if (window != null)
            {
                this.CloseApplicationMenu();
                this.UnityContainer.Resolve<IEventAggregator>().GetEvent<FlowsheetOptionChangedEvent>().Publish(new FlowsheetOptionChangedEventArgs());
                window.Owner = Window.GetWindow(this);
                window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                window.ShowDialog();
            }
        }

        public bool Export_Dynamics_Flow_IsEnabled
        {
            get
            {
                // Both enabled properties forward a null argument to their SendTo...IsEnabled
                // checks and add no logic of their own.
                return SendToFlowDrivenIsEnabled(null);
            }
        }
        public bool Export_Dynamics_P_IsEnabled
        {
            get
            {
                return SendToPressureDrivenIsEnabled(null);
            }
        }

        private void Export_Click_Dynamics_Flow(object sender, RoutedEventArgs e)
        {
            // bfExport9 is false and iexportType is -1 while ExportFile runs, and they become true
            // and 9 only after it returns.
            bfExport9 = false;
            iexportType = -1;
            this.CloseApplicationMenu();
            // ExportFile receives a one-row table with a Filter label, an Extent pattern and an
            // integer Type. This handler uses Type 9.
            DataTable extensions = new DataTable();
            extensions.Columns.Add("Filter", typeof(string));
            extensions.Columns.Add("Extent", typeof(string));
            extensions.Columns.Add("Type", typeof(int));
            DataRow row1 = extensions.NewRow();
            row1["Filter"] = "Flow Driven Dyn Simulation (*.dynf; *dyn.appdf)";
            row1["Extent"] = "*.dynf";
            row1["Type"] = 9;
            extensions.Rows.Add(row1);

            this.ExportFile(extensions, null);
            bfExport9 = true;
            iexportType = 9;
        }

        /// <summary>
        /// Builds the same one-row table with Type 10 and passes it to ExportFile, but unlike the
        /// flow-driven export it does not touch bfExport9 or iexportType.
        /// </summary>
        private void Export_Click_Dynamics_P(object sender, RoutedEventArgs e)
        {
            this.CloseApplicationMenu();
            DataTable extensions = new DataTable();
            extensions.Columns.Add("Filter", typeof(string));
            extensions.Columns.Add("Extent", typeof(string));
            extensions.Columns.Add("Type", typeof(int));
            DataRow row1 = extensions.NewRow();
            row1["Filter"] = "P Driven Dyn Simulation (*.dynf; *dyn.appdf)";
            row1["Extent"] = "*.dynf";
            row1["Type"] = 10;
            extensions.Rows.Add(row1);

            this.ExportFile(extensions, null);
        }

        public ICommand ExportCommand
        {
            get
            {
                // Created once on first access with Ctrl+E as its key gesture, and enabled only
                // while HasActiveDocument allows it.
                if (this._exportCommand == null)
                {
                    this._exportCommand = new ApwnCommand<object>(this.ExecuteExportCommand, this.HasActiveDocument, this, new KeyGesture(Key.E, ModifierKeys.Control));
                }

                return this._exportCommand;
            }
        }
    }
}
