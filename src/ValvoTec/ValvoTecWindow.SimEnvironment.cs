/*
 * Saves and restores a set of simulation engine settings around a calculation, builds the
 * simulation Home ribbon tab, and selects a ribbon tab from the active document's mode.
 * SaveSimEnvironment takes a snapshot into fields once, guarded by SimEnvironmentSaved, and zeroes
 * the eop, best-input and autorun settings while the calculation runs. RestoreSimEnvironment
 * clears that guard and writes the captured values back, so a save followed by a restore returns
 * the engine to its earlier state. CreateGroupsForSimHomeRibbon stores several ribbon buttons in
 * fields and queues quick access toolbar items on the dispatcher. UpdateMenu sets the selected tab
 * and IsSimulation, or calls InitializingMenu when there is no active document.
 */
using BelneLia.LanroVex.UnmanagedWrapper;
using BelneLia.LanroVex.WpfSimdll;
using BelneLia.Visualisation.CommonShell;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Modules.ApwnApplication;

namespace ValvoTec
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using Infragistics.Windows.Ribbon;
    using BelneLia.LanroVex.Infrastructure;
    using System.Collections.Generic;
    using BelneLia.LanroVex.MMControls;
    using BelneLia.LanroVex.Modules.ApwnApplication;
using BelneLia.LanroVex.RibbonExtensions;
    public partial class ValvoTecWindow : CommonShellWindow, IDialogManager
    {
        /// <summary>
        /// Save the simulation environment before a calculation
        /// </summary>
        private void SaveSimEnvironment()
        {
            // The guard turns a repeated save before a restore into a no-op, so the second call
            // cannot overwrite the first snapshot with values already zeroed further down.
            if (!SimEnvironmentSaved)
            {
                SimEnvironmentSaved = true;

                this._finfoResults = MmgSor.MMinqrsl();
                this._finfoCompatible = MmgSor.MMinqcpt();
                this._finfoPostgenchg = MmgSor.MMinqpgc();
                this._finfoSimFinished = MmgSor.MMinqsmf();

                // The eop results are read only while eop is nonzero, before eop is switched off.
                // For example, with eop 1, _eoresults is captured, the engine is set to 0, and the
                // restore later writes 1 and the results back.
                this._eoop = MmgSor.MMinqeop();
                if (this._eoop != 0)
                {
                    this._eoresults = MmgSor.MMinqeoresults();
                    MmgSor.MMseteop(0);
                }

                // Best input is cleared only when it was set, so a value of 0 is stored without
                // any call to the engine.
                this._bestinput = MmgSor.MMInqBestInput();
                if (this._bestinput != 0)
                {
                    MmgSor.MMSetBestInput(0);
                }

                // Autorun follows the same pattern: capture it, then switch it off for the
                // calculation only if it was on.
                this._autosmrun = MmgSor.MMinqautorun();
                if (this._autosmrun != 0)
                {
                    MmgSor.MMsetautorun(0);
                }
            }
        }

        /// <summary>
        /// Restore simulation environment if changed during simulation
        /// </summary>
        public void RestoreSimEnvironment()
        {
            // Restore and reset the simulation environment
            SimEnvironmentSaved = false;

            // Each value is written back only if it was captured; a null field leaves that engine
            // setting as it is.
            if (this._finfoResults != null)
            {
                MmgSor.MMsetsimrsl(this._finfoResults.Value);
            }

            if (this._finfoCompatible != null)
            {
                MmgSor.MMsetcpt(this._finfoCompatible.Value);
            }

            if (this._finfoPostgenchg != null)
            {
                MmgSor.MMsetpgc(this._finfoPostgenchg.Value);
            }

            if (this._finfoSimFinished != null)
            {
                MmgSor.MMsetsmf(this._finfoSimFinished.Value);
            }

            // A captured 0 is skipped here because the save did not change the engine in that
            // case.
            if (this._bestinput != null && this._bestinput != 0)
            {
                MmgSor.MMSetBestInput(this._bestinput.Value);
            }

            if (this._autosmrun != null && this._autosmrun != 0)
            {
                MmgSor.MMsetautorun(this._autosmrun.Value);
            }

            if (this._eoop != null && this._eoop != 0)
            {
                MmgSor.MMseteop(this._eoop.Value);
            }

            // _eoresults is only captured by the save when eop was nonzero, so in the shown save
            // path it is restored only alongside a nonzero eop.
            if (this._eoresults != null)
            {
                MmgSor.MMseteoresults(this._eoresults.Value);
            }
        }

        /// <summary>
        /// Loads the named ribbon resource, appends its groups to the given tab, and wires the
        /// controls found in those groups; when the resource is not a RibbonGroupCollection,
        /// nothing is added or wired.
        /// </summary>
        private void CreateGroupsForSimHomeRibbon(RibbonTabItem tab)
        {
            var group = LoadRibbonResourceIfNotAndFind("simulationHomeRibbon") as RibbonGroupCollection;
            if (group != null)
            {
                tab.RibbonGroups.AddRange(group);
                // The lookup is by element name; any name that is missing or maps to null is
                // skipped rather than treated as an error.
                var items = group.FindElementsByNames<ButtonTool>(new[] { "btnCut", "btnCopy", "btnPaste", "buttonControlPanel", "buttonStop", "btnAnalysisHeatX" });
                if (items != null)
                {

                    if (items.ContainsKey("btnCut"))
                    {
                        var btn = items["btnCut"];
                        if (btn != null)
                        {
                            // Cut, copy and paste share one preview handler, which runs on mouse
                            // down before the button's own click handling.
                            btn.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(Clipboard_PreviewMouseLeftButtonDown);
                        }
                    }
                    if (items.ContainsKey("btnCopy"))
                    {
                        var btn = items["btnCopy"];
                        if (btn != null)
                        {
                            btn.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(Clipboard_PreviewMouseLeftButtonDown);
                        }
                    }
                    if (items.ContainsKey("btnPaste"))
                    {
                        var btn = items["btnPaste"];
                        if (btn != null)
                        {
                            btn.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(Clipboard_PreviewMouseLeftButtonDown);
                        }
                    }
                    if (items.ContainsKey("buttonControlPanel"))
                    {
                        var btn = items["buttonControlPanel"];
                        if (btn != null)
                        {
                            // The control panel, stop and heat analysis buttons are kept in
                            // fields; if a button is not found, its field keeps its previous
                            // value.
                            _buttonControlPanel = btn;
                        }
                    }

                    if (items.ContainsKey("buttonStop"))
                    {
                        var btn = items["buttonStop"];
                        if (btn != null)
                        {
                            _buttonStop = btn;
                        }
                    }
                    if (items.ContainsKey("btnAnalysisHeatX"))
                    {
                        var btn = items["btnAnalysisHeatX"];
                        if (btn != null)
                        {
                            _btnAnalysisHeatX = btn;
                        }
                    }

                }

                var menu = group.FindElementByName<MenuTool>("CopyMenuButton");
                if (menu != null)
                {
                    menu.Click += new RoutedEventHandler(Copy_Click);
                }

                var comboUnits = group.FindElementByName<ComboEditorTool>("comboUnits");
                // Unlike the button fields, _comboUnits is assigned even when the lookup returns
                // null, so a missing combo clears any earlier reference.
                _comboUnits = comboUnits;
                if (comboUnits != null)
                {
                    comboUnits.SelectedItemChanged += new RoutedPropertyChangedEventHandler<object>(comboUnitSets_SelectedItemChanged);
                }

                var mmMenu = group.FindElementByName<MenuTool>("igRibbon_mnuStreamSummary");
                if (mmMenu != null)
                {
                    BuildStreamSummaryMenuTool(mmMenu);
                }

                // The handler is attached on each call, so building the tab twice subscribes it
                // twice.
                tab.IsVisibleChanged += HomeTab_IsVisibleChanged;

                // The quick access toolbar items are queued at Input priority, so they are added
                // after the current work on the dispatcher. They go in the order next, control
                // panel, run, stop, reset, and any resource that is not found is left out.
                Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Input, new Action(() =>
                {
                    var qatNext = this.FindResource("qatNext") as QatPlaceholderTool;
                    if (qatNext != null)
                    {
                        this.xamRibbon.QuickAccessToolbar.Items.Add(qatNext);
                    }

                    var qatControlPanel = this.FindResource("qatControlPanel") as QatPlaceholderTool;
                    if (qatControlPanel != null)
                    {
                        this.xamRibbon.QuickAccessToolbar.Items.Add(qatControlPanel);
                    }

                    var qatRun = this.FindResource("qatRun") as QatPlaceholderTool;
                    if (qatRun != null)
                    {
                        this.xamRibbon.QuickAccessToolbar.Items.Add(qatRun);
                    }
                    var qatStop = this.FindResource("qatStop") as QatPlaceholderTool;
                    if (qatStop != null)
                    {
                        this.xamRibbon.QuickAccessToolbar.Items.Add(qatStop);
                    }
                    var qatReset = this.FindResource("qatReset") as QatPlaceholderTool;
                    if (qatReset != null)
                    {
                        this.xamRibbon.QuickAccessToolbar.Items.Add(qatReset);
                    }
                }
                ));

            }
        }

        /// <summary>
        /// Brings the ribbon in line with the active document: it shows the navigator, marks a
        /// document as active, and picks the tab for the mode. With no ApwnApplication or no active
        /// document, it falls back to InitializingMenu.
        /// </summary>
        private void UpdateMenu()
        {
            ApwnApplication app = this.Application as ApwnApplication;
            if (app != null && app.ActiveDocument != null)
            {
                NavigatorBar.Visibility = Visibility.Visible;

                //For Properties
                if (SystemEnvironment.IsAspenProperties && AspenPropertiesApplicationMenu.Visibility == Visibility.Visible)
                {
                    // The save-as and export entries become segmented only for the properties
                    // product, and only while its application menu is visible.
                    AspenPropertiesSaveAs2007.ButtonType = MenuToolButtonType.Segmented;
                    AspenPropertiesExport2007.ButtonType = MenuToolButtonType.Segmented;
                }
                this.IsActiveDocument = true;
                var document = app.ActiveDocument as ApwnDocument;
                // Properties mode selects PropertiesHome, simulation mode selects Home, and energy
                // analysis mode selects EnergyAnalysisHome. Only simulation sets IsSimulation to
                // true; any other mode keeps the current tab and flag.
                if (document.ActiveMode == ProblemModes.PropertiesMode)
                {
                    //For Properties windw
                    this.SetRibbonSelectedTab("PropertiesHome");
                    this.IsSimulation = false;
                }
                else if (document.ActiveMode == ProblemModes.SimulationMode)
                {
                    this.SetRibbonSelectedTab("Home");
                    this.IsSimulation = true;
                }
                else if (document.ActiveMode == ProblemModes.EnergyAnalysisMode)
                {
                    this.SetRibbonSelectedTab("EnergyAnalysisHome");
                    this.IsSimulation = false;

                    // These notifications make bindings re-read the energy analysis commands and
                    // button visibility once that tab is selected.
                    OnPropertyChanged("AddSavingPotentialsButtonVisible");
                    OnPropertyChanged("RefreshButtonVisible");
                    OnPropertyChanged("StartEACCommand");
                    OnPropertyChanged("EACAddSetupCommand");
                    OnPropertyChanged("EACRefreshCommand");
                    OnPropertyChanged("AddSavingPotentialsButtonVisible");
                    OnPropertyChanged("RefreshButtonVisible");
                    OnPropertyChanged("AddScenarioCommand");
                    OnPropertyChanged("EACAddProjectCommand");
                    OnPropertyChanged("AddSavingPotentialsCommand");
                    OnPropertyChanged("ViewCopyIndepentlyCommand");
                    OnPropertyChanged("EACRemoveProjectCommand");
                    OnPropertyChanged("EACCompareProjectCommand");
                    OnPropertyChanged("CompareScenariosCommand");
                }
                // Units are loaded for every active document, whatever its mode.
                this.UnitsSetLoaded();
            }
            else
            {
                InitializingMenu();
            }
            // Raised in both branches, so bindings to ExchangeVisibility refresh whether or not a
            // document is active.
            OnPropertyChanged("ExchangeVisibility");
        }

        /// <summary>
        /// A plain flag with no logic of its own; the shown code neither reads nor sets it.
        /// </summary>
        public bool ReloadTDEResultView
        {
            get;
            set;
        }
    }
}
