namespace ValvoTec
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Text;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    using BelneLia.ActivationDashboard.Infrastructure.Contracts;
    using BelneLia.AspenCxs;
    using BelneLia.AspenCxs.CxsViewModel;
    using BelneLia.LanroVex;
    using BelneLia.LanroVex.Infrastructure;
    using BelneLia.LanroVex.Localization;
    using BelneLia.LanroVex.MMControls;
    using BelneLia.LanroVex.MMControls.ViewModelExtensions;
    using BelneLia.LanroVex.Modules.ApwnApplication;
    using BelneLia.LanroVex.Modules.ApwnDialogs;
    using BelneLia.LanroVex.Modules.ApwnFlowsheet;
    using BelneLia.LanroVex.UnmanagedWrapper;
    using BelneLia.Visualisation.CommonShell;
    using BelneLia.Visualisation.Controls.Support.Commands;

    using Infragistics.Windows.Ribbon;

    using Microsoft.Practices.Composite.Events;
    using Microsoft.Practices.Composite.Presentation.Commands;
    using Microsoft.Practices.Unity;

    /// <summary>
    /// LanroVex Shell main window class.
    /// </summary>
    public partial class ValvoTecWindow : CommonShellWindow, IDialogManager, INotifyPropertyChanged
    {
        /// <summary>
        /// Gets the FindObjectDelegateCommand causes the ValvoTecWindow to execute when called.
        /// </summary>
        public ICommand FindObjectDelegateCommand
        {
            get
            {
                if (_findObjectDelegateCommand == null)
                {
                    _findObjectDelegateCommand = new DelegateCommand<object>(ExecuteFindObjectDelegateCommand, CanExecute_FindObjectDelegateCommand);
                }

                return _findObjectDelegateCommand;
            }
        }

        /// <summary>
        /// Executes the find object dialog window .
        /// </summary>
        /// <param name="arg">The argument.</param>
        private void ExecuteFindObjectDelegateCommand(object arg)
        {
            RunFindObjectDialog("");
        }

        /// <summary>
        /// Determines whether this instance can execute the command.
        /// </summary>
        /// <param name="arg">The argument.</param>
        /// <returns>
        ///   <c>true</c> if this instance can execute the command; otherwise, <c>false</c>.
        /// </returns>
        private bool CanExecute_FindObjectDelegateCommand(object arg)
        {
            // The command is disabled with no document, in Run mode on any screen other than the
            // flowsheet, and in Generate mode. Every other case leaves it enabled.
            var resValue = true;
            if (!HasActiveDocument())
            {
                resValue = false;
            }
            else if (_activeDocument != null && _activeDocument.ActiveMode == BelneLia.LanroVex.Infrastructure.ProblemModes.ApwnModeRun
                && !(ActiveDocumentScreen is BelneLia.LanroVex.Modules.ApwnFlowsheet.ApwnFlowsheetControl))
            {
                resValue = false;
            }
            else if (_activeDocument != null && _activeDocument.ActiveMode == BelneLia.LanroVex.Infrastructure.ProblemModes.Generate)
            {
                resValue = false;
            }

            // This property is set as a side effect of every CanExecute query, so anything bound
            // to IsFindObjectEnabled follows the command's last evaluation.
            IsFindObjectEnabled = resValue;

            return resValue;
        }

        /// <summary>
        /// Gets the FindVariablesDelegateCommand causes the ValvoTecWindow to execute when called.
        /// </summary>
        public ICommand FindVariablesDelegateCommand
        {
            get
            {
                if (_findVariablesDelegateCommand == null)
                {
                    _findVariablesDelegateCommand = new DelegateCommand<object>(ExecuteFindVariablesDelegateCommand);
                }

                return _findVariablesDelegateCommand;
            }
        }

        /// <summary>
        /// Executes the find variables delegate command.
        /// </summary>
        /// <param name="arg">The argument.</param>
        private void ExecuteFindVariablesDelegateCommand(object arg)
        {
            RunFindVariablesDialog("");
        }

        /// <summary>
        /// Runs the find variables dialog.
        /// </summary>
        /// <param name="formsCxsPath">The forms CXS path.</param>
        /// <param name="allowMultipleSelection">if set to <c>true</c> [allow multiple selection].</param>
        /// <param name="inputOnly">if set to <c>true</c> [input only].</param>
        private void RunFindVariablesDialog(string formsCxsPath = "", bool allowMultipleSelection = true, bool inputOnly = false)
        {
            var defaultSearchPath = "";

            ValvoTecWindow owner = null;
            var app = Application as ApwnApplication;
            if (app != null)
            {
                owner = app.ActiveWindow as ValvoTecWindow;
                if (owner != null)
                {
                    var currentScreen = owner.ActiveScreen as ApwnFormContentHost;
                    if (currentScreen != null)
                    {
                        defaultSearchPath = currentScreen.GetMainNodePath();

                        // remove the rood node of path, because the full path is not need for CXS
                        defaultSearchPath = defaultSearchPath.Replace("Top.appModelV8.", "").Replace("Blocks.", "").Replace("Sensors.", "")
                                                             .Replace("Data.", "").Replace("Streams.", "").Replace("Unit Procedures.", "")
                                                             .Replace(".Controllers", "").Replace("Controllers", "").Replace("Setup.Variable-Groups", "");

                        // Everything from the first ".Subobjects" onward is dropped, so a
                        // subobject form searches from its owning object.
                        var index = defaultSearchPath.IndexOf(".Subobjects");
                        if (index >= 0)
                        {
                            // remove .Subobjects...
                            defaultSearchPath = defaultSearchPath.Substring(0, index);
                        }

                        // Split always returns at least one element, so the Join below never gets
                        // a negative count. A path with no dot, or an empty one, gives an empty
                        // default search path.
                        var arr = defaultSearchPath.Split('.');

                        // join path without last node
                        defaultSearchPath = string.Join(".", arr, 0, arr.Length - 1);
                    }
                }
            }

            // When no form host is active, or the application is not an ApwnApplication, the path
            // stays empty and the owner stays null. The dialog then opens with no owner, and
            // CenterOwner has nothing to centre on.
            var dlg = new VariableFinder(UnityContainer.Resolve<BelneLia.LanroVex.MMControls.MMViewModel>(), defaultSearchPath, formsCxsPath, allowMultipleSelection, inputOnly);
            dlg.Owner = owner;
            dlg.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            dlg.ShowDialog();
        }

        /// <summary>
        /// Called when [find variables event].
        /// </summary>
        /// <param name="e">The Find Variable event args.</param>
        private void OnFindVariablesEvent(BelneLia.LanroVex.MMControls.CompositeEvents.FindVariablesEventArgs e)
        {
            RunFindVariablesDialog(e.Path, e.AllowMultipleSeletion, e.InputOnly);
        }

        /// <summary>
        /// Gets the PythonConsoleCommand causes the ValvoTecWindow to execute when called.
        /// </summary>
        public ICommand PythonConsoleCommand
        {
            get
            {
                if (_pythonConsoleCommand == null)
                {
                    _pythonConsoleCommand = new DelegateCommand<object>(ExecutePythonConsoleCommand, CanExecutePythonConsoleCommand);
                }

                return _pythonConsoleCommand;
            }
        }

        /// <summary>
        /// Executes the python console command.
        /// </summary>
        /// <param name="arg">The argument.</param>
        private void ExecutePythonConsoleCommand(object arg)
        {
            // IsScripting is set before the console exists and is cleared only by its Closed
            // handler. If Resolve or Show throws, the flag stays true.
            IsScripting = true;
            ScriptingRunCompleteOption = 0;

            var console = Container.Resolve<PythonWindow>();
            console.Owner = this;
            // Each execution resolves a new console and attaches its own handler, so closing any
            // console clears IsScripting even while another one is still open.
            console.Closed += (s, e) => { IsScripting = false; };
            console.Show();

            // A non-empty parameter is run as a script only after Show, so the console is already
            // visible while the script runs.
            if (arg != null && !string.IsNullOrEmpty(arg.ToString()))
            {
                console.RunScript(arg.ToString());
            }
        }

        /// <summary>
        /// Determines whether this instance can execut the python console command.
        /// </summary>
        /// <param name="arg">The argument.</param>
        /// <returns>
        ///   <c>true</c> if this instance can execut the python console command; otherwise, <c>false</c>.
        /// </returns>
        private bool CanExecutePythonConsoleCommand(object arg)
        {
            return true;
        }

        /// <summary>
        /// Gets the NotImplemented Command.
        /// </summary>
        public ICommand NotImplemented
        {
            get
            {
                if (_notImplementedCommand == null)
                {
                    _notImplementedCommand = new DelegateCommand<object>(ExecuteNOpCommand, CanExecuteNOpCommand);
                }

                return _notImplementedCommand;
            }
        }

        /// <summary>
        /// Executes the N operation command.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        private void ExecuteNOpCommand(object parameter)
        {
        }

        /// <summary>
        /// Determines whether this instance can execute the N-Op command.
        /// </summary>
        /// <param name="arg">The argument.</param>
        /// <returns>
        ///   <c>true</c> if this instance can execute the command; otherwise, <c>false</c>.
        /// </returns>
        private bool CanExecuteNOpCommand(object arg)
        {
            // Always false, so any control bound to NotImplemented stays disabled and the empty
            // Execute is never reached through the command.
            return false;
        }

        /// <summary>
        /// Gets the DIPPR command to launch DIPPR web site URL.
        /// </summary>
        public ICommand DipprCommand
        {
            get
            {
                if (_dipprCommand == null)
                {
                    _dipprCommand = new RelayActionCommand<object>(
                        (obj) =>
                        {
                            OpenUriWithDefaultBrowser(SystemEnvironment.ConfigurationInfo["AspenDipprURL"]);
                        });
                }

                return _dipprCommand;
            }
        }

        /// <summary>
        /// Gets the Dechema command causes the ValvoTecWindow to execute when called.
        /// </summary>
        public ICommand DechemaCommand
        {
            get
            {
                if (_dechemaCommand == null)
                {
                    _dechemaCommand = new DelegateCommand<object>(ExecuteDechemaCommand, CanExecuteDechemaCommand);
                }

                return _dechemaCommand;
            }
        }

        /// <summary>
        /// Executes the Dechema dialog window .
        /// </summary>
        /// <param name="args">The Args.</param>
        private void ExecuteDechemaCommand(object args)
        {
            // Show a importprop dialog containing list of components.
            var app = Application as ApwnApplication;
            if (app != null && app.ActiveDocument != null)
            {
                var cmpListArgs = new DriveDialogEventArgs
                {
                    DialogTitle = BelneLia.LanroVex.Localization.ApwnResources.Detherm,
                    DialogType = typeof(BelneLia.LanroVex.Modules.ApwnDialogs.DethermDialog),
                    Doc = app.ActiveDocument,
                };
                var evt = UnityContainer.Resolve<IEventAggregator>().GetEvent<DriveDialogEvent>();
                evt.Publish(cmpListArgs);

                // A null result and a false result both mean the user cancelled, and nothing
                // further happens.
                if (!cmpListArgs.DialogResult.HasValue    // cancelled
                    || cmpListArgs.DialogResult.Value == false)    // cancelled
                {
                    return;
                }

                // The selection is read from static members of DethermDialog, so it reflects the
                // dialog instance that was shown last.
                var componentItems = BelneLia.LanroVex.Modules.ApwnDialogs.DethermDialog.SelectedComponents;
                var dPropItem = BelneLia.LanroVex.Modules.ApwnDialogs.DethermDialog.SelectedDethermProp;

                var strBuilder = new StringBuilder(SystemEnvironment.ConfigurationInfo["AspenDechemaUrl"]);

                // With no components selected, the browser opens on the bare configured base URL
                // with no query string.
                if (componentItems.Count > 0)
                {
                    strBuilder.Append("/aplus.php?");

                    // Get LanroVex license
                    string licenseInfo = BelneLia.LanroVex.UnmanagedWrapper.HappFuncs.HappNameM();

                    // Get the title of simulation
                    if (!string.IsNullOrEmpty(app.ApplicationTitle))
                    {
                        // The application title replaces the value from HappNameM. That value is
                        // only sent as id when a title exists, so with an empty title the query
                        // has no id and the next parameter begins with "&" straight after "?".
                        licenseInfo = app.ApplicationTitle;

                        // Remove .bkp in the title of simulation
                        var nPos = licenseInfo.LastIndexOf('.');
                        if (nPos >= 0)
                        {
                            licenseInfo = licenseInfo.Substring(0, nPos);
                        }

                        // Only spaces are percent-encoded here. Any other reserved character in
                        // the title goes into the URL as it is.
                        licenseInfo = licenseInfo.Replace(" ", "%20");

                        strBuilder.AppendFormat("id={0}", licenseInfo);
                    }

                    // Get Dechema Property ID
                    if (dPropItem != null && !string.IsNullOrEmpty(dPropItem.Name.Trim()))
                    {
                        strBuilder.Append("&prop=");
                        strBuilder.Append(dPropItem.Name);
                    }

                    // Get LanroVex Properties Component IDs and CAS Numbers
                    var strCids = "cids=";
                    var strCasN = "casn=";
                    // Names and CAS numbers are joined with "%7C", the encoded "|", and no
                    // separator follows the last entry. Example: two components give
                    // "cids=A%7CB&casn=X%7CY".
                    for (var counter = 0; counter < componentItems.Count; counter++)
                    {
                        strCids += componentItems[counter].Name;
                        strCasN += componentItems[counter].Casno;
                        if (counter != componentItems.Count - 1)
                        {
                            strCids += "%7C";
                            strCasN += "%7C";
                        }
                    }

                    strBuilder.AppendFormat("&{0}&{1}", strCids, strCasN);
                }

                var dlg = new BelneLia.LanroVex.Modules.ApwnDialogs.DethermBrowserDialog(strBuilder.ToString(), this);
                dlg.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
                var result = dlg.ShowDialog();
                // An IK-CAPE file is imported only when the browser dialog returns true and the
                // user then confirms a file.
                if (result != null && (bool)result)
                {
                    // Get IK-CAPE data
                    var folderBrowserDialog = new System.Windows.Forms.OpenFileDialog();
                    folderBrowserDialog.RestoreDirectory = true;
                    folderBrowserDialog.Filter = "IK-CAPE Files (*.ikc)|*.ikc||";
                    folderBrowserDialog.Title = BelneLia.LanroVex.Localization.ApwnResources.ImportIKFile;
                    folderBrowserDialog.ShowReadOnly = false;
                    folderBrowserDialog.CheckFileExists = true;
                    var folderBrowserDlgResult = folderBrowserDialog.ShowDialog();
                    if (folderBrowserDlgResult.Equals(System.Windows.Forms.DialogResult.OK))
                    {
                        // The "as" cast has no null check. The Import call assumes the active
                        // document is an ApwnDocument.
                        var activeDoc = app.ActiveDocument as ApwnDocument;
                        activeDoc.Import(folderBrowserDialog.FileName);
                    }
                }
            }
        }

        /// <summary>
        /// Determines whether this instance can execute the Dechema command.
        /// </summary>
        /// <param name="args">The argument.</param>
        /// <returns>
        /// <c>true</c> if this instance can execute the command; otherwise, <c>false</c>.
        /// </returns>
        private bool CanExecuteDechemaCommand(object args)
        {
            return this.HasActiveDocument(args);
        }

        /// <summary>
        /// Gets the method selector command causes the ValvoTecWindow to execute when called.
        /// </summary>
        public ICommand MethodSelectorCommand
        {
            get
            {
                if (_methodSelectorCommand == null)
                {
                    _methodSelectorCommand = new DelegateCommand<object>(ExecuteMethodSelectorCommand);
                }

                return _methodSelectorCommand;
            }
        }

        /// <summary>
        /// Executes the method selector command.
        /// </summary>
        /// <param name="arg">The argument.</param>
        public void ExecuteMethodSelectorCommand(object arg)
        {
            var dataViewModel = UnityContainer.Resolve<MMViewModel>();
            dataViewModel.AssistVw();
        }

        /// <summary>
        /// Gets the clean parameters command causes the ValvoTecWindow to execute when called.
        /// </summary>
        public ICommand CleanParametersCommand
        {
            get
            {
                if (_cleanParametersCommand == null)
                {
                    _cleanParametersCommand = new DelegateCommand<object>(ExecuteCleanParametersCommand);
                }

                return _cleanParametersCommand;
            }
        }

        /// <summary>
        /// Executes the clean parameters command.
        /// </summary>
        /// <param name="arg">The argument.</param>
        public void ExecuteCleanParametersCommand(object arg)
        {
            var dlg = new CleanParametersDialog(this);
            dlg.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            var result = dlg.ShowDialog();
            if (result != null && (bool)result)
            {
                int cleanType = dlg.CleanTypeFlags;
                // Zero flags means nothing was chosen, so only an information message is shown and
                // no cleaning takes place.
                if (cleanType != 0)
                {
                    var mgr = UnityContainer.Resolve<CxsDataProvider>();
                    if (mgr != null)
                    {
                        // The node cache is cleared before the parameters are cleaned, and the
                        // views are refreshed after it, so they show the cleaned values rather
                        // than cached ones.
                        mgr.InvokeAction("Top.appModelV8.Custom Actions", "ClearNodeCache", false);
                    }

                    // Automatic throwing on SMGE errors is switched off just for the clean call,
                    // and the finally block always turns it back on. SimEndWaitCursorM sits inside
                    // the try, so it is skipped if the clean call throws.
                    ApwnExceptionHelper.SetAutoThrowOnSmgeError(false);
                    try
                    {
                        SmgeHelper.SimBeginWaitCursorM();
                        SmgeHelper.CleanIwpInputParametersM(cleanType |
                            CleanParametersDialog.CLEAN_PARAMTYPE_ALL);    // Clean ALL
                        SmgeHelper.SimEndWaitCursorM();
                    }
                    finally
                    {
                        ApwnExceptionHelper.SetAutoThrowOnSmgeError(true);
                    }

                    var viewModel = UnityContainer.Resolve<MMViewModel>();
                    viewModel.UpdateDisplay();
                    viewModel.UpdateAll();
                }
                else
                {
                    MMMessageBox.Show(this, ApwnResources.NoParamsCleaned, MMVersionHelper.MVGetI18nProductNameM(),
                        MMMessageBoxButton.OK, MMMessageBoxImage.Information, false, 1, "apwn.chm", -1);
                }
            }
        }

        /// <summary>
        /// Gets the retrieve parameters command causes the ValvoTecWindow to execute when called.
        /// </summary>
        public ICommand RetrieveParametersCommand
        {
            get
            {
                if (_retrieveParametersCommand == null)
                {
                    _retrieveParametersCommand = new RelayActionCommand<object>(
                        (param) => { ExecuteRetrieveParametersCommand(param); },
                        (param) => { return CanExecute_RetrieveParametersCommand(param); });
                }

                return _retrieveParametersCommand;
            }
        }

        /// <summary>
        /// Determine the command can be executed or not.
        /// </summary>
        /// <param name="parameter">Paramter for execute command.</param>
        /// <returns>True for command can be executed, otherwise False.</returns>
        private bool CanExecute_RetrieveParametersCommand(object parameter)
        {
            IApwnApplication app = Application as IApwnApplication;
            if (app != null)
            {
                IApwnDocument doc = app.ActiveDocument;
                if (doc != null)
                {
                    // not available when result is calculating
                    if (doc.Case != null)
                    {
                        var status = CxsConverter.ValueToInt32(doc.Case.BatchGet("Top.AppModelV8", "status_code"));
                        // Status code 4 means the case is calculating, and retrieval is blocked
                        // while it lasts. A document with no Case is still allowed.
                        if (status.HasValue && status.Value == 4)    // Calculating
                        {
                            return false;
                        }
                    }

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Executes review exing parameter command.
        /// </summary>
        /// <param name="arg">The command parameter.</param>
        public void ExecuteRetrieveParametersCommand(object arg)
        {
            // Check if the Analysis exists, and prompt the use to delete it
            if (!SetPartialResultsOnAnalysis(0))
            {
                return;
            }

            var dlg = new RetrieveParaDialog(string.Format(ApwnResources.RetrieveParametersInfo, MMVersionHelper.MVGetI18nProductNameM()));
            dlg.Owner = this;
            dlg.ShowDialog();

            // Main logic
            if (dlg.ClickResult)
            {
                // The confirmation prompt appears only when overwrite is checked, and Cancel ends
                // the command. Without overwrite the work starts straight away.
                if (dlg.OverWriteCheckBoxValue == false ||
                    MMMessageBoxResult.Cancel != MMMessageBox.Show(this, ApwnResources.ConfirmOverwrite, MMVersionHelper.MVGetI18nProductNameM(),
                    MMMessageBoxButton.OKCancel, MMMessageBoxImage.Information, false, 1, "apwn.chm", -1))
                {
                    Mouse.OverrideCursor = Cursors.Wait;

                    var viewModel = UnityContainer.Resolve<MMViewModel>();
                    string path;

                    // the copied property value will be lost after run.
                    if (CxsConverter.ValueToString(((CxvViewModel)viewModel).ExpandDataPathAndGet("Top.appModelV8.Setup.Main.Input.RUN_CLASS", "value")) == "ADA")
                    {
                        path = "Top.appModelV8.Setup.ReportOptions.ADA-Report.Input.PARAMS";
                    }
                    else
                    {
                        path = "Top.appModelV8.Setup.ReportOptions.Property-Report.Input.PARPLUS";
                    }

                    var copiedData = ((CxvViewModel)viewModel).ExpandDataPathAndGet(path, "value");

                    // && binds tighter than ||. The return-current flag is set when copy is
                    // checked and either CopyCurrent is set, or both overwrite and OverwriteUser
                    // are set.
                    if (dlg.CopyCheckBoxValue && dlg.CopyCurrent || (dlg.CopyCheckBoxValue && dlg.OverWriteCheckBoxValue && dlg.OverwriteUser))
                    {
                        SmgeHelper.SetReturnCurrent(1);
                    }

                    // *******Call GxReviewParameterMenuItem dispatch action library to trigger the retrieve action.
                    viewModel.GxReviewParameterMenuItem();
                    // The flag is reset right after the retrieve action, so it applies to that
                    // call only. If the action throws, the reset is skipped.
                    SmgeHelper.SetReturnCurrent(0);

                    // copy_retrieved is read after the retrieve action and before the saved value
                    // is restored. A value of 1 triggers the results prompt further down.
                    var status = CxsConverter.ValueToInt32(((CxvViewModel)viewModel).ExpandDataPathAndGet("Top.appModelV8.Settings.copy_retrieved", "value"));
                    ((CxvViewModel)viewModel).ExpandDataPathAndSet(path, "value", copiedData);

                    // ******Call operate for copy
                    if (dlg.CopyCheckBoxValue)
                    {
                        var defaultProvider = _provider;
                        if (defaultProvider != null)
                        {
                            defaultProvider.UpdateDataCache();
                        }

                        OperationForCopyHelp operationForCopyHelp = new OperationForCopyHelp(UnityContainer);
                        operationForCopyHelp.CreatNewScalarForm("REVIEW-1");
                        bool overwriteCurrentScalar = dlg.OverWriteCheckBoxValue;
                        var parametersList = operationForCopyHelp.GetParameterList();
                        // Parameters are keyed from 1 in list order. Example: ["A","B"] becomes
                        // {1:"A", 2:"B"}.
                        Dictionary<int, string> dictionary = new Dictionary<int, string>();
                        for (int i = 0; i < parametersList.Count; i++)
                        {
                            dictionary.Add(i + 1, parametersList[i]);
                        }

                        operationForCopyHelp.GetScalarData(dictionary);
                        operationForCopyHelp.SetScalarData(operationForCopyHelp.scalarData, overwriteCurrentScalar, dlg.OverwriteUser, true);
                        OperationForDialog operationForDialog = new OperationForDialog(UnityContainer);
                        List<string> tdependList = operationForDialog.GetParameterList();
                        operationForDialog.GetDataFromADS(tdependList);
                        operationForDialog.CreatNewPureCompParamWindow(operationForDialog.needToCopy);
                        operationForDialog.WriteDataToTDependent(operationForDialog.needToCopy, overwriteCurrentScalar, dlg.OverwriteUser);
                        operationForDialog.WriteDataToFormula(operationForDialog.copiedToMolecularFormula, overwriteCurrentScalar);
                        operationForDialog.WriteDataToFunctionalGroup(operationForDialog.copiedToMolecularGroup);
                        Mouse.OverrideCursor = null;
                    }

                    if (status == 1)
                    {
                        // Display the message box until the cursor turns to normal, and then wait for user selection
                        Dispatcher.BeginInvoke(new Action(() =>
                        {
                            Mouse.OverrideCursor = null;
                            if (MMMessageBoxResult.Yes == MMMessageBox.Show(this, ApwnResources.RetrieveParametersResult, ApwnResources.RetrieveParameterResults,
                                MMMessageBoxButton.YesNo, MMMessageBoxImage.Question, true, 1, "pp-param.chm", 250))
                            {
                                NavigateTo(NavigationGroupKeys.PropertiesGroup, string.Format("{0}.{1}.{2}", ApwnResources.BrowserMethods, ApwnResources.BrowserParameters, ApwnResources.BrowserResults));
                            }
                        }), System.Windows.Threading.DispatcherPriority.Input);

                        return;
                    }

                    // Reached only when copy_retrieved is not 1. The cursor was set before the
                    // retrieve, and any exception on the way leaves it as the wait cursor.
                    Mouse.OverrideCursor = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether button Reconcile is enabled or disabled.
        /// </summary>
        public bool IsEnableReConcileObject
        {
            get { return (bool)GetValue(IsEnableReConcileObjectProperty); }
            set { SetValue(IsEnableReConcileObjectProperty, value); }
        }

        /// <summary>
        /// Handles the Executed event of the ReconcileAllCommand control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="ExecutedRoutedEventArgs"/> instance containing the event data.</param>
        private void ReconcileAllCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // A new flowsheet control is built for every execution instead of using the one on
            // screen. "new" never yields null, so the check below always passes.
            ApwnFlowsheetControl flowsheetControl = new BelneLia.LanroVex.Modules.ApwnFlowsheet.ApwnFlowsheetControl(UnityContainer);
            if (flowsheetControl != null)
            {
                flowsheetControl.DoReconcileAll(true);
            }
        }

        /// <summary>
        /// Handles the CanExecute event of the ReconcileAllCommand control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="CanExecuteRoutedEventArgs"/> instance containing the event data.</param>
        private void ReconcileAllCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            var app = Application as ApwnApplication;
            if (app != null)
            {
                var activeDoc = app.ActiveDocument as ApwnDocument;
                // CanExecute stays at its default of false while a simulation runs or when there
                // is no ApwnDocument. Otherwise it needs Data mode and permission from
                // MMPFSHelper.
                if (activeDoc != null && activeDoc.IsSimNotRunning)
                {
                    e.CanExecute = activeDoc != null && activeDoc.ActiveMode == ProblemModes.ApwnModeData &&
                                      MMPFSHelper.CanReconcileObjects();
                }
            }
        }

        /// <summary>
        /// Gets the command of which parameter represents list of stream IDs to show.
        /// With no parameter, it creates a dialog that asks user to select streams to show reconciled stream results.
        /// </summary>
        public ICommand ShowReconcileStreamandBlockCommand
        {
            get
            {
                if (_showReconcileStreamandBlockCommand == null)
                {
                    _showReconcileStreamandBlockCommand = new DelegateCommand<object>(ExecuteShowReconcileStreamandBlockCommand, CanExecuteShowReconcileStreamandBlockCommand);
                }

                return _showReconcileStreamandBlockCommand;
            }
        }

        private void ExecuteShowReconcileStreamandBlockCommand(object parameter)
        {
            var flowsheetControl = ActiveDocumentScreen as ApwnFlowsheetControl;
            if (flowsheetControl != null)
            {
                flowsheetControl.DoGroupReconcile();
            }
        }

        private bool CanExecuteShowReconcileStreamandBlockCommand(object arg)
        {
            return true;
        }

        private void UnitsSetLoaded()
        {
            // The watch is created only once and only when a document is open. Calling this again
            // just rereads the values it has already watched.
            if (_globalUnitSetWatch == null && HasActiveDocument())
            {
                if (_provider == null)
                {
                    _provider = UnityContainer.Resolve<CxsDataProvider>();
                }

                _globalUnitSetWatch = _provider.CreateWatch();
                _globalUnitSetWatch.AddWatch("Top.appModelV8.Setup.Global.Input.INSET", "value");
                _globalUnitSetWatch.AddWatch("Top.appModelV8.Setup.Global.Input.INSET", "option_list");
                _globalUnitSetWatch.ValuesChanged += _globalUnitSetWatch_ValuesChanged;
            }

            if (_globalUnitSetWatch != null)
            {
                var values = _globalUnitSetWatch.Values;
                if (values != null)
                {
                    // values[1] is the option list that fills both unit combos, and values[0] is
                    // the current unit set. The order matches the two AddWatch calls above.
                    if (values.Length > 1)
                    {
                        var unitSets = CxsConverter.ValueToStringArray(values[1]);
                        if (_comboUnits != null)
                        {
                            _comboUnits.ItemsSource = unitSets;
                        }

                        if (_comboUnits1 != null)
                        {
                            _comboUnits1.ItemsSource = unitSets;
                        }
                    }

                    if (values.Length > 0)
                    {
                        UnitsValue = CxsConverter.ValueToString(values[0]);
                    }
                }

                // The process status and the energy dashboard are refreshed only when the product
                // code is 1.
                if (1 == MMVersionHelper.MVGetProductCodeM())
                {
                    UpdateProcessStatus();
                    UpdateEnergyDashboardView();
                }
            }
        }

        /// <summary>
        /// Update Energy Dashboard view if current application is visible.
        /// </summary>
        public void UpdateEnergyDashboardView()
        {
            var wrapper = Container.TryResolve<Belnelia.EnergyAnalysis.UserInterface.IApplicationWrapper>();
            // When the wrapper is not registered in this container, the parent container is tried.
            if (wrapper == null && Container.Parent != null)
            {
                // Try to resolve lanrovex wrapper from its parent unity container (ActiveDocument since ver 8.1)
                wrapper = Container.Parent.TryResolve<Belnelia.EnergyAnalysis.UserInterface.IApplicationWrapper>();
            }

            if (wrapper == null)
            {
                return;
            }

            var agent = UnityContainer.Resolve<IEnergyAnalysisAgent>() as BelneLia.LanroVex.Modules.ActivationDashboard.EnergyAnalysisAgent;
            if (agent == null)
            {
                return;
            }

            wrapper.SyncWithSimulatorUnits();

            // Remote EA
            if (agent.IsAutoRun())
            {
                // Call kernel API to get required data and update UI
                agent.ShowDashboardResults();

                // raise event to inform it need to refresh EADashboardControl, no matter it's visible or not.
                agent.RaiseAnalysisComplete(EAOperations.AutoLoadBalance);
                return;
            }

            // Local EA
            agent.RaiseAnalysisComplete(EAOperations.LoadBalance);
        }

        private void SyncEADashboard()
        {
            // The work is deferred to Input priority, and it runs only while the analysis engine
            // reports itself alive.
            Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Input, new Action(() =>
            {
                var agent = UnityContainer.Resolve<IEnergyAnalysisAgent>();
                if (agent != null && EnergyAnalysisInstance != null && EnergyAnalysisInstance.IsEnginAlive)
                {
                    agent.TurnOnAutoRunMode();
                    UpdateEnergyDashboardView();
                }
            }));
        }

        private void UnloadUnitSet()
        {
            if (_globalUnitSetWatch != null)
            {
                // The handler is detached before the watch is unloaded, so no change notification
                // reaches a watch that has been unloaded.
                _globalUnitSetWatch.ValuesChanged -= _globalUnitSetWatch_ValuesChanged;
                _globalUnitSetWatch.Unload();
                _globalUnitSetWatch = null;
            }
        }

        private void _globalUnitSetWatch_ValuesChanged(object sender, EventArgs e)
        {
            var defaultProvider = UnityContainer.Resolve<CxsDataProvider>();
            // The cache is cleared first so that the reload below reads fresh unit-set values.
            defaultProvider.InvokeAction("Top.appModelV8.Custom Actions", "ClearNodeCache", false);
            UnitsSetLoaded();
        }

        private void comboUnitSets_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (Application is ApwnApplication && this.IsLoaded)
            {
                CxsDataProvider provider = UnityContainer.Resolve<CxsDataProvider>();
                ComboEditorTool combo = e.Source as ComboEditorTool;
                if (combo == null || combo.SelectedItem == null)
                {
                    return;
                }

                try
                {
                    var comboSelectedItem = combo.SelectedItem.ToString();
                    var currentValue = CxsConverter.ValueToString(provider.BatchGet("Top.appModelV8.Setup.Global.Input.INSET", "value"));
                    // The value is written only when it differs from the selection or is empty.
                    // Writing it back triggers the watch, so this check keeps a repeated selection
                    // from causing a refresh.
                    if (string.IsNullOrEmpty(currentValue) || (currentValue != comboSelectedItem))
                    {
                        // Notify MM to refresh all MM form regardless of version number.
                        BelneLia.LanroVex.UnmanagedWrapper.HelperFuncs.SetForceRefreshForms(1);
                        provider.BatchSet("Top.appModelV8.Setup.Global.Input.INSET", "value", null, comboSelectedItem);

                        var viewModel = UnityContainer.Resolve<MMViewModel>();
                        viewModel.UpdateDisplay();

                        // Refresh all the data once for synchronization
                        viewModel.UpdateAll();
                        UpdateCACompoentPlotWhenUnitSetChanged();
                        if (this.ActiveScreen is ApwnPfsPlotWizardHost)
                        {
                            UpdatePlot();
                        }
                    }
                }
                catch (CxsException)
                {
                    // To ignore the property OptionList not set exception
                }
            }
        }
    }
}
