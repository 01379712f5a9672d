/*
 * Supplies the main window's energy-analysis ribbon commands: enable checks, starting an analysis
 * run, and adding or removing projects, scenarios, saving potentials and heat exchangers. Every
 * command getter here builds a new command on each read. Raising PropertyChanged for a command's
 * name therefore makes its binding fetch a fresh instance and run its CanExecute again. Execution
 * mostly publishes UpdateTreeEvent, UITreeNodeSelectionEvent or WorkflowControlStateEvent through
 * a Unity container's event aggregator, and the subscribers make the tree and ribbon changes.
 * Shared state includes the selected tree key _uiTreeNodekey, _scenarioCounter and the retrofit
 * flags: AddScenarioCommand sets the flags that enable AddXchangerCommand, and
 * RemoveScenarioCommand clears them.
 */
using System;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Text.RegularExpressions;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using BelneLia.LanroVex.AddInContracts;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Localization;
using BelneLia.LanroVex.Modules.ApwnApplication;
using BelneLia.LanroVex.UnmanagedWrapper;
using BelneLia.LanroVex.WpfSimdll;
using BelneLia.Visualisation.Controls.Support.Commands;
using BelneLia.CommonShell.Controls.Startup;
using BelneLia.Visualisation.CommonShell;
using BelneLia.Visualisation.CommonShell.Infrastructure;
using Belnelia.ExchangerDesign.Infrastructure;
using BelneLia.WpfControls.Engineering;
using Infragistics.Windows.Ribbon;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Presentation.Commands;
using Microsoft.Practices.Unity;
using System.Security.Principal;
using Belnelia.EnergyAnalysis.ClassLibrary;
using Belnelia.EnergyAnalysis.Integration;
using WIN32 = System.Windows.Forms;
using BelneLia.LanroVex.MMControls;
using Belnelia.EnergyAnalysis.UserInterface;


namespace ValvoTec
{
    /// <summary>
    /// Interaction logic for ValvoTecWindow.xaml
    /// </summary>
    public partial class ValvoTecWindow : CommonShellWindow, IDialogManager
    {
        /// <summary>
        /// Check if EAC can run for the current simulation case
        /// </summary>
        /// <param name="arg"></param>
        /// <returns></returns>
        public bool StartEACExecuteEnabled(object arg)
        {
            bool ret = false;

            // Returns false when the application is not an ApwnApplication. Otherwise the answer
            // comes from the active document's energy-analysis helper, which is created and stored
            // on the document on first use so that later calls reuse the same instance.
            ApwnApplication app = Application as ApwnApplication;
            if (app == null)
                return ret;

            ApwnDocument m_currDoc = app.ActiveDocument as ApwnDocument;
            if (m_currDoc != null)
            {
                EnergyAnalysisHelp helper = m_currDoc.EnergyAnalysisHelper;
                if (helper == null)
                {
                    helper = new EnergyAnalysisHelp();
                    m_currDoc.EnergyAnalysisHelper = helper;
                }
                ret = helper.IsEnabled();
            }
            // When there is no active document, ret is still false, so the && stops before
            // bDirectoryChanged is read. A document whose working directory changed is reported as
            // not runnable even when the helper says it is enabled.
            return ret && !m_currDoc.bDirectoryChanged;
        }


        /// <summary>
        /// Check if current are on a changed working dirctory
        /// </summary>
        /// <returns></returns>
        public bool HasWorkingDirChanged()
        {
            ApwnDocument m_currDoc = this._activeDocument;
            if (m_currDoc != null)
            {
                // A changed working directory shows an error box and returns true so the caller
                // can stop. Otherwise the method returns false, but first it copies the case file
                // path into the HYSYSParameters resolved from the container, so a later run uses
                // the current file.
                if (m_currDoc.bDirectoryChanged)
                {
                    string title = ApwnResources.LanroVex;
                    string message = ApwnResources.EAC_CanNotRunIfFolderReadOnly;
                    MMMessageBox.Show(this, message, title, MMMessageBoxButton.OK, MMMessageBoxImage.Error);
                    return true;
                }

                // update the case file path in hysys name
                HYSYSParameters hysysParams = base.Container.Resolve<HYSYSParameters>();
                hysysParams.HYSYSFile = m_currDoc.Case.CaseFilePath;
            }

            return false;
        }

