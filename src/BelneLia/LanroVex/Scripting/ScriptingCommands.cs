/*
 * Exposes the commands a Python console uses to drive the ValvoTec shell: switching modes, forms
 * and tabs, reading and writing view-model variables, walking tables, running the solver, file and
 * transcript operations, settings and flowsheet edits. The constructor finds the shell window,
 * resets the static ScriptingSupport state and subscribes to two aggregator events. LoadForm and
 * SetTab clear the current form state, navigate, then pump the dispatcher in WaitUntilLoaded until
 * OnUnblockScriptingEvent lowers iScriptingBlocked and rebuilds _form, _strip, _page and _view
 * through SetCurrentFormAndPage. Variable commands resolve paths against _view; SetRow points
 * _view at a row view model and keeps the form's own view in viewTableParent until UnsetTable
 * restores it. Most UI commands invoke an empty delegate at ApplicationIdle afterwards so queued
 * UI work is processed before control returns to the script.
 */
namespace BelneLia.LanroVex.Scripting
{
    // Used by Python
    #region Using Directives
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Threading;
    using global::LanroVex.Modules.ApwnSimulation;
    using BelneLia.AspenCxs;
    using BelneLia.AspenCxs.CxsViewModel;
    using BelneLia.AspenCxs.CxsViewModel.Internal;
    using BelneLia.AspenCxs.CxsViewModel.ViewData;
    using BelneLia.LanroVex.Infrastructure;
    using BelneLia.LanroVex.Localization;
    using BelneLia.LanroVex.Modules.ApwnApplication;
    using BelneLia.LanroVex.MMControls;
    using BelneLia.LanroVex.MMControls.CompositeEvents;
    using BelneLia.LanroVex.MMControls.Scripting;
    using BelneLia.LanroVex.UnmanagedWrapper;
    using BelneLia.WpfControls.Engineering;
    using Microsoft.Practices.Composite.Events;
    using Microsoft.Practices.Composite.Presentation.Commands;
    using Microsoft.Practices.Unity;
    #endregion

    public sealed partial class ScriptingCommands
    {
        #region Fields
        /// <summary>
        /// Found once in the constructor; navigation, commands, dispatcher pumping and the event
        /// aggregator are all reached through it.
        /// </summary>
        private readonly ValvoTec.ValvoTecWindow _shell;
        /// <summary>
        /// Current form, tab strip, page and view model. SetCurrentFormAndPage fills them in, and
        /// LoadForm and SetTab null them before navigating, so a non-null _page afterwards means
        /// the new page arrived. _strip stays null for a form that holds a single page.
        /// </summary>
        private ApwnFormContentHost _form;
        private MMTabStrip _strip;
        private MMTabPage _page;
        private CxvViewModel _view;
        /// <summary>
        /// Set by SetTable; GetRowCount, SetRow and SaveTable refuse to work while it is null.
        /// </summary>
        private CxvVectorPropertyData _table;
        /// <summary>
        /// Runs the scripts, receives all console output through CommandOutput and owns the
        /// transcript.
        /// </summary>
        private readonly ConsoleModel _python;
        /// <summary>
        /// WaitUntilLoaded sets this to 1 and OnUnblockScriptingEvent decrements it; the wait ends
        /// once it is zero or below.
        /// </summary>
        private int iScriptingBlocked;
        /// <summary>
        /// Set by Exit while a script is still running; RunScript calls Exit again after the script
        /// returns, and the shell is closed at that point.
        /// </summary>
        private bool bDeferExit;
        /// <summary>
        /// Invoking this no-op at ApplicationIdle priority returns only after the dispatcher has
        /// processed all work of higher priority, which is how every command waits for the UI to
        /// settle.
        /// </summary>
        private static System.Action EmptyDelegate = delegate {};
        /// <summary>
        /// True while a modal form's page has replaced the regular page; SetCurrentFormAndPage
        /// enters and leaves this state.
        /// </summary>
        private bool bInModalForm;
        /// <summary>
        /// The view that was current before SetRow switched _view to a row; null when no row is
        /// selected. CmdButton resolves commands against it while set, so the form's buttons stay
        /// reachable during row access.
        /// </summary>
        CxvViewModel viewTableParent;
        /// <summary>
        /// The page that was current when the modal form was entered, brought back when the modal
        /// form closes.
        /// </summary>
        MMTabPage pageFormParent;
        #endregion

        /// <summary>
        /// Null when the shell's application is not an ApwnApplication; Doc likewise is null when
        /// the active document is not an ApwnDocument, which SetMode, FilePath and
        /// ImportSummaryFile test for.
        /// </summary>
        Modules.ApwnApplication.ApwnApplication App { get => _shell.Application as Modules.ApwnApplication.ApwnApplication; }
        ApwnDocument Doc { get => App.ActiveDocument as ApwnDocument; }

        /// <summary>
        /// Requires the shell window to be open already; with no ValvoTecWindow among the
        /// application windows the constructor throws.
        /// </summary>
        public ScriptingCommands(ConsoleModel python)
        {
            // Kept for output, transcript handling and the ScriptRunning test in Exit and
            // OnDisplayMessageEvent.
            _python = python;

            // Find the _shell window
            foreach (var w in Application.Current.Windows)
                if (w is ValvoTec.ValvoTecWindow)
                {
                    // The first ValvoTecWindow found is used, and the search stops there.
                    _shell = w as ValvoTec.ValvoTecWindow;
                    break;
                }
            if (_shell == null)
                throw new ArgumentNullException("valvotec is null");

            // ScriptingSupport is static, so its flags and argument list are reset here to start
            // the session with no script running, no modal form and no leftover dialog arguments.
            ScriptingSupport.Enabled = true;
            ScriptingSupport.ScriptRunning = false;
            ScriptingSupport.IsModalForm = false;
            ScriptingSupport.DialogArgs = new DialogArgList();

            // Initialize event handling
            _shell.UnityContainer.Resolve<IEventAggregator>().GetEvent<ScriptingConsoleMessageEvent>().Subscribe(OnDisplayMessageEvent);
            // The unblock subscription is what ends WaitUntilLoaded; UnLoad removes both
            // subscriptions again.
            _shell.UnityContainer.Resolve<IEventAggregator>().GetEvent<UnblockScriptingEvent>().Subscribe(OnUnblockScriptingEvent);

            // Hide ML guidance tabs on forms being processed by scripting
            HelperFuncs.SetDialogsSuppressed(true);
        }

        #region Python commands

