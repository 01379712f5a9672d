/*
 * Handles what the main shell window does while a simulation run holds the UI, and a set of ribbon
 * commands and shell event handlers. IsLockForInput switches cursors across the ribbon, document
 * header, control panel and flowsheet screens. The preview key and mouse overrides then swallow
 * input whenever _isRunLocked is true and NoRunLock() returns 0, letting through only an
 * allow-list of controls and keys. The remaining members back ribbon commands for custom forms and
 * property sets, the application menu's recent-case list, economics overlays, the HTML help
 * helper's lifetime, and navigator context-menu events, mostly by resolving services from the
 * Unity container on each call.
 */
using LanroVex.Modules.ApwnBrowser;
using ValvoTec.Infrastructure;
using BelneLia.ActivationDashboard.Infrastructure.Contracts;
using BelneLia.AspenCxs;
using BelneLia.AspenCxs.CxsViewModel;
using BelneLia.LanroVex.Happ;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Infrastructure.Events;
using BelneLia.LanroVex.Localization;
using BelneLia.LanroVex.MMControls;
using BelneLia.LanroVex.MMControls.CompositeEvents;
using BelneLia.LanroVex.Modules.ApwnApplication;
using BelneLia.LanroVex.Modules.ApwnFlowsheet;
using BelneLia.LanroVex.UnmanagedWrapper;
using BelneLia.LanroVex.WpfFindComponent;
using BelneLia.HtmlHelp.HelpIntegration;
using BelneLia.HtmlHelp.HelpInfrastructure;
using BelneLia.Visualisation.CommonShell;
using Infragistics.Windows.Controls;
using Infragistics.Windows.Ribbon;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;
using Microsoft.Scripting.Utils;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Utilities = Infragistics.Windows.Utilities;
using static BelneLia.ColumnAnalysis.UserInterfaces.Contracts.CADataType;

#pragma warning disable 1591