        private void StartEACExcute(object arg)
        {
            // The argument is an object array. Element 0 is the Unity container that supplies
            // HYSYSParameters and is later handed to ResetTopologyFlagInSimWrapper, element 1 is
            // the energy-analysis shell, and elements 2 and 4 are passed unchanged to
            // StartAnalysis.
            object[] uiParams = arg as object[];
            if (uiParams == null || uiParams.Length < 3)
                return;

            try
            {
                HYSYSParameters hysysParams = ((IUnityContainer)uiParams[0]).Resolve<HYSYSParameters>();
                if (hysysParams == null)
                    return;

                IEnergyAnalysis shell = uiParams[1] as IEnergyAnalysis;
                // A freshly launched engine has no model yet, so after launching it the topology
                // is marked as changed to force a full transfer. An engine that is already running
                // instead takes the topologyChanged value recorded in HYSYSParameters.
                if ( ! ((Belnelia.EnergyAnalysis.Integration.StartEnergyAnalysis)shell).IsEnginAlive)
                {
                    shell.LaunchEnergyAnalyzer(hysysParams.SimulatorName);
                    ((Belnelia.EnergyAnalysis.Integration.StartEnergyAnalysis)shell).HasTopologyChanged = true;
                }
                else
                {
                    ((Belnelia.EnergyAnalysis.Integration.StartEnergyAnalysis)shell).HasTopologyChanged = hysysParams.topologyChanged;
                }

                shell.StartAnalysis(hysysParams.SimulatorName, hysysParams.SimCase, hysysParams.HYSYSFile, uiParams[2],
                    hysysParams.UtilityNames, hysysParams.UtilityFactors, hysysParams.UtilityDeltaMinTemprature, uiParams[4]);

                // The topology flag is reset only after StartAnalysis has returned, so the change
                // has already been handed to the engine. Any exception in this block ends the
                // command without a message.
                ResetTopologyFlagInSimWrapper((IUnityContainer)uiParams[0]);
            }
            catch (Exception)
            {
                // nothing to do
            }
        }

        public ICommand EACRefreshCommand
        {
            get
            {
                // Each read builds a new command and overwrites the field, so a PropertyChanged
                // for this name gives bindings a command whose CanExecute is evaluated afresh.
                _refreshEACCommand = new RelayActionCommand<object>(
                (arg) =>//excute
                {
                    // Pending model changes are synced before StartEACCommand runs so the new run
                    // sees them. The dashboard flag is set afterwards to mark its data source as
                    // changed.
                    SyncChangesToEnergyAnalysisComponent();
                    StartEACCommand.Execute(null);
                    _isEnergyDashboardDataSourceChanged = true;
                },
                (e) => // CanExecute
                {
                    if (!IsEACInstalled())
                        return false;

                    if (StartEACExecuteEnabled(e))
                    {
                        // Tree keys are dot-separated with the project name first. For example,
                        // 'Project 1.Setup' splits into two parts and moves on to the project
                        // count check, while the bare 'Project Comparison' node splits into one
                        // part and disables refresh.
                        string[] keyParts = _uiTreeNodekey.Split('.');
                        if (keyParts.Length == 1 && keyParts[0] == "Project Comparison")
                            return false;

                        return EACFormFactory.ProjectCount > 0;
                    }
                    else
                        return false;
                });
                return _refreshEACCommand;
            }

        }

        public System.Windows.Visibility RefreshButtonVisible
        {
            get
            {
                return _refreshButtonVisible;
            }
            set
            {
                // The setter raises no change notification. Code that changes the field, such as
                // the remove-project command, raises PropertyChanged itself for this property and
                // for the dependent AddSavingPotentialsButtonVisible.
                _refreshButtonVisible = value;
            }
        }