        /// <summary>
        /// The file name is validated first, which also turns '/' into '\' in the name passed on.
        /// When the script ends, the transcript is flushed and a shutdown requested during the
        /// script through Exit is carried out.
        /// </summary>
        public bool RunScript(string sScriptFile, params string[] args)
        {
            if (!CheckValidFilename(ref sScriptFile))
                return false;
            bool result = false;
            if (args != null && args.Length > 0) // May require run in a new thread
                result = _python.RunScript(sScriptFile, args);
            else
                result = _python.RunScript(sScriptFile);
            // Flushed before the deferred exit so the script's last output reaches the transcript
            // before the transcript is closed.
            FlushTrans();
            if (bDeferExit)
                Exit();
            return result;
        }
        /// <summary>
        /// Called after every unblock event; the return value only says whether the active screen
        /// is a form whose content is a tab template or a single tab page. The form, strip and page
        /// fields are updated here.
        /// </summary>
        public bool SetCurrentFormAndPage()
        {
            // The exact type is compared, so a subclass of ApwnFormContentHost does not count as a
            // form here; with no screen open there is no form either.
            object x = _shell.ActiveScreen;
            if (x == null || x.GetType() != typeof(ApwnFormContentHost))
            {
                _form = null;
                _strip = null;
                _page = null;
                _view = null;
                return false;
            }
            MMTabPage page = null;
            _form = x as ApwnFormContentHost;
            // For a tab template, the page is the content of the strip's currently active tab.
            if (typeof(MMTabTemplate).IsInstanceOfType(_form.Content))
            {
                MMTabTemplate template = _form.Content as MMTabTemplate;
                _strip = template.Content as MMTabStrip;
                page = _strip.ActiveTab.Content as MMTabPage;
            }
            else if (typeof(MMTabPage).IsInstanceOfType(_form.Content))
            {
                // A form showing one page directly has no tab strip, so GetTab and SetTab do
                // nothing on it.
                _strip = null;
                page = _form.Content as MMTabPage;
            }
            else
            {
                _form = null;
                _strip = null;
                _page = null;
                _view = null;
                return false;
            }

            // Entering a modal form: the page comes from ScriptingSupport.TabPage, which is
            // cleared so it is taken only once, and the previous _page is saved in pageFormParent.
            // Row selection is dropped because the modal page has its own view.
            if (ScriptingSupport.IsModalForm && !bInModalForm)
            {
                bInModalForm = true;
                pageFormParent = _page;
                _page = ScriptingSupport.TabPage;
                ScriptingSupport.TabPage = null;
                _view = _page.ViewModel;
                viewTableParent = null;
            }
            else
            {
                // Leaving the modal form: the saved parent page replaces the page just found.
                // While the modal form is still open on later calls, bInModalForm stays true and
                // _page and _view are left untouched.
                if (bInModalForm && !ScriptingSupport.IsModalForm)
                {
                    bInModalForm = false;
                    page = pageFormParent;
                }
                if (!bInModalForm)
                {
                    _page = page;
                    _view = _page.ViewModel;
                    viewTableParent = null;
                }
            }
            return true;
        }

        /// <summary>
        /// Every mode other than Simulation is reported as the properties group.
        /// </summary>
        public string GetMode()
        {
            if (Doc.ActiveMode != ProblemModes.Simulation)
                return NavigationGroupKeys.PropertiesGroup;
            else
                return NavigationGroupKeys.SimulationGroup;
        }

        public bool SetMode(string sMode)
        {
            if (Doc == null)
                return false;
            ProblemModes mode;
            // Matched on a case-insensitive prefix: "Simulation", "SIM" or "simx" pick Simulation
            // and "Properties" or "PROP" pick Property. Anything under three characters, or any
            // other prefix, is rejected with a console message.
            if (sMode.Length >= 3 && sMode.Substring(0, 3).ToLower() == "sim")
                mode = ProblemModes.Simulation;
            else if (sMode.Length >= 4 && sMode.Substring(0, 4).ToLower() == "prop")
                mode = ProblemModes.Property;
            else
            {
                ShowErrorMessage("Invalid mode <" + sMode + ">");
                return false;
            }
            if (mode != Doc.ActiveMode)
            {
                // The group key with a trailing '!' and no form name is the navigation target;
                // nothing is sent when the document is already in the requested mode.
                _shell.NavigateToCommand.Execute((mode == ProblemModes.Simulation ? NavigationGroupKeys.SimulationGroup : NavigationGroupKeys.PropertiesGroup) + "!");
                _shell.Dispatcher.Invoke(EmptyDelegate, DispatcherPriority.ApplicationIdle, null);
            }
            return true;
        }

        /// <summary>
        /// Success is judged by whether the unblock event produced a page, not by the wait alone; a
        /// timeout only adds a console message.
        /// </summary>
        public bool LoadForm(string sFormName)
        {
            _form = null;
            _strip = null;
            _page = null;
            _view = null;
            // A name without '!' is put in the current mode's group: "Setup" in simulation mode
            // becomes the simulation group key followed by "!Setup". A name that already contains
            // '!' is used unchanged.
            if (sFormName.Split('!').Count() <= 1)
                sFormName = (Doc.ActiveMode == ProblemModes.Simulation ? NavigationGroupKeys.SimulationGroup : NavigationGroupKeys.PropertiesGroup) + "!" + sFormName;
            _shell.NavigateToCommand.Execute(sFormName);
            // Navigation completes asynchronously; this waits up to 10 seconds for the unblock
            // event that fills in _page.
            if (!WaitUntilLoaded(10))
                ShowErrorMessage("Form <" + sFormName + "> not found");
            return _page != null;
        }

        public String GetTab()
        {
            // Forms without a tab strip have no tab name, so an empty string is returned.
            if (_form == null || _strip == null)
                return string.Empty;
            return _strip.GetActiveTabName();
        }

        public bool SetTab(string sTabName)
        {
            if (_form == null || _strip == null)
                return false;
            // Cleared so the return value reflects only a page delivered after this tab switch.
            _page = null;
            _view = null;
            // The strip reports unknown tab names itself; no wait is started in that case.
            if (!_strip.SetTab(sTabName))
            {
                ShowErrorMessage("Tab <" + sTabName + "> not found");
                return false;
            }
            if (!WaitUntilLoaded(10))
                ShowErrorMessage("Tab <" + sTabName + "> not found");
            return _page != null;
        }

