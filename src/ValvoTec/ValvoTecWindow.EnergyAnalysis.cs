/*
 * Builds the command that launches an energy analysis (EAC) for the project selected in the tree.
 * Running it derives the project name from the tree node key, prepares the constraints and
 * messages on the shared StartEnergyAnalysis object, and hands them to a background thread through
 * StartEACExcute. It then publishes tree, workflow and data-source events, marks the project's
 * ribbon entry, raises change notifications for related commands, and triggers the simulation Run
 * command. Whether the command can execute depends on installation, user input completeness and
 * the selected node.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using BelneLia.Visualisation.CommonShell;
using BelneLia.LanroVex;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.Visualisation.CommonShell.Infrastructure;
using BelneLia.AspenCxs;
using BelneLia.Visualisation.CommonImages;
using Microsoft.Practices.Unity;
using Microsoft.Practices.Composite.Presentation.Commands;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Presentation.Events;
using BelneLia.LanroVex.MMControls;
using Belnelia.EnergyAnalysis.ClassLibrary;
using Belnelia.EnergyAnalysis.Integration;
using System.Xml.Serialization;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Windows.Interop;
using Path = System.IO.Path;
using BelneLia.ActivationDashboard.Infrastructure;
using Belnelia.EnergyAnalysis.UserInterface;
using static Belnelia.EnergyAnalysis.UserInterface.EACFormFactory;

namespace ValvoTec
{
    /// <summary>
    /// Interaction logic for ValvoTecWindow.xaml
    /// </summary>
    public partial class ValvoTecWindow : CommonShellWindow, IDialogManager, INotifyPropertyChanged
    {
        /// <summary>
        /// Each get creates a new DelegateCommand and stores it in _startEACCommand, so a binding
        /// that reads the property again gets a fresh instance.
        /// </summary>
        public ICommand StartEACCommand
        {
            get
            {
                _startEACCommand = new DelegateCommand<object>(arg =>
                {
                    // A changed working directory stops the run before any state is touched.
                    if (HasWorkingDirChanged())
                    {
                        return;
                    }
                    // The project is the first dot-separated segment of the node key, so "Project
                    // 2.Scenario A" gives "Project 2"; an empty or null key falls back to "Project
                    // 1".
                    string projectName = string.IsNullOrEmpty(_uiTreeNodekey) ? "Project 1" : _uiTreeNodekey.Split('.')[0];
                    IList<string> selectedExpressions;
                    double deltatemp;
                    Collection<BackDoorMessage> messages;
                    // Fills the temperature, expressions and messages that are then copied onto
                    // the StartEnergyAnalysis instance before the thread receives it.
                    PrepareEnergyAnalysisConstraints(projectName, out deltatemp, out selectedExpressions, out messages);
                    StartEnergyAnalysis startEA = (StartEnergyAnalysis as StartEnergyAnalysis);
                    startEA.GlobalDeltaMinTemperature = deltatemp;
                    // The message collection is cleared first so messages from an earlier run are
                    // not kept alongside the new ones.
                    startEA.BackDoorMessage.Clear();
                    foreach (BackDoorMessage message in messages)
                    {
                        startEA.BackDoorMessage.Add(message);
                    }
                    // StartEACExcute gets a single object array, so the order of container,
                    // analysis, expressions, temperature and project name must match how that
                    // method unpacks it.
                    Thread t = new Thread(arg1 => StartEACExcute(arg1));
                    t.Start(new object[] {
                        base.Container, startEA, selectedExpressions, deltatemp, projectName
                    });
                    // Tells the tree that an EAC start happened in the project comparison
                    // category.
                    this.Container.Resolve<IEventAggregator>()
                    .GetEvent<UpdateTreeEvent>()
                    .Publish(new UpdateTreeEventArgs()
                    {
                        Action = OperationEnum.EACStartCommand,
                        Category = FormCategory.EacProjectComparison
                    });
                    this.Container.Resolve<IEventAggregator>()
                    .GetEvent<WorkflowControlStateEvent>()
                    .Publish(new WorkflowControlStateArgs()
                    {
                        State = WorkflowControlState.Enabled,
                        ControlType = WorkflowControl.StartEAC
                    });
                    // Only a key with a sub-node, such as "Project 2.Scenario A", marks the
                    // project's ribbon entry as Running; a bare project key skips this.
                    string[] keys = _uiTreeNodekey.Split('.');
                    //在前台树中，EAC节点变成running颜色
                    if (keys.Length > 1)
                    {
                        EACTreeNodeRibbonInfo ribbonInfo = Belnelia.EnergyAnalysis.UserInterface.EACFormFactory.GetEACRibbonInfo(keys[0]);
                        if (ribbonInfo != null)
                            ribbonInfo.Status = EACTreeNodeRibbonStatus.Running;
                    }

                    // Raising both notifications lets bindings re-read the visibility of the
                    // refresh and saving-potentials buttons.
                    this._refreshButtonVisible = Visibility.Visible;
                    OnPropertyChanged("AddSavingPotentialsButtonVisible");
                    OnPropertyChanged("RefreshButtonVisible");
                    // Any exception from showing the progress display is caught, so the remaining
                    // steps still run.
                    try
                    {
                        ShowProcessProgress("analyzer");
                    }
                    catch (Exception ex)
                    {
                    }
                    this.Container.Resolve<IEventAggregator>()
                    .GetEvent<DataSourceChangedEvent>()
                    .Publish(new DataSourceChangedEventArgs() { SourceType = DataSourceTypeEnum.ExternalScenario });
                            _isTransfered = true;
                    // These notifications make bound controls re-read the command properties after
                    // _isTransfered has changed.
                    OnPropertyChanged("AddScenarioCommand");
                    OnPropertyChanged("EACAddProjectCommand");
                    OnPropertyChanged("AddSavingPotentialsCommand");
                    OnPropertyChanged("EACRemoveProjectCommand");
                    OnPropertyChanged("EACCompareProjectCommand");
                    OnPropertyChanged("CompareScenariosCommand");

                    LanroVex.Modules.ApwnSimulation.ApwnSimulationCommands adc = UnityContainer.Resolve<IApwnSimulationCommands>() as LanroVex.Modules.ApwnSimulation.ApwnSimulationCommands;

                    #region Automatically execute Run

                    // The Run command is executed only when the resolved simulation commands exist
                    // and report that they can run.
                    if (adc != null)
                    {
                        if (adc.RunCommand.CanExecute(null))
                        {
                            adc.RunCommand.Execute(null);
                        }
                    }
                    #endregion

                    //正常运行结束，EAC节点变成被选中颜色
                    EACTreeNodeRibbonInfo info = Belnelia.EnergyAnalysis.UserInterface.EACFormFactory.GetEACRibbonInfo(projectName);
                    // This status change happens on the calling thread right after the above
                    // steps; nothing here waits for the worker thread to finish.
                    if (info != null)
                    {
                        info.Status = EACTreeNodeRibbonStatus.Selected;
                        OnPropertyChanged("EACAddProjectCommand");
                        OnPropertyChanged("AddScenarioCommand");
                        OnPropertyChanged("AddSavingPotentialsCommand");
                        OnPropertyChanged("ViewCopyIndepentlyCommand");
                        OnPropertyChanged("EACRemoveProjectCommand");
                        OnPropertyChanged("EACCompareProjectCommand");
                        OnPropertyChanged("CompareScenariosCommand");
                    }
                }, arg =>
                {
                    // Without EAC installed, the command is always disabled.
                    if (!IsEACInstalled())
                    {
                        return false;
                    }
                    else
                    {
                        // Both the completeness flag and StartEACExecuteEnabled must hold before
                        // the node key is examined.
                        if (_isUserSpecifyValueCompletely && StartEACExecuteEnabled(arg))
                        {
                            string[] Ukeys = _uiTreeNodekey.Split('.');
                            // The single-segment "Project Comparison" node cannot start an
                            // analysis, while "Project Comparison.X" still can.
                            if (Ukeys.Length == 1 && Ukeys[0] == "Project Comparison")
                            {
                                return false;
                            }
                            return true;
                        }
                        return false;
                    }
                });
                return _startEACCommand;
            }
        }
    }
}
