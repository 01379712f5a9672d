/*
 * Routes the main window's ribbon Save, Copy, Paste and Cut commands to whatever screen is active,
 * and reacts when the active document screen changes. Clipboard actions go first to a flowsheet
 * control, then to a pastable tab page inside a form host, and otherwise fall back to sending
 * Ctrl+C, Ctrl+V or Ctrl+X keystrokes. Copy_CanExecute remembers the last focused element in
 * lastFocusedElement and mirrors its result into IsEnableCopyCommand. On a screen change, the old
 * screen is asked to store its values and is deactivated, and the new one is activated. The
 * current flowsheet path is then rebuilt from the new screen's subject, and dependent UI and
 * command states are refreshed.
 */
#pragma warning disable 1591

using System;
using Microsoft.Practices.Unity;

namespace ValvoTec {
    
    
    /// <summary>
    /// ValvoTecWindow
    /// </summary>
    public partial class ValvoTecWindow : BelneLia.Visualisation.CommonShell.CommonShellWindow, BelneLia.LanroVex.Infrastructure.IDialogManager, System.ComponentModel.INotifyPropertyChanged, System.Windows.Markup.IComponentConnector {

        /// <summary>
        /// Saves the active document through its own SaveCommand, then also saves the
        /// energy-analysis case document. That case document is resolved from the window's Unity
        /// container. Nothing runs unless the sender is this window type and it has an application
        /// with an active document.
        /// </summary>
        private void Save_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e) {
            ValvoTecWindow shell = sender as ValvoTecWindow;
            if (shell != null
                && shell.Application != null
                && ((BelneLia.LanroVex.Modules.ApwnApplication.ApwnApplication)shell.Application).ActiveDocument != null) {
                // In PsPlotting mode the simulation environment is restored before the document's
                // save command executes, so the save always follows the restore.
                if (((BelneLia.LanroVex.Modules.ApwnApplication.ApwnApplication)shell.Application).ActiveDocument.ActiveMode == BelneLia.LanroVex.Infrastructure.ProblemModes.PsPlotting) {
                    RestoreSimEnvironment();
                }
                ((BelneLia.LanroVex.Modules.ApwnApplication.ApwnDocument)((BelneLia.LanroVex.Modules.ApwnApplication.ApwnApplication)shell.Application).ActiveDocument).SaveCommand.Execute(null);
                e.Handled = true;
                // Prefers UnityContainer and falls back to Container only when UnityContainer is
                // null.
                Microsoft.Practices.Unity.IUnityContainer container = shell.UnityContainer == null ? shell.Container : shell.UnityContainer;
                Belnelia.EnergyAnalysis.UserInterface.CaseDocument caseDocument = container.Resolve<Belnelia.EnergyAnalysis.UserInterface.CaseDocument>();
                caseDocument.Save(container, null);
            }
        }