        public ICommand AddSavingPotentialsCommand
        {
            get
            {
                // Execution only publishes an UpdateTreeEvent asking for a saving-potential node
                // to be added; the subscribers build the node.
                _addSavingPotentialsCommand = new DelegateCommand<object>((arg) =>
                {
                    if (base.Container == null)
                        return;

                    // raise event here.
                    UpdateTreeEventArgs eventArgs = new UpdateTreeEventArgs();
                    eventArgs.Action = OperationEnum.ADD;
                    eventArgs.Category = FormCategory.SAVINGPOTENTIAL;
                    base.Container.Resolve<IEventAggregator>().GetEvent<UpdateTreeEvent>().Publish(eventArgs);
                },
                (y) =>//CanExecute
                {
                    if (!IsEACInstalled())
                        return false;

                    // Any key that begins with 'Project Comparison', including dotted keys under
                    // it, disables the command. Otherwise availability follows _isTransfered.
                    if (_uiTreeNodekey.StartsWith("Project Comparison"))
                    {
                        return false;
                    }

                    string[] keyParts = _uiTreeNodekey.Split('.');
                    if (keyParts.Length == 1 && keyParts[0] == "Project Comparison")
                        return false;

                    return _isTransfered;
                });
                return _addSavingPotentialsCommand;
            }
        }

        public System.Windows.Visibility AddSavingPotentialsButtonVisible
        {
            get
            {
                // Shows the opposite of the refresh button: Visible only when RefreshButtonVisible
                // is Collapsed, and Collapsed when it is either Visible or Hidden.
                if (_refreshButtonVisible != System.Windows.Visibility.Collapsed)
                    return System.Windows.Visibility.Collapsed;
                return System.Windows.Visibility.Visible;
            }
        }

        private bool _isLoadedReadyForHXNet
        {
            get
            {
                // Gates the heat-exchanger operations. No document, no case or a changed working
                // directory gives false, and a completed transfer gives true without any disk
                // access.
                if (null == _activeDocument)
                    return false;

                ApwnDocument doc = _activeDocument;
                if (null == doc || null == doc.Case || doc.bDirectoryChanged)
                    return false;

                if (_isTransfered)
                    return true;

                // Without a transfer, the helper must first report the analysis component as
                // installed before the file checks are reached.
                EnergyAnalysisHelp helper = new EnergyAnalysisHelp();
                if (!helper.IsInstalled()) return false;

                // The checks look beside the case file. For a case named Plant with any extension,
                // Plant.xml is checked first; if it is absent the result is true. If Plant.xml
                // exists, Plant.hch must also exist, or the result is false.
                if (!System.IO.File.Exists(Path.ChangeExtension(doc.Case.CaseFilePath, "xml")))
                {
                    return true;
                }

                if (!File.Exists(Path.ChangeExtension(doc.Case.CaseFilePath, "hch")))
                    return false;

                return true;
            }
        }

        /// <summary>
        /// EACCompareProject addproject
        /// </summary>
        public ICommand EACAddProjectCommand
        {
            get
            {
                // Unlike the commands above, this getter returns the new command without storing
                // it, so each binding refresh gets a separate instance.
                return new DelegateCommand<object>(
                (arg) =>
                {
                    if (base.Container == null)
                        return;

                    // raise event here.
                    UpdateTreeEventArgs eventArgs = new UpdateTreeEventArgs();
                    eventArgs.Action = OperationEnum.ADD;
                    eventArgs.Category = FormCategory.PROJECT;

                    base.Container.Resolve<IEventAggregator>().GetEvent<UpdateTreeEvent>().Publish(eventArgs);

                    // Raising PropertyChanged for the compare command makes its binding read that
                    // getter again, so its CanExecute takes the added project into account.
                    OnPropertyChanged("EACCompareProjectCommand");
                },
                (e) =>//CanExecute
                {
                    if (!IsEACInstalled())
                        return false;

                    // Enabled only when at least one project exists, the ribbon info for 'Project
                    // 1' is present and not Disabled, and the energy-analysis engine is running.
                    if (Belnelia.EnergyAnalysis.UserInterface.EACFormFactory.ProjectCount < 1) return false;
                    else
                    {
                        Belnelia.EnergyAnalysis.UserInterface.EACFormFactory.EACTreeNodeRibbonInfo firstProject = Belnelia.EnergyAnalysis.UserInterface.EACFormFactory.GetEACRibbonInfo("Project 1");
                        if (firstProject != null
                            && firstProject.Status != Belnelia.EnergyAnalysis.UserInterface.EACFormFactory.EACTreeNodeRibbonStatus.Disabled
                            && this.EnergyAnalysisInstance.IsEnginAlive)
                            return true;
                        else
                            return false;
                    }
                });
            }
        }

