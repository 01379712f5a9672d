/*
 * Drives the main window's application menu and ribbon, and holds back new and open document
 * requests until the application reports it is ready. NewWhenReady and OpenWhenReady either post
 * the request to the dispatcher at once or park the file name on a 50 ms background timer. That
 * timer's tick handler retries through the same method, and every readiness check is taken under a
 * lock on the application object. SetupForActiveMode restores per-document shell settings or falls
 * back to a default screen for the document's problem mode, with navigation-group change handling
 * suppressed until it ends. Ribbon tabs are built lazily: SetRibbonSelectedTab fills a tab's
 * groups from a merged resource dictionary the first time the tab is selected. The builders also
 * cache selected buttons in fields that other methods, such as UpdateRibbonText, read later.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using System.Windows.Threading;
using Infragistics.Windows;
using Infragistics.Windows.Ribbon;
using Microsoft.Practices.Unity;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Modules.ApwnApplication;
using BelneLia.LanroVex.Localization;
using BelneLia.Engineering;
using BelneLia.Engineering.CommonShellExtensions;
using BelneLia.Visualisation.CommonShell;
using BelneLia.Visualisation.Controls.Support.Commands;
using BelneLia.Visualisation.CommonShell.Infrastructure;
using BelneLia.LanroVex.RibbonExtensions;
using Infragistics.Windows.OutlookBar;

namespace ValvoTec
{
    /// <summary>
    /// ValvoTecWindow holds the user interface.
    /// </summary>
    public partial class ValvoTecWindow : CommonShellWindow, IDialogManager, INotifyPropertyChanged
    {
        /// <summary>
        /// Queues creation of a new document from filename. It does nothing if the application
        /// isn't an ApwnApplication or the window hasn't loaded yet, so an early request is dropped
        /// rather than queued. When the application is ready, NewDocument is posted with
        /// BeginInvoke at the dispatcher's default priority instead of being run inline.
        /// </summary>
        private void NewWhenReady(string filename)
        {
            ApwnApplication apwnApp = this.Application as ApwnApplication;
            if (apwnApp == null)
                return;
            if (!this.IsLoaded)
                return;  // Do not set up the timer until the shell is loaded
            // The lock serialises this readiness check with delayNew_Tick. A C# lock is re-entrant
            // on the same thread, so the tick handler can call back into this method while it
            // holds the lock.
            lock (apwnApp)
            {
                if (apwnApp._IsReady == true)
                    this.Dispatcher.BeginInvoke((Action<string>)delegate(string fn)
                    {
                        apwnApp.NewDocument(fn);
                    }, filename);
                else
                {
                    // Not ready yet: the file name is parked in the timer's Tag and the timer
                    // polls. The interval is 500000 ticks of 100 ns, which is 50 ms. Each call
                    // creates a new timer and assigns it to delayNew.
                    delayNew = new DispatcherTimer(DispatcherPriority.Background);
                    delayNew.Interval = new TimeSpan(500000L);
                    delayNew.Tag = filename;
                    delayNew.Tick += new EventHandler(delayNew_Tick);
                    delayNew.Start();
                }
            }
        }

        /// <summary>
        /// Same pattern as NewWhenReady, but for opening an existing file. The posted call runs at
        /// Input priority, and any exception from OpenDocument is logged through ExceptionHelper
        /// rather than propagated out of the dispatcher callback.
        /// </summary>
        private void OpenWhenReady(string filename)
        {
            ApwnApplication apwnApp = this.Application as ApwnApplication;
            if (apwnApp == null)
                return;
            if (!this.IsLoaded)
                return;  // Do not set up the timer until the shell is loaded
            lock (apwnApp)
            {
                if (apwnApp._IsReady == true)
                    this.Dispatcher.BeginInvoke((Action<string>)delegate(string fn)
                    {
                        try
                        {
                            apwnApp.OpenDocument(fn);
                        }
                        catch (Exception ex)
                        {
                            ExceptionHelper.Log(ex, UnityContainer, SystemEnvironment.ApplicationName, "HysysShell.OpenWhenReady", true);
                        }
                    }, DispatcherPriority.Input, filename);
                else
                {
                    // A 50 ms background poll, with the path kept in Tag for delayOpen_Tick to
                    // read back.
                    delayOpen = new DispatcherTimer(DispatcherPriority.Background);
                    delayOpen.Interval = new TimeSpan(500000L);
                    delayOpen.Tag = filename;
                    delayOpen.Tick += new EventHandler(delayOpen_Tick);
                    delayOpen.Start();
                }
            }
        }

        /// <summary>
        /// Fires every 50 ms until the application is ready. It works from the sender rather than
        /// the delayOpen field, so it stops the timer that actually fired. Once ready, the timer is
        /// stopped and unhooked before OpenWhenReady runs. Readiness is rechecked there under the
        /// same re-entrant lock, so that call takes the immediate branch and posts the open.
        /// </summary>
        private void delayOpen_Tick(object sender, EventArgs e)
        {
            DispatcherTimer timer = (DispatcherTimer)sender;
            ApwnApplication apwnApp = this.Application as ApwnApplication;
            if (apwnApp == null)
            {
                // Unload should catch this case. Something is horribly wrong with the ValvoTec so stop listening
                timer.Stop();
                // Removing with a new delegate instance works because delegates compare equal by
                // target and method.
                timer.Tick -= new EventHandler(delayOpen_Tick);
                return;
            }
            lock (apwnApp)
            {
                if (apwnApp._IsReady == true)
                {
                    timer.Stop();
                    timer.Tick -= new EventHandler(delayOpen_Tick);
                    OpenWhenReady(timer.Tag as string);
                    // Clear the field only if it still refers to this timer. This is safe here
                    // because the ready branch of OpenWhenReady never assigns delayOpen.
                    if (delayOpen == timer)
                        delayOpen = null;
                }
            }
        }

        /// <summary>
        /// Counterpart of delayOpen_Tick for new documents. It reads the timer and its Tag from the
        /// delayNew field rather than from sender, and clears the field once the request has been
        /// handed on.
        /// </summary>
        private void delayNew_Tick(object sender, EventArgs e)
        {
            ApwnApplication apwnApp = this.Application as ApwnApplication;
            if (apwnApp == null)
            {
                // Unload should catch this case. Something is horribly wrong with the ValvoTec so stop listening
                delayNew.Stop();
                delayNew.Tick -= new EventHandler(delayNew_Tick);
                return;
            }
            lock (apwnApp)
            {
                if (apwnApp._IsReady == true)
                {
                    delayNew.Stop();
                    delayNew.Tick -= new EventHandler(delayNew_Tick);
                    // NewWhenReady sees _IsReady still true under the re-entrant lock, so it posts
                    // NewDocument and does not reassign delayNew before the field is set to null
                    // below.
                    NewWhenReady(delayNew.Tag as string);
                    delayNew = null;
                }
            }
        }

        /// <summary>
        /// Shows the close-document button and binds the window's CloseDocumentCommand to the
        /// application's. It then enables the BoundCommand on the templated
        /// PART_CloseDocumentButton. If the application or the part is missing, only the visibility
        /// changes.
        /// </summary>
        public void EnableShellCloseDocumentButton()
        {
            this.CloseDocumentButtonVisibility = Visibility.Visible;
            ApwnApplication apwnApp = this.Application as ApwnApplication;
            if (apwnApp != null)
            {
                ButtonTool btnCloseDoc = Infragistics.Windows.Utilities.GetDescendantFromName(this, "PART_CloseDocumentButton") as ButtonTool;
                if (btnCloseDoc != null)
                {
                    this.CloseDocumentCommand = apwnApp.CloseDocumentCommand;
                    BoundCommand com = btnCloseDoc.Command as BoundCommand;
                    if (com != null)
                    {
                        com.IsEnabled = true;
                    }
                }
            }
        }
        
        /// <summary>
        /// Mirror of EnableShellCloseDocumentButton: it leaves the button visible and rebinds the
        /// command, but sets the BoundCommand's IsEnabled to false.
        /// </summary>
        public void DisableShellCloseDocumentButton()
        {
            this.CloseDocumentButtonVisibility = Visibility.Visible;
            ApwnApplication apwnApp = this.Application as ApwnApplication;
            if (apwnApp != null)
            {
                ButtonTool btnCloseDoc = Infragistics.Windows.Utilities.GetDescendantFromName(this, "PART_CloseDocumentButton") as ButtonTool;
                if (btnCloseDoc != null)
                {
                    this.CloseDocumentCommand = apwnApp.CloseDocumentCommand;
                    BoundCommand com = btnCloseDoc.Command as BoundCommand;
                    if (com != null)
                    {
                        com.IsEnabled = false;
                    }
                }
            }
        }

        /// <summary>
        /// Picks the application-menu style and assigns keyboard key tips. The properties-only menu
        /// and the full menu are separate sets of items, so only the set for the current mode gets
        /// key tips.
        /// </summary>
        private void InitializeApplicationMenu()
        {
            //Assing key tips to application menu buttons
            if (SystemEnvironment.IsAspenProperties)
                this.xamRibbon.ApplicationMenuMode = ApplicationMenuMode.Office2007;
            else
                this.xamRibbon.ApplicationMenuMode = ApplicationMenuMode.Office2010;
            if (SystemEnvironment.IsAspenProperties)
            {
                AspenPropertiesSaveAs.KeyTip = "A";
                AspenPropertiesImportMenuItem.KeyTip = "I";
                AspenPropertiesExportMenuItem.KeyTip = "T";
                AspenPropertiesAbout.KeyTip = "B";
                AspenPropertiesImportFileMenuItem.KeyTip = "F";
                AspenPropertiesExportFileMenuItem.KeyTip = "F";
                AspenPropertiesExportCapeOpenPackageMenuItem.KeyTip = "C";
            }
            else
            {
                this.SaveAs.KeyTip = "A";
                ImportMenuItem.KeyTip = "I";
                ExportMenuItem.KeyTip = "T";
                AboutMenuItem.KeyTip = "B";
                ImportFileMenuItem.KeyTip = "F";
                ImportEOVariablesMenuItem.KeyTip = "E";
                ExportFileMenuItem.KeyTip = "F";
                ExportEOMenuItem.KeyTip = "E";
                ExportDynamicsFlowMenuItem.KeyTip = "A";
                ExportDynamicsPressureDrivenMenuItem.KeyTip = "S";
                ExportCapeOpenPackageMenuItem.KeyTip = "C";
            }
        }

        /// <summary>
        /// Returns null when the window content isn't a RibbonWindowContentHost, so callers have to
        /// check for null.
        /// </summary>
        private StatusBar StatusBar
        {
            get
            {
                RibbonWindowContentHost host = this.Content as RibbonWindowContentHost;
                if (host != null)
                    return host.StatusBar;
                return null;
            }
        }

        /// <summary>
        /// Replaces screen-tip text with properties-mode strings; in any other mode it changes
        /// nothing. _buttonOnlineDocumentation is dereferenced without a null check. In properties
        /// mode this must therefore run after CreateGroupsForGetStartedRibbon has found that
        /// button, and its ToolTip must be a XamRibbonScreenTip. The other two buttons are
        /// optional.
        /// </summary>
        private void UpdateRibbonText()
        {
            if (SystemEnvironment.IsAspenProperties)
            {
                ((_buttonOnlineDocumentation.ToolTip as XamRibbonScreenTip)).Content = ApwnResources.APropOnlineDocumentationContent;
                if (_butOptions != null)
                    ((_butOptions.ToolTip as XamRibbonScreenTip)).Content = ApwnResources.APropShellSettingsOptionsContent;
                if (_btnVariableExplorer != null)
                    ((_btnVariableExplorer.ToolTip as XamRibbonScreenTip)).Content = ApwnResources.APropShellVariableExplorerContent;
            }
        }
        /// <summary>
        /// Brings the navigator, screens, status and menu into line with the active document's
        /// problem mode. It returns early, with no updates at all, when the application has no main
        /// windows. For a saved document it first tries the document's shell settings file; if that
        /// fails, it asks the navigator services to initialise the mode's group. If neither gives
        /// anything, a default screen is opened for the mode.
        /// </summary>
        private void SetupForActiveMode()
        {
            ApwnApplication apwnApp = this.Application as ApwnApplication;

            if (apwnApp != null)
            {
                if (apwnApp.MainWindows.Count == 0)
                {
                    return;
                }

                try
                {
                    // Don't fire the events for "enable selection changed notifications" until the end of this method.
                    this._suppressNavigationGroupChangedProcess = true;

                    // Clearing DefaultWorkspace on every view means only the views set up below
                    // end up with a default.
                    foreach (NavigatorView view in this.NavigatorBar.NavigatorViews)
                    {
                        // Default all NavigatorViews to no selection. We'll fix up their
                        // selection below.
                        view.DefaultWorkspace = null;
                    }

                    // IsUntitled excludes new, unsaved documents, which have no shell settings
                    // file to load.
                    if (apwnApp.ActiveDocument != null && !((ApwnDocument)apwnApp.ActiveDocument).IsUntitled)
                    {
                        ApwnDocument doc = (ApwnDocument)apwnApp.ActiveDocument;

                        // Check if we have shell settings for the document that is going to be activated
                        // If yes, load it, OTHERWISE navigate to the default navigator screen in the corresponding navigator group
                        if (!ShellSettingsSerializer.LoadDocumentShellSettings(this.Container, doc._strshellsettingfile))
                        {
                            // Runs only when no settings were loaded. The mode-specific fallbacks
                            // below run only when the navigator also has nothing to restore for
                            // this mode's group.
                            if (!NavigatorServiceExtensions.SetupNavigatorServicesForInitialization(this.NavigatorBar, NavigationGroupKeys.ConvertToNavigatorGroupKey(apwnApp.ActiveDocument.ActiveMode)))
                            {
                                // Blocks opens the flowsheet and the model library palette.
                                // EquationOriented opens the flowsheet and clears IsSimulation.
                                // EnergyAnalysis initialises the energy analysis document and its
                                // default layout. Any other mode goes to the components
                                // specification form in the properties group.
                                if (apwnApp.ActiveDocument.ActiveMode == ProblemModes.Blocks)
                                {
                                    this.ExecuteFlowsheetCommand(null);
                                    this.OpenModelLibraryPalette();
                                }
                                else if (apwnApp.ActiveDocument.ActiveMode == ProblemModes.EquationOriented)
                                {
                                    this.ExecuteFlowsheetCommand(null);
                                    this.IsSimulation = false;
                                }
                                else if (apwnApp.ActiveDocument.ActiveMode == ProblemModes.EnergyAnalysis)
                                {
                                    this.InitializeEnergyAnalysisDocument(apwnApp.ActiveDocument, true, false);
                                    this.OnDefaultEnergyAnalysisLayout();
                                }
                                else
                                {
                                    this.NavigateTo(NavigationGroupKeys.PropertiesGroup, "Components.Specifications");
                                }
                            }
                        }
                        else
                        {
                            // Settings were restored. If the restored active screen belongs to the
                            // energy analysis group, the document's mode is switched to match it
                            // and the navigation bar is resynchronised, so the mode and the
                            // visible screen agree.
                            if (base.ActiveScreen != null && string.Compare(base.ActiveScreen.NavigationGroupKey, NavigationGroupKeys.EnergyAnalysisGroup, StringComparison.InvariantCultureIgnoreCase) == 0)
                            {
                                apwnApp.ActiveDocument.ActiveMode = ProblemModes.EnergyAnalysis;
                                this.SynchronizeNavigationBar();
                            }
                        }

                        // The settings file is used once: after it is consumed it is deleted. The
                        // next activation then falls back to the navigator defaults unless a new
                        // file has been written.
                        if (!SystemEnvironment.IsLaunchedByAutomation)
                        {
                            // We ignore the configurations during automation run.
                            // The shell will start with empty config; leave the file there.
                            doc.DeleteShellSettingsFile();
                        }
                    }
                    else if (apwnApp.ActiveDocument != null && !NavigatorServiceExtensions.SetupNavigatorServicesForInitialization(NavigatorBar, NavigationGroupKeys.ConvertToNavigatorGroupKey(apwnApp.ActiveDocument.ActiveMode)))
                    {
                        // Untitled-document path: the same per-mode fallbacks as above, used only
                        // when the navigator has nothing to restore for the mode's group.
                        if (apwnApp.ActiveDocument.ActiveMode == ProblemModes.Blocks)
                        {
                            this.ExecuteFlowsheetCommand(null);
                            this.OpenModelLibraryPalette();
                        }
                        else if (apwnApp.ActiveDocument.ActiveMode == ProblemModes.EquationOriented)
                        {
                            this.ExecuteFlowsheetCommand(null);
                            this.IsSimulation = false;
                        }
                        else if (apwnApp.ActiveDocument.ActiveMode == ProblemModes.EnergyAnalysis)
                        {
                            this.InitializeEnergyAnalysisDocument(apwnApp.ActiveDocument, true, false);
                            this.OnDefaultEnergyAnalysisLayout();
                        }
                        else
                        {
                            this.NavigateTo(NavigationGroupKeys.PropertiesGroup, "Components.Specifications");
                        }
                    }

                    // Posted at Input priority, so it runs after the navigation work above has
                    // been processed. If the document carries a case with a file path, that case
                    // is opened, with the flag true only in energy analysis mode.
                    Dispatcher.BeginInvoke(DispatcherPriority.Input, new Action(() =>
                    {
                        if (apwnApp.ActiveDocument != null)
                        {
                            ApwnDocument doc = apwnApp.ActiveDocument as ApwnDocument;
                            if (doc != null && doc.Case != null)
                            {
                                string file = doc.Case.CaseFilePath;
                                if (file != null)
                                {
                                    this.OpenAEACase(file, doc.ActiveMode == ProblemModes.EnergyAnalysis);
                                }
                            }
                        }
                    }));
                }
                finally
                {
                    // Runs even if the setup above throws. It selects the navigator view for the
                    // document's mode, only if it isn't already selected. In equation-oriented
                    // mode it also closes any screen in the energy analysis group, before change
                    // notifications are re-enabled.
                    if (apwnApp.ActiveDocument != null && NavigatorBar != null)
                    {
                        NavigatorView view = NavigatorBar.GetNavigatorView(NavigationGroupKeys.ConvertToNavigatorGroupKey(apwnApp.ActiveDocument.ActiveMode));

                        if (view != null)
                        {
                            if (!view.IsSelected)
                                view.IsSelected = true;
                        }

                        // Close the energy analysis palette when switching from EA to EO 
                        if (apwnApp.ActiveDocument.ActiveMode == ProblemModes.EquationOriented)
                        {
                            CloseScreens(ss => String.Compare(ss.NavigationGroupKey, NavigationGroupKeys.EnergyAnalysisGroup, StringComparison.InvariantCultureIgnoreCase) == 0);
                        }
                    }

                    // Reset last, so that selecting the view above doesn't trigger the
                    // group-changed processing.
                    this._suppressNavigationGroupChangedProcess = false;

                }
            }

            // Reached both on the normal path and when the application isn't an ApwnApplication;
            // only the empty-MainWindows return above skips these updates.
            UpdateStatus(null);
            UpdateMenu();
            UpdateAppActiveMode();

            XamOutlookBar outlookBar = NavigatorBar.Template.FindName("PART_OutlookBar", NavigatorBar) as XamOutlookBar;
            if (outlookBar != null && apwnApp.ActiveDocument != null)
            {
                // The enclosing test already requires an active document, so the width set here is
                // 200.
                outlookBar.Width = (apwnApp.ActiveDocument != null ? 200 : 0);
                // The what's-new screen is deferred to ApplicationIdle, so it shows only after the
                // dispatcher has worked through higher-priority pending work.
                if (IsLaunchingToOpenCaseDirectly() == true)
                    this.Dispatcher.BeginInvoke(new Action(() => { this.ShowWhatsNewOnFIRSTUSE(); }), DispatcherPriority.ApplicationIdle);

            }
        }

        /// <summary>
        /// After the base handling, gives keyboard focus back to the window when no screen is left.
        /// It does the same when the active screen's factory key is the model library key.
        /// </summary>
        protected override void OnScreenClosed(ScreenContentControl screen)
        {
            base.OnScreenClosed(screen);
            if (FindScreen(null) == null)
            {
                // All screens closed
                Focus();
            }
            else if (this.ActiveScreen != null && this.ActiveScreen.ScreenFactoryKey != null && this.ActiveScreen.ScreenFactoryKey.CompareTo("ModelLibraryScreenFactoryKey") == 0)
            {
                // One screen closed, but user has set focus to Model Library
                Focus();
            }
        }

        /// <summary>
        /// Converts a path string with the backslash as the path seperator to one with a '.' as the seperator
        /// </summary>
        /// <param name="dataPath">Browser tree's path</param>
        /// <returns>navigator path</returns>
        private string ConvertToNavPath(string dataPath)
        {
            // Null or empty input gives null, not an empty string.
            if (String.IsNullOrEmpty(dataPath))
            {
                return null;
            }
            string newPath = null;
            // Example: "\Blocks\B1\Input" splits into "", "Blocks", "B1", "Input". The empty part
            // is skipped and the rest are joined with '.', giving "Blocks.B1.Input". Doubled
            // separators also collapse, and a path made only of backslashes returns null.
            string[] dataPathParts = dataPath.Split('\\');
            for (int i = 0; i < dataPathParts.Count(); i++)
            {
                if (!String.IsNullOrEmpty(dataPathParts[i]))
                {
                    // The '.' is added only before the second and later non-empty parts, so the
                    // result has no leading or trailing dot.
                    if (newPath != null)
                    {
                        newPath = newPath + '.';
                    }

                    newPath = newPath + dataPathParts[i];
                }
            }
            return newPath;
        }

        /// <summary>
        /// Sets the start-up state of the menu: navigator hidden, no active document and no
        /// navigator view selected. The starting ribbon tab is then chosen by mode.
        /// </summary>
        private void InitializingMenu()
        {
            // Hide the navigator bar by default on startup. User can 
            // change this preference.
            this.NavigatorBar.Visibility = System.Windows.Visibility.Collapsed;

            //Fix the potential problem when mouse hover over the dropdown arrow button for save as and export menu item
            // in Aspen properties mode, since the tooltip properties are disabled it plays a tooltip style animation which is not desired
            if (SystemEnvironment.IsAspenProperties && AspenPropertiesApplicationMenu.Visibility == System.Windows.Visibility.Visible)
            {
                //process for Save As Split button
                AspenPropertiesSaveAs2007.ButtonType = MenuToolButtonType.DropDown;

                //process for Export Split button
                AspenPropertiesExport2007.ButtonType = MenuToolButtonType.DropDown;
            }
            this.IsActiveDocument = false;

            //
            //Placing explicitly a navigator item on the "Home" tab creates a dead combo 
            //in the combobox that displays the navigation items. Since the combo is hidden, we can be sure 
            //that the user will not click that combo, so we use this method to make the navigator combo in 
            //sync with the actually selected navigator item.
            //
            var navigatorView = this.NavigatorBar.NavigatorViews.FirstOrDefault(x => x.IsSelected);

            if (navigatorView != null)
            {
                // The flag is saved and restored rather than reset to false, so a caller that had
                // already suppressed notifications keeps them suppressed.
                var tempSuppression = this._suppressNavigationGroupChangedProcess;
                this._suppressNavigationGroupChangedProcess = true;
                navigatorView.IsSelected = false;
                this._suppressNavigationGroupChangedProcess = tempSuppression;
            }

            if (!SystemEnvironment.IsAspenProperties)
            {
                // First throws InvalidOperationException if no tab is named "Get_Resources".
                // Unlike SetRibbonSelectedTab, this also bypasses the lazy group creation for that
                // tab.
                this.xamRibbon.SelectedTab = this.xamRibbon.Tabs.Where(x => x.Name == "Get_Resources").First();
            }
            else
            {
                // Goes through SetRibbonSelectedTab, so the Get Started groups, and the button
                // fields filled from them, are created before the tab is shown.
                this.SetRibbonSelectedTab("Get_Started");
            }
        }

        /// <summary>
        /// Set select tabitem for ribbon which also indicates the navigator workspace
        /// </summary>
        /// <param name="tabName"></param>
        public void SetRibbonSelectedTab(string tabName)
        {
            // Tab names are matched exactly and case-sensitively; an unknown name does nothing.
            RibbonTabItem item = this.xamRibbon.Tabs.FirstOrDefault(p => string.Equals(p.Name, tabName));

            if (item != null)
            {
                // Groups are built only on the first selection of a tab. The attached
                // IsContentLoaded flag is set before building, so a re-entrant or later call skips
                // the switch. A tab name without a case is still flagged as loaded but gets no
                // groups.
                if (!RibbonHelper.GetIsContentLoaded(item))
                {
                    // Mark content as loaded so as to prevent multiple loading
                    item.SetValue(RibbonHelper.IsContentLoadedProperty, true);

                    switch (tabName)
                    {
                        case "Home":
                            CreateGroupsForSimHomeRibbon(item);
                            break;
                        case "PropertiesHome":
                            CreateGroupsForPropHomeRibbon(item);
                            break;
                        case "EnergyAnalysisHome":
                            CreateGroupsForEAHome(item);
                            break;
                        case "Developer":
                            CreateGroupsForDeveloperRibbon(item);
                            break;
                        case "Equation_Oriented":
                            CreateGroupsForEORibbon(item);
                            break;
                        case "Economics":
                            CreateGroupsForEERibbon(item);
                            break;
                        case "Batch":
                            CreateGroupsForBatchRibbon(item);
                            break;
                        case "Dynamics":
                            CreateGroupsForDynamicsRibbon(item);
                            break;
                        case "View":
                            CreateGroupsForViewRibbon(item);
                            break;
                        case "Get_Started":
                            CreateGroupsForGetStartedRibbon(item);
                            break;
                        case "Test":
                            CreateGroupsForTestingRibbon(item);
                            break;
                    }
                }

                // The batch plot gallery is repopulated on every selection of the Batch tab, not
                // only the first.
                if (tabName == "Batch")
                {
                    PopulateBatchPlotGallery(item);
                }

                // Assigning only on change avoids raising tab selection again for a tab that is
                // already selected.
                if (this.xamRibbon.SelectedTab != item)
                {
                    this.xamRibbon.SelectedTab = item;
                }

                CreateFindObjectGroupForTab(item);
            }
        }

        /// <summary>
        /// Like the other builders, adds every group from the named resource to the tab. Nothing
        /// happens if the resource isn't a RibbonGroupCollection.
        /// </summary>
        private void CreateGroupsForPlantDataRibbon(RibbonTabItem tab)
        {

            RibbonGroupCollection ribbonGroups = LoadRibbonResourceIfNotAndFind("plantDataRibbon") as RibbonGroupCollection;

            if (ribbonGroups != null)
            {
                tab.RibbonGroups.AddRange(ribbonGroups);
            }
        }

        /// <summary>
        /// Merges RibbonResources.xaml into the window's resources on first use only, so the
        /// dictionary is added once however many tabs are built. The key is then looked up with
        /// FindResource, which throws if the key isn't found anywhere in scope. The as-casts in the
        /// callers only handle a resource of the wrong type.
        /// </summary>
        private object LoadRibbonResourceIfNotAndFind(object resourceKey)
        {
            if (!_ribbonResourcesLoaded)
            {
                this.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri("pack://application:,,,/ValvoTec;Component/RibbonResources.xaml") });
                _ribbonResourcesLoaded = true;
            }

            return this.FindResource(resourceKey);
        }

        private void CreateGroupsForTestingRibbon(RibbonTabItem tab)
        {
            RibbonGroupCollection ribbonGroups = LoadRibbonResourceIfNotAndFind("testingRibbon") as RibbonGroupCollection;

            if (ribbonGroups != null)
            {
                tab.RibbonGroups.AddRange(ribbonGroups);
            }
        }

        public void CreateFindObjectGroupForTab(RibbonTabItem tab)
        {
        }

        /// <summary>
        /// Adds the Get Started groups and stores the buttons that other code refers to later. A
        /// name missing from the groups leaves its field as it was, because each assignment is
        /// guarded by ContainsKey.
        /// </summary>
        private void CreateGroupsForGetStartedRibbon(RibbonTabItem tab)
        {
            RibbonGroupCollection ribbonGroups = LoadRibbonResourceIfNotAndFind("getStartedRibbon") as RibbonGroupCollection;
            if (ribbonGroups != null)
            {
                tab.RibbonGroups.AddRange(ribbonGroups);

                Dictionary<string, ButtonTool> buttonCollection = RibbonHelper.FindElementsByNames<ButtonTool>(ribbonGroups, new string[] { "buttonWhatsNew", "buttonRibbonMapping", "buttonViewExamples", "buttonAskCommunity", "buttonSupport", "buttonSupportCenter", "buttonLanroVexHomePage", "buttonAspenPropHomePage", "buttonLiveChat", "buttonSendToSupport", "buttonTraining", "buttonTroubleshooting", "buttonPropTroubleshooting", "buttonReadme", "buttonPropReadme", "buttonOnlineDocumentation" });

                if (buttonCollection != null)
                {
                    if (buttonCollection.ContainsKey("buttonWhatsNew"))
                    {
                        this._buttonWhatsNew = buttonCollection["buttonWhatsNew"];
                    }

                    if (buttonCollection.ContainsKey("buttonRibbonMapping"))
                    {
                        this._buttonRibbonMapping = buttonCollection["buttonRibbonMapping"];
                    }

                    if (buttonCollection.ContainsKey("buttonViewExamples"))
                    {
                        this._buttonViewExamples = buttonCollection["buttonViewExamples"];
                    }

                    if (buttonCollection.ContainsKey("buttonAskCommunity"))
                    {
                        this._buttonAskCommunity = buttonCollection["buttonAskCommunity"];
                    }

                    if (buttonCollection.ContainsKey("buttonSupport"))
                    {
                        this._buttonSupport = buttonCollection["buttonSupport"];
                    }

                    if (buttonCollection.ContainsKey("buttonSupportCenter"))
                    {
                        this._buttonSupportCenter = buttonCollection["buttonSupportCenter"];
                    }

                    if (buttonCollection.ContainsKey("buttonLanroVexHomePage"))
                    {
                        this._buttonLanroVexHomePage = buttonCollection["buttonLanroVexHomePage"];
                    }

                    if (buttonCollection.ContainsKey("buttonAspenPropHomePage"))
                    {
                        this._buttonAspenPropHomePage = buttonCollection["buttonAspenPropHomePage"];
                    }

                    if (buttonCollection.ContainsKey("buttonLiveChat"))
                    {
                        this._buttonLiveChat = buttonCollection["buttonLiveChat"];
                    }

                    if (buttonCollection.ContainsKey("buttonSendToSupport"))
                    {
                        this._buttonSendToSupport = buttonCollection["buttonSendToSupport"];
                    }

                    if (buttonCollection.ContainsKey("buttonTraining"))
                    {
                        this._buttonTraining = buttonCollection["buttonTraining"];
                    }

                    if (buttonCollection.ContainsKey("buttonTroubleshooting"))
                    {
                        this._buttonTroubleshooting = buttonCollection["buttonTroubleshooting"];
                    }

                    if (buttonCollection.ContainsKey("buttonPropTroubleshooting"))
                    {
                        this._buttonPropTroubleshooting = buttonCollection["buttonPropTroubleshooting"];
                    }

                    if (buttonCollection.ContainsKey("buttonReadme"))
                    {
                        this._buttonReadme = buttonCollection["buttonReadme"];
                    }

                    if (buttonCollection.ContainsKey("buttonPropReadme"))
                    {
                        this._buttonPropReadme = buttonCollection["buttonPropReadme"];
                    }

                    if (buttonCollection.ContainsKey("buttonOnlineDocumentation"))
                    {
                        this._buttonOnlineDocumentation = buttonCollection["buttonOnlineDocumentation"];
                    }
                }
            }
        }

        /// <summary>
        /// Adds the View groups unevenly: groups 0 and 1 go to tab positions 0 and 1, then each
        /// group from index 2 on goes one position above its own index. With four groups, i runs 3
        /// and 4, putting group 2 at position 3 and group 3 at position 4. Position 2 therefore
        /// holds whatever group was first on the tab beforehand. The tab must start with at least
        /// one group, or Insert at position 3 is out of range.
        /// </summary>
        private void CreateGroupsForViewRibbon(RibbonTabItem tab)
        {
            RibbonGroupCollection ribbonGroupCollection = LoadRibbonResourceIfNotAndFind("viewRibbon") as RibbonGroupCollection;

            if (ribbonGroupCollection != null)
            {
                tab.RibbonGroups.Insert(0, ribbonGroupCollection.ElementAt(0));
                tab.RibbonGroups.Insert(1, ribbonGroupCollection.ElementAt(1));
                for (int i = 3; i <= ribbonGroupCollection.Count; i++)
                {
                    tab.RibbonGroups.Insert(i, ribbonGroupCollection.ElementAt(i - 1));
                }

                // Unlike the Get Started builder, this result is used without a null check.
                var buttonCollection = RibbonHelper.FindElementsByNames<ButtonTool>(ribbonGroupCollection, new string[] { "dlgToolZoom", "btnZoomIn", "btnZoomOut", "buttonViewFlowsheet" });

                if (buttonCollection.ContainsKey("dlgToolZoom"))
                {
                    this._dlgToolZoom = buttonCollection["dlgToolZoom"];
                }
                if (buttonCollection.ContainsKey("btnZoomIn"))
                {
                    this._btnZoomIn = buttonCollection["btnZoomIn"];
                }

                if (buttonCollection.ContainsKey("btnZoomOut"))
                {
                    this._btnZoomOut = buttonCollection["btnZoomOut"];
                }

                if (buttonCollection.ContainsKey("buttonViewFlowsheet"))
                {
                    this._buttonViewFlowsheet = buttonCollection["buttonViewFlowsheet"];
                }
            }
        }

        /// <summary>
        /// Batch groups are added once per tab; SetRibbonSelectedTab refills the plot gallery
        /// through PopulateBatchPlotGallery on every selection.
        /// </summary>
        private void CreateGroupsForBatchRibbon(RibbonTabItem tab)
        {
            RibbonGroupCollection ribbonGroups = LoadRibbonResourceIfNotAndFind("BatchRibbon") as RibbonGroupCollection;

            if (ribbonGroups != null)
            {
                tab.RibbonGroups.AddRange(ribbonGroups);
            }
        }

    }
}