namespace ValvoTec
{
    /// <summary>
    /// Interaction logic for ValvoTecWindow.xaml
    /// </summary>
    public partial class ValvoTecWindow : CommonShellWindow, IDialogManager, INotifyPropertyChanged
    {
        /// <summary>
        /// Lock/unlock windows when simulation is running
        /// </summary>
        /// <param name="isLocking"></param>
        internal void IsLockForInput(bool isLocking)
        {
            // refer to ProcessTemplate.SharedInfrastructure.Wpf.dll-->CommonShellWindow.OnVmcProcessIsRunningChanged
            if (isLocking == false)
            {
                // unlock
                this.xamRibbon.Cursor = null;

                // fix a bug:CX-23992 [RC]TC: SA_MMX2_0O_TUNING_002A_1：the cursor change to  waiting after OK the running initizliation
                this.xamRibbon.QuickAccessToolbar.Cursor = null;

                // And refer to ProcessTemplate.SharedInfrastructure.Wpf.dll-->CommonShellWindow.IsLockForInput
                ContentControl ribbonTabControlSite = this.xamRibbon.Template.FindName("PART_RibbonTabControlSite", this.xamRibbon) as ContentControl;
                // The part lookup can return null, for example before the ribbon template is
                // applied, so each level of the ribbon, tab control and content panel chain is
                // null-checked.
                if (ribbonTabControlSite != null)
                {
                    XamTabControl tabXamTabControl = ribbonTabControlSite.Content as XamTabControl;
                    if (tabXamTabControl != null)
                    {
                        FrameworkElement elementXamTabControl = tabXamTabControl.Template.FindName("ContentPanel", tabXamTabControl) as FrameworkElement;
                        if (elementXamTabControl != null)
                            elementXamTabControl.Cursor = null;
                    }
                }

                // Setting Cursor to null on each element makes it inherit the cursor from its
                // parent again instead of keeping the explicit cursor set while locking.
                var screen = this.FindNamedPaneScreen(ScreenFactoryKeys.ControlPanelScreenFactory);
                if (screen != null)
                {

                    screen.Cursor = null;
                }

                // IsDocumentManagerHeader limits the search to the document tab header, a
                // DockPanel named PART_HeaderArea that is not inside any ScreenContentControl.
                var searchedXamDockManager = Utilities.GetDescendantFromType<DockPanel>(this.ScreenManager, false, IsDocumentManagerHeader);
                if (searchedXamDockManager != null)
                {
                    searchedXamDockManager.Cursor = null;
                }

                // Every flowsheet screen is reset, not only the active one. Items that are not
                // ApwnFlowsheetControl are skipped by the as-cast.
                var flowsheetScreenItem = this.SelectScreens(ssc => ssc.ScreenFactoryKey == ScreenFactoryKeys.FlowsheetScreenFactory);
                foreach (var screenItem in flowsheetScreenItem)
                {
                    var flowsheetScreen = screenItem as ApwnFlowsheetControl;
                    if (flowsheetScreen != null)
                    {
                        flowsheetScreen.UseWaitCursor = false;
                    }
                }

                // The window cursor is cleared only after the child elements, and the ribbon
                // elements that must follow the window cursor are reset next.
                this.Cursor = null;

                // Issue #211420: [C2] - The hour glass is left after stopping the unconverged simulation   
                // Note that there are some elements still MUST inherit this.Cursor=Cursor.Wait from parent object
                SetCursorForSomeRibbonElements(null);

                LockElement(this, isLocking);
            }
            else
            {
                // Locking sets the window cursor first, so anything still inheriting shows the
                // wait cursor before the ribbon parts receive their own explicit cursor.
                this.Cursor = System.Windows.Input.Cursors.Wait;

                // Ribbon and its child elements must associate with a separate cursor. 
                // Although refer to ProcessTemplate.SharedInfrastructure.Wpf.dll-->CommonShellWindow.IsLockForInput,
                // use this.Cursor to process all controls already, 
                // however to ribbonTabControlSite, search fails, because the xamRibbon.Template.FindName("PART_RibbonTabControlSite", this.xamRibbon)  
                // returns null although the construction of xamRibbon.Template changes within the cycle of initializing ribbon-component. 
                // probably there is still a Bug

                this.xamRibbon.Cursor = System.Windows.Input.Cursors.Wait;

                // fix a bug:CX-23992 [RC]TC: SA_MMX2_0O_TUNING_002A_1：the cursor change to  waiting after OK the running initizliation
                this.xamRibbon.QuickAccessToolbar.Cursor = System.Windows.Input.Cursors.Wait;

                ContentControl ribbonTabControlSite = this.xamRibbon.Template.FindName("PART_RibbonTabControlSite", this.xamRibbon) as ContentControl;

                if (ribbonTabControlSite != null)
                {
                    XamTabControl tabXamTabControl = ribbonTabControlSite.Content as XamTabControl;
                    if (tabXamTabControl != null)
                    {
                        FrameworkElement elementXamTabControl = tabXamTabControl.Template.FindName("ContentPanel", tabXamTabControl) as FrameworkElement;
                        if (elementXamTabControl != null)
                            elementXamTabControl.Cursor = System.Windows.Input.Cursors.Wait;
                    }
                }

                // The control panel screen gets an explicit Arrow rather than Wait. Clicks inside
                // ControlPanelView stay allowed by IsUnlockedControl during a run.
                var screen = this.FindNamedPaneScreen(ScreenFactoryKeys.ControlPanelScreenFactory);
                if (screen != null)
                {
                    screen.Cursor = System.Windows.Input.Cursors.Arrow;
                }

                var searchedXamDockManager = Utilities.GetDescendantFromType<DockPanel>(this.ScreenManager, false, IsDocumentManagerHeader);
                if (searchedXamDockManager != null)
                {
                    searchedXamDockManager.Cursor = System.Windows.Input.Cursors.Wait;
                }

                // UseWaitCursor is set on each flowsheet control found. The null check matters
                // where the screen list holds no flowsheet, as for the dashboard.
                var flowsheetScreenItem = this.SelectScreens(ssc => ssc.ScreenFactoryKey == ScreenFactoryKeys.FlowsheetScreenFactory);
                foreach (var screenItem in flowsheetScreenItem)
                {
                    var flowsheetScreen = screenItem as ApwnFlowsheetControl;
                    if (flowsheetScreen != null) //for dashboard, there is no flowsheet
                    {
                        flowsheetScreen.UseWaitCursor = true;
                    }
                }
                
                // Issue #211420: [C2] - The hour glass is left after stopping the unconverged simulation   
                // Note that there are some elements still MUST inherit this.Cursor=Cursor.Wait from parent object
                SetCursorForSomeRibbonElements(System.Windows.Input.Cursors.Wait);

                // The whole window tree is passed first, then the dashboard pane screen is passed
                // with false. A missing dashboard gives null, which LockElement returns on at
                // once.
                LockElement(this, isLocking);
                var screen1 =
                    this.FindNamedPaneScreen("DashBoardScreenFactoryKey");
                LockElement(screen1, false);
            }
        }

        

        /// <summary>
        /// Recurses through the logical tree, not the visual tree. It returns at once for null and
        /// for any node that is not a UIElement, which also ends the descent below such nodes.
        /// </summary>
        private void LockElement(DependencyObject element, bool isLocking)
        {
            if (element == null || !(element is UIElement))
                return;
           
            // cycling method
            foreach (Object child in LogicalTreeHelper.GetChildren(element))
                LockElement(child as DependencyObject, isLocking);
        }