        /// <summary>
        /// EACCompareProject RemoveProject
        /// </summary>
        public ICommand EACRemoveProjectCommand
        {
            get
            {
                return new DelegateCommand<object>(
                (arg) =>//execute
                {
                    if (base.Container == null)
                        return;

                    // Nothing is published unless the user confirms the delete.
                    if (!Belnelia.EnergyAnalysis.UserInterface.UITreeNodeHelper.ConfirmDeleteProject())
                        return;

                    // raise event here.
                    UpdateTreeEventArgs eventArgs = new UpdateTreeEventArgs();
                    eventArgs.Action = OperationEnum.REMOVE;
                    eventArgs.Category = FormCategory.PROJECT;

                    base.Container.Resolve<IEventAggregator>().GetEvent<UpdateTreeEvent>().Publish(eventArgs);

                    // After the remove event, a second event asks the tree to show the 'Project
                    // 1.Setup' form. This one is published through UnityContainer rather than
                    // base.Container.
                    UpdateTreeEventArgs eventArgs2 = new UpdateTreeEventArgs();
                    eventArgs2.Action = OperationEnum.SHOWFORM;
                    eventArgs2.State = "Project 1.Setup";
                    UnityContainer.Resolve<IEventAggregator>().GetEvent<UpdateTreeEvent>().Publish(eventArgs2);

                    // Making the refresh button visible collapses the saving-potentials button
                    // through AddSavingPotentialsButtonVisible. The notifications below make
                    // bindings re-read these properties and rebuild each command, so every
                    // CanExecute is checked again.
                    _refreshButtonVisible = System.Windows.Visibility.Visible;
                    OnPropertyChanged("AddSavingPotentialsButtonVisible");
                    OnPropertyChanged("RefreshButtonVisible");
                    OnPropertyChanged("ViewCopyIndepentlyCommand");
                    OnPropertyChanged("EACCompareProjectCommand");
                    OnPropertyChanged("EACAddProjectCommand");
                    OnPropertyChanged("AddScenarioCommand");
                    OnPropertyChanged("AddSavingPotentialsCommand");
                    OnPropertyChanged("ViewCopyIndepentlyCommand");
                    OnPropertyChanged("EACRemoveProjectCommand");
                    OnPropertyChanged("CompareScenariosCommand");
                },
                (e) =>//CanExecute
                {
                    if (!IsEACInstalled())
                        return false;

                    string[] keyParts = _uiTreeNodekey.Split('.');
                    if (keyParts.Length == 1 && keyParts[0] == "Project Comparison")
                        return false;

                    // 'Project 1' cannot be removed, so the command is disabled on its node and on
                    // any key under it. It also needs more than one project: with two projects and
                    // 'Project 2.Setup' selected, it is enabled.
                    if (keyParts[0] == "Project 1")
                        return false;

                    return Belnelia.EnergyAnalysis.UserInterface.EACFormFactory.ProjectCount > 1;
                });
            }
        }