        //Wait for the unblock scripting event, or time out after secs seconds
        private bool WaitUntilLoaded(int secs)
        {
            // Assigned rather than incremented, so a single unblock event ends the wait even when
            // earlier events were never counted.
            iScriptingBlocked = 1;
            DateTime startTime = DateTime.Now;
            while (iScriptingBlocked > 0)
            {
                // Each pass lets the dispatcher process pending work, including the navigation
                // that leads to the unblock event.
                _shell.Dispatcher.Invoke(EmptyDelegate, DispatcherPriority.ApplicationIdle, null);
                // Elapsed time is compared in ticks: 10 seconds is 100,000,000 ticks.
                if (DateTime.Now.Ticks - startTime.Ticks > secs * TimeSpan.TicksPerSecond)
                    break;
            }
            return iScriptingBlocked <= 0;
        }

        public bool Run()
        {
            return Run(0);
        }

        public bool IsRunEnable()
        {
            // Reports whether the solver run command can execute now; Run and Start use the same
            // command.
            var cmd = _shell.SimulationCommands as ApwnSimulationCommands;
            return cmd.RunCommand.CanExecute(null);
        }

        /// <summary>
        /// Blocking run. Returns once the solver reports Completed or Stopped, or at once when the
        /// run command cannot execute, and always returns true.
        /// </summary>
        public bool Run(int completeOption)
        {
            // The transcript is flushed first so output written before the run is saved even if
            // the run takes long.
            FlushTrans();
            // The shell's completion option and the document's ScriptRunning flag are swapped in
            // for the run and put back afterwards, so earlier values survive the call.
            int formerComleteOption = _shell.ScriptingRunCompleteOption;
            _shell.ScriptingRunCompleteOption = completeOption;
            bool bWasRunning = Doc.ScriptRunning;
             Doc.ScriptRunning = true;
            var cmd = _shell.SimulationCommands as ApwnSimulationCommands;
            if (cmd.RunCommand.CanExecute(null))
            {
                // The state is set to Active before executing so the loop below cannot end early
                // on a Completed or Stopped state left by a previous run. The loop has no timeout;
                // it ends only when the solver reaches one of those two states.
                Doc.Case.Solver.RunState = CxsSolverRunState.Active;
                cmd.RunCommand.Execute(null);
                // Wait for completion
                while (Doc.Case.Solver.RunState != CxsSolverRunState.Completed &&
                    Doc.Case.Solver.RunState != CxsSolverRunState.Stopped)
                    _shell.Dispatcher.Invoke(EmptyDelegate, DispatcherPriority.ApplicationIdle, null);
            }
            Doc.ScriptRunning = bWasRunning;
            _shell.ScriptingRunCompleteOption = formerComleteOption;
            return true;
        }

        public bool Start()
        {
            // Unlike Run, this starts the run and returns at once without waiting for the solver.
            var cmd = _shell.SimulationCommands as ApwnSimulationCommands;
            cmd.RunCommand.Execute(null);
            return true;
        }

        public bool Stop()
        {
            var cmd = _shell.SimulationCommands as ApwnSimulationCommands;
            cmd.StopCommand.Execute(null);
            return true;
        }

        public bool Step()
        {
            var cmd = _shell.SimulationCommands as ApwnSimulationCommands;
            cmd.StepCommand.Execute(null);
            return true;
        }

        public bool ReInit()
        {
            // Reinitialises the simulation data, the same as ReInit("Simulation").
            return ReInit("Simulation", null);
        }

        /// <summary>
        /// Fills ScriptingSupport.DialogArgs with one argument and then executes the reinit
        /// command; the list is cleared first so nothing from an earlier command is still present.
        /// </summary>
        public bool ReInit(string type, params string[] parameters)
        {
            //Set the value for DialogArg by m_Type
            ScriptingSupport.DialogArgs.Clear();

            // The match is case-sensitive, so "simulation" goes the parameter path instead.
            if (type.Equals("Simulation"))
            {
                //add Simulation data into scripting dialog array
                DialogArg includedData = new DialogArg(type, null);
                ScriptingSupport.DialogArgs.Add(includedData);
            }
            else if (parameters != null)
            {
                //parameter has specific name
                StringBuilder strB = new StringBuilder();
                // "All" anywhere among the parameters replaces the whole list. Otherwise the names
                // are joined by spaces: ("Blocks", "B1", "B2") gives DialogArg("Blocks", "B1 B2").
                // Calling ReInit("Blocks") with no parameters gives an empty array, so the value
                // is "".
                if (parameters.Contains("All"))
                    strB.Append("All");
                else
                {
                    for (int i = 0; i < parameters.Length; i++)
                    {
                        strB.Append(parameters[i]);
                        strB.Append(' ');
                    }
                }
                DialogArg includedData = new DialogArg(type, strB.ToString().Trim());
                ScriptingSupport.DialogArgs.Add(includedData);
            }
            else
                return false;
            var cmd = _shell.SimulationCommands as ApwnSimulationCommands;
            cmd.ReinitCommand.Execute(null);
            return true;
        }

        public int GetRunState()
        {
            // The run state enum is returned as its integer value.
            return (int)Doc.Case.Solver.RunState;
        }

        /// <summary>
        /// Categories of view-model members a script can address; NotValid covers null and every
        /// other type.
        /// </summary>
        enum ScriptingVariableType { NotValid, Variable, Boolean, MultiMap, Collection, Description, DataItem, ListPicker, Component, Command, Command2, Vector };

        /// <summary>
        /// The tests run in order and the first match wins, so an object of a type matching two
        /// tests gets the earlier category.
        /// </summary>
        private ScriptingVariableType VariableType(object var)
        {
            if (var == null)
                return ScriptingVariableType.NotValid;
            if (typeof(CxvVariableData).IsInstanceOfType(var))
                return ScriptingVariableType.Variable;
            if (typeof(CxvBooleanPropertyData).IsInstanceOfType(var))
                return ScriptingVariableType.Boolean;
            if (typeof(CxvMultiMapPropertyData).IsInstanceOfType(var))
                return ScriptingVariableType.MultiMap;
            if (typeof(CxvAdvCollectionPropertyData).IsInstanceOfType(var))
                return ScriptingVariableType.Collection;
            if (typeof(CxvDescriptionPropertyData).IsInstanceOfType(var))
                return ScriptingVariableType.Description;
            if (typeof(CxvSpecPropertyDataItem).IsInstanceOfType(var))
                return ScriptingVariableType.DataItem;
            if (typeof(CxvListVariableData).IsInstanceOfType(var))
                return ScriptingVariableType.ListPicker;
            if (typeof(CxvComponentSubstrmPropertyData).IsInstanceOfType(var))
                return ScriptingVariableType.Component;
            if (typeof(CxvDelegateCommand<object>).IsInstanceOfType(var))
                return ScriptingVariableType.Command;
            if (typeof(DelegateCommand<object>).IsInstanceOfType(var))
                return ScriptingVariableType.Command2;
            if (typeof(CxvVectorPropertyData).IsInstanceOfType(var))
                return ScriptingVariableType.Vector;
            return ScriptingVariableType.NotValid;
        }

