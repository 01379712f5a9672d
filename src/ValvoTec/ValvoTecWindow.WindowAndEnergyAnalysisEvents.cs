/*
 * Event handlers for the main shell window, which cover five areas. Dropped files are opened, and
 * handlers are detached on unload. Non-minimized window state and size are saved to settings.
 * Ribbon tab changes track the selected contextual tab. Workflow and energy-analysis tree messages
 * update window fields such as _scenarioCounter, _refreshButtonVisible and the heat-exchanger
 * flags, then raise change notifications by property name so bound ribbon commands and
 * visibilities are re-read. UpdateEACValues reads utility and setup inputs through CxsDataProvider
 * and writes derived values into the shared HYSYSParameters instance.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Markup;
using BelneLia.ActivationDashboard.Infrastructure;
using BelneLia.ActivationDashboard.Infrastructure.Contracts;
using BelneLia.AspenCxs;
using BelneLia.AspenCxs.CxsViewModel;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Modules.ApwnApplication;
using BelneLia.LanroVex.MMControls;
using BelneLia.LanroVex.MMControls.CompositeEvents;
using BelneLia.LanroVex.UnmanagedWrapper;
using BelneLia.EquipmentAnalysis.Infrastructure;
using BelneLia.Visualisation.CommonShell;
using Infragistics.Windows.Ribbon;
using Infragistics.Windows.Ribbon.Events;
using Microsoft.Practices.Unity;
using Belnelia.EnergyAnalysis.ClassLibrary;
using Belnelia.EnergyAnalysis.Integration;
using Belnelia.EnergyAnalysis.UserInterface;
using static Belnelia.EnergyAnalysis.UserInterface.EACFormFactory;

namespace ValvoTec
{
	public partial class ValvoTecWindow : CommonShellWindow, IDialogManager, INotifyPropertyChanged, IComponentConnector
	{
		private void ValvoTecWindow_Drop(object sender, DragEventArgs e)
		{
			// Only file-list drops are handled; text or other formats dropped on the window are
			// ignored.
			if (e.Data.GetDataPresent(DataFormats.FileDrop))
			{
				string[] droppedFilePaths = e.Data.GetData(DataFormats.FileDrop, autoConvert: true) as string[];
				OnFileDropImpl(droppedFilePaths);
			}
		}

		/// <summary>
		/// Each path is opened separately. A path that does not exist, or names a directory
		/// (File.Exists is false for directories), is skipped, as is every path when Application is
		/// not an ApwnApplication.
		/// </summary>
		private void OnFileDropImpl(string[] droppedFilePaths)
		{
			foreach (string filePath in droppedFilePaths)
			{
				if (File.Exists(filePath) && base.Application is ApwnApplication apwnApplication)
				{
					apwnApplication.OpenDropFile(filePath);
				}
			}
		}

		public void OnRefreshModelLibraryEvent(RefreshModelLibraryEventArgs e)
		{
			ModelLibraryHelper.RefreshApwnLibraries();
		}

		private void ValvoTecWindow_Unloaded(object sender, RoutedEventArgs e)
		{
			// Detaches the two handlers. Each step is skipped when its source is missing: the
			// application is not an ApwnApplication, or EconomicDashboardItem is null.
			if (base.Application is ApwnApplication apwnApplication)
			{
				apwnApplication.ActiveDocumentChanged -= apwnApp_ActiveDocumentChanged;
			}
			if (EconomicDashboardItem != null)
			{
				EconomicDashboardItem.IsOnOffButtonCanBeUsedChanged -= EconomicDashboardItem_IsOnOffButtonCanBeUsedChanged;
			}
		}

		private void ValvoTecWindow_StateChanged(object sender, EventArgs e)
		{
			// A minimized state is never written, so the saved state stays the last normal or
			// maximized one.
			if (base.WindowState != WindowState.Minimized)
			{
				SystemEnvironment.ApplicationSettings.SavedWindowState = base.WindowState;
			}
		}

		private void ValvoTecWindow_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			// The size is taken from ActualWidth/ActualHeight and is still saved while maximized.
			// In that case it records the maximized size.
			if (base.WindowState != WindowState.Minimized)
			{
				SystemEnvironment.ApplicationSettings.SavedWindowSize = new Size(base.ActualWidth, base.ActualHeight);
			}
		}

		private void xamRibbon_RibbonTabItemSelected(object sender, RibbonTabItemSelectedEventArgs e)
		{
			if (e.NewSelectedRibbonTabItem != null)
			{
				SetRibbonSelectedTab(((FrameworkElement)e.NewSelectedRibbonTabItem).Name);
			}
			// Keeps m_ContextualRibbonTabItem pointing at the last selected contextual tab. For
			// example, selecting contextual tab A stores A. Then selecting a plain tab deselects A
			// and clears the field, because a previous tab exists.
			if (e.NewSelectedRibbonTabItem != null)
			{
				if (m_ContextualRibbonTabItem != null && e.NewSelectedRibbonTabItem != m_ContextualRibbonTabItem)
				{
					m_ContextualRibbonTabItem.IsSelected = false;
				}
				if (e.NewSelectedRibbonTabItem.ContextualTabGroup != null)
				{
					m_ContextualRibbonTabItem = e.NewSelectedRibbonTabItem;
				}
				else if (e.PreviousSelectedRibbonTabItem != null)
				{
					m_ContextualRibbonTabItem = null;
				}
			}
			// The find-object group is built whenever a contextual tab is remembered. That
			// includes a plain-tab selection that had no previous tab, since the field is then not
			// cleared.
			if (m_ContextualRibbonTabItem != null)
			{
				CreateFindObjectGroupForTab(m_ContextualRibbonTabItem);
			}
			RibbonTabItem newSelectedRibbonTabItem = e.NewSelectedRibbonTabItem;
			if (newSelectedRibbonTabItem != null && newSelectedRibbonTabItem.RibbonGroups != null && newSelectedRibbonTabItem.RibbonGroups.Count > 0 && newSelectedRibbonTabItem.RibbonGroups[0] != null)
			{
				string caption = newSelectedRibbonTabItem.RibbonGroups[0].Caption;
				// Case-sensitive match on the first group's caption only; a "Dynamics" group in
				// any other position does not trigger the update.
				if (caption != null && caption.Equals("Dynamics"))
				{
					UpdateDynamicsButtons();
				}
			}
		}

		private void OnPreControlStateChange(WorkflowControlStateArgs e)
		{
			switch (e.ControlType)
			{
			case WorkflowControl.StateSwitch:
				// A null state or "close" in any case closes the progress display; any other state
				// value is passed on to ShowProcessProgress.
				if (e.State == null || string.Compare("close", e.State as string, StringComparison.CurrentCultureIgnoreCase) == 0)
				{
					// BeginInvoke queues the work on the UI thread and returns at once. The
					// lambdas read e when they run, not when they are queued.
					base.Dispatcher.BeginInvoke(new Action(delegate
					{
						CloseProcessProgress();
					}));
				}
				else
				{
					base.Dispatcher.BeginInvoke(new Action(delegate
					{
						ShowProcessProgress(e.State);
					}));
				}
				break;
			case WorkflowControl.Combox:
				base.Dispatcher.BeginInvoke(new Action(delegate
				{
					// A null state counts as false. The four notifications let the related buttons
					// and commands re-read the flag.
					_isUserSpecifyValueCompletely = e.State != null && (bool)e.State;
					OnPropertyChanged("AddSavingPotentialsButtonVisible");
					OnPropertyChanged("RefreshButtonVisible");
					OnPropertyChanged("StartEACCommand");
					OnPropertyChanged("EACAddSetupCommand");
				}));
				break;
			case WorkflowControl.PanelScenarioIndex:
				base.Dispatcher.BeginInvoke(new Action(delegate
				{
					object[] state = e.State as object[];
					if (state != null && state.Length >= 2 && state[1] != null)
					{
						// Reads the digits at the very end of the second state element. For
						// example, "...ScenarioNumber:3" adds 3 to _scenarioCounter, while the
						// count itself is added, not assigned. Text without that suffix yields an
						// empty group, TryParse fails, and nothing changes.
						Regex regex = new Regex("ScenarioNumber:(\\d+)$");
						if (int.TryParse(regex.Match(state[1].ToString()).Groups[1].Value, out var scenarioNumber))
						{
							_scenarioCounter += scenarioNumber;
							OnPropertyChanged("RemoveScenarioCommand");
							OnPropertyChanged("CompareScenariosCommand");
						}
					}
				}));
				break;
			case WorkflowControl.RibbonButtonLight:
				// Invoke, unlike the other cases, blocks the caller until the button update has
				// run on the UI thread.
				base.Dispatcher.Invoke(new Action<object>(UpdateEnergyAnalysisRibbonButtonState), e.State);
				break;
			}
		}

		/// <summary>
		/// Expects a string array of at least two non-empty entries: a button kind and a light
		/// flag. For example, ["Analyze", "Light"] presses the Analyze and Refresh chromes, while
		/// ["analyze", "off"] releases them. Unknown kinds do nothing.
		/// </summary>
		private void UpdateEnergyAnalysisRibbonButtonState(object arg)
		{
			string[] args = arg as string[];
			if (args != null && args.Length >= 2 && !string.IsNullOrEmpty(args[0]) && !string.IsNullOrEmpty(args[1]))
			{
				Func<global::System.Windows.Controls.Control, RibbonButtonChrome> getChrome = delegate(global::System.Windows.Controls.Control control)
				{
					// Disabled or null buttons yield no chrome, so their pressed state is left
					// untouched.
					if (control != null && control.IsEnabled)
					{
						return control.Template.FindName("chrome", control) as RibbonButtonChrome;
					}
					return null;
				};
				RibbonButtonChrome[] chromes = null;
				switch (args[0].ToLower())
				{
				case "setup":
					chromes = new RibbonButtonChrome[]
					{
						getChrome(_energyAnalysisSetupButton)
					};
					break;
				case "analyze":
					chromes = new RibbonButtonChrome[]
					{
						getChrome(_energyAnalysisAnalyzeButton),
						getChrome(_energyAnalysisRefreshButton)
					};
					break;
				case "addscenario":
					chromes = new RibbonButtonChrome[]
					{
						getChrome(_energyAnalysisAddScenarioButton)
					};
					break;
				case "comparescenarios":
					chromes = new RibbonButtonChrome[]
					{
						getChrome(_energyAnalysisCompareScenariosButton)
					};
					break;
				case "modifyhx":
					chromes = new RibbonButtonChrome[]
					{
						getChrome(_energyAnalysisModifyHXButton)
					};
					break;
				case "addhx":
					chromes = new RibbonButtonChrome[]
					{
						getChrome(_energyAnalysisAddHXButton)
					};
					break;
				case "relocatehx":
					chromes = new RibbonButtonChrome[]
					{
						getChrome(_energyAnalysisRelocateHXButton)
					};
					break;
				}
				if (chromes != null)
				{
					foreach (RibbonButtonChrome chrome in chromes)
					{
						if (chrome != null)
						{
							// Only "light" (any case) sets IsPressed true; any other second entry
							// sets it false.
							chrome.IsPressed = string.Compare("light", args[1], ignoreCase: true) == 0;
						}
					}
				}
			}
		}

		/// <summary>
		/// The node key's text before the first '.' names the project. For example, "P1.Scenario 2"
		/// looks up ribbon info for "P1" and marks a scenario node as selected. Keys without a dot
		/// skip the project lookup and the current-project update.
		/// </summary>
		private void OnEACTreeNodeSelected(UITreeNodeSelectionArgs e)
		{
			object[] state = e.State as object[];
			_uiTreeNodekey = e.NodeKey;
			_isScenarioNodeSelected = e.NodeKey.IndexOf("Scenario") >= 0;
			if (!string.IsNullOrEmpty(_uiTreeNodekey))
			{
				string[] keyParts = _uiTreeNodekey.Split(new char[1] { '.' });
				if (keyParts.Length > 1)
				{
					EACTreeNodeRibbonInfo ribbonInfo = GetEACRibbonInfo(keyParts[0]);
					if (ribbonInfo != null)
					{
						_scenarioCounter = ribbonInfo.ScenarioCount;
						// General hides the refresh button and AutoRun shows it. Any other status
						// only takes the scenario count from the ribbon info.
						switch (ribbonInfo.Status)
						{
						case EACTreeNodeRibbonStatus.General:
							_refreshButtonVisible = Visibility.Collapsed;
							_scenarioCounter = ribbonInfo.ScenarioCount;
							OnPropertyChanged("AddSavingPotentialsButtonVisible");
							OnPropertyChanged("EACAddSetupCommand");
							OnPropertyChanged("StartEACCommand");
							OnPropertyChanged("RefreshButtonVisible");
							OnPropertyChanged("AddScenarioCommand");
							OnPropertyChanged("EACAddProjectCommand");
							OnPropertyChanged("AddSavingPotentialsCommand");
							OnPropertyChanged("ViewCopyIndepentlyCommand");
							OnPropertyChanged("EACRemoveProjectCommand");
							OnPropertyChanged("EACCompareProjectCommand");
							OnPropertyChanged("CompareScenariosCommand");
							break;
						case EACTreeNodeRibbonStatus.AutoRun:
							_refreshButtonVisible = Visibility.Visible;
							_scenarioCounter = ribbonInfo.ScenarioCount;
							OnPropertyChanged("AddSavingPotentialsButtonVisible");
							OnPropertyChanged("EACAddSetupCommand");
							OnPropertyChanged("RefreshButtonVisible");
							OnPropertyChanged("AddScenarioCommand");
							OnPropertyChanged("EACAddProjectCommand");
							OnPropertyChanged("AddSavingPotentialsCommand");
							OnPropertyChanged("ViewCopyIndepentlyCommand");
							OnPropertyChanged("EACRemoveProjectCommand");
							OnPropertyChanged("EACCompareProjectCommand");
							OnPropertyChanged("CompareScenariosCommand");
							break;
						}
					}
					// Resolved from base.Container; the simulator name is passed together with the
					// project part of the key.
					HYSYSParameters hysysParameters = UnityContainerExtensions.Resolve<HYSYSParameters>(base.Container, Array.Empty<ResolverOverride>());
					EnergyAnalysisInstance.UpdateCurProject(hysysParameters.SimulatorName, keyParts[0]);
				}
			}
			// Index must be greater than zero, so "Saving Potentials" matches only after some
			// prefix, as in "P1.Saving Potentials" (index 3), not at the start of the key.
			if (e.NodeKey.IndexOf("Saving Potentials") > 0)
			{
				string[] keyParts = _uiTreeNodekey.Split(new char[1] { '.' });
				if (keyParts.Length > 1)
				{
					EACTreeNodeRibbonInfo ribbonInfo = GetEACRibbonInfo(keyParts[0]);
					if (ribbonInfo != null)
					{
						// Recomputes refresh visibility from the project status alone. Unlike the
						// branch above, it leaves _scenarioCounter unchanged.
						if (ribbonInfo.Status == EACTreeNodeRibbonStatus.General)
						{
							_refreshButtonVisible = Visibility.Collapsed;
						}
						else
						{
							_refreshButtonVisible = Visibility.Visible;
						}
					}
				}
				OnPropertyChanged("AddSavingPotentialsButtonVisible");
				OnPropertyChanged("EACAddSetupCommand");
				OnPropertyChanged("RefreshButtonVisible");
				OnPropertyChanged("AddScenarioCommand");
				OnPropertyChanged("EACAddProjectCommand");
				OnPropertyChanged("AddSavingPotentialsCommand");
				OnPropertyChanged("EACRefreshCommand");
				OnPropertyChanged("ViewCopyIndepentlyCommand");
				OnPropertyChanged("EACRemoveProjectCommand");
				OnPropertyChanged("EACCompareProjectCommand");
				OnPropertyChanged("CompareScenariosCommand");
			}
			if (state != null && state.Length >= 2)
			{
				// A two-element state naming RemoveScenario (case-insensitive) lowers the scenario
				// counter by one.
				if (state.Length == 2 && state[1].ToString().Equals(OperationEnum.RemoveScenario.ToString(), StringComparison.CurrentCultureIgnoreCase))
				{
					_scenarioCounter--;
					OnPropertyChanged("CompareScenariosCommand");
					OnPropertyChanged("EACAddSetupCommand");
				}
				else if (state.Length == 4 && state[1] is FormCategory && state[2] is bool)
				{
					_disableModifyHeatExchanger = (bool)state[2];
					if (state[3] is bool)
					{
						_disableRetrofitOpers = (bool)state[3];
					}
					OnPropertyChanged("AddSavingPotentialsButtonVisible");
					OnPropertyChanged("EACAddSetupCommand");
					OnPropertyChanged("RefreshButtonVisible");
					OnPropertyChanged("AddScenarioCommand");
					OnPropertyChanged("EACAddProjectCommand");
					OnPropertyChanged("AddSavingPotentialsCommand");
					OnPropertyChanged("EACRefreshCommand");
					OnPropertyChanged("ViewCopyIndepentlyCommand");
					OnPropertyChanged("EACRemoveProjectCommand");
					OnPropertyChanged("EACCompareProjectCommand");
					OnPropertyChanged("CompareScenariosCommand");
				}
				else if (state.Length > 4 && state[4] is ManualResetEvent resetEvent)
				{
					resetEvent.Set();
				}
			}
			else if (_isScenarioNodeSelected)
			{
				OnPropertyChanged("RemoveScenarioCommand");
				OnPropertyChanged("CompareScenariosCommand");
				OnPropertyChanged("EACAddSetupCommand");
			}
			// Runs on every selection, whichever branches above were taken.
			RefreshEACRetrofitButtonsStatus();
		}

		private void UpdateEACValues()
		{
			// The data provider comes from UnityContainer while the parameters come from
			// base.Container; the two lookups use different containers.
			CxsDataProvider cxsDataProvider = UnityContainerExtensions.Resolve<CxsDataProvider>(UnityContainer, Array.Empty<ResolverOverride>());
			HYSYSParameters hysysParameters = UnityContainerExtensions.Resolve<HYSYSParameters>(base.Container, Array.Empty<ResolverOverride>());
			if (hysysParameters != null)
			{
				_ = (string[])hysysParameters.FlowsheetsName;
				string[] utilityNames = (string[])hysysParameters.UtilityNames;
				double[] utilityFactors = null;
				if (utilityNames.Length != 0)
				{
					utilityFactors = new double[utilityNames.Length];
					int factorIndex = 0;
					// For each non-empty utility name, the factor is the CO2 factor (kg/kJ)
					// divided by the efficiency. For example, 0.00005 with an efficiency of 0.8
					// gives 0.0000625. A missing CO2 factor gives 0, and a missing efficiency
					// divides by 1.
					foreach (string utilityName in utilityNames)
					{
						// Empty names are skipped without advancing factorIndex, so later entries
						// shift forward. With ["Steam", "", "Cooling"], slots 0 and 1 are filled
						// and slot 2 stays 0.
						if (!string.IsNullOrEmpty(utilityName))
						{
							string co2FactorPath = "Top.appModel.Utilities." + utilityName + ".Input.CO2FACTOR";
							double? co2Factor = CxsConverter.ValueToDouble(cxsDataProvider.BatchGet(co2FactorPath, "value", "kg/kJ"));
							utilityFactors[factorIndex] = co2Factor.HasValue ? co2Factor.Value : 0.0;
							string efficiencyPath = "Top.appModel.Utilities." + utilityName + ".Input.EFFICIENCY";
							double? efficiency = CxsConverter.ValueToDouble(cxsDataProvider.BatchGet(efficiencyPath, "value", null));
							utilityFactors[factorIndex] /= efficiency.HasValue ? efficiency.Value : 1.0;
							factorIndex++;
						}
					}
				}
				// Built the same way as the factors: it is null when there are no utilities, and
				// packed past empty names.
				double[] minApproachTemperatures = null;
				if (utilityNames.Length != 0)
				{
					minApproachTemperatures = new double[utilityNames.Length];
					int temperatureIndex = 0;
					foreach (string utilityName in utilityNames)
					{
						if (!string.IsNullOrEmpty(utilityName))
						{
							string minApproachPath = "Top.appModel.Utilities." + utilityName + ".Input.MIN_TAPP";
							double? minApproach = CxsConverter.ValueToDouble(cxsDataProvider.BatchGet(minApproachPath, "value", "C"));
							if (minApproach.HasValue)
							{
								minApproachTemperatures[temperatureIndex] = minApproach.Value;
							}
							else
							{
								// 25 is the fallback when the utility has no minimum approach
								// temperature.
								minApproachTemperatures[temperatureIndex] = 25.0;
							}
							temperatureIndex++;
						}
					}
				}
				string operationYearPath = "Top.appModel.Setup.Main.Input.OPER_YEAR";
				double? operationYear = CxsConverter.ValueToDouble(cxsDataProvider.BatchGet(operationYearPath, "value", "hr"));
				// Missing inputs fall back to fixed defaults: -1 operating hours, 5 years of plant
				// life, and a carbon fee of 0.
				double operationHours = operationYear.HasValue ? operationYear.Value : (-1.0);
				string plantLifePath = "Top.appModel.Setup.Sim-Options.Input.PLANT_LIFE";
				double? plantLifeValue = CxsConverter.ValueToDouble(cxsDataProvider.BatchGet(plantLifePath, "value", "year"));
				double plantLife = plantLifeValue.HasValue ? plantLifeValue.Value : 5.0;
				string carbonFeePath = "Top.appModel.Setup.Sim-Options.Input.CARBON_FEE";
				double? carbonFeeValue = CxsConverter.ValueToDouble(cxsDataProvider.BatchGet(carbonFeePath, "value", "$/kg"));
				double carbonFee = carbonFeeValue.HasValue ? carbonFeeValue.Value : 0.0;
				// All five values are written only after every read has finished, and null arrays
				// are written as-is when there are no utilities.
				hysysParameters.OperatingLifeOfPlant = plantLife;
				hysysParameters.OperationHoursPerYear = operationHours;
				hysysParameters.UtilityDeltaMinTemprature = minApproachTemperatures;
				hysysParameters.UtilityFactors = utilityFactors;
				hysysParameters.CarbonFee = carbonFee;
			}
		}
	}
}
