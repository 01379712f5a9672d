/*
 * Adapts one flowsheet block node to the IEDRActivatedExchanger contract, reporting its type,
 * container, mode and sizing results, and drives conversion between the simple HeatX modes and a
 * rigorous exchanger-design model. Converting and reverting both run in two stages: Convert or
 * RevertExchanger stores the user's choice in fields, subscribes a handler to
 * ExchangerReadyToSizeEvent and navigates to the block's form. That handler acts only once for
 * this block's path: it clears its flag, unsubscribes and publishes ExchangerSizeEvent or
 * ExchangerRevertEvent. Navigation either activates an open form and replays both handlers on the
 * dispatcher, or publishes NavigateToEvent. Model data is read through the case when one exists
 * and otherwise through the block node itself.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using System.Windows.Threading;
using System.IO;
using BelneLia.ActivationDashboard.Infrastructure.Contracts;
using BelneLia.ActivationDashboard.Infrastructure.Converters;
using BelneLia.LanroVex.MMControls;
using BelneLia.LanroVex.MMControls.CompositeEvents;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Infrastructure.Events;
using BelneLia.LanroVex.Infrastructure.ScreenSelectors;
using BelneLia.LanroVex.Modules.ApwnApplication;
using BelneLia.AspenCxs;
using BelneLia.AspenCxs.CxsViewModel;
using BelneLia.Visualisation.CommonShell;
using ValvoTec;
using Microsoft.Practices.Unity;
using Microsoft.Practices.Composite.Events;
using BelneLia.LanroVex.Localization;

namespace BelneLia.LanroVex.Modules.ActivationDashboard.EDR
{
    partial class ExchangerInfo : IEDRActivatedExchanger
    {
        /// <summary>
        /// Container, block node, wrapper and case are fixed by the constructor; _app and
        /// _shellWindow are filled lazily from the container and then cached.
        /// </summary>
        private IUnityContainer _container;
        private CxsNode _block;
        private IAplusBJACWrapper _wrapper;
        private CxsCase _case;
        private BelneLia.LanroVex.Modules.ApwnApplication.ApwnApplication _app;
        private ValvoTecWindow _shellWindow;
        /// <summary>
        /// The flags and strings from here on carry a pending conversion or reversion from Convert
        /// to the ready handlers, which may run later from an event or a dispatcher callback.
        /// </summary>
        private bool _calcError;
        private bool isConverting;
        /// <summary>
        /// Prefix and suffix stripped by ContainerName to turn a parent node path into a dotted
        /// container name.
        /// </summary>
        private string _dataPath = "Top.appModelV8.Blocks";
        private string _dataBlock = ".Data.Blocks";
        private bool inNavigateTo;
        /// <summary>
        /// Application name sent with the size and revert events; it keeps the value from the last
        /// DoConvert on this instance and is empty before one.
        /// </summary>
        private string strConvertTo = "";
        private SizeMethodEnum convertMethod = SizeMethodEnum.SizeInteractively;
        private string templateFilePath = "";
        private string EDRFileName = "";

        /// <summary>
        /// Assembly names that currentDomain_AssemblyResolve could not load, so later requests for
        /// them return null at once.
        /// </summary>
        private List<string> _alreadyTried = new List<string>();
        private bool isReverting = false;
        /// <summary>
        /// Reversion choice made in the EDRConvertSimple dialog and read by OnReadyToRevert.
        /// </summary>
        private EndPointOption revertOption = EndPointOption.EndPointWithUA;

        // the case is null in a .bkp
        public ExchangerInfo(IUnityContainer container, CxsNode block, CxsCase cxsCase, IAplusBJACWrapper wrapper = null)
        {
            _container = container;
            _block = block;
            _wrapper = wrapper;
            _case = cxsCase;
            // The shell window is looked up once here and again before conversion and navigation,
            // in case nothing was active yet.
            GenerateShellWindow();
            // Keeps this instance listening for refresh requests for its whole lifetime, whatever
            // its mode.
            _container.Resolve<IEventAggregator>().GetEvent<RefreshEDRDataEvent>().Subscribe(OnRefreshEDRData);
        }

        /// <summary>
        /// Resolves the application only while _app is null and reads its active window only while
        /// _shellWindow is null, so the first window found stays cached; _app stays null when the
        /// resolved IApwnApplication is not the concrete ApwnApplication type.
        /// </summary>
        private void GenerateShellWindow()
        {
            if (_app == null)
            {
                _app = _container.Resolve<IApwnApplication>() as BelneLia.LanroVex.Modules.ApwnApplication.ApwnApplication;
            }
            if (_shellWindow == null)
            {
                _shellWindow = _app == null ? null : _app.ActiveWindow as ValvoTecWindow;
            }
        }

        /// <summary>
        /// Dictionary of the base line result
        /// </summary>
        public IDictionary<string, IEDRBaseLineValue> BaseLineValues
        {
            get
            {
                // Each read builds a new, empty sorted list; no baseline values are filled in.
                SortedList<string, IEDRBaseLineValue> list =
                    new SortedList<string, IEDRBaseLineValue>();

                return list;
            }
        }

        /// <summary>
        /// Dictionary of the simulator sizing result, it is available when the solution was run and model converted already
        /// </summary>
        public IDictionary<string, IEDRBaseLineValue> SimulatorValues
        {
            get
            {
                Dictionary<string, IEDRBaseLineValue> list =
                    new Dictionary<string, IEDRBaseLineValue>();

                // Result depends on the node type: null when the type is not a known model, an
                // empty dictionary for any model other than HeatX, and four entries for a HeatX
                // block.
                string nodeType = _block.NodeType;
                if (!EdrActivationAgent.Models.ContainsKey(nodeType))
                {
                    return null;
                }
                if (EdrActivationAgent.Models[nodeType].modelType != UnitOpType.Heatx)
                {
                    return list;
                }
                CxsNode outputNode = _block.ResolveNode("Output");
                // Before the block has output there is nothing to read, so all four keys get NaN
                // with an empty unit.
                if (outputNode == null)
                {
                    EDRBaseLineValue hotdelta = new EDRBaseLineValue() { Value = double.NaN, Uom = "" };
                    list.Add("Hot Side Delta T", hotdelta);
                    EDRBaseLineValue colddelta = new EDRBaseLineValue() { Value = double.NaN, Uom = "" };
                    list.Add("Cold Side Delta T", colddelta);
                    EDRBaseLineValue noArea = new EDRBaseLineValue() { Value = double.NaN, Uom = "" };
                    list.Add("Area", noArea);
                    EDRBaseLineValue noDuty = new EDRBaseLineValue() { Value = double.NaN, Uom = "" };
                    list.Add("Duty", noDuty);
                    return list;
                }

                // The mode decides which area variable is read below.
                CxsNode modeNode = _block.ResolveNode("Input").ResolveNode("MODE");
                string mode = modeNode.StringValue;
                double val = double.NaN;
                double startingpoint;
                string valUnit = "";

                // Hot delta is HOTINT minus HOT_TEMP, in the units of HOTINT; for example 150 and
                // 90 give -60. If either value is missing it stays NaN.
                CxsNode outNode = outputNode.ResolveNode("HOT_TEMP");
                if (outNode != null)
                {
                    if (outNode.RealValue.HasValue)
                    {
                        startingpoint = outNode.RealValue.Value;
                        outNode = outputNode.ResolveNode("HOTINT");
                        if (outNode != null)
                        {
                            if (outNode.RealValue.HasValue)
                            {
                                double endpoint = outNode.RealValue.Value;
                                valUnit = outNode.Units;
                                val = endpoint - startingpoint;
                            }
                        }
                    }
                }

                IEDRBaseLineValue hotDelta = new EDRBaseLineValue() { Value = val, Uom = valUnit };
                list.Add("Hot Side Delta T", hotDelta);

                val = double.NaN;
                valUnit = "";
                // Cold delta is COLD_TEMP minus COLDINT; for example COLDINT 20 and COLD_TEMP 60
                // give 40.
                outNode = outputNode.ResolveNode("COLDINT");
                if (outNode != null)
                {
                    if (outNode.RealValue.HasValue)
                    {
                        startingpoint = outNode.RealValue.Value;
                        outNode = outputNode.ResolveNode("COLD_TEMP");
                        if (outNode != null)
                        {
                            if (outNode.RealValue.HasValue)
                            {
                                double endpoint = outNode.RealValue.Value;
                                valUnit = outNode.Units;
                                val = endpoint - startingpoint;
                            }
                        }
                    }
                }

                IEDRBaseLineValue coldDelta = new EDRBaseLineValue() { Value = val, Uom = valUnit };
                list.Add("Cold Side Delta T", coldDelta);

                val = double.NaN;
                valUnit = "";
                outNode = outputNode.ResolveNode("HX_DUTY");
                if (outNode != null)
                {
                    if (outNode.RealValue.HasValue)
                    {
                        val = outNode.RealValue.Value;
                        valUnit = outNode.Units;
                    }
                }

                IEDRBaseLineValue duty = new EDRBaseLineValue() { Value = val, Uom = valUnit };
                list.Add("Duty", duty);

                val = double.NaN;
                valUnit = "";
                // This comparison is exact and case-sensitive: SHORTCUT and DETAILED read
                // HX_AREAP, and every other mode reads HX_AREAC.
                if (mode == "SHORTCUT" || mode == "DETAILED")
                {
                    outNode = outputNode.ResolveNode("HX_AREAP");
                }
                else
                {
                    outNode = outputNode.ResolveNode("HX_AREAC");
                }
                if (outNode != null)
                {
                    if (outNode.RealValue.HasValue)
                    {
                        val = outNode.RealValue.Value;
                        valUnit = outNode.Units;
                    }
                }

                IEDRBaseLineValue area = new EDRBaseLineValue() { Value = val, Uom = valUnit };
                list.Add("Area", area);

                return list;
            }
        }

        /// <summary>
        /// The arguments are not inspected, so every instance with an attached exchanger-design
        /// application refreshes its file on each publish; the run-finished notice goes out only
        /// while the block is rigorous.
        /// </summary>
        private void OnRefreshEDRData(RefreshEDRDataEventArgs args)
        {
            if (_wrapper != null && _wrapper.BJACApp != null)
            {
                ((dynamic)_wrapper.BJACApp).FileRefresh();
                if (EDRApp != null)
                {
                    EDRApp.RaiseRunFinished();
                }
            }
        }

        public bool CalcError
        {
            get { return _calcError; }
            set { _calcError = value; }
        }

        /// <summary>
        /// The exchanger design application of this block while the block is in a rigorous mode
        /// (neither SHORTCUT nor DETAILED); null for a simple block or when no wrapper is attached.
        /// </summary>
        private dynamic EDRApp
        {
            get
            {
                // With no wrapper the mode is never read, so mode stays null and the result is
                // null without touching _wrapper.
                CxsNode modeNode = _wrapper == null ? null : _block.ResolveNode("Input.MODE");
                string mode = modeNode == null ? null : modeNode.Value as string;
                // A null or empty mode, or SHORTCUT/DETAILED in any letter case, gives null.
                return string.IsNullOrEmpty(mode) || CanSizeed ? null : _wrapper.BJACApp;
            }
        }

        public bool IsRigorous
        {
            get
            {
                return (EDRApp == null ? false : true);
            }
        }

        public bool IsContainer
        {
            get
            {
                // With a case, the type comes from the case's "type" attribute for the block path;
                // a block without a case uses its own node type.
                string nodeType = _case != null ? CxsConverter.ValueToString(_case.BatchGet(_block.Path, "type")) : _block.NodeType;
                if (!EdrActivationAgent.Models.ContainsKey(nodeType))
                {
                    return false;
                }
                if (EdrActivationAgent.Models[nodeType].modelType == UnitOpType.Hierarchy)
                {
                    return true;
                }
                return false;
            }
        }

        public string ContainerName
        {
            get
            {
                // Example: parent path "Top.appModelV8.Blocks.H1.Data.Blocks.H2.Data.Blocks"
                // becomes ".H1.H2" after both replacements and "H1.H2" after trimming dots; a
                // top-level block gives an empty string.
                return _block.ParentPath.Replace(_dataPath, "").Replace(_dataBlock, "").Trim('.');
            }
        }

        // the container knows itself from the block node that this activated object is wrapping.
        public string RelativeContainerName(string container)
        {
            return ContainerName;
        }

        public string ExchangerName
        {
            get
            {
                return _block.Name;
            }
        }

        public string ModelType
        {
            get
            {
                // A missing MODE node reports Shortcut; any mode other than SHORTCUT or DETAILED
                // counts as rigorous.
                CxsNode modeNode = _block.ResolveNode("Input.MODE");
                if (modeNode != null)
                {
                    string mode = modeNode.Value as string;
                    if (mode.CompareTo("SHORTCUT") == 0)
                    {
                        return "HeatX Shortcut";
                    }
                    else if (mode.CompareTo("DETAILED") == 0)
                    {
                        return "HeatX Detailed";
                    }
                    else
                    {
                        return "HeatX Rigorous";
                    }
                }
                return "HeatX Shortcut";
            }
        }

        public string SimpleType
        {
            get
            {
                return ApwnResources.EDRSimpleType;
            }
        }

        /// <summary>
        /// Containers and a running solver refuse conversion; RevertToSimple needs a rigorous
        /// block, and every other option needs a non-rigorous one. A true result means the request
        /// was started, not finished.
        /// </summary>
        public bool Convert(EDRConvertOptions convertIndex)
        {
            if (this.IsContainer)
            {
                return false;
            }
            if (this._case.Solver.RunState == CxsSolverRunState.Running)
            {
                MessageBox.Show(ApwnResources.EDR_AspenRunningMessage, "Aspen EDR", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return false;
            }
            if (convertIndex == EDRConvertOptions.RevertToSimple)
            {
                if (!IsRigorous)
                {
                    return false;
                }
                RevertExchanger();
                return true;
            }
            else
            {
                if (IsRigorous)
                {
                    return false;
                }

                // Any option not matched below keeps the full dialog, the same as ConvertAndSize.
                EdrConvertRigorousDialogType dlgType = EdrConvertRigorousDialogType.All;
                if (convertIndex == EDRConvertOptions.ConvertAndSize)
                {
                    dlgType = EdrConvertRigorousDialogType.All;
                }
                else if (convertIndex == EDRConvertOptions.ConvertFromTemplate)
                {
                    dlgType = EdrConvertRigorousDialogType.SizeExchanger;
                }
                else if (convertIndex == EDRConvertOptions.SpecifyExachangerGeometry)
                {
                    dlgType = EdrConvertRigorousDialogType.SpecifyExcahngerGeometry;
                }

                EdrConvertRigorous dialog = new EdrConvertRigorous(dlgType);
                dialog.Owner = Application.Current.MainWindow;
                bool? ret = dialog.ShowDialog();

                // Cancelling the dialog leaves all conversion state untouched and returns false.
                if (ret == true)
                {
                    ExchangerType model = dialog.ViewModel.ExchangerType;
                    SizeMethodEnum method = dialog.ViewModel.SizingMethod;
                    string template = dialog.ViewModel.TemplateFilePath;
                    string import = dialog.ViewModel.ImportFilePath;
                    DoConvert(model, method, template, import);
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Only records what the ready handler needs and starts navigation; the size event itself
        /// is published later by OnReadyToSize.
        /// </summary>
        void DoConvert(ExchangerType model, SizeMethodEnum method, string template, string import)
        {
            GenerateShellWindow();
            // Checked again after the dialog, so a block that became rigorous meanwhile is left
            // alone.
            if (IsRigorous)
            {
                return;
            }
            CxsNode modeNode = _block.ResolveNode("Input.MODE");
            // isConverting must be set before navigating, because NavigateToExchanger can call
            // OnReadyToSize, and that returns without doing anything while the flag is false.
            isConverting = true;
            convertMethod = method;
            if (method == SizeMethodEnum.SizeInteractiveTemplate)
            {
                templateFilePath = template;
            }
            if (method == SizeMethodEnum.ImportEDR)
            {
                EDRFileName = import;
            }
            IEventAggregator aggr = _container.Resolve<IEventAggregator>();
            
            // An exchanger type not listed here leaves strConvertTo at its previous value.
            if (model == ExchangerType.SheelTube)
            {
                strConvertTo = "TASCPLUS-RIG";
            }
            else if (model == ExchangerType.KettleReboiler)
            {
                strConvertTo = "KETTLE";
            }
            else if (model == ExchangerType.Thermosyphon)
            {
                strConvertTo = "THERMOSIPHON";
            }
            else if (model == ExchangerType.AirCooled)
            {
                strConvertTo = "ACOL-RIG";
            }
            else if (model == ExchangerType.Plate)
            {
                strConvertTo = "APLE-RIG";
            }

            CxsDataProvider dataProvider = _container.Resolve<CxsDataProvider>();
            string modePath = modeNode.Path;
            // Base path for input variables such as SIZE_TEMPL.
            string blockPath = _block.Path + ".Input.";

            if (method == SizeMethodEnum.SizeInteractively || method == SizeMethodEnum.SizeInteractiveTemplate)
            {
                // Plain interactive sizing turns off a template flag left at YES, so sizing does
                // not use a template; if the variable cannot be read or written, the CxsException
                // is ignored and conversion goes on.
                if (method == SizeMethodEnum.SizeInteractively)
                {
                    try
                    {
                        string str = CxsConverter.ValueToString(dataProvider.BatchGet(blockPath + "SIZE_TEMPL", "value", null));
                        if (str == "YES")
                        {
                            dataProvider.BatchSet(blockPath + "SIZE_TEMPL", "value", "", "NO");
                        }
                    }
                    catch (CxsException)
                    {
                    }
                }

                // The handler is subscribed before navigation so that a ready event raised while
                // the form opens is not missed.
                aggr.GetEvent<ExchangerReadyToSizeEvent>().Subscribe(OnReadyToSize);
                NavigateToExchanger();
            }
            else if (method == SizeMethodEnum.ImportEDR || method == SizeMethodEnum.InputGeometry)
            {
                aggr.GetEvent<ExchangerReadyToSizeEvent>().Subscribe(OnReadyToSize);
                NavigateToExchanger();
            }
        }


        /// <summary>
        /// Resolution order: names that failed before return null, then an assembly already loaded
        /// with the same full name is reused, then a DLL is loaded by file path.
        /// </summary>
        private Assembly currentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            // This handler is called only when the common language runtime tries to bind to the assembly and fails.
            // Used to solve the issue of dts not finding the ATV dlls.
            if (_alreadyTried.Contains(args.Name))
            {
                return null; // caller will check => if dependent dll or required dll is non existent
            }

            Assembly ptrAssembly = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(x => x.FullName == args.Name);

            if (ptrAssembly != default(Assembly))
            {
                return ptrAssembly;
            }

            // Fix for intepreting partial names
            var shortName = args.Name.Contains(',')
                           ? args.Name.Substring(0, args.Name.IndexOf(','))
                           : args.Name;

            if (!string.IsNullOrEmpty(shortName))
            {
                // "ATV" and "EDR" are matched case-sensitively anywhere in the short name; only
                // WpfToolkit ignores case.
                if (shortName.Contains("ATV") || shortName.Contains("EDR") ||
                    shortName.Equals("WpfToolkit", StringComparison.OrdinalIgnoreCase))
                {
                    var dllPath = _container.Resolve<IEDRActivationParams>().BJacTop() + @"\XEQ" + @"\" + shortName + ".dll"; // if is dependent dlls then must be in bjactop/xeq folder
                    if (File.Exists(dllPath))
                    {
                        try
                        {
                            // Only a missing file is caught and recorded as tried; any other load
                            // exception reaches the runtime.
                            return Assembly.LoadFrom(dllPath);
                        }
                        catch (FileNotFoundException)
                        {
                        }
                    }
                }
            }

            // Recorded only after a failed attempt, so a successful load is looked up again
            // through the loaded-assembly check next time.
            _alreadyTried.Add(args.Name);
            return null;
        }

        void RevertExchanger()
        {
            if (!IsRigorous)
            {
                return;
            }
            // Set before the dialog so OnReadyToRevert can recognise the pending request once
            // navigation signals readiness.
            isReverting = true;
            EDRConvertSimple dialog = new EDRConvertSimple();
            dialog.Owner = Application.Current.MainWindow;
            bool? ret = dialog.ShowDialog();

            if (ret == true)
            {
                revertOption = dialog.SelectEndPointOption;
                IEventAggregator aggr = _container.Resolve<IEventAggregator>();
                aggr.GetEvent<ExchangerReadyToSizeEvent>().Subscribe(OnReadyToRevert);
                NavigateToExchanger();
            }
        }

        /// <summary>
        /// Acts only while a reversion is pending and only for this block's path, because the ready
        /// event and the dispatcher replay reach every subscribed instance.
        /// </summary>
        void OnReadyToRevert(ExchangerSizeEventArgs args)
        {
            if (!isReverting)
            {
                return;
            }
            if (args.BlockPath.CompareTo(this._block.Path) != 0)
            {
                return;
            }
            // Cleared first so the replay queued by NavigateToExchanger below finds nothing
            // pending and returns.
            isReverting = false;
            bool transferUA = false;
            bool transferToShortCut = false;
            // EndPointWithUA carries UA over, and EndPoint (without UA) reverts to shortcut.
            if (revertOption == EndPointOption.EndPointWithUA)
            {
                transferUA = true;
            }
            else if (revertOption == EndPointOption.EndPoint)
            {
                transferToShortCut = true;
            }

            IEventAggregator aggr = _container.Resolve<IEventAggregator>();
            // Unsubscribed before publishing, so each reversion is handled once.
            aggr.GetEvent<ExchangerReadyToSizeEvent>().Unsubscribe(OnReadyToRevert);
            ExchangerRevertEvent event_ = this._container.Resolve<IEventAggregator>().GetEvent<ExchangerRevertEvent>();
            ExchangerRevertEventArgs eventa = new ExchangerRevertEventArgs();
            eventa.BlockPath = this._block.Path;
            eventa.ApplicationName = this.strConvertTo;
            eventa.TransferUA = transferUA;
            eventa.TransferToShortCut = transferToShortCut;
            event_.Publish(eventa);

            if (_shellWindow == null)
            {
                if (_app == null)
                {
                    _app = _container.Resolve<IApwnApplication>() as BelneLia.LanroVex.Modules.ApwnApplication.ApwnApplication;
                }
                _shellWindow = _app == null ? null : _app.ActiveWindow as ValvoTecWindow;
            }

            // Closes the exchanger-design browser screen whose subject names this exchanger, so it
            // does not stay open after reversion, then returns the user to the block's form.
            if (this._shellWindow != null)
            {
                ScreenContentControl item = this._shellWindow.FindScreen((ScreenContentControl p) => p.ScreenFactoryKey == Belnelia.ExchangerDesign.Infrastructure.EDRScreenFactoryKeys.EDRBrowserFactoryKey && (p.ScreenSubject as BelneLia.ExchangerDesign.UserInterface.EDRFormScreenSubject) != null && (p.ScreenSubject as BelneLia.ExchangerDesign.UserInterface.EDRFormScreenSubject).ObjectName == this.ExchangerName);
                if (item != null)
                {
                    this._shellWindow.CloseScreen(item);
                }
            }

            NavigateToExchanger();
        }

        void NavigateToExchanger()
        {
            // Re-entry guard: the deferred callback below calls OnReadyToRevert, which calls this
            // method again, and that nested call returns at once.
            if (inNavigateTo)
            {
                return;
            }
            inNavigateTo = true;

            bool findFormScreen = false;
            if (_shellWindow == null)
            {
                if (_app == null)
                {
                    _app = _container.Resolve<IApwnApplication>() as BelneLia.LanroVex.Modules.ApwnApplication.ApwnApplication;
                }
                _shellWindow = _app == null ? null : _app.ActiveWindow as ValvoTecWindow;
            }
            // Example: "Top.appModelV8.Blocks.H1.Data.Blocks.E1" becomes "Blocks.H1.Blocks.E1",
            // the key form used by form screens and NavigateToEvent.
            string pathToNode = _block.Path;
            pathToNode = pathToNode.Replace("Top.appModelV8.", "");
            pathToNode = pathToNode.Replace(".Data", "");

            // This dereferences _shellWindow without a null check. The method assumes an active
            // ValvoTecWindow was found by this point.
            IEnumerable<ScreenContentControl> items = _shellWindow.ScreenManager.SelectScreens(p => p.ScreenFactoryKey == ValvoTec.Infrastructure.ScreenFactoryKeys.ApwnFormContentFactory, false);
            if (items != null)
            {
                foreach (var item in items)
                {
                    ApwnFormContentHost navigationTarget = (item as ApwnFormContentHost);
                    if (navigationTarget != null)
                    {
                        var subject = navigationTarget.ScreenSubject as ApwnFormScreenSubject;
                        if (subject == null)
                        {
                            continue;
                        }
                        // An open form matches when its key, ignoring case, is the block path
                        // itself or the block's setup form.
                        if (subject.Key.Equals(pathToNode + "." + ApwnResources.BrowserSetup, StringComparison.OrdinalIgnoreCase)
                         || subject.Key.Equals(pathToNode, StringComparison.OrdinalIgnoreCase))
                        {
                            item.Activate();
                            findFormScreen = true;

                            // Runs at Loaded priority, after the activated form has laid out. Both
                            // handlers are called with this block's path, and their own flags
                            // decide which one, if either, acts.
                            Dispatcher.CurrentDispatcher.BeginInvoke((Action)delegate()
                            {
                                //retrigger  the Eventhandler in case the second/subsequent UO twice/3 times append Sizing template/status forms,
                                inNavigateTo = true;
                                ExchangerSizeEventArgs args = new ExchangerSizeEventArgs(){BlockPath = this._block.Path};
                                OnReadyToSize(args);
                                OnReadyToRevert(args);                                
                                inNavigateTo = false;
                            }, DispatcherPriority.Loaded);
                            break;
                        }
                    }
                }
            }
            // No open form: navigation is requested by event in the simulation group, and
            // readiness comes later through ExchangerReadyToSizeEvent.
            if (!findFormScreen)
            {
                NavigateToEventArgs args = new NavigateToEventArgs()
                {
                    Path = pathToNode,
                    Group = NavigationGroupKeys.SimulationGroup,
                };
                _container.Resolve<IEventAggregator>().GetEvent<NavigateToEvent>().Publish(args);
            }
            // Reset here and in the deferred callback, so the guard is never left set after either
            // one.
            inNavigateTo = false;
        }

        /// <summary>
        /// Like NavigateToExchanger, but it targets a sub-form of the block, matching keys of the
        /// form BrowserBlocks.blockName.nodeName, and does not replay the ready handlers.
        /// </summary>
        private void NavigateToExchangerNode(string nodeName, bool showPopup = false)
        {
            bool findFormScreen = false;
            if (_shellWindow == null)
            {
                if (_app == null)
                {
                    _app = _container.Resolve<IApwnApplication>() as BelneLia.LanroVex.Modules.ApwnApplication.ApwnApplication;
                }
                _shellWindow = _app == null ? null : _app.ActiveWindow as ValvoTecWindow;
            }

            IEnumerable<ScreenContentControl> items = _shellWindow.ScreenManager.SelectScreens(p => p.ScreenFactoryKey == ValvoTec.Infrastructure.ScreenFactoryKeys.ApwnFormContentFactory, false);
            if (items != null)
            {
                foreach (var item in items)
                {
                    ApwnFormContentHost navigationTarget = (item as ApwnFormContentHost);
                    if (navigationTarget != null)
                    {
                        var subject = navigationTarget.ScreenSubject as ApwnFormScreenSubject;
                        if (subject == null)
                        {
                            continue;
                        }
                        if (subject.Key.Equals(ApwnResources.BrowserBlocks + "." + _block.Name + "." + nodeName, StringComparison.OrdinalIgnoreCase))
                        {
                            item.Activate();
                            findFormScreen = true;
                            break;
                        }
                    }
                }
            }
            if (!findFormScreen)
            {
                string pathToNode = _block.Path;
                pathToNode = pathToNode.Replace("Top.appModelV8.", "");
                pathToNode = pathToNode.Replace(".Data", "");

                NavigateToEventArgs args = new NavigateToEventArgs()
                {
                    Path = string.Format("{0}.{1}", pathToNode, nodeName),
                    Group = NavigationGroupKeys.SimulationGroup,
                };

                // The popup location is used only for the exchanger-design browser node and only
                // when the caller asks for it.
                if (nodeName.Equals(ApwnResources.BrowserEDRBrowser, StringComparison.OrdinalIgnoreCase)
                    && showPopup)
                {
                    args.InitialLocation = ScreenLocation.Popup;
                }

                _container.Resolve<IEventAggregator>().GetEvent<NavigateToEvent>().Publish(args);
            }
        }
        
        /// <summary>
        /// Stage two of conversion: acts only while a conversion is pending and only for this
        /// block's path, then unsubscribes and publishes one ExchangerSizeEvent.
        /// </summary>
        void OnReadyToSize(ExchangerSizeEventArgs args)
        {
            HeatXConvertRigorousDialogType dialogType = HeatXConvertRigorousDialogType.NA;
            if (!isConverting)
            {
                return;
            }
            if (args.BlockPath.CompareTo(_block.Path) != 0)
            {
                return;
            }
            // Cleared before anything else so the dispatcher replay and later ready events do
            // nothing until the next DoConvert.
            isConverting = false;

            string templatePath = "";
            if (convertMethod == SizeMethodEnum.SizeInteractiveTemplate)
            {
                templatePath = templateFilePath;
            }
            string importPath = "";
            if (convertMethod == SizeMethodEnum.ImportEDR)
            {
                importPath = EDRFileName;
            }

            // InputGeometry shares the ImportEDR dialog type, but it sends ImportEDR false and an
            // empty import path, since only ImportEDR copies EDRFileName.
            if (convertMethod == SizeMethodEnum.ImportEDR || convertMethod == SizeMethodEnum.InputGeometry)
            {
                dialogType = HeatXConvertRigorousDialogType.ImportEDR;
            }
            else if (convertMethod == SizeMethodEnum.SizeInteractiveTemplate || convertMethod == SizeMethodEnum.SizeInteractively)
            {
                dialogType = HeatXConvertRigorousDialogType.SizeInteractively;
            }

            IEventAggregator aggr = _container.Resolve<IEventAggregator>();

            aggr.GetEvent<ExchangerReadyToSizeEvent>().Unsubscribe(OnReadyToSize);
            aggr.GetEvent<ExchangerSizeEvent>().Publish(new ExchangerSizeEventArgs()
            {
                BlockPath = _block.Path,
                ApplicationName = strConvertTo,
                TemplateFilePath = templatePath,
                ImportFilePath = importPath,
                ImportEDR = convertMethod == SizeMethodEnum.ImportEDR ? true : false,
                DialogType = dialogType
            });
        }
        /// <summary>
        /// A rigorous block opens its exchanger-design browser form; a simple one opens its Setup
        /// form.
        /// </summary>
        public void NavigateToExchangerForm()
        {
            if (IsRigorous)
            {
                this.NavigateToExchangerNode(ApwnResources.BrowserEDRBrowser);
            }
            else
            {
                NavigateToExchangerNode("Setup");
                return;
            }
        }

        public IList<IEDRConvertOption> ConvertOptions
        {
            get
            {
                return new List<IEDRConvertOption>();
            }
        }

        /// <summary>
        /// Lists the direct children of a hierarchy block that are, or recursively contain, simple
        /// or HeatX blocks; any other block type gives an empty list.
        /// </summary>
        public IList<string> Contains
        {
            get
            {
                List<string> containedBlocks = new List<string>();

                string nodeType = _block.NodeType;
                //remove UO model non-existence: e.g. unsatisfied KPI dependency: Mixer can not be loaded. Model MIXERMXR does not exist
                if (!EdrActivationAgent.Models.ContainsKey(nodeType))
                {
                    return containedBlocks;
                }
                if (EdrActivationAgent.Models[nodeType].modelType == UnitOpType.Hierarchy)
                {
                    string childrenCxsPath = _block.Path + ".Data.Blocks";
                    ResolveBlockNames(childrenCxsPath, containedBlocks);
                }
                return containedBlocks;
            }
        }

        /// <summary>
        /// Appends only direct child names to list; a hierarchy child is added only if its own
        /// subtree holds at least one simple or HeatX block. Example: H1 with E1 (HeatX) and H2
        /// (hierarchy with no known blocks) yields ["E1"]. Children whose type is not a known model
        /// are skipped.
        /// </summary>
        void ResolveBlockNames(string cxsParentPath, List<string> list)
        {
            IList<string> children = _case != null
                ? CxsConverter.ValueToStringCollection(_case.BatchGet(cxsParentPath, "child_ids"))
                : ChildIdsFromBlock(cxsParentPath);
            foreach (string name in children)
            {
                string cxsPath = cxsParentPath + "." + name;
                // Without a case, paths are made relative to the block by dropping its path and
                // the following dot; this works because every path here starts from _block.Path.
                CxsNode node = _case != null ? _case.ResolveNode(cxsPath) : _block.ResolveNode(cxsPath.Substring(_block.Path.Length + 1));
                string nodeType = node.NodeType;
                if (EdrActivationAgent.Models.ContainsKey(nodeType))
                {
                    UnitOpType opType = EdrActivationAgent.Models[nodeType].modelType;
                    if (opType == UnitOpType.Simple)
                    {
                        list.Add(name);
                    }
                    else if (opType == UnitOpType.Heatx)
                    {
                        list.Add(name);
                    }
                    else if (opType == UnitOpType.Hierarchy)
                    {
                        List<string> childrenInChildren = new List<string>();
                        string childrenInChildrenCxsPath = node.Path + ".Data.Blocks";
                        ResolveBlockNames(childrenInChildrenCxsPath, childrenInChildren);
                        if (childrenInChildren.Count > 0)
                        {
                            list.Add(name);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Without a case, child ids come from the node tree: an empty list when the node or its
        /// children are missing, otherwise each child's Id as text.
        /// </summary>
        private IList<string> ChildIdsFromBlock(string cxsPath)
        {
            List<string> ids = new List<string>();
            CxsNode parent = _block.ResolveNode(cxsPath.Substring(_block.Path.Length + 1));
            if (parent != null && parent.ChildNodes != null)
            {
                foreach (var child in parent.ChildNodes)
                {
                    ids.Add(child.Id.ToString());
                }
            }
            return ids;
        }

        /// <summary>
        /// convertedVar stays null unless a case exists, the current unit set defines a unit for
        /// the quantity type, and the source unit is in the exchanger-design SI map; a
        /// KeyNotFoundException during conversion also leaves it null.
        /// </summary>
        public void ConvertUnit(EDRActivateVariable sourceVar, out EDRActivateVariable convertedVar)
        {
            convertedVar = null;
            if (sourceVar != null && _case != null)
            {
                // Custom units are registered on every call, so units defined since the last call
                // can serve as target units.
                UpdateUserDefinedUOMToMap();
                try
                {
                    Dictionary<EDRActivateQuantityType, string> dic = GetCurrentUnitDic();
                    if (dic.ContainsKey(sourceVar.QuantityType) && EDRActivateUnitConverter.EDRSIToLanroVexMap.ContainsKey(sourceVar.Unit))
                    {
                        // Renames the exchanger-design SI unit to the LanroVex name of the same
                        // unit, so the LanroVex converter can go from it to the target unit.
                        EDRActivateVariable SIVar = new EDRActivateVariable(sourceVar.QuantityType);
                        SIVar.Value = sourceVar.Value;
                        SIVar.Unit = EDRActivateUnitConverter.EDRSIToLanroVexMap[sourceVar.Unit];
                        string targetUnit = dic[sourceVar.QuantityType];
                        double val = EDRActivateUnitConverter.ConvertLanroVexUOM(SIVar, targetUnit, null);
                        convertedVar = new EDRActivateVariable(sourceVar.QuantityType);
                        convertedVar.Value = val;
                        convertedVar.Unit = targetUnit;
                        // "g6" keeps six significant digits; for example 1234.5678 is shown as
                        // "1234.57".
                        convertedVar.FormatedStringValue = val.ToString("g6");
                    }
                }
                catch (KeyNotFoundException)
                {
                }
            }
        }

        /// <summary>
        /// Reads the active unit set named by INSET, then its AREA and ENTHALPY-FLO units; empty
        /// values are left out, so the dictionary holds at most these two quantity types.
        /// </summary>
        Dictionary<EDRActivateQuantityType, string> GetCurrentUnitDic()
        {
            if (_case == null)
            {
                return null;
            }
            Dictionary<EDRActivateQuantityType, string> dic = new Dictionary<EDRActivateQuantityType, string>();
            string unitSet = CxsConverter.ValueToString(_case.BatchGet("Top.appModelV8.Setup.Global.Input.INSET", "value", null));
            string areaUnitPath = "Top.appModelV8.Setup.Units-Sets." + unitSet + ".Unit-Types.AREA";
            string enthalpyUnitPath = "Top.appModelV8.Setup.Units-Sets." + unitSet + ".Unit-Types.ENTHALPY-FLO";

            string lanroVexValue = CxsConverter.ValueToString(_case.BatchGet(areaUnitPath, "value", null));
            if (!String.IsNullOrEmpty(lanroVexValue))
            {
                dic.Add(EDRActivateQuantityType.Area, lanroVexValue);
            }
            lanroVexValue = CxsConverter.ValueToString(_case.BatchGet(enthalpyUnitPath, "value", null));
            if (!String.IsNullOrEmpty(lanroVexValue))
            {
                dic.Add(EDRActivateQuantityType.EnthalpyFlo, lanroVexValue);
            }

            return dic;
        }

        /// <summary>
        /// PHYS_QTY, BASE_UNIT, CUSTOM_UNIT, MULTIPLIER and OFFSET are parallel lists indexed by
        /// the same child id; an entry is registered only when all four of its values are present
        /// and the unit strings are not empty.
        /// </summary>
        void UpdateUserDefinedUOMToMap()
        {
            string userDefinedUomChildrenPath = "Top.appModelV8.Setup.Custom-Uom.Input.PHYS_QTY";
            string userDefinedUomBaseUnitPath = "Top.appModelV8.Setup.Custom-Uom.Input.BASE_UNIT";
            string userDefinedUomUserUnitPath = "Top.appModelV8.Setup.Custom-Uom.Input.CUSTOM_UNIT";
            string userDefinedUomMultiplierPath = "Top.appModelV8.Setup.Custom-Uom.Input.MULTIPLIER";
            string userDefinedUomOffsetPath = "Top.appModelV8.Setup.Custom-Uom.Input.OFFSET";
            CxsNode childrenListNode = _case.ResolveNode(userDefinedUomChildrenPath);
            if(childrenListNode != null && (childrenListNode.ChildNodes != null) && (childrenListNode.ChildNodes.Count > 0))
            {
                foreach (var child in childrenListNode.ChildNodes)
                {
                    CxsNode baseUnitNode = _case.ResolveNode(userDefinedUomBaseUnitPath + "." + child.Id);
                    CxsNode multiplierNode = _case.ResolveNode(userDefinedUomMultiplierPath + "." + child.Id);
                    CxsNode offsetNode = _case.ResolveNode(userDefinedUomOffsetPath + "." + child.Id);
                    CxsNode userUnitNode = _case.ResolveNode(userDefinedUomUserUnitPath + "." + child.Id);
                    if (baseUnitNode != null && !String.IsNullOrEmpty(baseUnitNode.StringValue) &&
                        multiplierNode != null && multiplierNode.Value != null &&
                        offsetNode != null && offsetNode.Value != null &&
                        userUnitNode != null && !String.IsNullOrEmpty(userUnitNode.StringValue))
                    {
                        //get EDR type
                        var quantityType = EDRActivateQuantityType.NA;
                        // Physical quantities other than AREA and ENTHALPY-FLO are still
                        // registered, with quantity type NA.
                        if (child.StringValue == "AREA")
                        {
                            quantityType = EDRActivateQuantityType.Area;
                        }
                        else if(child.StringValue == "ENTHALPY-FLO")
                        {
                            quantityType = EDRActivateQuantityType.EnthalpyFlo;
                        }

                        double multiplier = (double)multiplierNode.Value;
                        double offset = (double)offsetNode.Value;
                        EDRActivateUnitConverter.AddLanroVexUserDefinedUnits(quantityType, userUnitNode.StringValue, baseUnitNode.StringValue, multiplier, offset);
                    }
                }
            }            
        }

        /// <summary>
        /// True only for the SHORTCUT and DETAILED modes, in any letter case; a missing block or
        /// MODE node gives false. EDRApp uses this to treat the block as not rigorous.
        /// </summary>
        public bool CanSizeed
        {
            get
            {
                if (_block != null)
                {
                    CxsNode modeNode = _block.ResolveNode("Input.MODE");
                    if (modeNode != null)
                    {
                        string mode = modeNode.Value as string;
                        if (mode.Equals("SHORTCUT", StringComparison.InvariantCultureIgnoreCase)
                           || mode.Equals("DETAILED", StringComparison.InvariantCultureIgnoreCase))
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Same value as IsRigorous, so it is true only while the mode is set, is neither SHORTCUT
        /// nor DETAILED, and a wrapper is attached.
        /// </summary>
        public bool IsEDRActive
        {
            get
            {
                return IsRigorous;
            }
        }
    }
}