        public bool ShowVariables()
        {
            // Reads every public property of the current view through its getter and lists the
            // names whose values fall into a known category, one "Name - Category" line each.
            var type = _view.GetType();
            // Loop through all of the properties of the view
            var props = type.GetProperties();
            StringBuilder strB = new StringBuilder();
            for (int i = 0; i < props.Length; i++)
            {
                var property = type.InvokeMember(props[i].Name, System.Reflection.BindingFlags.GetProperty, null, _view, null);
                var scriptingVariableType = VariableType(property);
                if (scriptingVariableType != ScriptingVariableType.NotValid)
                    strB.AppendLine(props[i].Name + " - " + scriptingVariableType);
            }
            ShowMessage(strB.ToString());
            return true;
        }

        /// <summary>
        /// Variable already reports a name that does not resolve; a name that resolves to some
        /// other category just returns false here.
        /// </summary>
        public bool SetVariable(string sVarName, double value, string sUnits)
        {
            // Get the variable
            var variable = Variable(sVarName);
            if (VariableType(variable) != ScriptingVariableType.Variable)
                return false;
            var variableData = variable as CxvVariableData;
            if (variableData.IsReadOnly)
            {
                ShowErrorMessage("Variable <" + sVarName + "> is read-only");
                return false;
            }
            // Units are changed only on an exact, case-sensitive match with an offered option;
            // unknown units are ignored and the value is written in the units already in effect.
            foreach (string units in variableData.UnitsOptions)
            {
                if (units == sUnits)
                {
                    variableData.Units = units;
                    break;
                }
            }
            variableData.Value = value;
            return true;
        }

        public string GetBasis(string sVarName)
        {
            var variable = Variable(sVarName);
            if (variable is CxvVariableData variableData)
                return variableData.Basis;
            return null;
        }

        public bool SetBasis(string sVarName, string value)
        {
            var variable = Variable(sVarName);
            // A variable whose IsEnabled is null counts as enabled. The option is matched
            // case-insensitively and stored in the option's own spelling: "mass" with options
            // "Mass" and "Mole" sets Basis to "Mass".
            if (variable is CxvVariableData variableData)
                if ((variableData.IsEnabled ?? true) && !variableData.IsReadOnly && variableData.BasisOptions != null && value != null)
                {
                    var ss = variableData.BasisOptions.FirstOrDefault(p => String.Compare(p, value.ToString(), StringComparison.OrdinalIgnoreCase) == 0);
                    if (!string.IsNullOrEmpty(ss))
                    {
                            variableData.Basis = ss;
                            return true;
                    }
                }
            return false;
        }

        public string GetVariableUnits(string sVarName)
        {
            var variable = Variable(sVarName);
            // Returns an empty string, not null, when the name is not a plain variable.
            if (VariableType(variable) != ScriptingVariableType.Variable)
                return string.Empty;
            return (variable as CxvVariableData).Units;
        }

        /// <summary>
        /// The value of a variable in its current units; null where the name is not a variable.
        /// </summary>
        public object GetVariable(string sVarName)
        {
            var variable = Variable(sVarName);
            if (VariableType(variable) != ScriptingVariableType.Variable)
                return null;
            return (variable as CxvVariableData).Value;
        }

        public string GetUnits(string sVarName)
        {
            // Same result as GetVariableUnits.
            return GetVariableUnits(sVarName);
        }

        public bool SetUnits(string sVarName, string sUnits)
        {
            var variable = Variable(sVarName);
            if (VariableType(variable) != ScriptingVariableType.Variable)
                return false;
            var variableData = variable as CxvVariableData;
            if (!(variableData.IsEnabled ?? true))
            {
                ShowErrorMessage("Variable <" + sVarName + "> is disabled");
                return false;
            }
            // match is read back from Units after the assignment, so a setter that does not take
            // the offered option makes the call return false, as does a units string that matches
            // no option.
            bool match = false;
            foreach (string units in variableData.UnitsOptions)
            {
                if (units == sUnits)
                {
                    variableData.Units = units;
                    match = variableData.Units == units;
                    break;
                }
            }
            return match;
        }

        /// <summary>
        /// Tries the given view first. Only when that finds nothing and the page has a content
        /// ProgId does it retry against the view model of the MMTabPage hosted in the page's
        /// content; a view model that is not an MMViewModel yields null.
        /// </summary>
        private object ResolveVariable(CxvViewModel view, string variablePath)
        {
            var result = view.ResolveViewPropertyPath(variablePath);
            if (result == null && _page != null && !string.IsNullOrEmpty(_page.ContentProgId))
            {
                var mmTabPage = _page.Content as MMTabPage;
                if (mmTabPage != null)
                {
                    var mmViewModel = mmTabPage.ViewModel as MMViewModel;
                    return mmViewModel?.ResolveViewPropertyPath(variablePath);
                }
            }
            return result;
        }

        public bool CmdButton(string sCmdName)
        {
            return CmdButton(sCmdName, string.Empty);
        }

        /// <summary>
        /// Commands are looked up on viewTableParent while a table row is selected, so form buttons
        /// still work between SetRow and UnsetTable.
        /// </summary>
        public bool CmdButton(string sCmdName, string sCmdArgs)
        {
            // Get the variable and make sure it is a delegate command
            var variable = Variable(viewTableParent != null ? viewTableParent : _view, sCmdName);
            var resultOfCommand = false;
            var variableType = VariableType(variable);
            if (variableType != ScriptingVariableType.Command && variableType != ScriptingVariableType.Command2)
                return false;
            // DialogArgs is rebuilt for every call, leaving only this call's arguments for the
            // command to find.
            ScriptingSupport.DialogArgs.Clear();
            // Arguments are comma-separated key=value pairs: "a=1, b = 2" gives DialogArg("a","1")
            // and DialogArg("b","2"). A piece without exactly one '=' is dropped, such as "x=y=z"
            // or the single empty piece an empty argument string produces.
            var commandArgsArray = sCmdArgs.Split(',');
            for (var i = 0; i < commandArgsArray.Count(); i++)
            {
                var splitKeyValue = commandArgsArray[i].Split('=');
                if (splitKeyValue.Count() == 2)
                {
                    var dialogArg = new DialogArg(splitKeyValue[0].Trim(), splitKeyValue[1].Trim());
                    ScriptingSupport.DialogArgs.Add(dialogArg);
                }
            }
            if (variableType == ScriptingVariableType.Command)
            {
                var command = variable as CxvDelegateCommand<object>;
                // A command that cannot execute is skipped and the call returns false.
                if (command.CanExecute(null))
                {
                    command.Execute(null);
                    resultOfCommand = true;
                }
            }
            else
            {
                var command = variable as DelegateCommand<object>;
                if (command.CanExecute(null))
                {
                    command.Execute(null);
                    resultOfCommand = true;
                }
            }
            return resultOfCommand;
        }

