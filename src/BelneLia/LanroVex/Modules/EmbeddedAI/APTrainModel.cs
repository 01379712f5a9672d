/*
 * Trains a neural-network model from the active simulation document and attaches the result to
 * that document. It writes a training set and a calculator block into the document's case tree,
 * then runs two external programs in a temporary working directory: aspen.exe to run the exported
 * simulation, and MergeNN.exe with a generated config file to train. Calls share state and so
 * depend on order: WorkingDirectory comes from CreateWorkingDirectory, the executable folders and
 * APPaths from SetPaths, TrainSetId from CreateTrainSet and CalculatorID from AddCalculator, and
 * each must be set before the methods that read it. Operations report problems as a returned
 * message string instead of throwing. Progress is read back through APStatus, from a status file,
 * and MergeNNStatus, from flags set around the MergeNN process.
 */
using BelneLia.AspenCxs;
using BelneLia.AspenCxs.CxsViewModel;
using BelneLia.LanroVex.AddInContracts;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Localization;
using BelneLia.LanroVex.Modules.ApwnApplication;
using BelneLia.LanroVex.MMControls;
using BelneLia.LanroVex.UnmanagedWrapper;
using BelneLia.EquipmentAnalysis.Infrastructure;
using BelneLia.Visualisation.CommonShell;
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Windows;
using Microsoft.Win32;
using Microsoft.Practices.Unity;
using APT = BelneLia.LanroVex.UnmanagedWrapper;


namespace BelneLia.LanroVex.Modules.EmbeddedAI
{
    /// <summary>
    /// One instance carries one training run from call to call; cached values such as myList,
    /// blocksToExecute and the process handles stay until the method that creates them runs again.
    /// </summary>
    public class APTrainModel : ITrainModel
    {
        /// <summary>
        /// Resolved from on each call that needs an MMViewModel or an IAdbUnitsProvider, so every
        /// call gets whatever the container returns at that moment.
        /// </summary>
        private IUnityContainer _container;
        /// <summary>
        /// Cast to IApwnApplication on every use to reach the active ApwnDocument and its case, so
        /// each operation acts on whichever document is active when it is called.
        /// </summary>
        private IShellApplication _application;
        public APTrainModel(IUnityContainer container, IShellApplication application)
        {
            _container = container;
            _application = application;
        }
        /// <summary>
        /// Also used as the calculator ID that RunAspen hides during export, and as the prefix of
        /// cfgFileName.
        /// </summary>
        public  string        AIModelName      { get; set; }

        /// <summary>
        /// Filled by SetupDllOpt with absolute source paths, in the same order as the rewritten
        /// lines of DloptFile, so entry i of each list describes the same file.
        /// </summary>
        private List<string>  ReferencedAssemblies;
        /// <summary>
        /// Set by CreateTrainSet and built into every Train-Set case path used by the variable,
        /// block and IOvariables methods.
        /// </summary>
        private String        TrainSetId;
        /// <summary>
        /// Set by AddCalculator only when the user does not cancel; the
        /// AddAccessibleVariableToCalculator and AddParamToCalculator paths are built from it.
        /// </summary>
        private String        CalculatorID;

        /// <summary>
        /// Set by CreateWorkingDirectory and reset to null on failure or deletion; the run, copy,
        /// config and results methods all resolve their files inside it.
        /// </summary>
        public  String        WorkingDirectory { get; set; }
        private String        LogFile          { get; set; }
        /// <summary>
        /// Cleared by CreateTrainSet and set by SetupDllOpt to the rewritten copy in the working
        /// directory; RunAspen adds a /dlopt argument only when it is non-empty.
        /// </summary>
        private String        DloptFile        { get; set; }
        private String        DataFileName     { get; set; }

        private String        OutputFileDescriptionName {get; set;}

        private String        MergeNNResultsFile { get; set; }

        /// <summary>
        /// With AIModelName "Reactor" this gives "ReactorConfig.cfg", the name DumpCFGFile writes,
        /// RunMergeNN passes to MergeNN and KillMergeNN turns into "ReactorConfig.stop".
        /// </summary>
        public String         cfgFileName { get { return AIModelName + "Config.cfg"; } }

        /// <summary>
        /// Replaced by a new empty list at the start of each RunAspen, so it never keeps lines from
        /// an earlier run.
        /// </summary>
        public List<string>   APTerminalOutput   { get; private set; }

        /// <summary>
        /// Replaced by a new empty list at the start of each RunMergeNN.
        /// </summary>
        public List<string>   MergeNNTerminalOutput   { get; private set; }

        // Embedded AI Data

        public String     INPUTDATA  { get; set; }
        public String    OUTDESCDATA { get; set; }
        /// <summary>
        /// GetResultsTable derives the results CSV name from this value's file name without its
        /// extension.
        /// </summary>
        public String    GENOUTDATA  { get; set; }
        /// <summary>
        /// MergeNNStatus checks for this file in the working directory, and AddCalculator writes
        /// this value into the calculator's FNN_FILE input.
        /// </summary>
        public String    SAVETONN    { get; set; }
        /// <summary>
        /// Settings with private getters are read only by DumpCFGFile, which substitutes each one
        /// into its matching %NAME% placeholder in the config template.
        /// </summary>
        public String    INPUTNN     { private get; set; }
        public String    OUTPUTNN    { private get; set; }
        public String    INPUTEXC    { private get; set; }
        public String    OUTPUTEXC   { private get; set; }
        /// <summary>
        /// Names the exported input file, is passed twice as the run arguments to aspen.exe, and
        /// names the ".sta" file that APStatus reads.
        /// </summary>
        public String    RUNIDEXC   { get; set; }
        public String    TRAINSETEXC { get; set; }
        public String THREADS       { private get; set; }
        public String CONVENTION    { private get; set; }
        public String NTRAINVAR     { private get; set; }
        public String TRAINFRAC     { private get; set; }
        public String EPOCHS        { private get; set; }
        public String LEARNRATE     { private get; set; }
        public String TRYLR         { private get; set; }
        public String BATCHSIZE     { private get; set; }
        public String FITTYPE       { private get; set; }
        public String FITSCALE      { private get; set; }
        public String HUBERDELTA    { private get; set; }
        public String CYCLES        { private get; set; }
        public String DECAYRATE     { private get; set; }
        public String RRSTOP        { private get; set; }
        public String NSTOPS        { private get; set; }
        public String LRMULT        { private get; set; }
        public String SHUFFLE       { private get; set; }
        public String VIPTRIAL      { private get; set; }
        public String MOMENTUM      { private get; set; }
        public String BETA1         { private get; set; }
        public String BETA2         { private get; set; }
        public String EPS           { private get; set; }
        public String LAYERS        { private get; set; }
        public String ValidWeight   { private get; set; }
        public String NumTry        { private get; set; }
        public String TryCycle      { private get; set; }
        public String RESTOREFROMNN { private get; set; }
        public String RESTORE       { private get; set; }