        /// <summary>
        /// Uses the same guards as Save_Executed and passes the answer of the document's
        /// SaveCommand.CanExecute through. Without a window, application or active document, saving
        /// is disabled.
        /// </summary>
        private void Save_CanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e) {
            ValvoTecWindow shell = sender as ValvoTecWindow;
            if (shell != null
                && shell.Application != null
                && ((BelneLia.LanroVex.Modules.ApwnApplication.ApwnApplication)shell.Application).ActiveDocument != null) {
                e.CanExecute = ((BelneLia.LanroVex.Modules.ApwnApplication.ApwnDocument)((BelneLia.LanroVex.Modules.ApwnApplication.ApwnApplication)shell.Application).ActiveDocument).SaveCommand.CanExecute(null);
            }
            else {
                e.CanExecute = false;
            }
        }
        
        /// <summary>
        /// Wrapper over IsMinimizeProperty; writes go through SetValue, so the property-changed
        /// callback below runs on each actual value change.
        /// </summary>
        public bool IsMinimize {
            get {
                return ((bool)(this.GetValue(ValvoTecWindow.IsMinimizeProperty)));
            }
            set {
                this.SetValue(ValvoTecWindow.IsMinimizeProperty, value);
            }
        }
        
        /// <summary>
        /// Turns the new value into a nullable bool and treats an unconvertible value (null) as
        /// false. Only when the ribbon is no longer minimized and has no selected tab does it call
        /// SelectPreviousTab, so a tab is shown again.
        /// </summary>
        private static void IsMinimizePropertyChanged(System.Windows.DependencyObject o, System.Windows.DependencyPropertyChangedEventArgs e) {
            bool? flag = BelneLia.AspenCxs.CxsConverter.ValueToBoolean(e.NewValue);
            
            if ((flag == null)) {
                flag = false;
            }
            if (!flag.Value) {
                ValvoTecWindow wnd = o as ValvoTecWindow;
                if ((wnd.xamRibbon.SelectedTab == null)) {
                    wnd.xamRibbon.SelectPreviousTab();
                }
            }
        }
        
        /// <summary>
        /// Bindable copy-availability flag. Copy_CanExecute writes it whenever its computed
        /// CanExecute differs from the stored value.
        /// </summary>
        public bool IsEnableCopyCommand {
            get {
                return ((bool)(this.GetValue(ValvoTecWindow.IsEnableCopyCommandProperty)));
            }
            set {
                this.SetValue(ValvoTecWindow.IsEnableCopyCommandProperty, value);
            }
        }

        /// <summary>
        /// Tries three copy targets in order: the active flowsheet control's CopyCommand, then the
        /// active tab page of a form host if that page is pastable, and finally a Ctrl+C keystroke.
        /// A later step runs only when the earlier ones did not claim the copy.
        /// </summary>
        private void Copy_Click(object sender, System.Windows.RoutedEventArgs e) {
            bool handled = false;
            
            BelneLia.LanroVex.Modules.ApwnFlowsheet.ApwnFlowsheetControl activeFlowsheetControl = this.ActiveDocumentScreen as BelneLia.LanroVex.Modules.ApwnFlowsheet.ApwnFlowsheetControl;
            System.Windows.Controls.ContentControl activeContentControl = this.ActiveDocumentScreen;
            if (activeFlowsheetControl != null) {
                if (activeFlowsheetControl.CopyCommand.CanExecute(sender)) {
                    activeFlowsheetControl.CopyCommand.Execute(sender);
                }
                // Set even when CopyCommand cannot execute, so a flowsheet screen never falls
                // through to the keystroke fallback.
                handled = true;
            }
            if (!handled) {
                BelneLia.LanroVex.Modules.ApwnApplication.ApwnFormContentHost activeFormContetHost = this.ActiveDocumentScreen as BelneLia.LanroVex.Modules.ApwnApplication.ApwnFormContentHost;
                if (activeFormContetHost != null) {
                    BelneLia.LanroVex.MMControls.MMTabTemplate tabTemp = activeFormContetHost.Content as BelneLia.LanroVex.MMControls.MMTabTemplate;
                    if (tabTemp != null) {
                        BelneLia.LanroVex.MMControls.MMTabPagePastable tabPage = tabTemp.ActiveTabPage as BelneLia.LanroVex.MMControls.MMTabPagePastable;
                        if (tabPage != null) {
                            // OnRibbonCopy's return value decides whether the page handled the
                            // copy; false lets the keystroke fallback below run.
                            handled = tabPage.OnRibbonCopy();
                        }
                    }
                }
            }
            if ((handled == false)) {
                // In SendKeys syntax "^" means Ctrl; SendWait waits until the keystroke has been
                // processed before returning.
                System.Windows.Forms.SendKeys.SendWait("^c");
            }
            e.Handled = true;
        }
        
        /// <summary>
        /// Reuses the click logic for the routed Copy command; ExecutedRoutedEventArgs derives from
        /// RoutedEventArgs, so it can be passed straight through.
        /// </summary>
        private void Copy_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e) {
            this.Copy_Click(sender, e);
            e.Handled = true;
        }

        /// <summary>
        /// Decides copy availability. A flowsheet screen answers with its own flag; otherwise the
        /// focused element decides. The result is copied into IsEnableCopyCommand at the end.
        /// </summary>
        private void Copy_CanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e) {
            // Drops a remembered element that is no longer loaded, so it can never be substituted
            // for the focus below.
            if (this.lastFocusedElement is System.Windows.FrameworkElement && !(this.lastFocusedElement as System.Windows.FrameworkElement).IsLoaded) {
                this.lastFocusedElement = null;
            }
            BelneLia.LanroVex.Modules.ApwnFlowsheet.ApwnFlowsheetControl activeFlowsheetControl = this.ActiveDocumentScreen as BelneLia.LanroVex.Modules.ApwnFlowsheet.ApwnFlowsheetControl;
            if (activeFlowsheetControl != null) {
                e.CanExecute = activeFlowsheetControl.IsEnableCopyCommand;
            }
            else {
                //
                // keyboard shortcut is sender (ApplicationShell) but here focused element is what we need, it will be ribbon tool button 
                // mouse event, focused element is probably null or wrong button, to use last focused element instead 
                // for both cases: the focused element should to be the same except the copy button itself
                // MenuTool to handle FindCombo for properties data browser
                //
                System.Windows.IInputElement focusedElement = System.Windows.Input.Keyboard.FocusedElement;
                // Substitution needs a remembered element. If focus sits on the copy menu button
                // itself, or on something inside it, the earlier focus is used instead.
                if (this.lastFocusedElement != null) {
                    var menuTool = (focusedElement is Infragistics.Windows.Ribbon.MenuTool) ? focusedElement as Infragistics.Windows.Ribbon.MenuTool :
                        Infragistics.Windows.Utilities.GetAncestorFromType(focusedElement as System.Windows.DependencyObject, typeof(Infragistics.Windows.Ribbon.MenuTool), true) as Infragistics.Windows.Ribbon.MenuTool;
                    if (menuTool != null && menuTool.Name == "CopyMenuButton") {
                        focusedElement = this.lastFocusedElement;
                    }
                }
                // A focused ScrollViewer always disables copy, even if the Copy command could
                // execute on it.
                if (focusedElement != null && focusedElement is System.Windows.Controls.ScrollViewer) {
                    e.CanExecute = false;
                }
                else if (focusedElement != null && focusedElement is BelneLia.LanroVex.MMControls.MMTabPage) {
                    //
                    // It cares the selected elements in the listview on the page, instead of the page itself
                    //
                    e.CanExecute = false;
                }
                else if (focusedElement != null
                    && (focusedElement is Infragistics.Windows.DataPresenter.CellValuePresenter || focusedElement is Infragistics.Windows.DataPresenter.DataRecordCellArea || focusedElement is Infragistics.Windows.Ribbon.ButtonTool
                        || System.Windows.Input.ApplicationCommands.Copy.CanExecute(null, focusedElement))) {
                    // Data presenter cells, record cell areas and ribbon button tools enable copy
                    // outright; any other element enables it only if ApplicationCommands.Copy can
                    // execute on it.
                    e.CanExecute = true;
                }
                else {
                    e.CanExecute = false;
                }
                // Remembers the element used for the decision. After a substitution this keeps the
                // earlier element, so repeated queries from the copy button keep resolving to the
                // same content.
                this.lastFocusedElement = focusedElement;
            }
            
            // Writes the dependency property only on change, avoiding redundant SetValue calls on
            // each CanExecute query.
            if (IsEnableCopyCommand != e.CanExecute) {
                IsEnableCopyCommand = e.CanExecute;
            }
        }

        /// <summary>
        /// The routed Paste command always sends Ctrl+V; unlike the ribbon mouse handler, it does
        /// not try a pastable tab page first.
        /// </summary>
        private void Paste_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e) {
            System.Windows.Forms.SendKeys.SendWait("^v");
            e.Handled = true;
        }

        /// <summary>
        /// Paste is enabled by the flowsheet's IsEnablePaste on a flowsheet screen. Elsewhere it
        /// needs a suitable focused element and text-like clipboard data. Whenever that gives
        /// false, a pastable tab page in a form host gets the final say.
        /// </summary>
        private void Paste_CanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e) {
            BelneLia.LanroVex.Modules.ApwnFlowsheet.ApwnFlowsheetControl activeFlowsheetControl = this.ActiveDocumentScreen as BelneLia.LanroVex.Modules.ApwnFlowsheet.ApwnFlowsheetControl;
            if (activeFlowsheetControl != null) {
                e.CanExecute = activeFlowsheetControl.IsEnablePaste();
            }
            else {

                // A null data object means nothing can be pasted, so the condition below fails.
                System.Windows.IDataObject obj = BelneLia.WpfControls.Engineering.ClipboardWrapper.GetDataObject();
                System.Windows.IInputElement focusedElement = System.Windows.Input.Keyboard.FocusedElement;
                if (obj != null && System.Windows.Input.Keyboard.FocusedElement != null
                    && (focusedElement is Infragistics.Windows.DataPresenter.CellValuePresenter || focusedElement is Infragistics.Windows.DataPresenter.DataRecordCellArea || focusedElement is Infragistics.Windows.Ribbon.ButtonTool
                        || System.Windows.Input.ApplicationCommands.Paste.CanExecute(null, focusedElement))) {
                    // Only the five text formats count; clipboard data in any other format leaves
                    // paste disabled on this path.
                    e.CanExecute = BelneLia.WpfControls.Engineering.ClipboardWrapper.ContainsData(System.Windows.DataFormats.OemText) || BelneLia.WpfControls.Engineering.ClipboardWrapper.ContainsData(System.Windows.DataFormats.Text) || BelneLia.WpfControls.Engineering.ClipboardWrapper.ContainsData(System.Windows.DataFormats.Rtf) || BelneLia.WpfControls.Engineering.ClipboardWrapper.ContainsData(System.Windows.DataFormats.StringFormat) || BelneLia.WpfControls.Engineering.ClipboardWrapper.ContainsData(System.Windows.DataFormats.UnicodeText);
                }
                else {
                    e.CanExecute = false;
                }
            }
            // Runs after both branches above, so a pastable tab page can enable paste even when
            // the focus and clipboard checks failed.
            if (!e.CanExecute) {
                BelneLia.LanroVex.Modules.ApwnApplication.ApwnFormContentHost activeFormContetHost = this.ActiveDocumentScreen as BelneLia.LanroVex.Modules.ApwnApplication.ApwnFormContentHost;
                if (activeFormContetHost != null) {
                    BelneLia.LanroVex.MMControls.MMTabTemplate tabTemp = activeFormContetHost.Content as BelneLia.LanroVex.MMControls.MMTabTemplate;
                    if (tabTemp != null) {
                        BelneLia.LanroVex.MMControls.MMTabPagePastable tabPage = tabTemp.ActiveTabPage as BelneLia.LanroVex.MMControls.MMTabPagePastable;
                        if (tabPage != null) {
                            e.CanExecute = tabPage.OnRibbonCanPaste();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Cut always goes to the focused window as a Ctrl+X keystroke.
        /// </summary>
        private void Cut_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e) {
            System.Windows.Forms.SendKeys.SendWait("^x");
            e.Handled = true;
        }

        /// <summary>
        /// On a flowsheet screen cut follows the flowsheet's copy flag, so cut and copy are enabled
        /// together there. Elsewhere it asks ApplicationCommands.Cut about the focused element.
        /// </summary>
        private void Cut_CanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e) {
            BelneLia.LanroVex.Modules.ApwnFlowsheet.ApwnFlowsheetControl activeFlowsheetControl = this.ActiveDocumentScreen as BelneLia.LanroVex.Modules.ApwnFlowsheet.ApwnFlowsheetControl;
            if (activeFlowsheetControl != null) {
                e.CanExecute = activeFlowsheetControl.IsEnableCopyCommand;
            }
            else {
                if (System.Windows.Input.Keyboard.FocusedElement != null
                    && System.Windows.Input.ApplicationCommands.Cut.CanExecute(null, System.Windows.Input.Keyboard.FocusedElement)) {
                    e.CanExecute = true;
                }
                else {
                    e.CanExecute = false;
                }
            }
        }

        /// <summary>
        /// Handles the ribbon clipboard buttons on mouse down, before the click, but only when the
        /// active screen is not a flowsheet control. On a flowsheet the event is left alone, so
        /// normal command routing applies.
        /// </summary>
        private void Clipboard_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e) {
            BelneLia.LanroVex.Modules.ApwnFlowsheet.ApwnFlowsheetControl activeFlowsheetControl = this.ActiveDocumentScreen as BelneLia.LanroVex.Modules.ApwnFlowsheet.ApwnFlowsheetControl;
            if (activeFlowsheetControl == null) {
                System.Windows.Controls.Control shortcut = sender as System.Windows.Controls.Control;
                // A disabled button performs no action, but the event is still marked handled
                // below.
                if (shortcut.IsEnabled) {
                    // The button's Tag string selects the action: "Cut", "Copy" or "Paste". Any
                    // other Tag performs nothing.
                    var flag = shortcut.Tag;
                    if (flag.Equals("Cut")) {
                        System.Windows.Forms.SendKeys.SendWait("^x");
                    }
                    else if (flag.Equals("Copy")) {
                        bool handled = false;
                        BelneLia.LanroVex.Modules.ApwnApplication.ApwnFormContentHost activeFormContetHost = this.ActiveDocumentScreen as BelneLia.LanroVex.Modules.ApwnApplication.ApwnFormContentHost;
                        if (activeFormContetHost != null) {
                            BelneLia.LanroVex.MMControls.MMTabTemplate tabTemp = activeFormContetHost.Content as BelneLia.LanroVex.MMControls.MMTabTemplate;
                            if (tabTemp != null) {
                                BelneLia.LanroVex.MMControls.MMTabPagePastable tabPage = tabTemp.ActiveTabPage as BelneLia.LanroVex.MMControls.MMTabPagePastable;
                                if (tabPage != null) {
                                    // Same tab-page fallback chain as Copy_Click, minus the
                                    // flowsheet step, which the outer check has already excluded.
                                    handled = tabPage.OnRibbonCopy();
                                }
                            }
                        }
                        if ((handled == false)) {
                            System.Windows.Forms.SendKeys.SendWait("^c");
                        }
                    }
                    else if (flag.Equals("Paste")) {
                        bool handled = false;
                        BelneLia.LanroVex.Modules.ApwnApplication.ApwnFormContentHost activeFormContetHost = this.ActiveDocumentScreen as BelneLia.LanroVex.Modules.ApwnApplication.ApwnFormContentHost;
                        if (activeFormContetHost != null) {
                            BelneLia.LanroVex.MMControls.MMTabTemplate tabTemp = activeFormContetHost.Content as BelneLia.LanroVex.MMControls.MMTabTemplate;
                            if (tabTemp != null) {
                                BelneLia.LanroVex.MMControls.MMTabPagePastable tabPage = tabTemp.ActiveTabPage as BelneLia.LanroVex.MMControls.MMTabPagePastable;
                                if (tabPage != null) {
                                    // Paste from the ribbon button gives a pastable tab page the
                                    // first chance. Ctrl+V is sent only if OnRibbonPaste returns
                                    // false.
                                    handled = tabPage.OnRibbonPaste();
                                }
                            }
                        }
                        if ((handled == false)) {
                            System.Windows.Forms.SendKeys.SendWait("^v");
                        }
                    }
                }
                // Marking the preview event handled stops it from routing on, so the button's own
                // click handling does not also run after the keystroke or page action.
                e.Handled = true;
            }
        }
        
        /// <summary>
        /// Order matters here. The outgoing screen stores its values and is deactivated before the
        /// new one is activated. The embedded ribbon is swapped before the base class and bindings
        /// see the new screen. Flowsheet-path and status updates come last.
        /// </summary>
        protected override void OnActiveDocumentScreenChanged(BelneLia.Visualisation.CommonShell.ScreenContentControl oldScreen, BelneLia.Visualisation.CommonShell.ScreenContentControl newScreen) {
            BelneLia.LanroVex.Modules.ApwnApplication.ApwnFormContentHost oldFormScreen = oldScreen as BelneLia.LanroVex.Modules.ApwnApplication.ApwnFormContentHost;
            if (oldFormScreen != null) {
                // A form host receives a fresh store-value event as it loses active status.
                oldFormScreen.OnContainerStoreValueEvent(new BelneLia.LanroVex.MMControls.CompositeEvents.StoreValueEventArgs());
            }
            if (oldScreen is BelneLia.LanroVex.Modules.ApwnFlowsheet.ApwnFlowsheetControl) {
                // An outgoing flowsheet screen publishes a store-value event for embedded custom
                // tables through the event aggregator resolved from UnityContainer.
                Microsoft.Practices.Composite.Events.IEventAggregator eventAggregator = this.UnityContainer.Resolve<Microsoft.Practices.Composite.Events.IEventAggregator>();
                eventAggregator.GetEvent<BelneLia.LanroVex.Infrastructure.Events.PFSEmbeddedCustomTableStoreValueEvent>().Publish(new BelneLia.LanroVex.Infrastructure.Events.PFSEmbeddedCustomTableStoreValueEventArgs());
            }
            BelneLia.LanroVex.Infrastructure.ApwnDocumentControl oldDocScreen = oldScreen as BelneLia.LanroVex.Infrastructure.ApwnDocumentControl;
            if (oldDocScreen != null) {
                oldDocScreen.SetIsActiveStatus(false);
            }

            BelneLia.LanroVex.Infrastructure.ApwnDocumentControl newDocScreen = newScreen as BelneLia.LanroVex.Infrastructure.ApwnDocumentControl;
            if (newDocScreen != null) {
                newDocScreen.SetIsActiveStatus(true);
            }

            BelneLia.LanroVex.Infrastructure.RibbonEmbedHelper.UpdateEmbeddedRibbon(oldScreen as BelneLia.LanroVex.Infrastructure.IRibbonEmbeddable, newScreen as BelneLia.LanroVex.Infrastructure.IRibbonEmbeddable
                                                                                      , this.xamRibbon);
            base.OnActiveDocumentScreenChanged(oldScreen, newScreen);
            // The ribbon's zoom, scale and hierarchy tools are bound to the active screen's commands.
            OnPropertyChanged("ActiveDocumentScreen");

            bool isBatchSepPlotScreen;
            // The path is computed for every change, but it is used only outside the
            // properties-only environment checked next.
            string curFlowsheet = GetCurrentFlowsheetPath(newScreen, out isBatchSepPlotScreen);
            if(!BelneLia.LanroVex.Infrastructure.SystemEnvironment.IsAspenProperties) {
                BelneLia.LanroVex.Modules.ApwnApplication.ApwnApplication app = this.Application as BelneLia.LanroVex.Modules.ApwnApplication.ApwnApplication;
                if(app != null) {
                    BelneLia.LanroVex.Modules.ApwnApplication.ApwnDocument doc = app.ActiveDocument as BelneLia.LanroVex.Modules.ApwnApplication.ApwnDocument;
                    if(doc != null) {
                        // In PlotWizard mode a null path is stored as an empty string. A
                        // batch-separation plot screen always clears the path.
                        if(doc.ActiveMode == BelneLia.LanroVex.Infrastructure.ProblemModes.PlotWizard) {
                            if (!isBatchSepPlotScreen) {
                                doc.CurrentFlowsheetPath = String.IsNullOrEmpty(curFlowsheet) ? string.Empty : curFlowsheet;
                            }else {
                                //if we activate Batch Sep spec plot screen, we don't think it has context flowsheet
                                doc.CurrentFlowsheetPath = string.Empty;
                            }
                        }else if(doc.ActiveMode == BelneLia.LanroVex.Infrastructure.ProblemModes.PsPlotting) {
                            // In PsPlotting mode the PSV messager resolved from Container is asked
                            // to refresh its UI. A null resolution is skipped.
                            BelneLia.EquipmentAnalysis.Infrastructure.IPSVMessager _PSVMessager = Container.Resolve<BelneLia.EquipmentAnalysis.Infrastructure.IPSVMessager>();
                            if(_PSVMessager != null) {
                                _PSVMessager.PSVRefreshUI();
                            }
                        }
                    }
                }
                // Outside the properties-only environment, the batch plot gallery and process
                // status are refreshed on each screen change, whether or not the path changed.
                this.PopulateBatchPlotGallery(null);
                this.UpdateProcessStatus(newScreen);
            }
            // Runs for every screen change, so the equipment-summary and find-object commands
            // re-query their availability.
            this.RasieCommandCanExecuteChanged();
        }

        //
        //if the current flowsheet path has changed, refresh it.
        //
        private void RefreshCurrentFlowsheetPath() {
            // Unlike the screen-change handler, this acts only in PlotWizard mode and only when
            // the computed path differs from the stored one. When it does, it refreshes the
            // gallery, status and commands; UpdateProcessStatus receives null rather than a
            // screen.
            string curFlowsheet = GetCurrentFlowsheetPath(this.ActiveDocumentScreen, out bool isBatchSepPlotScreen);
            if(!BelneLia.LanroVex.Infrastructure.SystemEnvironment.IsAspenProperties) {
                BelneLia.LanroVex.Modules.ApwnApplication.ApwnApplication app = this.Application as BelneLia.LanroVex.Modules.ApwnApplication.ApwnApplication;
                if(app != null) {
                    BelneLia.LanroVex.Modules.ApwnApplication.ApwnDocument doc = app.ActiveDocument as BelneLia.LanroVex.Modules.ApwnApplication.ApwnDocument;
                    if(doc != null && doc.ActiveMode == BelneLia.LanroVex.Infrastructure.ProblemModes.PlotWizard) {
                        string tempFlowsheetPath = String.IsNullOrEmpty(curFlowsheet) ? string.Empty : curFlowsheet;
                        if (!string.Equals(doc.CurrentFlowsheetPath, tempFlowsheetPath)) {
                            doc.CurrentFlowsheetPath = tempFlowsheetPath;
                            PopulateBatchPlotGallery(null);
                            UpdateProcessStatus(null);
                            RasieCommandCanExecuteChanged();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Derives a dotted block hierarchy from the screen, checking a form host first, then a
        /// plot screen, then a flowsheet control, then any IFlowsheetContextScreen. It returns null
        /// when nothing applies and an empty string when a key exists but yields no blocks.
        /// isBatchSepPlotScreen can become true only in the plot-screen branch.
        /// </summary>
        private string GetCurrentFlowsheetPath(BelneLia.Visualisation.CommonShell.ScreenContentControl newScreen, out bool isBatchSepPlotScreen) {
            isBatchSepPlotScreen = false;
            string curFlowsheet = null;
            BelneLia.LanroVex.Modules.ApwnApplication.ApwnFormContentHost activeFormContetHost = newScreen as BelneLia.LanroVex.Modules.ApwnApplication.ApwnFormContentHost;
            BelneLia.LanroVex.Modules.SpecChemPlot.SpecChemPlotScreen activePlotScreen = null;
            BelneLia.LanroVex.Modules.ApwnFlowsheet.ApwnFlowsheetControl activeFlowsheetControl = null;
            if (activeFormContetHost == null) {
                activePlotScreen = newScreen as BelneLia.LanroVex.Modules.SpecChemPlot.SpecChemPlotScreen;
            }
            if (activeFormContetHost == null && activePlotScreen == null) {
                activeFlowsheetControl = newScreen as BelneLia.LanroVex.Modules.ApwnFlowsheet.ApwnFlowsheetControl;
            }
            if (activeFlowsheetControl != null) {
                curFlowsheet = activeFlowsheetControl.FlowsheetSubject;
            }
            else if (activeFormContetHost != null) {
                var formScreenSubject = activeFormContetHost.ScreenSubject as BelneLia.LanroVex.Modules.ApwnApplication.ApwnFormScreenSubject;
                if (formScreenSubject != null) {
                    // PathKey segments are read in groups of three from index 2: "Blocks", a block
                    // name, then the following segment. For example,
                    // "A.B.Blocks.H1.Data.Blocks.B2.Input" gives "H1" first because "Data"
                    // follows. B2 is then added only if IsBlockHierarchy("H1.B2") is true.
                    string key = formScreenSubject.ShowFormArgs.PathKey;
                    if (!string.IsNullOrEmpty(key)) {
                        curFlowsheet = string.Empty;
                        string[] ids = key.Split('.');
                        for (int i = 2; i < ids.Length; i += 3) {
                            // Stops at the first group that does not start with "Blocks" or that
                            // has no name segment after it.
                            if (ids[i] != "Blocks" || i + 1 >= ids.Length) {
                                break;
                            }
                            string blockName = ids[i + 1];
                            // A block joins the path if it is followed by "Data" or if the native
                            // helper reports the accumulated path as a hierarchy. The first
                            // failing block ends the scan.
                            if ((i + 2 < ids.Length && ids[i + 2] == "Data") || BelneLia.LanroVex.UnmanagedWrapper.MMPFSHelper.IsBlockHierarchy(curFlowsheet.Length == 0 ? blockName : curFlowsheet + "." + blockName)) {
                                if (curFlowsheet.Length > 0) {
                                    curFlowsheet += ".";
                                }
                                curFlowsheet += blockName;
                            }
                            else {
                                break;
                            }
                        }
                    }
                }
            }
            else if (activePlotScreen != null) {
                var subject = activePlotScreen.ScreenSubject as BelneLia.LanroVex.Modules.SpecChemPlot.SpecChemPlotScreenSubject;
                if (subject != null) {
                    isBatchSepPlotScreen = subject.IsBatchSep;
                    string uniqueId = subject.UniqueId;
                    if (!string.IsNullOrEmpty(uniqueId)) {
                        curFlowsheet = string.Empty;
                        // Every "Blocks." occurrence in UniqueId contributes the following
                        // segment, with no hierarchy check. For example,
                        // "Blocks.H1.Blocks.B2.Stream" yields "H1.B2".
                        int i = uniqueId.IndexOf("Blocks.");
                        while (i >= 0) {
                            // Seven is the length of "Blocks.", so i moves to the first character
                            // of the block name.
                            i += 7;
                            int j = uniqueId.IndexOf('.', i);
                            // A name at the end of the string has no trailing dot, so the end of
                            // the string closes the segment.
                            if (j < 0) {
                                j = uniqueId.Length;
                            }
                            string blockName = uniqueId.Substring(i, j - i);
                            if (curFlowsheet.Length > 0) {
                                curFlowsheet += ".";
                            }
                            curFlowsheet += blockName;

                            i = uniqueId.IndexOf("Blocks.", i + 1);
                        }
                    }
                }
            }
            else {
                BelneLia.LanroVex.MMControls.IFlowsheetContextScreen contextScreen;
                if ((contextScreen = newScreen as BelneLia.LanroVex.MMControls.IFlowsheetContextScreen) != null) {
                    curFlowsheet = contextScreen.ContextFlowsheetHierarchy;
                }
            }
            return curFlowsheet;
        }

        /// <summary>
        /// Both commands are cast through object to DelegateCommand&lt;object&gt;; the
        /// null-conditional call skips a command that is null.
        /// </summary>
        private void RasieCommandCanExecuteChanged() {
            ((Microsoft.Practices.Composite.Presentation.Commands.DelegateCommand < object >)(object)this.ViewEquipmentSummaryCommand)?.RaiseCanExecuteChanged();
            ((Microsoft.Practices.Composite.Presentation.Commands.DelegateCommand < object >)(object)this.FindObjectDelegateCommand)?.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Convenience overload that reuses an existing screen for the same navigation target when
        /// one exists.
        /// </summary>
        public void NavigateTo(string navigationGroup, string navigationPath) {
            this.NavigateTo(navigationGroup, navigationPath, new BelneLia.Visualisation.CommonShell.ShowScreenOptions() { ReuseExisting = BelneLia.Visualisation.CommonShell.ShowScreenReuseOptions.IfExists });
        }

        internal void ValidateForms() {
            BelneLia.AspenCxs.CxsViewModel.CxsDataProvider provider = _provider;
        }
        
        /// <summary>
        /// Takes the form header, or the plot wizard title, and returns the text between the first
        /// "(" and the next ")". For example, "Name (Type)" gives "Type". Missing or empty
        /// parentheses give an empty string, and an empty header is returned as is.
        /// </summary>
        private static string GetModelTypeFromHeader(BelneLia.Visualisation.CommonShell.ScreenContentControl screen) {
            string modelType = string.Empty;
            var formSubject = screen.ScreenSubject as BelneLia.LanroVex.Modules.ApwnApplication.ApwnFormScreenSubject;
            if (formSubject != null) {
                modelType = formSubject.ShowFormArgs.Header;
            }
            var wizardSubject = screen.ScreenSubject as BelneLia.LanroVex.Modules.ApwnApplication.ApwnPfsPlotWizardScreenSubject;
            if(wizardSubject != null) {
                modelType = wizardSubject.Title;
            }
            if (string.IsNullOrEmpty(modelType)) {
                return modelType;
            }
            string modelTypeString = string.Empty;
            int idx = modelType.IndexOf('(');
            if (idx != -1) {
                int another = modelType.IndexOf(')', idx + 1);
                // another - idx > 1 requires at least one character between the parentheses, so
                // "()" yields an empty string.
                if (another != -1 && another != idx && another - idx > 1) {
                    modelTypeString = modelType.Substring((idx + 1), another - idx - 1);
                }
            }
            return modelTypeString;
        }

        /// <summary>
        /// Checks a screen's subject against the data provider. Any subject whose key has no "type"
        /// value makes the screen invalid. A form's main object whose type differs, ignoring case,
        /// from the type in the header also makes it invalid. Subjects of other kinds always count
        /// as valid.
        /// </summary>
        private bool IsInvalidScreen(BelneLia.Visualisation.CommonShell.ScreenContentControl screen) {
            // When the screen subject has a "main" Id then a find operation will
            // be performed on it's type. If the find fails then the screen is inconsistent.
            // If the "type" doesn't equal the header name in the Open() of the screen then
            // the screen is inconsistent
            
            string modelType = GetModelTypeFromHeader(screen);
            
            var formSubject = screen.ScreenSubject as BelneLia.LanroVex.Modules.ApwnApplication.ApwnFormScreenSubject;
            if (formSubject != null && formSubject.ShowFormArgs != null && formSubject.ShowFormArgs.Parameters != null && formSubject.ShowFormArgs.Parameters.ContainsKey("main")) {
                object type = _provider.BatchGet(formSubject.ShowFormArgs.Parameters["main"].ToString(), "type", null);
                if (type == null) {
                    return true;
                }
                else if (!string.IsNullOrEmpty(modelType) && string.Compare(modelType, (string)type, StringComparison.OrdinalIgnoreCase) != 0) {
                    return true;
                }
            }

            var plotWizardSubject = screen.ScreenSubject as BelneLia.LanroVex.Modules.ApwnApplication.ApwnPfsPlotWizardScreenSubject;
            if(plotWizardSubject != null && plotWizardSubject.PlotWizardPath != null) {
                if (plotWizardSubject.PlotWizardPath != null) {
                    if (_provider.BatchGet(plotWizardSubject.PlotWizardPath, "type", null) == null) {
                        return true;
                    }
                }
            }

            var hydraulicSuject = screen.ScreenSubject as BelneLia.ColumnAnalysis.UserInterfaces.Screens.HydraulicPlotsScreenSubject;
            if (hydraulicSuject != null && hydraulicSuject.ColumnKey != null) {
                if (hydraulicSuject.ColumnKey != null) {
                    if (_provider.BatchGet(hydraulicSuject.ColumnKey, "type", null) == null) {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Opens the control panel first, then sends the EO command, so the panel is showing when
        /// the command runs.
        /// </summary>
        private void Constraints_Click(object sender, System.Windows.RoutedEventArgs e) {
            // Bring up the control panel window
            this.ExecuteShowControlPanelCommand(null);
            // Invoke the EO mode bounds command
            BelneLia.LanroVex.UnmanagedWrapper.EOScript.EOCommand("BOUNDS");
        }

        private void DOF_Click(object sender, System.Windows.RoutedEventArgs e) {
            // Bring up the control panel window
            this.ExecuteShowControlPanelCommand(null);
            // Invoke the EO mode DOF command
            BelneLia.LanroVex.UnmanagedWrapper.EOScript.EOCommand("DOF");
        }


        /// <summary>
        /// Asks the start and refresh energy-analysis commands to re-query their availability;
        /// either command is skipped while it is null.
        /// </summary>
        private void UpdateEnergyAnalysisButton() {
            if ((this._startEACCommand != null)) {
                this._startEACCommand.RaiseCanExecuteChanged();
            }
            if ((this._refreshEACCommand != null)) {
                this._refreshEACCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Each read of this property builds a new DelegateCommand and overwrites
        /// _addEACSetupCommand, so bindings that read it twice get different instances.
        /// </summary>
        public System.Windows.Input.ICommand EACAddSetupCommand {
            get {
                this._addEACSetupCommand = new Microsoft.Practices.Composite.Presentation.Commands.DelegateCommand<object>((arg) => {
                    // With no container there is no event aggregator to publish through, so the
                    // command does nothing.
                    if ((this.Container == null)) {
                        return;
                    }

                    var ear = new Belnelia.EnergyAnalysis.UserInterface.UpdateTreeEventArgs() { Action = Belnelia.EnergyAnalysis.UserInterface.OperationEnum.AddSetup, Category = Belnelia.EnergyAnalysis.UserInterface.FormCategory.Main };
                    this.Container.Resolve<Microsoft.Practices.Composite.Events.IEventAggregator>().GetEvent<Belnelia.EnergyAnalysis.UserInterface.UpdateTreeEvent>().Publish(ear);
                }, (arg1) => {
                    // Disabled when energy analysis is not installed. Otherwise it is disabled
                    // only when the tree key is exactly the single segment "Project Comparison"; a
                    // key such as "Project Comparison.X" splits into two parts and enables it.
                    if (!this.IsEACInstalled()) {
                        return false;
                    }
                    else {
                        string[] array = this._uiTreeNodekey.Split('.');
                        if (((array.Length == 1) 
                                    && (array[0] == "Project Comparison"))) {
                            return false;
                        }
                        else {
                            return true;
                        }
                    }
                });
                return this._addEACSetupCommand;
            }
        }
    }
}