        public bool NextButton()
        {
            _page.DoNextButtonFromScript();
            return true;
        }

        public bool SetTable(string sTableName)
        {
            // A null or empty name clears the table selection instead.
            if (string.IsNullOrEmpty(sTableName))
                return UnsetTable();
            // Resolved on the current view only, without the fallback of ResolveVariable; a name
            // that resolves to nothing returns false without a message.
            var variable = _view.ResolveViewPropertyPath(sTableName);
            if (variable == null)
                return false;
            if (typeof(CxvVectorPropertyData).IsInstanceOfType(variable))
                _table = variable as CxvVectorPropertyData;
            else
            {
                _table = null;
                ShowErrorMessage("Table <" + sTableName + "> not found");
            }
            return _table != null;
        }

        /// <summary>
        /// Also ends row access: the form's view comes back from viewTableParent when a row was
        /// selected.
        /// </summary>
        public bool UnsetTable()
        {
            _table = null;
            if (viewTableParent != null)
                _view = viewTableParent;
            viewTableParent = null;
            return true;
        }

        public int GetRowCount()
        {
            if (_table != null)
                return _table.Count;
            ShowErrorMessage("Table not set");
            return 0;
        }

        public bool SetRow(int row)
        {
            if (_table == null)
            {
                ShowErrorMessage("Table not set");
                return false;
            }
            // Rows are zero-based: a table of 5 rows takes 0 to 4.
            if (row < 0 || row >= _table.Count)
            {
                ShowErrorMessage("Table row number out of range");
                return false;
            }
            var rowVar = _table[row];
            if (rowVar != null && typeof(CxvViewModel).IsInstanceOfType(rowVar))
            {
                // Only the first SetRow stores the parent, so a run of SetRow calls keeps the
                // form's view rather than the previous row's view.
                if (viewTableParent == null)
                    viewTableParent = _view;
                _view = rowVar as CxvViewModel;
                var mtype = viewTableParent.GetType();
                var oargs = new object[] { row };
                try
                {
                    // Tells the parent view which row is selected; the method is found by name at
                    // run time and any exception, including a missing method, is ignored.
                    mtype.InvokeMember("SetSelectedRowFromScript",
                        System.Reflection.BindingFlags.InvokeMethod, null,
                        viewTableParent, oargs);
                }
                catch { }
                return true;
            }
            ShowErrorMessage("Table row not a valid view model");
            return false;
        }

        /// <summary>
        /// Writes a tab-separated file: a header of the trimmed column names, then one line per row
        /// with each column's value in its current units. "T, P" gives the header "T\tP".
        /// </summary>
        public bool SaveTable(string sColumnList, string sFilename)
        {
            if (!CheckValidFilename(ref sFilename))
                return false;
            if (_table == null)
            {
                ShowErrorMessage("Table not set");
                return false;
            }
            using (TextWriter tw = new StreamWriter(ResolveFilename(sFilename)))
            {
                string[] columns = sColumnList.Split(',');
                string sLine = string.Empty;
                for (int k = 0; k < columns.Count(); k++)
                {
                    string s = columns[k].Trim();
                    columns[k] = s;
                    if (k > 0)
                        sLine = sLine + "\t";
                    sLine = sLine + columns[k];
                }
                tw.WriteLine(sLine);
                for (int i = 0; i < GetRowCount(); i++)
                {
                    // SetRow points _view at the row, which is what GetVariable reads. After the
                    // loop _view is left on the last row until UnsetTable is called.
                    SetRow(i);
                    sLine = string.Empty;
                    for (int k = 0; k < columns.Count(); k++)
                    {
                        if (k > 0)
                            sLine = sLine + "\t";
                        var o = GetVariable(columns[k]);
                        // A missing column stops the export at that row; the lines written so far
                        // stay in the file, which the using block closes.
                        if (o == null)
                        {
                            ShowErrorMessage("Table column variable <" + columns[k] + "> not found on row " + i.ToString());
                            return false;
                        }
                        sLine = sLine + o.ToString();
                    }
                    tw.WriteLine(sLine);
                }
            }
            return true;
        }

        public string DumpViewmodel()
        {
            if (_page == null || _page.ViewModel == null)
                return null;
            // A null file name makes the page return the dump as a string.
            return _page.DumpViewModelTo(null);
        }

        public bool DumpViewmodelTo(string fileName)
        {
            if (!CheckValidFilename(ref fileName))
                return false;
            if (_page == null || _page.ViewModel == null)
                return false;
            _page.DumpViewModelTo(fileName);
            return true;
        }

        public string DumpProperty(string propName)
        {
            if (_view == null)
                return null;
            // Uses ResolveVariable, so properties of a hosted content page are found as well.
            var prop = ResolveVariable(_view, propName);
            if (prop == null)
            {
                ShowErrorMessage("Property <" + propName + "> not found");
                return null;
            }
            var element = CxvInternalHelpers.WriteDataToXElement(prop);
            if (element == null)
                return null;
            return element.ToString();
        }
        #endregion


        public bool New()
        {
            App.FileNewCommand.Execute(null);
            _shell.Dispatcher.Invoke(EmptyDelegate, DispatcherPriority.ApplicationIdle, null);
            return true;
        }

        public bool New(string sTemplateFile)
        {
            // An empty template name is passed on unchanged; a relative name is made absolute
            // against the current directory.
            if (!string.IsNullOrEmpty(sTemplateFile))
            {
                if (!CheckValidFilename(ref sTemplateFile))
                    return false;
                sTemplateFile = ResolveFilename(sTemplateFile);
            }
            App.FileNewCommand.Execute(sTemplateFile);
            _shell.Dispatcher.Invoke(EmptyDelegate, DispatcherPriority.ApplicationIdle, null);
            return true;
        }