        /// <summary>
        /// EACCompareProject Compare Projects
        /// </summary>
        public ICommand EACCompareProjectCommand
        {
            get
            {
                return new DelegateCommand<object>(
                (arg) =>
                {
                    if (base.Container == null)
                        return;

                    // raise event here.
                    UpdateTreeEventArgs eventArgs = new UpdateTreeEventArgs();
                    eventArgs.Action = OperationEnum.ADD;
                    eventArgs.Category = FormCategory.COMPAREPROJECT;

                    base.Container.Resolve<IEventAggregator>().GetEvent<UpdateTreeEvent>().Publish(eventArgs);
                },
                (e) =>//CanExecute
                {
                    // Availability depends only on the component being installed and on
                    // EACFormFactory.CanCompareProjects.
                    return IsEACInstalled() && Belnelia.EnergyAnalysis.UserInterface.EACFormFactory.CanCompareProjects;
                });
            }
        }

        #region Commands For Retrofit

        public ICommand AddScenarioCommand
        {
            get
            {
                _addScenarioCommand = new DelegateCommand<object>(
                (arg) =>
                {
                    if (base.Container == null)
                        return;

                    // raise event here.
                    if (!String.IsNullOrEmpty(_uiTreeNodekey))
                    {
                        // For a child key such as 'Project 1.Setup', the ribbon info of the
                        // project named by the first part has its ScenarioCount raised by one. A
                        // single-part key or an unknown project changes nothing.
                        string[] keyParts = _uiTreeNodekey.Split('.');
                        if (keyParts.Length > 1)
                        {
                            Belnelia.EnergyAnalysis.UserInterface.EACFormFactory.EACTreeNodeRibbonInfo info = Belnelia.EnergyAnalysis.UserInterface.EACFormFactory.GetEACRibbonInfo(keyParts[0]);
                            if (info != null)
                                info.ScenarioCount++;
                        }
                    }

                    // When the engine reports that it is not ready for retrofit, a warning is
                    // shown and no events are published.
                    if ( ! EnergyAnalysisInstance.AmIRetrofitReady())
                    {
                        MMMessageBox.Show(BelneLia.LanroVex.Localization.ApwnResources.EnergyAnalysis_forbiddenAddScenario,
                                                    BelneLia.LanroVex.Localization.ApwnResources.LanroVex, MMMessageBoxButton.OK,
                                                    MMMessageBoxImage.Warning);
                        return;
                    }

                    // Events go through the parent container's aggregator when the container has a
                    // parent, and through its own aggregator otherwise.
                    var container = (base.Container.Parent != null) ? base.Container.Parent : base.Container;
                    container.Resolve<IEventAggregator>().GetEvent<UpdateTreeEvent>().Publish(new UpdateTreeEventArgs()
                    {
                        Action = OperationEnum.ADD,
                        Category = FormCategory.SCENARIO
                    });

                    // Highlight current node
                    var highlightNode = container.Resolve<IEventAggregator>().GetEvent<UITreeNodeSelectionEvent>();
                    highlightNode.Publish(new UITreeNodeSelectionArgs()
                    {
                        NodeKey = _uiTreeNodekey,
                        State = new object[] { true }
                    });

                    //enable current toolbar button
                    container.Resolve<IEventAggregator>().GetEvent<WorkflowControlStateEvent>().Publish(new WorkflowControlStateArgs()
                    {
                        State = (this._scenarioCounter > 0) ? 5 : 3,
                        ControlType = WorkflowControl.RETROFIT
                    });

                    // The ribbon state is chosen before the counter is raised, so the first
                    // scenario sends 3 and later ones send 5. The flags set next are the ones
                    // AddXchangerCommand's CanExecute reads, and RefreshEACRetrofitButtonsStatus
                    // makes the ribbon query them again.
                    _scenarioCounter++;

                    _isScenarioNodeSelected = true;
                    _disableModifyHeatExchanger = false;
                    _disableRetrofitOpers = false;

                    RefreshEACRetrofitButtonsStatus();
                },
                (e) =>
                {
                    if (!IsEACInstalled())
                        return false;

                    // Enabled when the project named by the key's first part has ribbon info that
                    // is not Disabled, except on the bare 'Project Comparison' node.
                    string[] keyParts = _uiTreeNodekey.Split('.');
                    Belnelia.EnergyAnalysis.UserInterface.EACFormFactory.EACTreeNodeRibbonInfo info = Belnelia.EnergyAnalysis.UserInterface.EACFormFactory.GetEACRibbonInfo(keyParts[0]);

                    if (info != null
                        && info.Status != Belnelia.EnergyAnalysis.UserInterface.EACFormFactory.EACTreeNodeRibbonStatus.Disabled)
                    {
                        if (keyParts.Length == 1 && keyParts[0] == "Project Comparison")
                            return false;
                        else
                            return true;
                    }
                    else
                        return false;
                });
                return _addScenarioCommand;
            }
        }