        /// <summary>
        /// Recomputed on every read by JobStatus.GetAPRunStatus from WorkingDirectory\RUNIDEXC.sta,
        /// so it reflects that file's current contents.
        /// </summary>
        public int       APStatus
        {
            get
            {
                return JobStatus.GetAPRunStatus(WorkingDirectory + "\\" + RUNIDEXC + ".sta");
            }
        }
        /// <summary>
        /// Stays null until RunMergeNN's WaitForExit returns on a started process; RunMergeNN
        /// resets it to null at the start of each run.
        /// </summary>
        public int?      MergeNNExitCode { get; private set; }
        /// <summary>
        /// Created by CreateTrainSet, so AddBlockToExecute and PushBlocksToExecute need that call
        /// first; before it the list is null.
        /// </summary>
        private List<string> blocksToExecute;
        /// <summary>
        /// Maps process state to a code: 0 when no process, not started, or exited with no exit
        /// code yet; 1 while running, or after exit with a code other than 0 or 1; 2 for exit code
        /// 0 when SAVETONN exists; 4 for exit code 0 without that file, or exit code 1.
        /// </summary>
        public int MergeNNStatus
        {
            get
            {
                if (MergeNNProcess == null)
                    return 0;

                if (!MergeNNProcessStarted)
                    return 0;

                if (MergeNNProcessExited)
                {
                    // The Exited event can set the flag before RunMergeNN copies the exit code, so
                    // in that gap the status still reads 0.
                    if (MergeNNExitCode == null)
                        return 0;

                    if (MergeNNExitCode == 0)
                    {
                        if (File.Exists(WorkingDirectory + "\\" + SAVETONN))
                            return 2;
                        return 4;
                    }
                    
                    if (MergeNNExitCode == 1)
                        return 4;

                    return 1;
                }

                return 1;
            }
        }

        /// <summary>
        /// Returns the train-set variable names whose ISINPUT flag is 1, matching the "1" that
        /// AddAccessibleVariableToTrainSet writes for inputs.
        /// </summary>
        public List<string> InputVariables
        {
            get { return IOvariables(1); }
        }

        /// <summary>
        /// Returns the names flagged 0, the value written for outputs.
        /// </summary>
        public List<string> OutputVariables
        {
            get { return IOvariables(0); }
        }

        /// <summary>
        /// Reads the newline-separated child IDs of ISINPUT and, for each, the integer at the same
        /// position. With children "A\nB\nC" and values 1, 0, 1, iType 1 gives [A, C] and iType 0
        /// gives [B]. A null or empty child list gives an empty result.
        /// </summary>
        private List<string> IOvariables(int iType)
        {
            List<string> inOut = new List<string>();
            CxsCase _case = ((_application as IApwnApplication).ActiveDocument as ApwnDocument).Case;
            string inputChildren = _case.BatchGet("Top.appModelV8.Train-Set." + TrainSetId + ".Input.ISINPUT", "child_ids", null) as string;
            if (!String.IsNullOrEmpty(inputChildren))
            {
                List<string> childlist = inputChildren.Split('\n').ToList();
                // Positions are matched by counter, so child i is paired with the value stored at
                // "#i".
                int ctr = 0;
                foreach (var var in childlist)
                {
                    // A value that does not convert gives null and that child is left out of both
                    // lists.
                    int? io = CxsConverter.ValueToInt32(_case.BatchGet("Top.appModelV8.Train-Set." + TrainSetId + ".Input.ISINPUT.#" + ctr, "value", null));
                    if (io != null && io == iType)
                        inOut.Add(var);
                    ctr++;
                }
            }
            return inOut;
        }

        /// <summary>
        /// Attached to standard output only when set before the run starts; setting it later has no
        /// effect on a process already running.
        /// </summary>
        public DataReceivedEventHandler APOutputHandler { private get; set; }
        public DataReceivedEventHandler MergeNNOutputHandler { private get; set; }

        /// <summary>
        /// Kept after RunAspen so KillLanroVex can end the process tree from another thread while
        /// RunAspen is blocked waiting.
        /// </summary>
        private Process LanroVexProcess { get; set; }
        private Process MergeNNProcess   { get; set; }

        /// <summary>
        /// Separators for tokenizing PARAMETER lines in GetNextParameterNumber; empty tokens from
        /// repeated separators are filtered out after the split.
        /// </summary>
        private char[] splitchars = new char[] { ' ', '\t' };
        /// <summary>
        /// Parameter numbers already taken, filled on the first GetNextParameterNumber call and
        /// kept for the instance's lifetime.
        /// </summary>
        private List<int> myList;
        /// <summary>
        /// Folder that RunMergeNN starts MergeNN.exe from; set by SetPaths.
        /// </summary>
        private string APRSYSXEQ { get; set; }
        /// <summary>
        /// Folder that RunAspen starts aspen.exe from; set by SetPaths.
        /// </summary>
        private string APLUSXEQ { get; set; }
        /// <summary>
        /// Only added to APPaths; no executable is started from it.
        /// </summary>
        private string OOMFXEQ { get; set; }
        /// <summary>
        /// Built by SetPaths and appended to each child's Path; before SetPaths it is null, and
        /// StartinfoPath then throws inside the run's try block, so the run returns its error
        /// message.
        /// </summary>
        private List<string> APPaths { get; set; }