        public bool Open()
        {
            App.FileOpenCommand.Execute(null);
            _shell.Dispatcher.Invoke(EmptyDelegate, DispatcherPriority.ApplicationIdle, null);
            return true;
        }

        public bool Open(string fileName)
        {
            return Open(fileName, -1);
        }

        /// <summary>
        /// upwardOption -1 leaves the global table alone. 0 or 1 is stored as UpwardOption together
        /// with DontShowUpward = 1 before the file is opened.
        /// </summary>
        public bool Open(string fileName, int upwardOption)   // upwardOption:      -1, 0, 1
        {
            if (!CheckValidFilename(ref fileName))
                return false;
            if (upwardOption >= 0)
            {
                HelperFuncs.SetGlobalTableValue("DontShowUpward", 1);
                HelperFuncs.SetGlobalTableValue("UpwardOption", upwardOption);
            }
            // The existence check uses the name as given, relative to the current directory. A
            // missing file shows a warning box titled with the product name that matches the
            // running edition, and nothing is opened.
            if (fileName != null && !File.Exists(fileName))
            {
                string appName = ApwnResources.LanroVex;
                if (MMVersionHelper.MVIsAspenProperties())
                    appName = ApwnResources.LanroVexProperties;
                MMMessageBox.Show(_shell, string.Format(ApwnResources.InvalidFile, fileName), appName, MMMessageBoxButton.OK, MMMessageBoxImage.Warning, false, 1, "apwn.chm", -1);
                return false;
            }
            App.FileOpenCommand.Execute(fileName);
            _shell.Dispatcher.Invoke(EmptyDelegate, DispatcherPriority.ApplicationIdle, null);
            return true;
        }

        public bool Save()
        {
            Doc.SaveCommand.Execute(null);
            _shell.Dispatcher.Invoke(EmptyDelegate, DispatcherPriority.ApplicationIdle, null);
            return true;
        }

        public bool SaveAs()
        {
            Doc.SaveAsCommand.Execute(null);
            _shell.Dispatcher.Invoke(EmptyDelegate, DispatcherPriority.ApplicationIdle, null);
            return true;
        }

        public bool SaveAs(string fileName)
        {
            if (!CheckValidFilename(ref fileName))
                return false;
            Doc.SaveAsCommand.Execute(fileName);
            _shell.Dispatcher.Invoke(EmptyDelegate, DispatcherPriority.ApplicationIdle, null);
            return true;
        }

        public bool Export()
        {
            _shell.ExportCommand.Execute(null);
            _shell.Dispatcher.Invoke(EmptyDelegate, DispatcherPriority.ApplicationIdle, null);
            return true;
        }

        public bool Export(string fileName)
        {
            if (!CheckValidFilename(ref fileName))
                return false;
            int exportType = 0;
            // The extension is the text after the last '.' and is matched case-sensitively, so
            // "case.REP" or a name with no '.' returns false.
            int i = fileName.LastIndexOf('.');
            if (i < 0)
                return false;
            string extension = fileName.Substring(i + 1);
            // Each known extension maps to an export code passed to Doc.Export; an unknown
            // extension leaves the code at 0 and returns false.
            switch (extension)
            {
                case "bkp":
                    exportType = 1;
                    break;
                case "rep":
                    exportType = 2;
                    break;
                case "sum":
                    exportType = 3;
                    break;
                case "inp":
                    exportType = 4;
                    break;
                case "cpm":
                    exportType = 6;
                    break;
                case "dynf":
                    exportType = 9;
                    break;
                case "dynp":
                    exportType = 10;
                    // A ".dynp" request is written as ".dynf": "run.dynp" exports to "run.dynf",
                    // and that name is the one checked afterwards.
                    fileName = fileName.Substring(0, i) + ".dynf";
                    break;
                case "xml":
                    exportType = 12;
                    break;
                case "his":
                    exportType = 13;
                    break;
                // The 2 types below are Roomcal files
                case "appdf":
                    exportType = 15;
                    break;
                case "atslv":
                    exportType = 16;
                    break;
                    //ATLAS solver activity script
                case "atact":
                    exportType = 17;
                    break;
                //Plot Report Project export typ
                case "aprbkp":
                    exportType = 19;
                    break;
                //2.3 Aspen Plot Report PDF
                case "aprpdf":
                    exportType = 20;
                    break;
            }
            if (exportType == 0)
                return false;
            Doc.Export(exportType, fileName);
            _shell.Dispatcher.Invoke(EmptyDelegate, DispatcherPriority.ApplicationIdle, null);
            // Success also requires the target file to exist once the export has been processed.
            if (!File.Exists(fileName))
                return false;
            return true;
        }

        public bool Import(string fileName)
        {
            if (!CheckValidFilename(ref fileName))
                return false;
            // Names without an extension are refused before importing.
            int i = fileName.LastIndexOf('.');
            if (i < 0)
                return false;
            Doc.Import(fileName);
            _shell.Dispatcher.Invoke(EmptyDelegate, DispatcherPriority.ApplicationIdle, null);
            return true;
        }

        public bool Exit()
        {
            // Called from a running script, the exit only sets bDeferExit; RunScript performs it
            // once the script has finished.
            if (_python.ScriptRunning)
                bDeferExit = true;
            else
            {
                _python.CloseTranscript();
                _shell.Close();
            }
            return true;
        }

        public string Version
        {
            // Formatted as "<external version> Build <internal version>.<build number>".
            get { return Modules.ApwnApplication.ApwnApplication.ExternalVersionString + " Build " + Modules.ApwnApplication.ApwnApplication.InternalVersionString + "." + MMVersionHelper.MVGetBuildNumberM(); }
        }

        public string FilePath
        {
            get {
                if (Doc != null)
                    return Doc.Case.CaseFullFilePath;
                return string.Empty;
            }
        }

        public string StatusText
        {
            get { return _shell.StatusText;  }
        }

        public string MemoryUsage
        {
            get
            {
                // Reads the private working set of processes with this process's name; the byte
                // count is divided by 1024 with integer division, so 2,500,000 bytes give "2441
                // K".
                using (PerformanceCounter pc = new PerformanceCounter("Process", "Working Set - Private", Process.GetCurrentProcess().ProcessName))
                    return (pc.RawValue/1024).ToString() + " K";
            }
        }