        private void RefreshEACRetrofitButtonsStatus()
        {
            //Refresh all command buttons
            OnPropertyChanged("RemoveScenarioCommand");
            // Each named property is read again by its binding. For the getters shown here, that
            // builds a new command, so CanExecute is evaluated with the current flags and counter.
            OnPropertyChanged("CompareScenariosCommand");
            OnPropertyChanged("ModifyXchangerCommand");
            OnPropertyChanged("RelocateXchangerCommand");
            OnPropertyChanged("AddXchangerCommand");
        }

        public ICommand RemoveScenarioCommand
        {
            get
            {
                _removeScenarioCommand = new DelegateCommand<object>(
                (arg) =>
                {
                    if (base.Container == null)
                        return;

                    // Ask before delete node
                    if (!UITreeNodeHelper.ConfirmDeleteScenario())
                        return;

                    // Mirrors the add command: for a child key, the owning project's ScenarioCount
                    // is lowered by one.
                    if ( ! String.IsNullOrEmpty(_uiTreeNodekey))
                    {
                        string[] keyParts = _uiTreeNodekey.Split('.');
                        if (keyParts.Length > 1)
                        {
                            Belnelia.EnergyAnalysis.UserInterface.EACFormFactory.EACTreeNodeRibbonInfo info = Belnelia.EnergyAnalysis.UserInterface.EACFormFactory.GetEACRibbonInfo(keyParts[0]);
                            if (info != null)
                                info.ScenarioCount--;
                        }
                    }

                    //Return to base node
                    base.Container.Resolve<IEventAggregator>().GetEvent<UITreeNodeSelectionEvent>().Publish(new UITreeNodeSelectionArgs()
                    {
                        NodeKey = _uiTreeNodekey,
                        State = new object[] { true, OperationEnum.REMOVE }
                    });

                    //Remove tree node
                    string trExhStr = string.Format("{0} {1}", Regex.Match(_uiTreeNodekey, @"Scenario\((\d+)\)$").Groups[1].Value, "Scenario");
                    // The label sent to the workflow control is the number from the key's trailing
                    // 'Scenario(n)' followed by 'Scenario'. For example, 'Project 1.Scenario(2)'
                    // gives '2 Scenario'. With no match the captured group is empty and the label
                    // is ' Scenario'.
                    base.Container.Resolve<IEventAggregator>().GetEvent<WorkflowControlStateEvent>().Publish(new WorkflowControlStateArgs()
                    {
                        ControlType = WorkflowControl.SCENARIO,
                        State = new object[] { trExhStr, FormCategory.SCENARIO, -1 }
                    });

                    base.Container.Resolve<IEventAggregator>().GetEvent<UpdateTreeEvent>().Publish(new UpdateTreeEventArgs()
                    {
                        Action = OperationEnum.REMOVE,
                        Category = FormCategory.SCENARIO
                    });

                    // Clearing these flags disables AddXchangerCommand until another scenario is
                    // added.
                    _isScenarioNodeSelected = false;
                    _disableModifyHeatExchanger = true;
                    _disableRetrofitOpers = true;

                    RefreshEACRetrofitButtonsStatus();
                },
                (e) =>
                {
                    // Enabled only when the component is installed, at least one scenario was
                    // added in this window, the selected key ends in 'Scenario(n)', and
                    // _isLoadedReadyForHXNet holds. That last check may look for files on each
                    // query.
                    return IsEACInstalled() ? (_scenarioCounter > 0 && Regex.IsMatch(_uiTreeNodekey, @"Scenario\(\d+\)$") && _isLoadedReadyForHXNet) : false;
                });
                return _removeScenarioCommand;
            }
        }