        /// <summary>
        /// Predicate for Utilities.GetDescendantFromType. It is true only for a DockPanel named
        /// exactly PART_HeaderArea that has no ScreenContentControl ancestor. This picks the
        /// shell's document header and skips same-named panels inside individual screens.
        /// </summary>
        private bool IsDocumentManagerHeader(DockPanel candidate)
        {
            if (candidate.Name == "PART_HeaderArea" && Utilities.GetAncestorFromType(candidate, typeof(ScreenContentControl), true) == null)
            {
                return true;
            }
            return false;
        }
        // CR#115570: button "View ∑ Flowsheet" is not locked when WIZARD/CA is starting a run from the Home tab
        // Function: check whether the command is issued by navigator control panel
        private bool IsControlSimRunLock(Object orignalsource)
        {
            // Returns false only when the element that raised the event is itself a
            // FrameworkElement whose Tag renders as "NoSimRunLock". Any other source, including
            // one whose ancestor carries the tag, keeps the lock in force.
            FrameworkElement elem = orignalsource as FrameworkElement;
            if (elem != null && elem.Tag != null && elem.Tag.ToString() == "NoSimRunLock")
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Shortcut function for app
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // Keyboard.Modifiers must equal Control exactly, so Ctrl+Shift+E does not match. This
            // check runs before the lock test, so Ctrl+E reaches ExportCommand even during a
            // locked run.
            if (e.Key == Key.E && Keyboard.Modifiers == ModifierKeys.Control)
            {
                this.ExportCommand.Execute(null);
                e.Handled = true;
            }

            // When under the locking state and the key is not F1 for status help, 
            // this function should not return but to lock screen               
            if (this._isRunLocked == true && NoRunLock() == 0 && IsControlSimRunLock(e.OriginalSource) == true)
            {
                // While locked, every key except F1 and F7 is marked handled, so it never reaches
                // the focused control. Keys from an element tagged NoSimRunLock skip this branch.
                if (e.Key != Key.F1 && e.Key != Key.F7)
                {
                    e.Handled = true;
                }
            }
            else
            {
                // Support ctrl+F10, activate/deactivate model library palette
                if (e.SystemKey == Key.F10)
                {
                    // Only SystemKey is tested here, not the modifiers. The palette toggles only
                    // outside IsAspenProperties mode, with an active document in
                    // ProblemModes.Plus. The key is marked handled in every case, so F10 does not
                    // fall through to the default menu activation.
                    if (!SystemEnvironment.IsAspenProperties && _activeDocument != null && _activeDocument.ActiveMode == ProblemModes.Plus)
                    {
                        var attachService = Container.Resolve<IModelLibraryPresenter>();
                        if (attachService != null)
                        {
                            if (attachService.ActivePalette != null)
                            {
                                // The palette state is a toggle: a non-null ActivePalette means it
                                // is showing, so it is closed; otherwise it is opened.
                                attachService.CloseModelLibraryPalette();
                            }
                            else
                            {
                                attachService.ShowModelLibraryPalette();
                            }
                        }
                    }
                    e.Handled = true;
                }
            }

            // The base handler always runs, after Handled has been set, so the base class sees the
            // handled state decided above.
            base.OnPreviewKeyDown(e);
        }

        /// <summary>
        /// Interrupt to lock/unlock windows within mousebutton preview event
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        private bool IsUnlockedControl(MouseButtonEventArgs e)
        {
            // The types are compared exactly with GetType(), so a subclass of ButtonTool or
            // RibbonTabItem does not match and stays locked.
            if (e.Source.GetType() == typeof(ButtonTool))
            {
                ButtonTool tool = e.Source as ButtonTool;
                // It is possible to unlock "SaveWebForm" and "MainPageHelpLink",
                // but the generated .wfc file is illegal and cannot be loaded in by Aspen Process Web.
                // "SaveWebForm" should stay locked. "MainPageHelpLink" is but a link on "Main Page", which locks or unlocks just like "Main Page".
                if (tool.Id == "ControlPanel" || tool.Id == "Stop" || tool.Id == "EOStop" || tool.Id == "ViewFlowsheet" || tool.Id == "WhatsNew" ||
                    tool.Id == "RibbonMapping" || tool.Id == "ViewExamples")
                {
                    // These ribbon buttons stay usable during a run, such as the run controls Stop
                    // and EOStop, the control panel and the flowsheet view.
                    return true;
                }
                if (tool.Id == "AesSearch" || tool.Id == "AskCommunity" || tool.Id == "Support" || tool.Id == "SupportCenter" || tool.Id == "LanroVexHomePage" || tool.Id == "AspenPropHomePage" || tool.Id == "LiveChat" || tool.Id == "SendToSupport" || tool.Id == "Training" || tool.Id == "AnimatedTutorials" || tool.Id == "PropAnimatedTutorials" || tool.Id == "Troubleshooting" || tool.Id == "PropTroubleshooting" || tool.Id == "Readme" || tool.Id == "PropReadme")
                {
                    // Help, support, training and readme buttons only open information, so they
                    // are allowed during a run as well.
                    return true;
                }
            }
            else if (e.Source.GetType() == typeof(RibbonTabItem))
            {
                // A click whose Source is a ribbon tab item or the ribbon itself is allowed, so
                // the user can still switch ribbon tabs while a run is locked.
                return true;
            }
            else if (e.Source == this.xamRibbon)
            {
                return true;
            }
            else if (e.Source == this.ScreenManager)
            {
                // Script CACaComp_CACaE_OutputPlots.SMK_CACaE_BasicPropertiesPlot_Wilson_71a, CX-6874. After unlockforInput, CA show "No plots in Plot Wizard" when Wizard has plot data
                if (Utilities.GetAncestorFromType(e.OriginalSource as DependencyObject, typeof(LanroVex.Modules.ApwnSimulation.ControlPanelView), false) != null)
                {
                    // For clicks routed through ScreenManager, OriginalSource decides the case.
                    // Anything inside ControlPanelView is allowed, so the run can be watched and
                    // controlled.
                    return true;
                }
                // Script CACaComp_CACaE_OutputPlots.SMK_CACaE_BasicPropertiesPlot_Wilson_63, CX-6874. After lockforInput, all parts on flowsheet are locked. 
                if (Utilities.GetAncestorFromType(e.OriginalSource as DependencyObject, typeof(ScreenContentControl), true) == null)
                {
                    // Outside any ScreenContentControl, only clicks under the document header
                    // panel PART_HeaderArea are allowed, for example switching document tabs.
                    // Clicks in screen content stay blocked.
                    if (Utilities.GetAncestorFromName(e.OriginalSource as DependencyObject, "PART_HeaderArea") is DockPanel)
                    {
                        return true;
                    }
                }
            }
            // Any other source is blocked while locked, including every click inside a screen
            // other than the control panel.
            return false;
        }

        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            // Both the mouse-down and the mouse-up preview are filtered with the same rule. A
            // blocked press therefore cannot be completed by a release over an allowed control.
            if (this._isRunLocked == true && NoRunLock() == 0)
            {
                // Handled is the inverse of the allow-list, so allowed controls get the event
                // unchanged and everything else is swallowed before it tunnels to children.
                e.Handled = !IsUnlockedControl(e);
            }
            base.OnPreviewMouseDown(e);
        }