        public bool SaveTrans(string sFileName)
        {
            if (!CheckValidFilename(ref sFileName))
                return false;
            // Pending UI work is processed first so output it produces reaches the transcript.
            _shell.Dispatcher.Invoke(EmptyDelegate, DispatcherPriority.ApplicationIdle, null);
            return _python.SaveTranscript(sFileName);
        }

        public bool FlushTrans()
        {
            _shell.Dispatcher.Invoke(EmptyDelegate, DispatcherPriority.ApplicationIdle, null);
            return _python.FlushTranscript();
        }

        public bool CompareCSVFiles(string firstFileName, string secondFileName, string resultFileName = "")
        {
            // Both files are read in full. The result is true only when they have the same number
            // of lines and each pair of lines is equal as strings, so "1.0" and "1.00" differ.
            var firstFile = System.IO.File.ReadAllLines(firstFileName);
            var secondFile = System.IO.File.ReadAllLines(secondFileName);
            var queryFile1 = from lineIn1 in firstFile
                             let columns = lineIn1.Split(',')
                             select lineIn1;
            var queryFile2 = from lineIn2 in secondFile
                             let columns = lineIn2.Split(',')
                             select lineIn2;
            return queryFile1.SequenceEqual(queryFile2);
        }

        /// <summary>
        /// Import the Aspen summary file
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public bool ImportSummaryFile(string path)
        {
            if (Doc == null)
                return false;
            return Doc.Import(path);
        }

        public bool SetSetting(string name, object value)
        {
            // A null or empty name, or a null value, is refused before touching the document.
            if (string.IsNullOrEmpty(name) || value == null)
                return false;
            bool result = true;
            try
            {
                var nameKey = name.ToLower();
                bool propertyValue;
                // The name is case-insensitive; "interactivelyload" is stored on the "partial"
                // settings node, every other name on the node of the same lower-cased name.
                if (nameKey == "interactivelyload")
                {
                    // The value must parse as boolean text; "True" is written, while "yes" writes
                    // nothing and the call still returns true.
                    if (bool.TryParse(value.ToString(), out propertyValue))
                        Doc.Case.BatchSet("Top.appModelV8.Settings.partial", "value", propertyValue);
                }
                else
                {
                    // Errors on other names land in this catch, which reports the setting as
                    // undefined; the outer CxsException handler is reached only from the
                    // "interactivelyload" branch.
                    try
                    {
                        if (bool.TryParse(value.ToString(), out propertyValue))
                            Doc.Case.BatchSet("Top.appModelV8.Settings." + name.ToLower(), "value", propertyValue);
                    }
                    catch
                    {
                        ShowErrorMessage("No setting named <" + name + "> defined");
                        result = false;
                    }
                }
            }
            catch (CxsException)
            {
                result = false;
            }
            return result;
        }

        public object GetSetting(string name)
        {
            if (string.IsNullOrEmpty(name))
                return string.Empty;
            object propertyValue;
            try
            {
                // Mirrors SetSetting's name mapping; an unknown name prints a message and returns
                // an empty string.
                var nameKey = name.ToLower();
                if (nameKey == "interactivelyload")
                    propertyValue = Doc.Case.BatchGet("Top.appModelV8.Settings.partial", "value");
                else
                {
                    try
                    {
                        propertyValue = Doc.Case.BatchGet("Top.appModelV8.Settings." + name.ToLower(), "value");
                    }
                    catch
                    {
                        ShowErrorMessage("No setting named <" + name + "> defined");
                        return string.Empty;
                    }
                }
            }
            catch (CxsException)
            {
                return string.Empty;
            }
            return propertyValue;
        }

        public int FindCompounds(string searchText = null)
        {
            // The search text goes to the find command as SearchText; text containing ',' or '='
            // is split by CmdButton, so "a,b" sends only "SearchText=a". The matches are read from
            // ScriptingSupport.Result, printed one per line and counted.
            CmdButton("cmdFind_Command", string.IsNullOrEmpty(searchText)  ? string.Empty : "SearchText=" + searchText);
            var resultList = ScriptingSupport.Result as List<string>;
            if (resultList != null)
            {
                var sb = new StringBuilder();
                foreach (var item in resultList)
                    sb.AppendLine(item);
                ShowMessage(sb.ToString());
                return resultList.Count;
            }
            return 0;
        }

        public bool FindAndSelectCompounds(string searchText = null, params string[] compNames)
        {
            // Builds "SearchText=x,CompName=A,CompName=B". With no search text the list starts
            // with ',', and the empty first piece is dropped by CmdButton. The method returns true
            // whatever the command does.
            var commandArgs = string.IsNullOrEmpty(searchText) ? string.Empty : "SearchText=" + searchText;
            if (compNames != null)
                foreach (var item in compNames)
                    commandArgs = commandArgs + ",CompName=" + item;
            CmdButton("cmdFind_Command", commandArgs);
            return true;
        }

        public bool AddBlock(string blockName, string blockType)
        {
            var doc = Doc.Case;
            try
            {
                // The new block goes at index child_count: with 3 blocks it is written as "#3".
                // The same index is used for the BLKTYPE display name and the MDLTYPE value so the
                // two entries pair up.
                int cnt = (doc.BatchGet("Top.appModelV8.Flowsheet.Section.GLOBAL.Input.BLKTYPE", "child_count") as int?) ?? 0;
                doc.BatchSet("Top.appModelV8.Flowsheet.Section.GLOBAL.Input.BLKTYPE.#" + cnt.ToString(CultureInfo.InvariantCulture), "display_name", blockName);
                doc.BatchSet("Top.appModelV8.Flowsheet.Section.GLOBAL.Input.MDLTYPE.#" + cnt.ToString(CultureInfo.InvariantCulture), "value", blockType);
                // The current view is refreshed only when it is an MMViewModel. Only CxsException
                // is turned into false; other exceptions propagate.
                if (_view != null)
                    (_view as MMViewModel)?.UpdateDisplay(null);
            }
            catch (CxsException)
            {
                return false;
            }
            return true;
        }

        public bool AddInletStream(string blockName, string streamName)
        {
            var doc = Doc.Case;
            try
            {
                var name = "Top.appModelV8.Flowsheet.Section.GLOBAL.Input.INSTRM." + blockName;
                // Appends the stream at index child_count of this block's inlet list, as AddBlock
                // does for blocks.
                int cnt = (doc.BatchGet(name, "child_count") as int?) ?? 0;
                doc.BatchSet(name + ".#" + cnt.ToString(CultureInfo.InvariantCulture), "value", streamName);
                if (_view != null)
                    (_view as MMViewModel)?.UpdateDisplay(null);
            }
            catch (CxsException)
            {
                return false;
            }
            return true;
        }