        /// <summary>
        /// Deletes any train set with this ID before inserting a new one, so the new set starts
        /// empty. It also resets the block list and DloptFile, so SetupDllOpt must run after this
        /// call.
        /// </summary>
        public string CreateTrainSet(String trainSetID)
        {
            DeleteTrainSet(trainSetID);
            TrainSetId = trainSetID;
            blocksToExecute = new List<string>();
            DloptFile = null;
            return CxsCaseHelper.MyDataProvider.InvokeAction("Top.appModel.Train-Set", "InsertChild",false,trainSetID).Error;
        }

        /// <summary>
        /// Rejects duplicates so each block appears once in the list PushBlocksToExecute writes.
        /// </summary>
        public string AddBlockToExecute(string blkid)
        {
            if (blocksToExecute.Contains(blkid))
            {
                return "Block " + blkid + " has already been added";
            }
            blocksToExecute.Add(blkid);
            return null;
        }

        /// <summary>
        /// Writes the collected block IDs in the order they were added, block i going to BLOCKS.#i
        /// of the current train set. An empty list is reported as an error and nothing is written.
        /// </summary>
        public string PushBlocksToExecute()
        {
            if (blocksToExecute.Count < 1)
            {
                return "No blocks to execute";
            }
            CxsCase _case             = ((_application as IApwnApplication).ActiveDocument as ApwnDocument).Case;
            string basePath = "Top.appModelV8.Train-Set." + TrainSetId + ".Input.BLOCKS.#";
            for (int i = 0; i < blocksToExecute.Count; i++)
            {
                _case.BatchSet(basePath + i.ToString(), "value", blocksToExecute[i]);
            }
            return null;
        }

        /// <summary>
        /// Registers CXSPath as an accessible variable of the train set, then flags it as input or
        /// output and sets its physical quantity and units at position index. The ref defVarName is
        /// passed to the parse call, which may change it. On success, or on a failed write, index
        /// advances by one, so index 3 writes the "#3" entries and leaves 4; a failed parse leaves
        /// index unchanged.
        /// </summary>
        public string AddAccessibleVariableToTrainSet(ref string defVarName,
                                                      string CXSPath,
                                                      bool isInput,
                                                      int physicalType,
                                                      string units,
                                                      ref int index)
        {
            MMViewModel viewmodel     = _container.Resolve<MMViewModel>();
            ApwnDocument document    = (_application as IApwnApplication).ActiveDocument as ApwnDocument;
            bool result = false;
            String path = "Top.appModelV8.Train-Set." + TrainSetId;
            // Set before parsing, so the variable is created under this train set and not under a
            // path left by an earlier call.
            viewmodel.SpecifiedMainPath = path;
            CxsCase _case               = document.Case;
            if (viewmodel.SMVariableAccessingParse2(CXSPath, VarAcessType.Accessible, ref result, ref defVarName))
            {
                try
                {
                        _case.BatchSet(path + ".Input.ISINPUT.#" + index, "value",null, isInput ? "1" : "0");
                        // Physical type 44 skips both the physical-quantity and the units entries;
                        // any other type writes the units row name from the units provider.
                        if (physicalType != 44)
                        {
                            string unitsString = _container.Resolve<IAdbUnitsProvider>().GetUnitsRowName(physicalType);
                            _case.BatchSet(path + ".Input.FVN_PHYS_QTY.#" + index, "value", null, unitsString);
                            if (!String.IsNullOrEmpty(units))
                                _case.BatchSet(path + ".Input.FVN_UOM.#" + index, "value", null, units);
                        }
                        index++;
                }
                catch 
                {
                    // Advanced even on failure, so later variables keep their positions instead of
                    // reusing this slot.
                    index++;
                    return "BatchSet Failed for variable " + CXSPath;
                }
            }
            else
                return "Failed to create accessible variable " + CXSPath;
            return null;
        }