        protected override void OnPreviewMouseUp(MouseButtonEventArgs e)
        {
            if (this._isRunLocked == true && NoRunLock() == 0)
            {
                e.Handled = !IsUnlockedControl(e);
            }
            base.OnPreviewMouseUp(e);
        }


        /// <summary>
        /// Support show custom forms view in browser.
        /// </summary>
        public ICommand ShowCustomFormsCommand
        {
            get
            {
                if (_showCustomFormsCommand == null)
                {
                    // The command is created on first access and kept in the field, so bindings
                    // always get the same ApwnCommand instance.
                    _showCustomFormsCommand = new ApwnCommand(ShowCustomFormsCommand_Executed, ShowCustomFormsCommand_CanExecute);
                }
                return this._showCustomFormsCommand;
            }
        }

        void ShowCustomFormsCommand_Executed()
        {
            // The target is the browser path made of two resource strings joined by a dot, for
            // example "Flowsheet.CustomForms" if the resources held those texts. It is opened
            // under the navigator group selected at that moment.
            NavigateTo(this.NavigatorBar.SelectedGroup.Key, $"{ApwnResources.BrowserFlowsheet}.{ApwnResources.BrowserCustomForms}");
        }

        bool ShowCustomFormsCommand_CanExecute()
        {
            if (!SystemEnvironment.IsAspenProperties)
            {
                // The command is enabled only outside IsAspenProperties mode, and only when the
                // application is an ApwnApplication with an active document.
                ApwnApplication appContext = this.Application as ApwnApplication;
                if (appContext != null && appContext.ActiveDocument != null)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Support expand from browser to property set group under nevner.
        /// </summary>
        public ICommand ManagePropertiesCommand
        {
            get
            {
                if (_managePropertiesCommand == null)
                {
                    _managePropertiesCommand = new ApwnCommand(ManagePropertiesCommand_Executed, ManagePropertiesCommand_CanExecute);
                }
                return this._managePropertiesCommand;
            }
        }

        void ManagePropertiesCommand_Executed()
        {
            NavigateTo(this.NavigatorBar.SelectedGroup.Key, ApwnResources.BrowserPropSets);
        }

        bool ManagePropertiesCommand_CanExecute()
        {
            var apwnApp = this.Application as ApwnApplication;
            if (apwnApp != null)
            {
                // If there is no ApwnApplication or no ApwnDocument, the command stays enabled.
                // Only estimation mode disables it.
                var apwnDoc = apwnApp.ActiveDocument as ApwnDocument;
                if (apwnDoc != null)
                {
                    if (apwnDoc.IsEstimationMode) //No Property Set tree node under Estimation mode.
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        public ICommand AddPropertiesCommand
        {
            get
            {
                if (_addPropertiesCommand == null)
                {
                    _addPropertiesCommand = new ApwnCommand(AddPropertiesCommand_Executed, AddPropertiesCommand_CanExecute);
                }
                return this._addPropertiesCommand;
            }
        }

        void AddPropertiesCommand_Executed()
        {
            // New Prop Set
            var dataProvider = UnityContainer.Resolve<CxsDataProvider>();
            // Creates a property set in four steps: fetch the default name and existing child ids,
            // insert a child with that name, set up the shared CreateProperty dialog, then delete
            // or rename the child depending on the dialog's outcome.
            if (dataProvider == null)
            {
                return;
            }

            var batchManager = new CxsBatchRequestData();
            // Both values come back in one batch call, in request order: index 0 is default_name
            // and index 1 is child_ids.
            batchManager.AddRequest(PropertySetPath, "default_name");
            batchManager.AddRequest(PropertySetPath, "child_ids");
            var result = dataProvider.BatchGet(batchManager);
            if (result == null || result.Length == 0)
            {
                return;
            }

            var defaultName = result[0] as string;
            // Without a default name there is nothing to insert, so the method ends before any
            // MmgSor state is read or changed.
            if (string.IsNullOrEmpty(defaultName))
            {
                return;
            }

            // These three values are read before the insert and passed back to the matching MMset
            // calls at the end. That restore runs only inside the success branch.
            var mmDisable = MmgSor.MMinqcpt();
            var gaudyPage = MmgSor.MMinqpgc();
            var engChange = MmgSor.MMinqnec();

            // Insert a new property set node under Properties \ Prop-Sets
            var insertResult = dataProvider.InvokeAction(PropertySetPath, "InsertChild", true, new object[] { defaultName });
            if (insertResult.Succeeded)
            {
                // DefaultCreatePropertyDialog is a shared instance, so every field it uses is set
                // again here rather than relying on state left from an earlier call.
                CreateProperty createPropertyDialog = CreateProperty.DefaultCreatePropertyDialog;
                createPropertyDialog.SearchPropertyOnly = false;
                createPropertyDialog.DefaultPropertySetID = defaultName;

                if (result.Length > 1 && result[1] != null)
                {
                    // The dialog's ExistingIds are replaced, not appended, with the current child
                    // ids. This only happens when the batch returned a second, non-null value.
                    Collection<string> strValues = CxsConverter.ValueToStringCollection(result[1]);
                    if (strValues != null)
                    {
                        createPropertyDialog.ExistingIds.Clear();
                        createPropertyDialog.ExistingIds.AddRange(strValues);
                    }
                }

                var errorCode = 0;
                // With a default name of NEW1, the path is
                // Top.appModelV8.Properties.Prop-Sets.NEW1.Input.SHOWDLG.
                var wizardPath = "Top.appModelV8.Properties.Prop-Sets." + defaultName + ".Input.SHOWDLG";
                var hysysValue = CxsConverter.ValueToInt32(dataProvider.BatchGet(wizardPath, "value", null));
                // The flag is flipped: a stored 0 becomes 1. Any other value, or one that cannot
                // be read as an integer, is written as 0.
                if (hysysValue.HasValue && hysysValue.Value == 0)
                {
                    dataProvider.BatchSet(wizardPath, "value", null, 1);
                }
                else
                {
                    dataProvider.BatchSet(wizardPath, "value", null, 0);
                }

                // errorCode is set to 0 just above and not changed before this test.
                if (errorCode == 0)
                {
                    // The outcome is read from the same dialog object set up above. On cancel, the
                    // child inserted under the default name is deleted again, so no stray set
                    // remains.
                    if (createPropertyDialog.IsCancelled)
                    {
                        dataProvider.InvokeAction(PropertySetPath, "DeleteChild", true, createPropertyDialog.DefaultPropertySetID);
                    }
                    else // Finish
                    {
                        // Rename property set node
                        var currentID = createPropertyDialog.CurrentPropertySetID;
                        // The inserted node still carries the default name, so it is renamed from
                        // DefaultPropertySetID to the id the user chose.
                        dataProvider.InvokeAction(PropertySetPath, "RenameChild", true, createPropertyDialog.DefaultPropertySetID, currentID);

                        // The description is written under the new id. Using the default name here
                        // would address the node that was just renamed.
                        var descriptionPath = "Top.appModelV8.Properties.Prop-Sets." + currentID + ".Input.DESCRIPTION";
                        dataProvider.BatchSet(descriptionPath, "value", null, createPropertyDialog.Description);

                        // The browser navigates to the renamed node, for example BrowserPropSets
                        // followed by a dot and the chosen id, once the display update has rebuilt
                        // its children, as the browser's own New does.
                        UnityContainer.Resolve<MMViewModel>().UpdateDisplay();
                        // Navigation comes after UpdateDisplay, so the renamed node already exists
                        // among the browser's children when it is selected.
                        NavigateTo(this.NavigatorBar.SelectedGroup.Key, $"{ApwnResources.BrowserPropSets}.{currentID}");
                    }
                }
                
                MmgSor.MMsetcpt(mmDisable);
                MmgSor.MMsetpgc(gaudyPage);
                MmgSor.MMsetnec(engChange);
            }
        }

        /// <summary>
        /// Same rule as ManagePropertiesCommand_CanExecute: enabled unless the active ApwnDocument
        /// is in estimation mode.
        /// </summary>
        bool AddPropertiesCommand_CanExecute()
        {
            var apwnApp = this.Application as ApwnApplication;
            if (apwnApp != null)
            {
                var apwnDoc = apwnApp.ActiveDocument as ApwnDocument;
                if (apwnDoc != null)
                {
                    if (apwnDoc.IsEstimationMode) //No Property Set tree node under Estimation mode.
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        public override bool CanSynchronizeNavigationBar()
        {
            // From CP or Result , there are some custom forms
            var activeDocment = ActiveDocumentScreen;
            // The comparison is ordinal, so it is case-sensitive. The bar can be synchronised only
            // while the active document screen comes from the form content factory. A null screen
            // gives false.
            if (activeDocment != null && string.Equals(activeDocment.ScreenFactoryKey, ScreenFactoryKeys.ApwnFormContentFactory, StringComparison.Ordinal))
            {
                return true;
            }
            return false;
        }

        public bool InQATForProperties
        {
            get
            {
                // Returns the same value as InQATForLanroVex: true unless IsAspenProperties is
                // set.
                if (SystemEnvironment.IsAspenProperties)
                {
                    return false;
                }
                return true;
            }
        }
        public bool InQATForLanroVex
        {
            get
            {
                return !SystemEnvironment.IsAspenProperties;
            }
        }

        public bool InQATForAspenProperties
        {
            get
            {
                // The inverse of InQATForLanroVex, for quick access toolbar items that appear only
                // in IsAspenProperties mode.
                return SystemEnvironment.IsAspenProperties;
            }
        }


        public Visibility IsLanroVexVisibility
        {
            get
            {
                // Collapsed rather than Hidden, so bound elements take no layout space in
                // IsAspenProperties mode.
                if (SystemEnvironment.IsAspenProperties)
                {
                    return Visibility.Collapsed;
                }
                else
                {
                    return Visibility.Visible;
                }
            }
        }

        private void AutoRun_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var document = this._activeDocument;
            // A left-button release on the auto-run control clears IsNormalRun on the active
            // document. Nothing happens without a document or when the flag is already false.
            if (document != null && document.IsNormalRun)
            {
                document.IsNormalRun = false;
            }
        }

        private void OnActivateOrDeactivateBlockNode(ActivateOrDeactivateBlockNodeEventArgs args)
        {
            // Acts only with a loaded case and no simulation running, so the active state of a
            // block is never changed in the middle of a run.
            if (this._activeDocument != null && this._activeDocument.Case != null && this._activeDocument.IsSimNotRunning)
            {
                // The tree node is fetched through the HappNode custom action for the given path.
                // The as-cast gives null if the action returns anything other than an IHNode.
                var happNode = this._activeDocument.Case.InvokeAction("Top.appModelV8.Custom Actions", "HappNode", args.CxsPath) as IHNode;
                var aNodeBrowser = new NodeHelper();
                if (happNode != null)
                {
                    var newActive = args.IsActivate ? TriState_Enum.Yes : TriState_Enum.No;
                    // The ACTIVE attribute is written only when it differs from the target Yes or
                    // No, so a repeated request does not write the same value again.
                    if ((int)happNode.get_AttributeValue((short)aNodeBrowser.GetCode(NodeAttributeCodeKeys.ACTIVE), Type.Missing) != (int)newActive)
                    {
                        happNode.set_AttributeValue((short)aNodeBrowser.GetCode(NodeAttributeCodeKeys.ACTIVE), Type.Missing, (int)newActive);
                    }
                }

                string flowsheetSubject = string.Empty;
                bool isFlowsheetOrSubflowsheet = false;
                isFlowsheetOrSubflowsheet = MMPFSHelper.IsValidHierarchyModel2(happNode);
                // The subject published below depends on whether the node is a flowsheet or a
                // subflowsheet, so the navigator can refresh the matching part of the tree.
                flowsheetSubject = ApwnBrowserNodeContextMenu.RetrieveFlowsheetSubjectFromNodePath(args.CxsPath, isFlowsheetOrSubflowsheet);

                var uiAggregator = Container.Resolve<IEventAggregator>();
                uiAggregator.GetEvent<NavigateTreeNodeActivateOrDeactivateEvent>().Publish(new NavigateTreeNodeActivateOrDeactivateEventArgs(flowsheetSubject));
                if (args != null)
                {
                    string pfsFilePath=string.Empty;
                    // The flowsheet file name is looked up through another custom action. If the
                    // lookup returns null, the log entry gets an empty path.
                    var flowsheetFilePath = this._activeDocument.Case.InvokeAction("Top.appModelV8.Custom Actions", CxsLookupActions.LookupFlowsheetFilename, null);
                    if (flowsheetFilePath != null)
                        pfsFilePath = flowsheetFilePath.ToString();
                    // Activation or deactivation is logged only when a node was found, so a path
                    // that did not resolve is published but not logged.
                    if(happNode != null)
                        if (args.IsActivate)
                            this._activeDocument.LogActivatedBlocks(args.CxsPath, pfsFilePath);
                        else
                            this._activeDocument.LogDeactivatedBlocks(args.CxsPath, pfsFilePath);
                }
               
            }
            
        }

        private void ApplicationMenu2010_Opened(object sender, RoutedEventArgs e)
        {
            // bPageSetup3D is cleared both when the menu opens and when it closes.
            if (this.bPageSetup3D)
            {
                this.bPageSetup3D = false;
            }

            // Hide screenmanager from control panel when application menu is opened.
            if (this.ScreenManager != null)
            {
                // Hidden rather than Collapsed keeps the screen manager's layout while the
                // application menu is drawn over it.
                this.ScreenManager.Visibility = Visibility.Hidden;
            }
        }

        private void ApplicationMenu2010_Closed(object sender, RoutedEventArgs e)
        {
            // Show screenmanager from control panel when application menu is closed.
            if (this.ScreenManager != null)
            {
                this.ScreenManager.Visibility = Visibility.Visible;
            }
            // Closing the menu makes the stored contextual ribbon tab the selected tab again, if
            // one is set.
            if (this.m_ContextualRibbonTabItem != null)
            {
                this.m_ContextualRibbonTabItem.IsSelected = true;
            }
            if (this.bPageSetup3D)
            {
                this.bPageSetup3D = false;
            }
        }

        private void AspenPropertiesApplicationMenu_Loaded(object sender, RoutedEventArgs e)
        {
            // The presenter is searched for in this window's tree, then the RecentItemsBackGround
            // border in its template gets a minimum width of 280. Either lookup may fail, and the
            // rest still runs.
            var control = BelneLia.Visualisation.Controls.Support.Utilities.GetDescendantFromType(this, typeof(Infragistics.Windows.Ribbon.ApplicationMenuPresenter), false) as Infragistics.Windows.Ribbon.ApplicationMenuPresenter;
            if (control!=null)
            {
                var borderElement=control.Template.FindName("RecentItemsBackGround", control) as System.Windows.Controls.Border;
                if (borderElement != null)
                    borderElement.MinWidth = 280;
            }
            // sender is expected to be the ApplicationMenu that raised Loaded, since its members
            // are used without a null check.
            ApplicationMenu applicationMenu = sender as ApplicationMenu;

            applicationMenu.RecentItemsHeader = new TextBlock() { Text = ApwnResources.RecentCases };

            StringCollection recentlyUsedFiles = SystemEnvironment.MostRecentlyUsedFiles;
            // Entries are taken in the order of MostRecentlyUsedFiles. Null, empty or missing
            // files are skipped and not counted toward the limit.
            if (recentlyUsedFiles != null && recentlyUsedFiles.Count > 0)
            {
                int count = 0;
                int maxCount = 16;
                foreach (string docPath in recentlyUsedFiles)
                {
                    if (docPath != null && docPath != "" && System.IO.File.Exists(docPath))
                    {
                        // Underscores are doubled because WPF treats a single underscore in a
                        // caption as an access-key marker. A file named run_1 would otherwise show
                        // as run1.
                        ButtonTool buttonTool = new ButtonTool()
                        {
                            Caption = Path.GetFileName(docPath).Replace("_", "__"),
                            ToolTip = docPath
                        };
                        // Release CES-7641
                        buttonTool.Click += this.RecentCase_Clicked;
                        applicationMenu.RecentItems.Add(buttonTool);
                        count++;

                        // The list stops at 16 buttons. With 20 existing files, only the first 16
                        // in list order are shown.
                        if (count == maxCount)
                        {
                            break;
                        }
                    }
                }
            }

            //CX-24377: [SU02]BH: Flowsheet geometry will be missing if users keep the option 'Case management-->Set default case-->use modified case'
            //due to the document read failed. The root cause is the init sequence of browser tree view, caseview, and readservice is not correct. 
            SetShortcutFunction();
        }


        public bool IsOverlaysDisplayChecked
        {
            get 
            {
                // The overlay service is resolved on every get and set. With no service
                // registered, the getter reports false and the setter does nothing.
                IEconomicsOverlay ecoverlay = UnityContainer.Resolve<IEconomicsOverlay>();
                if (ecoverlay == null)
                    return false;
                return ecoverlay.IsOverlaysDisplayChecked; 
            }
            set 
            { 
                IEconomicsOverlay ecoverlay = UnityContainer.Resolve<IEconomicsOverlay>();
                if (ecoverlay != null)
                {
                    // The service is written only when the value actually changes.
                    if (ecoverlay.IsOverlaysDisplayChecked != value)
                    {
                        ecoverlay.IsOverlaysDisplayChecked = value;
                    }
                }
            }
        }
        private void DisplayOverlays(bool IsOverlaysDisplayChecked)
        {
            // Forwards the flag to the overlay service. If the service cannot be resolved, nothing
            // is drawn or hidden.
            IEconomicsOverlay ecoverlay = UnityContainer.Resolve<IEconomicsOverlay>();
            if(ecoverlay != null)
                ecoverlay.DisplayOverlays(IsOverlaysDisplayChecked);
        }
        public bool IsEACInstalled()
        {
            // Creates a new helper on every call and reports its IsInstalled result.
            EnergyAnalysisHelp eacHelp = new EnergyAnalysisHelp();
            if (eacHelp == null)
                return false;
            return eacHelp.IsInstalled();
        }

        /// <summary>
        /// Redraws the plot of the active plot wizard screen
        /// </summary>
        private void UpdatePlot()
        {
            // The direct cast assumes the active screen is an ApwnPfsPlotWizardHost. Any other
            // screen type makes it throw InvalidCastException.
            ApwnPfsPlotWizardHost host = (ApwnPfsPlotWizardHost)this.ActiveScreen;
            host.MainRedrawPlot(1);
        }

        private void UpdateCACompoentPlotWhenUnitSetChanged()
        {
            //When user changes the unit set activated in MenuBar, the MainRedrawPlot is required to be clarified for CRID 78266.  
            //Besides. CA has its own codes for dealing with the unit set changed. Call it here. 
            CommonShellWindow csw = this;

            // The column analyzer gets its own refresh with the unit-set-changed reason and three
            // empty strings.
            IColumnAnalyzerModel iColumnAnalyzerModel = csw.Container.Resolve<IColumnAnalyzerModel>();
            if (iColumnAnalyzerModel != null)
            {
                iColumnAnalyzerModel.RefreshHydraulicPlot(CARefreshEnum.CA_REFRESH_PHD_UNITSET_CHANGE, "", "", "");
            }
        }



        #region HtmlHelp
        /// <summary>
        /// Sets up the help helper once: an existing helper makes the call do nothing. Any
        /// exception is logged as high priority and not rethrown.
        /// </summary>
        private void htmlHelpHelper_Init()
        {
            CommonShellWindow csw = this;
            try
            {
                if (htmlHelpHelper == null)
                {
                    string html5Dir = Gethtml5HelpPath();

                    // If Resolve throws, the field stays null and a later call tries again. If the
                    // init call below throws, the helper is already assigned and is not set up
                    // again.
                    htmlHelpHelper = csw.Container.Resolve<IHtmlHelpHelper>();

                    if (htmlHelpHelper != null)
                    {
                        var extractorPath = HelperFuncs.GetLMProfileString("mm", "HtmlHelpExtractor");

                        htmlHelpHelper.InitHtmlHelpSystem(SystemEnvironment.ApplicationName, SystemEnvironment.ExternalVersionString, SystemEnvironment.InternalVersionString, html5Dir, String.Empty, extractorPath, SystemEnvironment.IsLaunchedByAutomation);
                        // The native help callback and the CEF library are set up only after the
                        // help system has been initialised.
                        HelperFuncs.SetHtmlHelpCallback(this.OnShowHtmlHelp);
                        HtmlHelpCefLibMgr.InitLib();
                    }
                }
            }
            catch(Exception ex)
            {
                SystemEnvironment.Logger.Log(ex.Message, Microsoft.Practices.Composite.Logging.Category.Exception, Microsoft.Practices.Composite.Logging.Priority.High);
            }
        }

        /// <summary>
        /// The field is cleared whether or not HtmlHelpDispose throws, so a later
        /// htmlHelpHelper_Init builds a new helper.
        /// </summary>
        private void htmlHelpHelper_Closing()
        {
            if (htmlHelpHelper != null)
            {
                try
                {
                    htmlHelpHelper.HtmlHelpDispose();
                    htmlHelpHelper = null;
                }
                catch (Exception)
                {
                    htmlHelpHelper = null;
                }
            }
        }

        /// <summary>
        /// For help link test
        /// </summary>
        public static void Html5HelpDisplay(string sUrl)
        {
            // The static method uses the same htmlHelpHelper field, so help must be initialised
            // first. After htmlHelpHelper_Closing it is null.
            htmlHelpHelper.HtmlHelpDisplayF1Link(sUrl);
        }

         /// <summary>
        /// CallBack function of showing help under CES help mode
        /// </summary>
        /// <param name="htmlHelpArgs"></param>
        private void OnShowHtmlHelpEvent(ShowHtmlHelpEventArgs htmlHelpArgs)
        {
            // Help is shown only when both a help file name and a help code are present. Otherwise
            // the event is ignored.
            if (!String.IsNullOrEmpty(htmlHelpArgs.HelpFile) && htmlHelpArgs.HelpCode.HasValue)
            {
                if (htmlHelpArgs.HelpCode.HasValue)
                    OnShowHtmlHelp(htmlHelpArgs.HelpFile, htmlHelpArgs.HelpCode.Value);
            }
        }
        #endregion


        [SuppressMessage("Microsoft.Security", "CA2106:SecureAsserts", Justification="No security threat here. Hence sonar issue has to be suppressed.")]
        private void OnGenericEventHandler(KeyValuePair<string, object> parameter)
        {
            // Only the navigator tree context-menu key is handled. Every other key passes through
            // unchanged.
            if (parameter.Key == "NavigatorTreeNodeContextMenuEventKey")
            {
                IEnumerable<object> objectCollection = parameter.Value as IEnumerable<object>;
                // The value must hold exactly two items: the first is read as the tree node and
                // the last as the context menu. Count() walks the whole sequence to check this.
                if (objectCollection != null && objectCollection.Count() == 2)
                {
                    SimpleNavigatorTreeNode snNode = objectCollection.First() as SimpleNavigatorTreeNode;
                    ContextMenu cm = objectCollection.Last() as ContextMenu;
                    // If either item has the wrong type, no items are appended and the menu is
                    // left as it was built.
                    if (snNode != null && cm != null)
                    {
                        AppendGenericNavigationContextMenuItems(snNode, cm);
                    }
                }
            }
        }
    }
}
#pragma warning restore 1591