        public System.Windows.Input.ICommand CompareScenariosCommand
        {
            get
            {
                _compareScenairosCommand = new DelegateCommand<object>(
                (arg) =>
                {
                    base.Container.Resolve<IEventAggregator>().GetEvent<UpdateTreeEvent>().Publish(new UpdateTreeEventArgs()
                    {
                        Action = OperationEnum.ADD,
                        Category = FormCategory.COMPARESCENARIO
                    });

                    //Remove ribbon highlight
                    base.Container.Resolve<IEventAggregator>().GetEvent<WorkflowControlStateEvent>().Publish(new WorkflowControlStateArgs()
                    {
                        ControlType = WorkflowControl.RETROFIT,
                        State = 7
                    });
                }, (e) =>
                {
                    if ( ! IsEACInstalled())
                        return false;

                    // Needs at least one scenario added through AddScenarioCommand, and is
                    // disabled on the bare 'Project Comparison' node.
                    string[] keyParts = _uiTreeNodekey.Split('.');
                    if (keyParts.Length == 1 && keyParts[0] == "Project Comparison")
                        return false;

                    return _scenarioCounter > 0;
                });
                return _compareScenairosCommand;
            }

        }

        public ICommand AddXchangerCommand
        {
            get
            {
                _addModifyXchangerCommand = new DelegateCommand<object>(
                (arg) =>
                {
                    if (base.Container == null)
                        return;

                    // Pre-close dashboard
                    _disableModifyHeatExchanger = true;
                    // Modifying is disabled and dashboard generation is turned off before the add
                    // event goes out. PropertyChanged makes the ribbon query ModifyXchangerCommand
                    // again at once.
                    this.EnergyAnalysisInstance.DashboardGenerate = false;
                    OnPropertyChanged("ModifyXchangerCommand");

                    // raise event here.
                    base.Container.Resolve<IEventAggregator>().GetEvent<UpdateTreeEvent>().Publish(new
                        UpdateTreeEventArgs()
                    {
                        Action = OperationEnum.ADD,
                        Category = FormCategory.HEATEXCHANGER
                    });

                    // Highlight current node
                    var highlightNode = base.Container.Resolve<IEventAggregator>().GetEvent<UITreeNodeSelectionEvent>();
                    highlightNode.Publish(new UITreeNodeSelectionArgs()
                    {
                        NodeKey = _uiTreeNodekey,
                        State = new object[] { true }
                    });

                    //highlight current ribbon button
                    base.Container.Resolve<IEventAggregator>().GetEvent<WorkflowControlStateEvent>().Publish(new WorkflowControlStateArgs()
                    {
                        ControlType = WorkflowControl.RETROFIT,
                        State = (_scenarioCounter > 1) ? 6 : 4
                    });

                    // The ribbon state depends on the scenario count: more than one sends 6,
                    // otherwise 4. The progress display starts last, after the tree and ribbon
                    // events.
                    ShowProcessProgress("heatexchanger2");

                },
                (e) =>
                {
                    // Requires a scenario node selected through AddScenarioCommand, a case that
                    // passes _isLoadedReadyForHXNet, and retrofit operations not disabled by
                    // RemoveScenarioCommand.
                    return _isScenarioNodeSelected && _isLoadedReadyForHXNet && !_disableRetrofitOpers;
                });
                return _addModifyXchangerCommand;
            }
        }

        #endregion
    }
}
