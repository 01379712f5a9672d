/*
 * Provides the main window's tool commands, its keyboard shortcuts and the navigation logic that
 * turns short or English node paths into localized browser locations. Most commands are created
 * lazily on first read and then cached in fields. Shortcuts are kept in m_dicGests, which
 * SetShortcutFunction fills and OnKeyDown scans. Navigation strings use the form "Group!Path":
 * ExecuteNavigateToCommand maps aliases, splits on '!' and calls NavigateTo. Event handlers
 * navigate first and then select a form tab in a deferred dispatcher callback. Adding a utility is
 * split in two: the dialog inserts a child through _provider, and a watch on the utilities' child
 * ids later calls FixUpAddutility, which applies the pending values in _templatedValues and opens
 * _sNewUtilityId.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using Microsoft.Practices.Composite.Events;
using Infragistics.Windows.Ribbon;

using BelneLia.Visualisation.CommonShell;
using ValvoTec;
using ValvoTec.Infrastructure;
using BelneLia.Visualisation.CommonShell.Infrastructure.Wpf;
using Microsoft.Practices.Composite.Presentation.Commands;
using Infragistics.Windows.Editors;
using Infragistics.Windows.Controls;

using BelneLia.LanroVex;
using BelneLia.LanroVex.Localization;
using BelneLia.LanroVex.Modules.ApwnApplication;
using BelneLia.LanroVex.Infrastructure;
using System.ComponentModel;
using Microsoft.Practices.Unity;
using BelneLia.LanroVex.Infrastructure.Events;
using BelneLia.LanroVex.AddInContracts;
using System.Windows.Interop;
using System.Windows.Threading;
using BelneLia.LanroVex.Modules.ApwnDialogs;
using System.Reflection;
using Infragistics.Windows.Ribbon.Events;


using BelneLia.AspenCxs;
using BelneLia.AspenCxs.CxsViewModel;
using System.IO;
using Microsoft.Win32;

using System.Windows.Resources;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using BelneLia.LanroVex.UnmanagedWrapper;
using System.IO.MemoryMappedFiles;
using BelneLia.ColumnAnalysis.UserInterfaces;
using BelneLia.LanroVex.MMControls;
using BelneLia.Visualisation.CommonShell.Infrastructure;
using BelneLia.InContextGuidance.Widgets;
using Belnelia.EnergyAnalysis.Integration;
using BelneLia.LanroVex.MMForms.SummaryGrid;
using BelneLia.LanroVex.MMForms.GridForms;
using Belnelia.EnergyAnalysis.UserInterface;

namespace ValvoTec
{
	public partial class ValvoTecWindow : CommonShellWindow, IDialogManager, INotifyPropertyChanged
	{
		/// <summary>
		/// Opens the run status tab for the active mode. In Simulation the node sits under Results
		/// Summary, and in Properties it sits under Results; any other mode does nothing. The
		/// request is published as a NavigateToEvent rather than passed to NavigateTo, so whatever
		/// subscribes to that event does the navigation, including the tab selection named by
		/// TabName.
		/// </summary>
		private void ExecuteCheckResult(object arg)
		{
			if (_activeDocument.ActiveMode == ProblemModes.Simulation)
			{
				this.EventAggregator.GetEvent<NavigateToEvent>().Publish(new NavigateToEventArgs
				{
					Group = NavigationGroupKeys.SimulationGroup,
					Path = string.Format("{0}.{1}", ApwnResources.BrowserResultsSummary, ApwnResources.BrowserRunStatus),
					TabName = ApwnResources.StatusTabHeader
				});
			}
			else if (_activeDocument.ActiveMode == ProblemModes.Properties)
			{
				this.EventAggregator.GetEvent<NavigateToEvent>().Publish(new NavigateToEventArgs
				{
					Group = NavigationGroupKeys.PropertiesGroup,
					Path = string.Format("{0}.{1}", ApwnResources.BrowserResults, ApwnResources.BrowserRunStatus),
					TabName = ApwnResources.StatusTabHeader
				});
			}
		}

		#region Trouble Shooting
		/// <summary>
		/// Gets value of <see cref="TroubleShootingCommand"/>.
		/// </summary>
		public ICommand TroubleShootingCommand
		{
			get
			{
				// Built on first read and cached, so every binding shares one command instance.
				if (this._troubleShootingCommand == null)
				{
					this._troubleShootingCommand = new DelegateCommand<object>(this.ExecuteTroubleShooting);
				}

				return this._troubleShootingCommand;
			}
		}

		/// <summary>
		/// Picks the help file and topic before showing help. It starts from the window's HelpFile
		/// and a default topic id that depends on the environment. If the command parameter is a
		/// DependencyObject, its MMHelp attached values override those defaults. A help id of 0
		/// counts as unset. Example: a source with HelpFile "x.chm" and HelpId 0 gives "x.chm" with
		/// the default topic.
		/// </summary>
		private void ExecuteTroubleShooting(object arg)
		{
			// The separator is appended so the help file name can be concatenated directly onto
			// the directory.
			string helpDirectory = ApwnApplication.CommonXeq + System.IO.Path.DirectorySeparatorChar;
			string helpFile = HelpFile;
			int helpId = SystemEnvironment.IsAspenProperties ? 17 : 36;

			DependencyObject source = arg as DependencyObject;
			if (source != null)
			{
				string sourceHelpFile = source.GetValue(MMHelp.HelpFileProperty) as string;
				if (sourceHelpFile != null)
				{
					helpFile = sourceHelpFile;
				}
				// The "as int?" cast yields null when the attached value is not a boxed int, so a
				// missing value keeps the default id.
				int? sourceHelpId = source.GetValue(MMHelp.HelpIdProperty) as int?;
				if (sourceHelpId.HasValue && sourceHelpId.Value != 0)
				{
					helpId = sourceHelpId.Value;
				}
			}

			// Help.ShowHelp takes a WinForms Control as its parent, so a new form is created for
			// that argument.
			System.Windows.Forms.Form helpOwner = new System.Windows.Forms.Form();
			if (SystemEnvironment.IsAspenProperties)
			{
				// In the Properties environment, help goes through HTML help with a fixed key and
				// only the topic id. The file and directory worked out above are ignored on this
				// path.
				OnShowHtmlHelp("aspenproperties", helpId);
				return;
			}
			// Opens the compiled help file at helpDirectory + helpFile and jumps to the topic by
			// its numeric id, passed as a string.
			System.Windows.Forms.Help.ShowHelp(helpOwner, helpDirectory + helpFile, System.Windows.Forms.HelpNavigator.TopicId, helpId.ToString());
		}
		#endregion

		#region Clear Control Panel
		/// <summary>
		/// Gets value of <see cref="ClearControlPanelCommand"/>.
		/// </summary>
		public ICommand ClearControlPanelCommand
		{
			get
			{
				if (this._clearControlPanelCommand == null)
				{
					// The second delegate is the can-execute check, so the command is enabled only
					// while HasActiveDocument returns true.
					this._clearControlPanelCommand = new DelegateCommand<object>(this.ExecuteClearControlPanel, this.HasActiveDocument);
				}

				return this._clearControlPanelCommand;
			}
		}

		private void ExecuteClearControlPanel(object arg)
		{
			// The simulation view model is resolved from the container on every call rather than
			// held in a field.
			this.UnityContainer.Resolve<IApwnSimulationViewModel>().Clear();
		}
		#endregion

		#region Dump View Model
		/// <summary>
		/// Gets value of <see cref="DumpViewModelCommand"/>.
		/// </summary>
		public ICommand DumpViewModelCommand
		{
			get
			{
				if (this._dumpViewModelCommand == null)
				{
					this._dumpViewModelCommand = new DelegateCommand<object>(this.ExecuteDumpViewModelCommand);
				}

				return this._dumpViewModelCommand;
			}
		}

		private void ExecuteDumpViewModelCommand(object arg)
		{

            // Only a form host can produce a dump; any other active screen makes the command do
            // nothing.
            ApwnFormContentHost activeFormContentHost = this.ActiveScreen as ApwnFormContentHost;
			if (activeFormContentHost != null)
			{
                // StoreValueEvent is published before DumpViewModel is called, so its subscribers
                // act before the dump text is produced.
                this.UnityContainer.Resolve<Microsoft.Practices.Composite.Events.IEventAggregator>().GetEvent<BelneLia.LanroVex.MMControls.CompositeEvents.StoreValueEvent>().Publish(new BelneLia.LanroVex.MMControls.CompositeEvents.StoreValueEventArgs());
                
                string dumpContent = activeFormContentHost.DumpViewModel();
                // The dump text is wrapped as a string subject and opened in a new tab in the
                // bottom dock area.
                ShowScreenEventArgs args = new ShowScreenEventArgs
                {
                    ScreenFactoryKey = ScreenFactoryKeys.ViewModelDumpFactory,
                    ScreenSubject = new BelneLia.LanroVex.Infrastructure.StringScreenSubject { subject = dumpContent },
                    InitialLocation = ScreenLocation.BottomDockArea,
                    CreateNewTab = true
                };
                this.UnityContainer.Resolve<Microsoft.Practices.Composite.Events.IEventAggregator>().GetEvent<ShowScreenEvent>().Publish(args);
			}
		}
		#endregion

		#region Shorcut Function
		/// <summary>
		/// Rebuilds the shortcut table that OnKeyDown scans. Clearing it first leaves only these
		/// two gestures: Ctrl+Alt+C goes to the EO Connection node, and Ctrl+Alt+R runs a report.
		/// </summary>
		private void SetShortcutFunction()
		{
			m_dicGests.Clear();
			m_dicGests.Add(new KeyGesture(Key.C, ModifierKeys.Alt | ModifierKeys.Control), ExecuteNavigateToShortCutCommand);
           	m_dicGests.Add(new KeyGesture(Key.R, ModifierKeys.Alt | ModifierKeys.Control), ExecuteDifferentReportCommand);
		}
		
		private void ExecuteNavigateToShortCutCommand(object sender, RoutedEventArgs e)
		{
			// This English path matches one of the aliases in ExecuteNavigateToCommand, which maps
			// it to the localized group and node names.
			string path = "Simulation!EO Configuration.Connection";
			ExecuteNavigateToCommand(path);
		}


        private void ExecuteDifferentReportCommand(object sender, RoutedEventArgs e)
		{
            ApwnApplication app = Application as ApwnApplication;
            // This shortcut does nothing when no document is open. Simulation mode runs the
            // normal report; every other mode runs the properties-mode report.
            ApwnDocument doc = app.ActiveDocument as ApwnDocument;
            if (doc == null)
            {
                return;
            }
            if (doc.ActiveMode == ProblemModes.Simulation)
            {
                ReportCommand.Execute(null);
            }
            else
            {
                ReportCommandInPropertiesMode.Execute(null);
            }
		}

        #endregion Shorcut

		/// <summary>
		/// Shows the modal find-object dialog. It returns early when there is no active document,
		/// when the mode is not Simulation, Properties or UserModel, or when the mode is UserModel
		/// and no flowsheet screen is active. Any exception thrown while the dialog is set up or
		/// shown is reported in a message box and is not rethrown.
		/// </summary>
		public void RunFindObjectDialog(string strScope = "")
		{
			try
			{
                if (!HasActiveDocument(null))
                {
                    return;
                }
				ApwnApplication app = Application as ApwnApplication;
				ApwnDocument doc = app.ActiveDocument as ApwnDocument;
				if (doc.ActiveMode != ProblemModes.Simulation && doc.ActiveMode != ProblemModes.Properties && doc.ActiveMode != ProblemModes.UserModel)
				{
					return;
				}

                if (doc.ActiveMode == ProblemModes.UserModel && !(app.ActiveWindow.ActiveDocumentScreen is BelneLia.LanroVex.Modules.ApwnFlowsheet.ApwnFlowsheetControl))
                {
                    return;
                }

				FindObjectDialog dialog = new FindObjectDialog();

				// The owner has to be set for the CenterOwner startup location to take effect.
				dialog.Owner = app.ActiveWindow as ValvoTecWindow;
				dialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
				dialog.App = app;


                if (doc.ActiveMode == ProblemModes.Simulation)
                {
                    dialog.Environment = "Simulation";
                }
                else if (doc.ActiveMode == ProblemModes.Properties)
                {
                    dialog.Environment = "Properties";
                }
                // This check runs after the mode-based assignment, so an active flowsheet screen
                // overrides it. Simulation becomes "Flowsheet", and both Properties and UserModel
                // become "PSVFlowsheet"; the dialog also receives that flowsheet's subject.
                if (app.ActiveWindow.ActiveDocumentScreen is BelneLia.LanroVex.Modules.ApwnFlowsheet.ApwnFlowsheetControl)
                {
                    dialog.Environment = doc.ActiveMode == ProblemModes.Simulation ? "Flowsheet" : "PSVFlowsheet";
                    dialog.FlowsheetSubject = (app.ActiveWindow.ActiveDocumentScreen as BelneLia.LanroVex.Modules.ApwnFlowsheet.ApwnFlowsheetControl).FlowsheetSubject;
                }

				dialog.ShowDialog();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		/// <summary>
		/// Navigates to a "Group!Path" string; the path must contain '!', and any parts after the
		/// second are ignored. Example: "Simulation!Setup" gives group "Simulation" and path
		/// "Setup". The tab selection in OnNavigateToEvent is queued on the dispatcher, so the
		/// returned IsSucceeded is read before that step can set it to false.
		/// </summary>
		public bool GotoToNode(string path, string tabName = null, bool useNewTab = false)
		{
			string[] strParaArray = path.Split('!');
			NavigateToEventArgs naviArgs = new NavigateToEventArgs
			{
				Group = strParaArray[0],
				Path = strParaArray[1],
				TabName = tabName,
				UseNewTab = useNewTab
			};
			OnNavigateToEvent(naviArgs);
			return naviArgs.IsSucceeded;
		}
		#region Global Scripts Command Handling
		/// <summary>
		/// Each registered gesture is tested against the key event. Every match runs its handler
		/// and marks the event handled, and the base handler is still called afterwards.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			foreach (var key in m_dicGests.Keys)
			{
				if (key.Matches(null, e))
				{
					m_dicGests[key](this, e);
					e.Handled = true;
				}
			}
			base.OnKeyDown(e);
		}

		/// <summary>
		/// Shows the control panel first, then sends a PARSE command with the routed parameter
		/// appended. Example: a parameter of "Init" sends "PARSE invokeglobal Init".
		/// </summary>
		private void GlobalScriptsCommand_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			this.ExecuteShowControlPanelCommand( null );
			EOScript.EOCommand("PARSE invokeglobal " + e.Parameter);
		}
		#endregion		

		#region AI
		/// <summary>
		/// Gets value of <see cref="AIRibbonVisible"/>.
		/// </summary>
		public Visibility AIRibbonVisible
		{
			// The visibility is decided once and cached in _AIRibbonVisible, so later changes to
			// the toggle are not seen until a new window instance reads it. When the
			// feature-toggle lookup throws, HelperFuncs.EmbeddedAIEnabled supplies the value
			// instead.
			get
			{
				if (_AIRibbonVisible == null)
				{
					try
					{
						// if feature toggle doesn't find a configured setting, it returns the default value that we specify in the method
						_AIRibbonVisible = BelneLia.FeatureToggle.FeatureToggle.Instance.IsEnabled("LanroVex-EmbeddedAI", false) ? 1 : 0;
					}
					catch
					{
						_AIRibbonVisible = HelperFuncs.EmbeddedAIEnabled();
					}
				}
				// A cached value of 1 means Visible. Anything else gives Hidden rather than
				// Collapsed, so the element keeps its layout space.
				return _AIRibbonVisible == 1 ? Visibility.Visible : Visibility.Hidden;
			}
		}

		/// <summary>
		/// Gets value of <see cref="AITrainingCommand"/>.
		/// </summary>
		public ICommand AITrainingCommand
		{
			get
			{
				if (this._AITrainingCommand == null)
				{
					this._AITrainingCommand = new DelegateCommand<object>(this.ExecuteAITrainingCommand, this.CanExecuteAITrainingCommand);
				}

				return this._AITrainingCommand;
			}
		}

		/// <summary>
		/// Creates the folder under local application data before publishing the event that shows
		/// the AI training screen. CreateDirectory also creates any missing parent folders.
		/// </summary>
		private void ExecuteAITrainingCommand(object arg)
		{
			// Create directory for GNN if it doesn't already exist
			string gnnDir = System.Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\BelneLia\AIModeling\MergeNNFiles";
			if (!Directory.Exists(gnnDir))
			{
				Directory.CreateDirectory(gnnDir);
			}
			this.Container.Resolve<IEventAggregator>().GetEvent<AOLShowAITrainingScreenEvent>().Publish(new AOLShowAITrainingScreenEventArgs());
		}

		/// <summary>
		/// The command is always enabled.
		/// </summary>
		private bool CanExecuteAITrainingCommand(object arg)
		{
			return true;
		}
		#endregion

		#region Navigate To Command

		public ICommand NavigateToCommand
		{
			get
			{
				if (this._navigateToCommand == null)
				{
					this._navigateToCommand = new DelegateCommand<object>(this.ExecuteNavigateToCommand, this.CanExecuteNavigateToCommand);
				}

				return this._navigateToCommand;
			}
		}

		/// <summary>
		/// Does nothing for a null or empty path. Otherwise it rewrites known aliases, meaning
		/// keywords such as "GetStream" and English "Group!Node.Child" paths, into the localized
		/// group key and browser names; unmatched paths pass through unchanged. The result is then
		/// split on '!'. Three parts with "Solver" in the middle take a scoped solver route. One
		/// part uses the browser's selected group. All other splits use the first two parts.
		/// </summary>
		private void ExecuteNavigateToCommand(object arg)
		{
			string path = arg as string;
			if (string.IsNullOrEmpty(path))
			{
				return;
			}
			if (path.Equals("GetStreamSummaryParameter"))
			{
				// The configured default stream-summary string replaces the keyword and then goes
				// through the same splitting below.
				path = this.StreamDefaultFormParameter;
			}
			else if (path.Equals("GetStream"))
			{
				path = "Simulation!" + string.Format("{0}.{1}", ApwnResources.BrowserResultsSummary, ApwnResources.BrowserStreams);
			}
			else if (path.Equals("GetCustomStreamSummary"))
			{
				path = "Simulation!" + string.Format("{0}.{1}", ApwnResources.BrowserResultsSummary, ApwnResources.BrowserCustomStreamSummary);
			}
			else if (path.Equals("GetUtility"))
			{
				path = "Simulation!" + string.Format("{0}.{1}", ApwnResources.BrowserResultsSummary, ApwnResources.BrowserOperatingCostSummary);
			}
            else if (path.Equals("Simulation!EO Configuration.EO Input"))
            {
                path = string.Format("{0}!{1}.{2}", NavigationGroupKeys.SimulationGroup, ApwnResources.BrowserEOConfiguration, ApwnResources.BrowserEOInput);
            }
            else if (path.Equals("Simulation!EO Configuration.Objective"))
            {
                path = string.Format("{0}!{1}.{2}", NavigationGroupKeys.SimulationGroup, ApwnResources.BrowserEOConfiguration, ApwnResources.BrowserObjective);
            }
            else if (path.Equals("Simulation!EO Configuration.Spec Groups"))
            {
                path = string.Format("{0}!{1}.{2}", NavigationGroupKeys.SimulationGroup, ApwnResources.BrowserEOConfiguration, ApwnResources.BrowserSpecGroups);
            }
            else if (path.Equals("Simulation!EO Configuration.Global Scripts"))
            {
                path = string.Format("{0}!{1}.{2}", NavigationGroupKeys.SimulationGroup, ApwnResources.BrowserEOConfiguration, ApwnResources.BrowserGlobalScripts);
            }
            else if (path.Equals("Simulation!EO Configuration.Script Methods"))
            {
                path = string.Format("{0}!{1}.{2}", NavigationGroupKeys.SimulationGroup, ApwnResources.BrowserEOConfiguration, ApwnResources.BrowserScriptMethods);
            }
            else if (path.Equals("Simulation!EO Configuration.Local Scripts"))
            {
                path = string.Format("{0}!{1}.{2}", NavigationGroupKeys.SimulationGroup, ApwnResources.BrowserEOConfiguration, ApwnResources.BrowserLocalScripts);
            }
            else if (path.Equals("Simulation!EO Configuration.Connection"))
            {
                path = string.Format("{0}!{1}.{2}", NavigationGroupKeys.SimulationGroup, ApwnResources.BrowserEOConfiguration, ApwnResources.BrowserConnection);
            }
            else if (path.Equals("Simulation!Flowsheeting Options.Measurement"))
            {
                path = string.Format("{0}!{1}.{2}", NavigationGroupKeys.SimulationGroup, ApwnResources.BrowserFlowsheetingOptions, ApwnResources.BrowserMeasurement);
            }
            else if (path.Equals("Simulation!EO Configuration.EO Sensitivity"))
            {
                path = string.Format("{0}!{1}.{2}", NavigationGroupKeys.SimulationGroup, ApwnResources.BrowserEOConfiguration, ApwnResources.BrowserEOSensitivity);
            }
            // Re VSTS 440732: Customers complain existing hotkeys Ctrl+Alt+P(NCmdUserParameters), Ctrl+Alt+S(NCmdPropSpecifications), Ctrl+Alt+C(NCmdMethSpecifications)
            // not working anymore in PLEX shell
            // The reason is it used "Navigate.SwitchTabNavigationSpecifications" which points to "Setup.Specifications", therefore the fix just to
            // correct the hotkeys.
            else if (path.Equals("Properties!Setup.Specifications"))
            {
                path = string.Format("{0}!{1}.{2}", NavigationGroupKeys.PropertiesGroup, ApwnResources.BrowserSetup, ApwnResources.BrowserSpecifications);
            }
            else if (path.Equals("Properties!Methods.Specifications"))
            {
                path = string.Format("{0}!{1}.{2}", NavigationGroupKeys.PropertiesGroup, ApwnResources.BrowserMethods, ApwnResources.BrowserSpecifications);
            }
			else if (path.Equals("Properties!Chemistry"))
			{
				path = string.Format("{0}!{1}", NavigationGroupKeys.PropertiesGroup, ApwnResources.BrowserChemistry);
			}
            else if (path.Equals("Properties!Customize.User Parameters"))
            {
                path = string.Format("{0}!{1}.{2}", NavigationGroupKeys.PropertiesGroup, ApwnResources.BrowserCustomize, ApwnResources.BrowserUserParameters);
            }            
            // Example: "Simulation!Solver!Convergence.EO Conv Options" splits into three parts and
            // takes the solver branch.
            string[] strParaArray = path.Split('!');
			if (strParaArray.Count() == 3 && strParaArray[1] == "Solver")
			{
				// The active document's scope decides whether the solver node is addressed under a
				// block or at plant level.
				string strCurrentSelFlowsheet = ((this.Application as ApwnApplication).ActiveDocument as ApwnDocument).Scope;
				if (strParaArray[2].Equals("Convergence.EO Conv Options"))
				{
					// The English convergence path is swapped for its localized names before it is
					// used as a navigation path.
					strParaArray[2] = ApwnResources.BrowserConvergence + "." + ApwnResources.BrowserEOConvOptions;
				}
				// For a scope other than the plant, the path is nested under that block. Example:
				// scope "B1" gives "Blocks.B1.Convergence.EO Conv Options".
				if (strCurrentSelFlowsheet != ApwnResources.EoRibScopePlant)
				{
					this.NavigateTo(strParaArray[0], "Blocks." + strCurrentSelFlowsheet + "." + strParaArray[2]);
				}
				else
				{
					this.NavigateTo(strParaArray[0], strParaArray[2]);
				}
			}
			else if (strParaArray.Count() == 1)
			{
                // A path without '!' carries no group, so the group currently selected in the
                // browser is used.
                this.NavigateTo(NavigatorBar.SelectedGroup.Key, path);
            }
			else
			{
                // re: VSTS #260270: EO Config - EO Input -> Select an equipment in grid ->"Select" hot key doesn't work
                // navigation path will be changed to a child node of "EO Input" when get command navigate to "EO Input" node, except "EO Configuration.EO Input" node in browser
                if (strParaArray[1].Equals("EO Configuration.EO Input") || strParaArray[1].Equals("EO Configuration.Spec Groups") || strParaArray[1].Equals("EO Configuration.Ports"))
                {
                    // Splitting "EO Configuration.EO Input" gives the node name at index 1. That
                    // name is passed to the flowsheet, which returns a path for its single
                    // selected element.
                    string[] strSubParaArray = strParaArray[1].Split('.');
                    BelneLia.LanroVex.Modules.ApwnFlowsheet.ApwnFlowsheetControl activeViewer = this.ActiveDocumentScreen as BelneLia.LanroVex.Modules.ApwnFlowsheet.ApwnFlowsheetControl;
                    LanroVex.Modules.ApwnBrowser.ApwnNavigatorViewModel viewModel = GetNavigatorViewModel();
                    if (activeViewer != null)
                    {
                        string navigationPath = activeViewer.GetSingleSelectedElementPath(strSubParaArray[1]);
                        // The element path replaces the requested node only when it is non-empty
                        // and the navigator reports that it exists; otherwise the original node is
                        // opened.
                        if (!String.IsNullOrEmpty(navigationPath) && viewModel.CheckPathExist(navigationPath))
                        {
                            strParaArray[1] = navigationPath;
                        }
                    }
                }
                this.NavigateTo(strParaArray[0], strParaArray[1]);
			}
		}

		/// <summary>
		/// Enabled only while a document is open.
		/// </summary>
		private bool CanExecuteNavigateToCommand(object arg)
		{
			if (!this.HasActiveDocument(arg))
			{
				return false;
			}
			
			return true;
		}
		#endregion

		#region Add New Utility command
		/// <summary>
		/// Unsubscribes before unloading and clears the field, so the next add-utility request
		/// creates and subscribes a fresh watch.
		/// </summary>
		void UnloadWatchAddnewUtility()
		{
			if (_watchAddnewUtility != null)
			{
				_watchAddnewUtility.ValuesChanged -= _watchAddnewUtility_ValuesChanged;
				_watchAddnewUtility.Unload();
				_watchAddnewUtility = null;
			}
		}

        /// <summary>
        /// Called when the watch reports a change to the utilities' child ids. It acts only while
        /// templated values are pending and a provider exists. It writes those values in one batch
        /// and clears them so later notifications do not apply them again. It then refreshes the
        /// cache and opens the new utility in a new tab. Navigation happens only inside that
        /// branch, so an id without pending values is not opened.
        /// </summary>
        private void FixUpAddutility()
        {
            if (_templatedValues != null && _provider != null)
            {
                _provider.BatchSet(new CxsBatchRequestData(_templatedValues.ToArray()));
                _templatedValues = null;
                _provider.UpdateDataCache();
                if (!string.IsNullOrEmpty(_sNewUtilityId))
                {
                    this.NavigateTo(NavigatorBar.SelectedGroup.Key, string.Format("{0}.{1}",
                                    BelneLia.LanroVex.Localization.WpfSimdllResources.Utilities, _sNewUtilityId),
                                    new ShowScreenOptions()
                                    {
                                        CreateNewTab = true
                                    });
                    _sNewUtilityId = null;
                }
            }
        }

        void _watchAddnewUtility_ValuesChanged(object sender, EventArgs e)
        {
            FixUpAddutility();
        }

        /// <summary>
        /// This function is invoked when EAAddNewUtilityEvent event is fired. Shows the Add new utility dialog to user and create a new utility if user presses OK button with valid inputs
        /// </summary>
       public  void OnEAAddNewUtilityEvent(EAAddNewUtilityArgs args)
       {
           {
        	{
           	    // The provider is resolved once and kept. The watch on this node's child ids is
           	    // also created only once, so inserting a child later triggers FixUpAddutility.
           	    string strU ="Top.appModelV8.Utilities";
           	    if(_provider == null)
               	    _provider = UnityContainer.Resolve<CxsDataProvider>();
           	    if(_watchAddnewUtility == null)
           	    {
               		_watchAddnewUtility = _provider.CreateWatch();
               		_watchAddnewUtility.AddWatch(strU,"child_ids");
                    _watchAddnewUtility.ValuesChanged += _watchAddnewUtility_ValuesChanged;
                   
           	    }
                // Without an input value, the default name comes from the provider's default_name
                // for the node; otherwise the input value is used as a string.
                string defaultName = (args.InputValue == null) ?
                                            CxsConverter.ValueToString(_provider.BatchGet(strU, "default_name", null)) :
                                            args.InputValue as string;

                NewUtilityDialog askfordialog = new NewUtilityDialog(null,
                                                    defaultName,
                                                    null);
               	askfordialog.Owner = Window.GetWindow(this);
               	// A null dialog result counts as cancel, and nothing is inserted in that case.
               	if (askfordialog.ShowDialog().GetValueOrDefault(false))
               	{
               		if(askfordialog.NewItemName != null)
               		{
               			args.InputValue = askfordialog.NewItemName; 
                        // The templated values and the new id are kept in fields because they are
                        // applied by the watch callback, not here.
                        _templatedValues = askfordialog.TemplatedValues;
               			// Asks the data model to insert a child named after the dialog input; the
               			// watch then reports the changed child ids.
               			_provider.InvokeAction(strU,"InsertChild",true,new object[]{args.InputValue});
                        _sNewUtilityId = args.InputValue as string;
                   }
               	}
           	
           	}
        }
    }
		#endregion

        private void OnEAGotoNodeEvent(EAGoToNodeEventArgs arg)
        {
            // A null group makes OnNavigateToEvent use the group selected in the browser.
            NavigateToEventArgs args = new NavigateToEventArgs();
            args.Group = null;
            args.Path = arg.Path;
            args.TabName = arg.TabName;
            args.UseNewTab = arg.UseNewTab;
            OnNavigateToEvent(args);
        }
       
        // call to check if node or sub-node of current node already runs in a seperate tab
        private void OnGetIsBatchContainerEvent(BelneLia.LanroVex.MMControls.CompositeEvents.GetIsBatchContainerEventArgs arg)
        {
            // The answer is written back into the event args, which carry the result to the
            // publisher.
            arg.IsBatchContainer = IsBatchProcessContainer.IsBatchContainer(Container, arg.DataPath);
        }

        // call to check if node already runs in seperate tab
        private void OnGetIsInBatchContainerEvent(BelneLia.LanroVex.MMControls.CompositeEvents.GetIsInBatchContainerEventArgs arg)
        {
            // As above, the result travels back through the args object.
            arg.IsInBatchContainer = IsBatchProcessContainer.IsInBatchContainer(Container, arg.DataPath);
        }

        /// <summary>
        /// Navigates and replaces any existing screen for the node. InitialLocation is passed only
        /// when a group is given. With a TabName, tab selection is queued at Input priority so it
        /// runs after the navigation's queued work. It happens only if the active screen is a form
        /// host whose loaded content is an MMTabTemplate. A failed SetSelectedTab sets IsSucceeded
        /// to false; if the form is not loaded yet, nothing is selected and IsSucceeded is left as
        /// it was.
        /// </summary>
        private void OnNavigateToEvent(NavigateToEventArgs arg)
        {
            if (arg.Group == null)
            {
                // Make an overload call to support the behaviour to navigate using selected group in browser. #243149
                this.NavigateTo(NavigatorBar.SelectedGroup.Key, arg.Path, new ShowScreenOptions()
                {
                    CreateNewTab = arg.UseNewTab,
                    ReuseExisting = ShowScreenReuseOptions.ReplaceExisting
                });
            }
            else
            {
                this.NavigateTo(arg.Group, arg.Path, new ShowScreenOptions()
                {
                    CreateNewTab = arg.UseNewTab,
                    InitialLocation = arg.InitialLocation,
                    ReuseExisting = ShowScreenReuseOptions.ReplaceExisting
                });
            }
            
			if (!string.IsNullOrEmpty(arg.TabName))
			{
				Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Input, new Action(delegate
				{
                    ApwnFormContentHost activeFormContentHost = this.ActiveScreen as ApwnFormContentHost;

                    if (activeFormContentHost != null)
                    {
                        var activeForm = activeFormContentHost.Content as MMTabTemplate;
                        if(activeForm != null && activeForm.IsLoaded)
                        {
                            if(!activeForm.SetSelectedTab(arg.TabName))
                            {
                                arg.IsSucceeded = false;
                            }
                        }
                    }
				}));
			}
		}

		/// <summary>
		/// Opens the Results Summary equipment node in the selected group, then selects the
		/// requested tab in the same deferred way. The result of SetSelectedTab is ignored here,
		/// and the tab is selected only when the content is a loaded summary grid form.
		/// </summary>
		private void OnNavigateToResultSummaryEquipmentTabEvent(NavigateToResultSummaryEquipmentTabEventArgs arg)
		{
			this.NavigateTo(this.NavigatorBar.SelectedGroup.Key, string.Format("{0}.{1}", 
                            ApwnResources.BrowserResultsSummary, ApwnResources.BrowserEquipment),
							new ShowScreenOptions()
			                {
			                    CreateNewTab = arg.UseNewTab,
			                    ReuseExisting = ShowScreenReuseOptions.ReplaceExisting
			                });

			Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Input, new Action(delegate
			{
                ApwnFormContentHost activeFormContentHost = this.ActiveScreen as ApwnFormContentHost;
                if (activeFormContentHost != null)
                {
                    var activeForm = activeFormContentHost.Content as MMSummaryGridForm;
                    if (activeForm != null && activeForm.IsLoaded)
                    {
                        activeForm.SetSelectedTab(arg.TabName);
                    }
                }
			}));
		}

		#region Control Panel command

		public ICommand ShowControlPanelCommand
		{
			get
			{
				if (this._showControlPanelCommand == null)
				{
					// Enabled only while HasActiveDocument returns true.
					this._showControlPanelCommand = new DelegateCommand<object>(this.ExecuteShowControlPanelCommand, this.HasActiveDocument);
				}

				return this._showControlPanelCommand;
			}
		}

		/// <summary>
		/// Gets value of <see cref="ShowControlPanelApwnCommand"/>.
		/// </summary>
		public ICommand ShowControlPanelApwnCommand
		{
			get
			{
				if (this._showControlPanelApwnCommand == null)
				{
					// Runs the same method as ShowControlPanelCommand and uses the same enable
					// check, but it is also bound to the F7 gesture on this window.
					this._showControlPanelApwnCommand = new ApwnCommand<object>(this.ExecuteShowControlPanelCommand, HasActiveDocument, this, new KeyGesture(Key.F7));
				}
				return this._showControlPanelApwnCommand;
			}
		}

		#endregion

	}
}