        public bool ChangeInletPort(string blockName, string inletStreamName, string newPortName)
        {
            var doc = Doc.Case;
            try
            {
                // Addresses the port entry by block and stream name; the view refresh and error
                // handling match AddBlock.
                var name = "Top.appModelV8.Flowsheet.Section.GLOBAL.Input.INPORT." + blockName + "." + inletStreamName;
                doc.BatchSet(name, "value", newPortName);
                if (_view != null)
                    (_view as MMViewModel)?.UpdateDisplay(null);
            }
            catch (CxsException)
            {
                return false;
            }
            return true;
        }

        public bool AddOutletStream(string blockName, string streamName)
        {
            var doc = Doc.Case;
            try
            {
                var name = "Top.appModelV8.Flowsheet.Section.GLOBAL.Input.OUTSTRM." + blockName;
                // Outlet counterpart of AddInletStream, appending at index child_count of the
                // block's outlet list.
                int cnt = (doc.BatchGet(name, "child_count") as int?) ?? 0;
                doc.BatchSet(name + ".#" + cnt.ToString(CultureInfo.InvariantCulture), "value", streamName);
                if (_view != null)
                    (_view as MMViewModel)?.UpdateDisplay(null);
            }
            catch (CxsException)
            {
                return false;
            }
            return true;
        }

        public bool ChangeOutletPort(string blockName, string outletStreamName, string newPortName)
        {
            var doc = Doc.Case;
            try
            {
                // Outlet counterpart of ChangeInletPort.
                var name = "Top.appModelV8.Flowsheet.Section.GLOBAL.Input.OUTPORT." + blockName + "." + outletStreamName;
                doc.BatchSet(name, "value", newPortName);
                if (_view != null)
                    (_view as MMViewModel)?.UpdateDisplay(null);
            }
            catch (CxsException)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Clear the subscribe events
        /// </summary>
        public void UnLoad()
        {
            _shell.UnityContainer.Resolve<IEventAggregator>().GetEvent<ScriptingConsoleMessageEvent>().Unsubscribe(OnDisplayMessageEvent);
            _shell.UnityContainer.Resolve<IEventAggregator>().GetEvent<UnblockScriptingEvent>().Unsubscribe(OnUnblockScriptingEvent);
            // Disabling scripting support reverses the Enabled flag set by the constructor.
            ScriptingSupport.Enabled = false;
        }

        /// <summary>
        /// Returns true if filename contains no invalid path characters, otherwise returns false and sends a message to the console
        /// </summary>
        /// <param name="sFilename"></param>
        /// <returns></returns>
        private bool CheckValidFilename(ref string sFilename)
        {
            // Forward slashes become backslashes, and the change reaches the caller through ref:
            // "C:/data/a.txt" becomes "C:\data\a.txt".
            sFilename = sFilename.Replace('/', '\\');
            int i = sFilename.IndexOfAny(Path.GetInvalidPathChars());
            if (i >= 0)
            {
                ShowErrorMessage("Filename <" + sFilename + "> contains invalid character <" + sFilename.Substring(i, 1) + ">");
                ShowErrorMessage("Use \\\\ or / instead of \\");
                return false;
            }
            return true;
        }

        private string ResolveFilename(string filename)
        {
            var ret = "";
            // A name without ':' is treated as relative and joined to the current directory:
            // "out\t.txt" becomes "<current directory>\out\t.txt". A name containing ':' is
            // returned unchanged.
            if (!filename.Contains(":"))
                ret = Path.Combine(Environment.CurrentDirectory, filename);
            else
                ret = filename;
            return ret;
        }

        /// <summary>
        /// Write the message to the console
        /// </summary>
        /// <param name="sMessage"></param>
        private void ShowMessage(string sMessage)
        {
            // Post the message to the console output
            _python.CommandOutput += sMessage;
        }

        private void ShowErrorMessage(string sMessage)
        {
            // Pending UI work is processed first and the transcript is flushed afterwards, so the
            // error appears in the transcript in order and at once.
            _shell.Dispatcher.Invoke(EmptyDelegate, DispatcherPriority.ApplicationIdle, null);
            ShowMessage(sMessage + Environment.NewLine);
            FlushTrans();
        }

        private object Variable(string sVarName)
        {
            return Variable(_view, sVarName);
        }

        /// <summary>
        /// Returns null, with a message, when the path does not resolve to a usable type.
        /// </summary>
        private object Variable(CxvViewModel view, string sVarName)
        {
            // A null view returns null without a message; every other failure reports the name as
            // not found.
            if (view == null)
                return null;
            var variable = ResolveVariable(view, sVarName);
            if (VariableType(variable) != ScriptingVariableType.NotValid)
                return variable;
            ShowErrorMessage("Variable <" + sVarName + "> not found");
            return null;
        }

        /// <summary>
        /// Walks the visual tree depth-first and collects each MMVariableEdit whose VariablePath
        /// equals path exactly (ordinal). Children of a matching or non-matching MMVariableEdit are
        /// not searched; only a null parent gives null rather than an empty list.
        /// </summary>
        private static List<MMVariableEdit> FindControlsByVariablePath(DependencyObject parent, string path)
        {
            if (parent == null)
            {
                return null;
            }
            var nodes = new List<MMVariableEdit>();
            for (var i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                var ed = child as MMVariableEdit;
                if (ed != null)
                {
                    if (string.Compare(ed.VariablePath, path, StringComparison.Ordinal) == 0)
                    {
                        nodes.Add(ed);
                    }
                }
                else
                {
                    var edits = FindControlsByVariablePath(child, path);
                    if (edits != null && edits.Count > 0)
                    {
                        nodes.AddRange(edits);
                    }
                }
            }
            return nodes;
        }

        private void OnDisplayMessageEvent(ScriptingConsoleMessageEventArgs args)
        {
            // Messages from the application are shown only while no script is running.
            if (!_python.ScriptRunning)
                ShowMessage(args.Message + Environment.NewLine);
        }

        private void OnUnblockScriptingEvent(UnblockScriptingEventArgs args)
        {
            // Lowering the counter ends WaitUntilLoaded, and the refresh that follows supplies the
            // _page and _view that LoadForm and SetTab check.
            iScriptingBlocked--;
            SetCurrentFormAndPage();
        }
    }
}