        /// <summary>
        /// The CurVer value under HKLM selects which install version keys are read. Each xeq folder
        /// is added at most once, and APPaths is later appended to the child processes' Path. If
        /// the LanroVex key is missing, APLUSXEQ stays null and RunAspen starts "\aspen.exe".
        /// </summary>
        public void SetPaths()
        {
            string lanroVexve = null;

            // The CurVer default value is the version string inserted into the three install-key
            // paths below.
            RegistryKey hklm = Registry.LocalMachine;
            RegistryKey lanroVexverk = hklm.OpenSubKey(@"SOFTWARE\BelneLia\LanroVex\CurVer");
            if (lanroVexverk != null)
            {
                lanroVexve = Convert.ToString(lanroVexverk.GetValue(""));
            }

            APPaths = new List<string>();

            // When the CurVer key is missing lanroVexve stays null and the concatenation leaves
            // that segment empty.
            RegistryKey aprkey = hklm.OpenSubKey(@"SOFTWARE\BelneLia\APrSystem\" + lanroVexve + @"\aplus");
            if (aprkey != null)
            {
                string valRSys = Convert.ToString(aprkey.GetValue("asptop"));
                APRSYSXEQ = valRSys + @"\xeq";
                APPaths.Add(APRSYSXEQ);
            }

            aprkey = hklm.OpenSubKey(@"SOFTWARE\BelneLia\LanroVex\" + lanroVexve + @"\aplus");
            if (aprkey != null)
            {
                string valLANROVEX = Convert.ToString(aprkey.GetValue("asptop"));
                APLUSXEQ = valLANROVEX + @"\xeq";
                // Skipped when already present, so two installs sharing one asptop add one Path
                // entry.
                if (!APPaths.Contains(APLUSXEQ))
                    APPaths.Add(APLUSXEQ);
            }

            aprkey = hklm.OpenSubKey(@"SOFTWARE\BelneLia\OOMF\" + lanroVexve);
            if (aprkey != null)
            {
                string valOOMF = Convert.ToString(aprkey.GetValue("OOMFTOP"));
                OOMFXEQ = valOOMF + @"\xeq";
                if (!APPaths.Contains(OOMFXEQ))
                    APPaths.Add(OOMFXEQ);
            }
        }

        /// <summary>
        /// If a calculator with this ID already exists the user is asked first; answering No sets
        /// cancel and returns null with nothing changed. Otherwise the calculator is removed and
        /// recreated, so no inputs from an earlier deployment carry over. Its method is set to "2"
        /// and its file to SAVETONN, so SAVETONN must be set before this call.
        /// </summary>
        public string AddCalculator(String calculatorID, out bool cancel)
        {
            cancel = false;
            var calculators = CxsConverter.ValueToStringArray(CxsCaseHelper.MyDataProvider.BatchGet(calculatorPath, "child_ids", null));
            if (calculators != null && calculators.Contains(calculatorID))
                if (System.Windows.MessageBox.Show(ApwnResources.AlreadyDeployed, ApwnResources.AlreadyDeployedTitle, MessageBoxButton.YesNo).Equals(MessageBoxResult.No))
                {
                    cancel = true;
                    return null;
                }
            CalculatorID = calculatorID;
            // The DeleteChild result is ignored; only the InsertChild error is returned to the
            // caller.
            SetCalculatorActivity(calculatorID, InvokeAction.DeleteChild);
            CxvActionResult result = SetCalculatorActivity(calculatorID, InvokeAction.InsertChild);
            String path = calculatorPath+ "." + calculatorID;
            MMViewModel viewmodel = _container.Resolve<MMViewModel>();
            ApwnDocument document = (_application as IApwnApplication).ActiveDocument as ApwnDocument;
            CxsCase _case = document.Case;
            _case.BatchSet(path + ".Input.METHOD",    "value",null, "2");
            _case.BatchSet(path + ".Input.FNN_FILE",  "value", null, SAVETONN);
            return result.Error;
        }

        /// <summary>
        /// Calculator actions, turned into the action names that InvokeAction expects through the
        /// actions table.
        /// </summary>
        private enum InvokeAction
        {
            HideChild,
            RevealChild,
            DeleteChild,
            InsertChild
        }

        Dictionary<InvokeAction, String> actions = new Dictionary<InvokeAction, string>() 
        {
            { InvokeAction.HideChild,   "HideChild"   },
            { InvokeAction.RevealChild, "RevealChild" },
            { InvokeAction.DeleteChild, "DeleteChild" },
            { InvokeAction.InsertChild, "InsertChild" }
        };

        /// <summary>
        /// Parent node of every calculator; the calculator paths used elsewhere are this value plus
        /// "." and the calculator ID.
        /// </summary>
        String calculatorPath = @"Top.appModel.Flowsheeting Options.Calculator";

        /// <summary>
        /// Every value of InvokeAction has an entry in the actions table, so the lookup cannot
        /// miss.
        /// </summary>
        private CxvActionResult SetCalculatorActivity(String calculatorID, InvokeAction action)
        {
            return CxsCaseHelper.MyDataProvider.InvokeAction(calculatorPath, actions[action], false, calculatorID);
        }

        /// <summary>
        /// Same pattern as the train-set version, but under the current CalculatorID. Read
        /// variables also clear WRITE_VAR.#0 and record defVarName at READ_VAR.#index, and limits
        /// and description are written only when present. index advances on success or on a failed
        /// write, but not when the parse fails.
        /// </summary>
        public string AddAccessibleVariableToCalculator(ref string defVarName,
                                              string CXSPath,
                                              bool  isReadVar,
                                              int   physicalType,
                                              string units,
                                              double lowerLimit,
                                              double upperLimit,
                                              string description,
                                              ref int index)

        {
            MMViewModel viewmodel = _container.Resolve<MMViewModel>();
            ApwnDocument document = (_application as IApwnApplication).ActiveDocument as ApwnDocument;
            bool result = false;
            String path = calculatorPath + "." + CalculatorID;
            viewmodel.SpecifiedMainPath = path;
            CxsCase _case = document.Case;
            if (viewmodel.SMVariableAccessingParse2(CXSPath, VarAcessType.Accessible, ref result, ref defVarName))
            {
                try
                {
                    if (physicalType != 44)
                    {
                        string unitsString = _container.Resolve<IAdbUnitsProvider>().GetUnitsRowName(physicalType);
                        _case.BatchSet(path + ".Input.FVN_PHYS_QTY.#" + index, "value", null, unitsString);
                        if (!String.IsNullOrEmpty(units))
                            _case.BatchSet(path + ".Input.FVN_UOM.#" + index, "value", null, units);
                    }
                    // READ_VAR takes defVarName after the parse call, so any name change that call
                    // made is what gets recorded.
                    if (isReadVar)
                    {
                        _case.BatchSet(path + ".Input.WRITE_VAR.#0", "value", null, null);
                        _case.BatchSet(path + ".Input.READ_VAR.#" + index, "value", null, defVarName);
                    }
                    // A limit of ±1E+35 counts as absent and is not written; see IsNotMissing.
                    if (IsNotMissing(lowerLimit))
                        _case.BatchSet(path + ".Input.FVN_LOWER_VA.#" + index, "value", null, lowerLimit);
                    if (IsNotMissing(upperLimit))
                        _case.BatchSet(path + ".Input.FVN_UPPER_VA.#" + index, "value", null, upperLimit);
                    if (!String.IsNullOrEmpty(description))
                        _case.BatchSet(path + ".Input.FVN_NN_DESCR.#" + index, "value", null, description);
                    index++;
                }
                catch
                {
                    index++;
                    return "BatchSet Failed for variable " + CXSPath;
                }
            }
            else
                return "Failed to create accessible variable " + CXSPath;
            return null;
        }

        /// <summary>
        /// Returns false for null, 1E+35 and -1E+35, and true for any other value; double arguments
        /// convert to double? implicitly.
        /// </summary>
        private bool IsNotMissing(double? val)
        {
            return !(val == null || val == 1E+35 || val == -1E+35);
        }

        /// <summary>
        /// Returns the smallest positive parameter number not yet in use and reserves it. On the
        /// first call the used numbers are read from an export of the active document; later calls
        /// use the cached list. Example: exported lines "DEFINE X PARAMETER 1" and "DEFINE Y
        /// PARAMETER 3" give {1, 3}, so calls return 2, then 4, then 5.
        /// </summary>
        public int GetNextParameterNumber()
        {
            int rval;
            if (myList == null)
            {
                myList = new List<int>();
                // The first eight characters of a random file name make a unique base name in the
                // temp folder; the exported file is then looked for at that path plus ".inp".
                string tempPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName().Substring(0, 8));
                ((_application as IApwnApplication).ActiveDocument as ApwnDocument).Export(4, tempPath, "");
                tempPath = tempPath + ".inp";
                if (File.Exists(tempPath))
                {
                    try
                    {
                        string[] lines = File.ReadAllLines(tempPath);
                        foreach (var line in lines)
                        {
                            if (!String.IsNullOrEmpty(line))
                            {
                                string upperLine = line.ToUpper();
                                // Lines beginning with ";", "C" or "F" are skipped; the test runs
                                // on the untrimmed line, so indented lines are always checked for
                                // PARAMETER.
                                if (!upperLine.StartsWith(";") && !upperLine.StartsWith("C") && !upperLine.StartsWith("F") && upperLine.Contains("PARAMETER"))
                                {
                                    List<string> parms = upperLine.Split(splitchars).ToList();
                                    parms = parms.Where(s => { return !String.IsNullOrEmpty(s); }).ToList();
                                    int index = parms.IndexOf("PARAMETER");
                                    // PARAMETER must follow at least one token and have a token
                                    // after it; the token after it is taken as the number.
                                    if (index > 0 && parms.Count >= index + 2)
                                    {
                                        try
                                        {
                                            // A non-numeric token after PARAMETER throws and is
                                            // ignored, so that line adds nothing.
                                            int parm = Convert.ToInt32(parms[index + 1]);
                                            if (!myList.Contains(parm))
                                                myList.Add(parm);
                                        }
                                        catch { }
                                    }
                                }
                            }
                        }
                    }
                    catch
                    {
                        // A read failure returns 1 without reserving it; myList stays the empty
                        // list created above.
                        return 1;
                    }
                    File.Delete(tempPath);
                }
            }
            rval = 1;

            // Scans upward from 1, so numbers freed in gaps are reused before higher ones.
            for (int i = 1; i < 99999999; i++)
            {
                if (!myList.Contains(i))
                {
                    myList.Add(i);
                    rval = i;
                    break;
                }
            }
            return rval;
        }

        /// <summary>
        /// Adds a PARAMETER variable to the current calculator at slot index. index is advanced
        /// right after the type is written, and every later write uses index - 1, so all entries of
        /// this variable share the original slot. If the first write throws, index is unchanged; a
        /// later failure still leaves it advanced.
        /// </summary>
        public string AddParamToCalculator(TaggedVariable variable, int nextparm, ref int index)
        {
            MMViewModel viewmodel = _container.Resolve<MMViewModel>();
            ApwnDocument document = (_application as IApwnApplication).ActiveDocument as ApwnDocument;
            CxsCase _case = document.Case;

            String path = calculatorPath + "." + CalculatorID;
            try
            {
                // This entry is keyed by the variable name, not by position as the other entries
                // are.
                _case.BatchSet(path + ".Input.FVN_VARTYPE." + variable.Name, "value", null, "PARAMETER");
                index++;
                _case.BatchSet(path + ".Input.FVN_PARAMNO.#" + (index - 1), "value", null, nextparm.ToString());
                // Type 44 skips the units entries, as in the accessible-variable methods.
                if (HelperFuncs.Fnduntrow(variable.UnitType) != 44)
                {
                    string unitsString = _container.Resolve<IAdbUnitsProvider>().GetUnitsRowName(HelperFuncs.Fnduntrow(variable.UnitType));
                    _case.BatchSet(path + ".Input.FVN_PHYS_QTY.#" + (index - 1), "value", null, unitsString);
                    if (!String.IsNullOrEmpty(variable.Units))
                        _case.BatchSet(path + ".Input.FVN_UOM.#" + (index - 1), "value", null, variable.Units);
                }
                if (variable.IsInput)
                {
                    _case.BatchSet(path + ".Input.WRITE_VAR.#0", "value", null, null);
                    _case.BatchSet(path + ".Input.READ_VAR.#" + (index - 1), "value", null, variable.Name);
                }
                if (IsNotMissing(variable.LowerLimit))
                    _case.BatchSet(path + ".Input.FVN_LOWER_VA.#" + (index - 1), "value", null, variable.LowerLimit);
                if (IsNotMissing(variable.UpperLimit))
                    _case.BatchSet(path + ".Input.FVN_UPPER_VA.#" + (index - 1), "value", null, variable.UpperLimit);
                if (!String.IsNullOrEmpty(variable.Description))
                    _case.BatchSet(path + ".Input.FVN_NN_DESCR.#" + (index - 1), "value", null, variable.Description);
            }
            catch
            {
                return "Failed to create PARAMETER in Calculator " + CalculatorID;
            }
            return null;
        }

        public string DeleteTrainSet(String trainSetID)
        {
            return CxsCaseHelper.MyDataProvider.InvokeAction("Top.appModel.Train-Set", "DeleteChild",false,trainSetID).Error;
        }

        public string DeleteCalculator(String calculatorID)
        {
            return SetCalculatorActivity(calculatorID, InvokeAction.DeleteChild).Error;
        }

        /// <summary>
        /// Creates a new randomly named folder under the system temp path; on failure
        /// WorkingDirectory is set to null so later calls report it as missing.
        /// </summary>
        public string CreateWorkingDirectory()
        {
            try
            {
                string tempPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
                Directory.CreateDirectory(tempPath);
                WorkingDirectory = tempPath;
            }
            catch
            {
                WorkingDirectory = null;
                return "An error occurred trying to create the temporary directory";
            }
            return null;
        }

        /// <summary>
        /// WorkingDirectory is cleared only after a successful delete, so a failed delete can be
        /// retried with the same path.
        /// </summary>
        public string DeleteWorkingDirectory()
        {
            if (WorkingDirectory == null)
                return "Working Directory is null";
            try
            {
                DeleteDirectory(WorkingDirectory);
                WorkingDirectory = null;
            }
            catch
            {
                return "An error occurred deleting the working directory";
            }
            return null;
        }

        /// <summary>
        /// Exports the document into the working directory under RUNIDEXC and runs aspen.exe on it,
        /// blocking until it exits. SetPaths must have run, since APLUSXEQ and APPaths come from
        /// it.
        /// </summary>
        public string RunAspen()
        {
            if (RUNIDEXC == null)
                return "RUNIDEXC is null";

            if (WorkingDirectory == null)
                return "Working Directory is null";

            // The AIModelName calculator is hidden only while the document is exported, so that
            // export is written with it hidden and it is shown again afterwards.
            SetCalculatorActivity(AIModelName, InvokeAction.HideChild);
            ((_application as IApwnApplication).ActiveDocument as ApwnDocument).Export(4, WorkingDirectory + "\\" + RUNIDEXC, "");
            SetCalculatorActivity(AIModelName, InvokeAction.RevealChild);

            // With RUNIDEXC "run1" and a dlopt file the arguments become " run1 run1 /dlopt="…"
            // /uniqueappid=EmbeddedAI:<date string> /embeddedai".
            String arguments = " " + RUNIDEXC + " " + RUNIDEXC;

            if (!String.IsNullOrEmpty(DloptFile))
                arguments += " /dlopt=\"" + DloptFile + "\"";

            arguments += " /uniqueappid=EmbeddedAI:" + APT.HelperFuncs.GenerateDateString() + " /embeddedai";

            String rval = null;
            APTerminalOutput = new List<string>();
            try
            {
                LanroVexProcess = new Process();

                ProcessStartInfo startInfo = new ProcessStartInfo()
                {
                    UseShellExecute             = false,                    
                    RedirectStandardOutput      = true,
                    CreateNoWindow              = true,
                    RedirectStandardError       = true,
                    FileName                    = APLUSXEQ + "\\aspen.exe",
                    Arguments                   = arguments,
                    WorkingDirectory            = WorkingDirectory,
                };
                // Adds the install xeq folders to the child's Path without changing this process's
                // own environment.
                startInfo.EnvironmentVariables["Path"] = StartinfoPath(startInfo.EnvironmentVariables["Path"], APPaths);
                LanroVexProcess.StartInfo = startInfo;
                if (APOutputHandler != null)
                    LanroVexProcess.OutputDataReceived += APOutputHandler.Invoke;
                LanroVexProcess.Start();
                // Both redirected streams are read asynchronously from here on; standard error is
                // read even though no handler is attached to it.
                LanroVexProcess.BeginOutputReadLine();
                LanroVexProcess.BeginErrorReadLine();
                // Blocks until the simulator exits, so call this off the UI thread. KillLanroVex
                // is the only way to end it early.
                LanroVexProcess.WaitForExit();
                LanroVexProcess.Close();
            }
            catch 
            {
                rval = "An exception was thrown running MergeNN";
            }
            return rval;
        }

        public string RunMergeNN()
        {
            if (WorkingDirectory == null)
                return "Working Directory is null";

            // Called with -35 and then -38 before every MergeNN start.
            SimHelper.SimBndopt(-35);
            SimHelper.SimBndopt(-38);
            // Reset first so MergeNNStatus reads 0 until the new process has actually started.
            MergeNNProcessStarted = false;
            MergeNNProcessExited = false;
            MergeNNExitCode = null;
            string rval = null;
            MergeNNTerminalOutput = new List<string>();
            try
            {
                MergeNNProcess = new Process();

                // With AIModelName "Reactor" the arguments are "-xEmbeddedAI:<date string>
                // ReactorConfig.cfg", which MergeNN resolves in the working directory, so
                // DumpCFGFile must have written that file first.
                string cfgarg = "-x" + "EmbeddedAI:" + APT.HelperFuncs.GenerateDateString() + " " + cfgFileName;
                ProcessStartInfo startInfo = new ProcessStartInfo()
                {
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    CreateNoWindow = true,
                    RedirectStandardError = true,
                    FileName = APRSYSXEQ + "\\MergeNN.exe",
                    Arguments = cfgarg,
                    WorkingDirectory = WorkingDirectory
                };
                startInfo.EnvironmentVariables["Path"] = StartinfoPath(startInfo.EnvironmentVariables["Path"], APPaths);
                MergeNNProcess.StartInfo = startInfo;
                // Needed for the Exited event to fire, which is what sets MergeNNProcessExited.
                MergeNNProcess.EnableRaisingEvents = true;
                if (MergeNNOutputHandler != null)
                    MergeNNProcess.OutputDataReceived += MergeNNOutputHandler.Invoke;

                MergeNNProcess.Exited += MergeNNExitHandler;

                MergeNNProcess.Start();
                // Set only once Start has returned, so a failure to start leaves MergeNNStatus at
                // 0.
                MergeNNProcessStarted = true;
                MergeNNProcess.BeginOutputReadLine();
                MergeNNProcess.BeginErrorReadLine();
                // Blocks the calling thread until MergeNN ends; KillMergeNN can be called from
                // another thread meanwhile.
                MergeNNProcess.WaitForExit();
            }
            catch
            {
                MergeNNProcessExited = true;
                rval = "An exception was thrown running MergeNN";
            }
            // ExitCode is read only for a started process, after WaitForExit has returned.
            if (MergeNNProcessStarted)
                MergeNNExitCode = MergeNNProcess.ExitCode;
            MergeNNProcess.Close();
            return rval;
        }

        /// <summary>
        /// Appends each folder unless the Path already contains it as a case-insensitive substring.
        /// Path "C:\A;C:\B" with ["c:\b", "D:\X"] gives "C:\A;C:\B;D:\X".
        /// </summary>
        private  string StartinfoPath(string path, List<string> pathsToAdd)
        {
            string myPath = path;
            foreach (var p in pathsToAdd)
            {
                if (!myPath.ToLower().Contains(p.ToLower()))
                    myPath += (";" + p);
            }
            return myPath;
        }

        /// <summary>
        /// Raised by the process when it exits, because EnableRaisingEvents is set; it only flips
        /// the flag that MergeNNStatus reads.
        /// </summary>
        private void MergeNNExitHandler(object sender, EventArgs e)
        {
            MergeNNProcessExited = true;
        }

        private bool MergeNNProcessStarted { get; set; }
        private bool MergeNNProcessExited { get; set; }

        /// <summary>
        /// Copies the top-level .obj files, overwriting existing ones, from the current directory
        /// into the working directory unless other folders are given. A failure stops the loop, and
        /// files already copied stay.
        /// </summary>
        public string CopyObjectFilesToWorkingDirectory(string from = null, string to = null)
        {
            try
            {
                from = from == null ? System.IO.Directory.GetCurrentDirectory() : from;
                to   = to   == null ? WorkingDirectory : to;

                string[] allFiles = System.IO.Directory.GetFiles(from, "*.obj", System.IO.SearchOption.TopDirectoryOnly);
                foreach (string srcPath in allFiles)
                {
                    string destPath = System.IO.Path.Combine(to, System.IO.Path.GetFileName(srcPath));
                    System.IO.File.Copy(srcPath, destPath, true);
                }
            }
            catch
            {
                return "An error occurred while copying a .obj file";
            }
            return null;
        }


        public string DumpCFGFile()
        {
            // Each placeholder maps to a getter, so values are read when the file is written, not
            // when the table is built. With string.Replace a null value removes the placeholder;
            // placeholders not in the table stay as they are.
            Dictionary<string, Func<string>> replacements = new Dictionary<string, Func<string>>()
            {
                { "%INPUTDATA%",   () =>  { return  INPUTDATA;       } },
                { "%OUTDESCDATA%", () =>  { return  OUTDESCDATA;     } },
                { "%GENOUTDATA%",  () =>  { return  GENOUTDATA;      } },
                { "%SAVETONN%",    () =>  { return  SAVETONN;        } },
                { "%INPUTNN%",     () =>  { return  INPUTNN;         } },
                { "%OUTPUTNN%",    () =>  { return  OUTPUTNN;        } },
                { "%INPUTEXC%",    () =>  { return  INPUTEXC;        } },
                { "%OUTPUTEXC%",   () =>  { return  OUTPUTEXC;       } },
                { "%RUNIDEXC%",    () =>  { return  RUNIDEXC;        } },
                { "%TRAINSETEXC%", () =>  { return  TRAINSETEXC;     } },
                { "%WORKINGDIR%",  () =>  { return  WorkingDirectory;} },
                { "%THREADS%",     () =>  { return  THREADS;         } },
                { "%CONVENTION%",  () =>  { return  CONVENTION;      } },
                { "%NTRAINVAR%",   () =>  { return  NTRAINVAR;       } },
                { "%TRAINFRAC%",   () =>  { return  TRAINFRAC;       } },
                { "%EPOCHS%",      () =>  { return  EPOCHS;          } },
                { "%LEARNRATE%",   () =>  { return  LEARNRATE;       } },
                { "%TRYLR%",       () =>  { return  TRYLR;           } },
                { "%BATCHSIZE%",   () =>  { return  BATCHSIZE;       } },
                { "%FITTYPE%",     () =>  { return  FITTYPE;         } },
                { "%FITSCALE%",    () =>  { return  FITSCALE;        } },
                { "%HUBERDELTA%",  () =>  { return  HUBERDELTA;      } },
                { "%CYCLES%",      () =>  { return  CYCLES;          } },
                { "%DECAYRATE%",   () =>  { return  DECAYRATE;       } },
                { "%RRSTOP%",      () =>  { return  RRSTOP;          } },
                { "%NSTOPS%",      () =>  { return  NSTOPS;          } },
                { "%LRMULT%",      () =>  { return  LRMULT;          } },
                { "%SHUFFLE%",     () =>  { return  SHUFFLE;         } },
                { "%VIPTRIAL%",    () =>  { return  VIPTRIAL;        } },
                { "%MOMENTUM%",    () =>  { return  MOMENTUM;        } },
                { "%BETA1%",       () =>  { return  BETA1;           } },
                { "%BETA2%",       () =>  { return  BETA2;           } },
                { "%EPS%",         () =>  { return  EPS;             } },
                { "%VALIDWEIGHT%", () =>  { return  ValidWeight;     } },
                { "%NUMTRY%",      () =>  { return  NumTry;          } },
                { "%TRYCYCLE%",    () =>  { return  TryCycle;        } },
                { "%LAYERS%",      () =>  { return  LAYERS;          } },
                { "%RESTORE%",     () =>  { return  RESTORE;         } },
                { "%RESTOREFROMNN%",() =>  { return RESTOREFROMNN;   } },
            };

            // Each byte of the embedded template becomes one char, so no multi-byte decoding takes
            // place.
            string fileContents = new string(BelneLia.LanroVex.Localization.Properties.Resources.MergeNN.Select(b => (char)b).ToArray());

            foreach (var replacement in replacements)
                fileContents = fileContents.Replace(replacement.Key, replacement.Value());

            try
            {
                // Written under cfgFileName, the same name RunMergeNN passes on the command line.
                System.IO.File.WriteAllText( WorkingDirectory + "\\" + cfgFileName, fileContents);
            }
            catch
            {
                return "An error occured writing the config file to the working directory";
            }
            return null;
        }

        /// <summary>
        /// Prepares a dlopt list for the simulator run: the list file named in the document is
        /// rewritten so every entry points into the working directory, and each listed file that
        /// exists is copied there. A missing or unset list is not an error; DloptFile is set to
        /// null and RunAspen then omits the option.
        /// </summary>
        public string SetupDllOpt()
        {
            if (WorkingDirectory == null)
                return "Working Directory is null";

            // The stored value may be wrapped in quotes; one leading and one trailing quote are
            // removed below.
            string rawDlopt = (string)((_application as IApwnApplication).ActiveDocument as ApwnDocument).Case.BatchGet("Top.Solver.Dlopt","value");

            String dllfilename = null;
            if (rawDlopt != null && rawDlopt.StartsWith("\""))
                rawDlopt = rawDlopt.Substring(1);

            if (string.IsNullOrEmpty(rawDlopt))
            {
                DloptFile = null;
                return null;
            }

            if (rawDlopt.EndsWith("\""))
                rawDlopt = rawDlopt.Substring(0, rawDlopt.Length - 1);

            if (string.IsNullOrEmpty(rawDlopt))
            {
                DloptFile = null;
                return null;
            }

            // A bare file name is resolved against the current directory; a name with a folder is
            // used as given.
            if (string.IsNullOrEmpty(Path.GetDirectoryName(rawDlopt)))
                dllfilename = System.IO.Directory.GetCurrentDirectory() + "\\" + rawDlopt;
            else
                dllfilename = rawDlopt;

            if (!File.Exists(dllfilename))
            {
                DloptFile = null;
                return null;
            }
            
            try
            {

                // The copy keeps the source file name, so an existing file of that name in the
                // working directory is replaced.
                DloptFile = WorkingDirectory + "\\" + Path.GetFileName(dllfilename);
                if (File.Exists(DloptFile))
                    File.Delete(DloptFile);

                List<string> newlines = new List<string>();
                ReferencedAssemblies = new List<string>();
                using (StreamReader reader = new StreamReader(dllfilename))
                {
                    string line;
                    while ((line=reader.ReadLine()) != null)
                    {
                        // Example: line "sub.dll" is kept as <current dir>\sub.dll in
                        // ReferencedAssemblies and rewritten as <working dir>\sub.dll in the new
                        // list.
                        if (String.IsNullOrEmpty(Path.GetDirectoryName(line)))
                            line = System.IO.Directory.GetCurrentDirectory() + "\\" + line;
                        ReferencedAssemblies.Add(line);
                        line = WorkingDirectory + "\\" + Path.GetFileName(line);
                        newlines.Add(line);
                    }
                }
                File.WriteAllLines(DloptFile, newlines);
                // Entries that do not exist are still written to the new list, but nothing is
                // copied for them.
                for (int i = 0; i < ReferencedAssemblies.Count; i++)
                {
                    if (File.Exists(ReferencedAssemblies[i]))
                    {
                        if (File.Exists(newlines[i]))
                            File.Delete(newlines[i]);
                        File.Copy(ReferencedAssemblies[i], newlines[i]);
                        // For a .dll whose matching .lib sits beside it, the .lib is copied too,
                        // under the same folder and renaming rule.
                        if (ReferencedAssemblies[i].EndsWith(".dll"))
                        {
                            String libFile = ReferencedAssemblies[i].Replace(".dll", ".lib");
                            if (File.Exists(libFile))
                            {
                                String newlibfile = newlines[i].Replace(".dll", ".lib");
                                if (File.Exists(newlibfile))
                                    File.Delete(newlibfile);
                                File.Copy(libFile, newlibfile);
                            }
                        }
                    }
                }
            }
            catch
            {
                return "Got an exception while setting up dlopt file";
            }
            return null;
        }

        /// <summary>
        /// Returns the lines of WorkingDirectory\&lt;GENOUTDATA name without
        /// extension&gt;-comp.csv, each ending in a newline; GENOUTDATA "out.dat" reads
        /// "out-comp.csv". A missing file gives an empty string.
        /// </summary>
        public string  GetResultsTable()
        {
            string mergeNNCSVFile = Path.Combine(WorkingDirectory, Path.GetFileNameWithoutExtension(GENOUTDATA) + "-comp.csv");
            StringBuilder builder = new StringBuilder();
            if (File.Exists(mergeNNCSVFile))
            {
                using (StreamReader reader = new StreamReader(mergeNNCSVFile))
                {
                    while (reader.Peek() >= 0)
                    {
                        builder.AppendLine(reader.ReadLine());
                    }
                }
            }
            return builder.ToString();
        }

        /// <summary>
        /// Ends the simulator and every process under it, children first; exceptions become the
        /// returned message.
        /// </summary>
        public string KillLanroVex()
        {
            try
            {
                KillProcessFamily(LanroVexProcess);
            }
            catch
            {
                return "An exception occurred closing the LanroVex process";
            }
            return null;
        }

        /// <summary>
        /// Does not end the process; it only creates a file named after the config with the
        /// extension "stop", such as "ReactorConfig.stop", in the working directory, if that file
        /// is not already there.
        /// </summary>
        public string KillMergeNN()
        {
            try
            {
                if (System.IO.Directory.Exists(WorkingDirectory))
                {
                    string cfgFile = WorkingDirectory + "\\" + cfgFileName;
                    cfgFile = Path.ChangeExtension(cfgFile, "stop");
                    if (!File.Exists(cfgFile))
                        File.WriteAllText(cfgFile, "Hello Sam!");
                }
            }
            catch
            {
                return "An exception occurred closing the MergeNN process";
            }
            return null;
        }

        /// <summary>
        /// Tries a recursive delete first. On an IOException or UnauthorizedAccessException it
        /// switches to manual mode: it waits for MergeNN processes, deletes files one by one,
        /// recurses into subfolders, then removes the folder. Exceptions raised in manual mode
        /// reach the caller.
        /// </summary>
        private static void DeleteDirectory(string dirName, bool manually = false)
        {
            if (manually)
            {
                // At most five rounds of 2 s. The process list is taken before the sleep, so the
                // break comes only after a pause and manual mode always waits at least 2 s.
                for (int i = 0; i < 5; i++)
                {
                    Process[] activeProcesses = Process.GetProcessesByName("MergeNN");
                    System.Threading.Thread.Sleep(2000);
                    if (activeProcesses.Length == 0)
                        break;
                }
                foreach (string f in Directory.GetFiles(dirName, "*.*", SearchOption.TopDirectoryOnly))
                {
                    File.Delete(f);
                }
                // Subfolders recurse in normal mode, so each gets its own recursive delete and its
                // own fallback.
                foreach (string d in Directory.GetDirectories(dirName))
                {
                    DeleteDirectory(d);
                }

                Directory.Delete(dirName);
                return;
            }
            try
            {
                Directory.Delete(dirName, true);
            }
            catch (IOException)
            {
                DeleteDirectory(dirName, true);
            }
            catch (UnauthorizedAccessException)
            {
                DeleteDirectory(dirName, true);
            }
        }

        /// <summary>
        /// Kills a process tree depth first: children found by parent ID are killed before their
        /// parent. A null process, or one that has already exited, is left alone.
        /// </summary>
        private static void KillProcessFamily(Process process)
        {
            if (process != null)
            {
                if (!process.HasExited && process.Id != 0)
                {
                    // WMI lists the processes whose parent ID matches, giving each child's
                    // ProcessID.
                    ManagementObjectSearcher mos = new ManagementObjectSearcher("Select * From Win32_Process Where ParentProcessID=" + process.Id);
                    ManagementObjectCollection moc = mos.Get();
                    foreach (var o in moc)
                        KillProcessFamily(Process.GetProcessById(Convert.ToInt32(((ManagementObject)o)["ProcessID"])));
                    process.Kill();
                }
            }
        }

    }
}
