/*
 * Wraps an APTrainModel so that a neural-network training run can be configured, run as two
 * external steps, stopped, deployed and archived. Initialize must come first. It builds a new
 * train model, adds the "cxs:" prefix to variable paths and registers the variables. It rewrites
 * the CSV header, writes the data and output-description files into the working directory, and
 * copies every network setting into the model as invariant-culture strings. BeginTrain then runs
 * TrainingThreadFunc on a task, which runs RunAspen and then RunMergeNN and raises message and
 * completion events, while StopTrain uses the shared flags to stop the run. Output lines from both
 * processes come back through handlers that store them, echo them to the control panel and parse
 * training progress.
 */
using BelneLia.LanroVex.AddInContracts;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.UnmanagedWrapper;
using BelneLia.Visualisation.CommonShell;
using Microsoft.Practices.Unity;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace BelneLia.LanroVex.Modules.EmbeddedAI
{
    /// <summary>
    /// A class to model the interface between SimDLL and LanroVex (APAddin). The APAddin talks to this class which talks to the
    /// model interface to SimDLL.
    /// </summary>
    public class APAIModel : IAIModel
    {

        //the AI model interface we use to talk to SimDLL
        private APTrainModel _model = null;

        /// <summary>
        /// True only while RunAspen is in progress on the training task, so StopTrain knows to kill
        /// that process.
        /// </summary>
        private bool _isRunningAspen;
        /// <summary>
        /// True only while RunMergeNN is in progress on the training task, so StopTrain knows to
        /// kill that process.
        /// </summary>
        private bool _isRunningMergeNN;
        /// <summary>
        /// Set by StopTrain. TrainingThreadFunc checks it before and after the first external step
        /// and reports STOPPED instead of going on.
        /// </summary>
        private bool _stoppedByUser;

        /// <summary>
        /// Used to build each APTrainModel and to resolve the application and simulation view model
        /// when they are needed.
        /// </summary>
        private IUnityContainer _container;

        /// <summary>
        /// Handed to each new APTrainModel created by Initialize.
        /// </summary>
        private IShellApplication _application;

        /// <summary>
        /// An event triggered working thread completed its task of updating yield model and it
        /// notify main thread to update connected models.
        /// </summary>

        #region Events

        public event EventHandler<TrainingResultStatus> TrainingCompleted;

        /// <summary>
        /// Raised to give progress on an iteration
        /// </summary>
        public event EventHandler<NNIterationStepEventArgs> NNIterationStepEvent;

        /// <summary>
        /// Raised to display a message to the user
        /// </summary>
        public event EventHandler<string> TrainingMessageEvent;

        /// <summary>
        /// Raised when AI Model's license is checked
        /// </summary>
        public event EventHandler<AILicenseCheckedEventArgs> AILicenseCheckedEvent;

        #endregion


        /// <summary>
        /// A reference to the APTrainModel which talks to SimDLL.
        /// </summary>
        public ITrainModel Model
        {
            // Null until Initialize has run.
            get { return _model; }
        }

        /// <summary>
        /// Raw output lines of the RunAspen step, replaced by an empty list on each Initialize.
        /// </summary>
        List<string> APTerminalOutput;
        /// <summary>
        /// Raw output lines of the RunMergeNN step, replaced by an empty list on each Initialize.
        /// </summary>
        List<string> MergeNNTerminalOutput;

        /// <summary>
        /// Set this before Initialize, which uses it to name the train set and the working files;
        /// for example "Yield" gives "YieldData.csv", "YieldOutdesc.csv" and "YieldResults.csv".
        /// </summary>
        public string ModelName { get; set; }

        /// <summary>
        /// Only stores the services; no train model exists until Initialize is called.
        /// </summary>
        public APAIModel(IUnityContainer container, IShellApplication application)
        {
            _container = container;
            _application = application;
        }

        /// <summary>
        /// Passes the call to the train model, so Initialize must have run first.
        /// </summary>
        public string GetResultsTable()
        {
            return _model.GetResultsTable();
        }

        /// <summary>
        /// Initialize the model.
        /// </summary>
        /// <param name="csvConditionedData">The conditioned data as a string containing a csv file.</param>
        /// <param name="taggedVariableDictionary">A list of all the known variables to 
        /// the AI engine, each with its own location in the flowsheet.</param>
        /// <param name="trainedVariables">The nominated trained variables each with its control range </param>
        /// <param name="nnConfig">The neural network configuration </param>
        /// <param name="fnnFileName">filename of FNN to load if calculator is restarting optimization</param>
        public void Initialize(string csvConditionedData, Dictionary<string, TaggedVariable> taggedVariableDictionary,
            IEnumerable<TrainedVariable> trainedVariables, NeuralNetworkConfiguration nnConfig, String fnnFileName = null)
        {
            // A new train model on each call, so calling Initialize again drops earlier settings
            // and output handlers.
            _model = new APTrainModel(_container, _application) {AIModelName = ModelName};

            // Paths get the "cxs:" prefix before any variable is registered, so the train set
            // always sees them in one form.
            foreach (var v in taggedVariableDictionary.Values)
            {
                v.CxsPath = UnifyCxsPath(v.CxsPath);
            }
            foreach (var tv in trainedVariables)
            {
                tv.CxsPath = UnifyCxsPath(tv.CxsPath);
            }
            // The train set must exist before variables are added to it on the next line.
            _model.CreateTrainSet(ModelName);

            // This also fills in each variable's Name, which the header rewrite below depends on.
            AddAccessibleVariablesToTrainModel(_model, taggedVariableDictionary, trainedVariables);

            // Rewrites each column name of the header line that is a dictionary key to the
            // variable's Name, so the data columns match the names registered on the train set.
            // Only whole names are matched, so a key inside another key or in a data value stays.
            int headerLength = csvConditionedData.IndexOfAny(new[] { '\r', '\n' });
            // With no line break the whole string is treated as the header, and there are no data
            // rows.
            if (headerLength < 0)
                headerLength = csvConditionedData.Length;
            string[] columns = csvConditionedData.Substring(0, headerLength).Split(',');
            foreach (var kv in taggedVariableDictionary)
            {
                for (int i = 0; i < columns.Length; i++)
                {
                    // Trimming quotes lets a quoted column match too; Replace then keeps the
                    // quotes, so "\"P2\"" becomes "\"PRESS\"" for key P2 named PRESS.
                    if (columns[i].Trim('"') == kv.Key)
                        columns[i] = columns[i].Replace(kv.Key, kv.Value.Name);
                }
            }
            // The remainder starts at the line break, so the data rows are kept unchanged; header
            // "T1,P2" with names TEMP and PRESS becomes "TEMP,PRESS".
            csvConditionedData = string.Join(",", columns) + csvConditionedData.Substring(headerLength);

            // The working directory has to exist before the CSV files below are written into it.
            _model.CreateWorkingDirectory();
            _model.SetupDllOpt();

            // These names are relative to the working directory; CopyOutputFiles later looks files
            // up under the same names.
            _model.INPUTDATA = ModelName + "Data.csv";
            _model.OUTDESCDATA = ModelName + "Outdesc.csv";
            GenerateConditionedCsvFile(Path.Combine(_model.WorkingDirectory, _model.INPUTDATA), csvConditionedData);
            GenerateTrainedVariablesCsvFile(Path.Combine(_model.WorkingDirectory, _model.OUTDESCDATA), trainedVariables);
            _model.GENOUTDATA = ModelName + "Results.csv";

            IApwnApplication tormedorApplication = _container.Resolve<IApwnApplication>();
            // The case name is the active document's case file name without its extension.
            string caseName = Path.GetFileNameWithoutExtension(tormedorApplication.ActiveDocument.Case.CaseFileName);
            if (string.IsNullOrEmpty(fnnFileName))
            {
                // Default network file name: case "Plant", ModelName "Yield" and working directory
                // ".../Run1" give "Plant_Yield_Run1.fnn".
                _model.SAVETONN = caseName + "_" + ModelName + "_" + 
                    Path.ChangeExtension(Path.GetFileName(_model.WorkingDirectory), ".fnn");
            }
            else
            {
                _model.SAVETONN = fnnFileName;
            }

            _model.RUNIDEXC = ModelName + "Input";
            _model.TRAINSETEXC = ModelName;
            // Parallel computing chooses both the thread count ("999" or "0") and the convention
            // ("COM" or "Fortran") together.
            _model.THREADS = nnConfig.ParallelComputing ? "999" : "0";
            _model.CONVENTION = nnConfig.ParallelComputing ? "COM" : "Fortran";
            // Invariant culture keeps a decimal point in every number, so 0.001 is written as
            // "0.001" whatever the user's locale.
            _model.TRAINFRAC = nnConfig.TrainingSetFraction.ToString(CultureInfo.InvariantCulture);
            _model.EPOCHS = nnConfig.NumberOfEpochs.ToString(CultureInfo.InvariantCulture);
            _model.LEARNRATE = nnConfig.LearningRate.ToString(CultureInfo.InvariantCulture);
            // Booleans become "1" or "0" flags.
            _model.TRYLR = nnConfig.AdaptiveLearningRate ? "1" : "0";
            _model.BATCHSIZE = nnConfig.BatchSize.ToString(CultureInfo.InvariantCulture);
            _model.FITTYPE = ((int) nnConfig.FitType).ToString(CultureInfo.InvariantCulture);
            _model.FITSCALE = nnConfig.FitScale ? "1" : "0";
            _model.HUBERDELTA = nnConfig.HuberDelta.ToString(CultureInfo.InvariantCulture);
            _model.CYCLES = nnConfig.Cycles.ToString(CultureInfo.InvariantCulture);
            _model.DECAYRATE = nnConfig.DecayRate.ToString(CultureInfo.InvariantCulture);
            _model.RRSTOP = nnConfig.RRStop.ToString(CultureInfo.InvariantCulture);
            _model.NSTOPS = nnConfig.NumberOfStopsToTerminate.ToString(CultureInfo.InvariantCulture);
            _model.LRMULT = nnConfig.LRMultiplier.ToString(CultureInfo.InvariantCulture);
            _model.SHUFFLE = nnConfig.ShuffleTrainingSetOnEachPass ? "1" : "0";
            _model.VIPTRIAL = nnConfig.VIPTrials.ToString(CultureInfo.InvariantCulture);
            _model.MOMENTUM = nnConfig.Momentum.ToString(CultureInfo.InvariantCulture);
            _model.BETA1 = nnConfig.AdamBeta1.ToString(CultureInfo.InvariantCulture);
            _model.BETA2 = nnConfig.AdamBeta2.ToString(CultureInfo.InvariantCulture);
            _model.EPS = nnConfig.AdamEps.ToString(CultureInfo.InvariantCulture);

            _model.ValidWeight = nnConfig.ValidWeight.ToString(CultureInfo.InvariantCulture);
            _model.NumTry = nnConfig.NumTry.ToString(CultureInfo.InvariantCulture);
            _model.TryCycle = nnConfig.TryCycle.ToString(CultureInfo.InvariantCulture);

            _model.SetPaths();

            // Multi-line layer description built by GetNNLayerString.
            _model.LAYERS = GetNNLayerString(nnConfig);

            // A restart from the last network happens only if it was asked for, a file name is set
            // and that file exists; otherwise the fresh-start values are used.
            if (nnConfig.StartOption == StartOption.ImproveLastRun
                && !string.IsNullOrEmpty(nnConfig.FnnFileForLastRun)
                && File.Exists(nnConfig.FnnFileForLastRun) )
            {
                // continue previous run...
                CopyFileToWorkingDirectory(nnConfig.FnnFileForLastRun);
                // The file has just been copied into the working directory, so only its bare file
                // name is stored. The two RESTORE values differ only by the leading ';'.
                _model.RESTORE = "   Restore";
                _model.RESTOREFROMNN = Path.GetFileName(nnConfig.FnnFileForLastRun);
            }
            else
            {
                _model.RESTORE = ";   Restore";
                _model.RESTOREFROMNN = "CalcPREEXP.fnn";
            }

            // Fresh buffers and handlers are wired up so that output from both processes is
            // captured for this run.
            APTerminalOutput = new List<string>();
            MergeNNTerminalOutput = new List<string>();
            _model.APOutputHandler = APOutputHandler;
            _model.MergeNNOutputHandler = MergeNNOutputHandler;
        }

        /// <summary>
        /// Gets the nn layer string.
        /// </summary>
        /// <param name="nnConfig">The nn config.</param>
        /// <returns>configuration</returns>
        private string GetNNLayerString(NeuralNetworkConfiguration nnConfig)
        {
            // Example: one hidden layer of 8 Threshold neurons with parameter 0.5 and two
            // Threshold output neurons with parameter 1 give "nLayer 2", "   Layer 8 Threshold
            // 0.5" and "   Layer 2 Threshold 1 Threshold 1".
            StringBuilder nnLayerString = new StringBuilder();
            // The count covers the output layer as well, so two hidden layers give "nLayer 3".
            int numLayers = nnConfig.HiddenLayers.Count()+1; //hidden layers plus output layer
            nnLayerString.AppendLine(String.Format("nLayer {0}", numLayers));
            foreach (NNHiddenLayer hiddenLayer in nnConfig.HiddenLayers)
            {
                // Only the Threshold function carries a parameter; other functions are written by
                // their enum name alone.
                if (hiddenLayer.ActivationFunction == ActivationFunction.Threshold)
                {
                    nnLayerString.AppendLine(String.Format("   Layer {0} {1} {2}",
                                                           hiddenLayer.NumberOfNeurons,
                                                           hiddenLayer.ActivationFunction,
                                                           hiddenLayer.ActivationParameter.ToString(
                                                               CultureInfo.InvariantCulture)));
                }
                else
                {
                    nnLayerString.AppendLine(String.Format("   Layer {0} {1}",
                                                            hiddenLayer.NumberOfNeurons,
                                                            hiddenLayer.ActivationFunction));
                }
            }
            // The output layer is written on one line with no trailing newline: its neuron count,
            // then each neuron's function in turn.
            nnLayerString.Append(String.Format("   Layer {0}", nnConfig.OutputLayer.Neurons.Count()));
            foreach (NNOutputLayerNeuron outputNeuron in nnConfig.OutputLayer.Neurons)
            {
                nnLayerString.Append(String.Format(" {0}", outputNeuron.ActivationFunction));
                if (outputNeuron.ActivationFunction == ActivationFunction.Threshold)
                {
                    nnLayerString.Append(" " +
                                         outputNeuron.ActivationParameter.ToString(CultureInfo.InvariantCulture));
                }
            }
            return nnLayerString.ToString();
        }

        // Snapshot FNN file to MergeNN file dir
        private void CopyFNNToMergeNNFilesDirectory(string sourceDir)
        {
            // mergeNN files directory
            string mergeNNDir = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\" + "BelneLia" + "\\" + "AIModeling" + "\\" + "MergeNNFiles";
            // The snapshot folder under local application data is created on first use.
            if (!Directory.Exists(mergeNNDir))
            {
                Directory.CreateDirectory(mergeNNDir);
            }

            // Uses the SAVETONN name set by Initialize, so Initialize must have run.
            string source = Path.Combine(sourceDir, _model.SAVETONN);
            string dest = Path.Combine(mergeNNDir, _model.SAVETONN);
            try
            {
                // An existing snapshot with the same name is kept rather than overwritten, and a
                // missing source is skipped without any message.
                if (File.Exists(source) && (!File.Exists(dest)))
                {
                    File.Copy(source, dest, false);
                }
            }
            catch
            {
                // A copy failure is shown to the user and not thrown, so training or deployment
                // still finishes.
                MMMessageBox.Show(String.Format("An error occurred while copying {0} from directory {1} to directory {2}", 
                    _model.SAVETONN,
                    sourceDir,
                    mergeNNDir));
            }
        }

        /// <summary>
        /// Tell SimDLL to start the training/validation/test neural networks
        /// using the supplied training set.
        /// </summary>
        public void BeginTrain()
        {

            // This version is running in a task thread which is issuing the events
            Task thread = new Task(TrainingThreadFunc);
            // Returns at once. Every event of the run is raised on the task's thread, so
            // subscribers run there.
            thread.Start();
        }

        public void TrainingThreadFunc()
        {
            // Handlers are read once here, so subscriptions made after the run starts get none of
            // this run's events.
            var trainingCompleted = TrainingCompleted;
            var terminalOutputChanged = TrainingMessageEvent;

            if (terminalOutputChanged != null)
            {
                terminalOutputChanged(this, "Configuring neural network …");
            }

            // The object files and the config file must be in the working directory before either
            // process is run.
            _model.CopyObjectFilesToWorkingDirectory();
            _model.DumpCFGFile();

            int trainCompletedStatus = _model.MergeNNStatus;

            // A stop requested before the first process starts ends the run with STOPPED.
            if (_stoppedByUser)
            {
                if (trainingCompleted != null)
                {
                    trainingCompleted(this, TrainingResultStatus.STOPPED);
                }
                return;
            }

            // The flag covers only the RunAspen call, so StopTrain kills this process only while
            // the call is in progress.
            _isRunningAspen = true;
            // Call LanroVex
            _model.RunAspen();
            _isRunningAspen = false;

            trainCompletedStatus = _model.MergeNNStatus;
            int aspenStatus = _model.APStatus;

            trainCompletedStatus = _model.MergeNNStatus;

            // If the user stopped the run during the first step, MergeNN never starts and STOPPED
            // is reported whatever status came back.
            if (_stoppedByUser)
            {
                if (trainingCompleted != null)
                {
                    trainingCompleted(this, TrainingResultStatus.STOPPED);
                }
                return;
            }

            if (terminalOutputChanged != null)
            {
                terminalOutputChanged(this, "Starting training run …");
            }

            // The flag covers only the RunMergeNN call, so StopTrain kills this process only while
            // the call is in progress.
            _isRunningMergeNN = true;
            _model.RunMergeNN();
            trainCompletedStatus = _model.MergeNNStatus;
            _isRunningMergeNN = false;
            // The network file is copied to the snapshot folder only on CONVERGENCE_OK.
            if (trainCompletedStatus == (int)TrainingResultStatus.CONVERGENCE_OK)
            {
                // Snapshot FNN file to mergeNN's files directory
                CopyFNNToMergeNNFilesDirectory(_model.WorkingDirectory);
            }

            if (terminalOutputChanged != null)
            {
                terminalOutputChanged(this, "Training run complete ….");
            }

            if (trainingCompleted != null)
            {
                // The MergeNN status number is reported as it is, cast to the result enum.
                trainingCompleted(this, (TrainingResultStatus)trainCompletedStatus);
            }
        }

        /// <summary>
        /// Stops the training thread forcefully.
        /// </summary>
        public void StopTrain()
        {
            // Set before any kill, so the training task sees the stop when the killed first step
            // returns; if neither process is running, only the flag takes effect.
            _stoppedByUser = true;
            if (_isRunningAspen)
            {
                _model.KillLanroVex();
            }
            if (_isRunningMergeNN)
            {
                _model.KillMergeNN();
            }
        }

        /// <summary>
        /// Create the dll where the AI model will be deployed. 
        /// </summary>
        /// <param name="taggedVariableDictionary">A list of all the known variables 
        /// to the AI engine, each with its own location in the flowsheet</param>
        /// <param name="trainedVariables">The nominated trained variables each with its control range </param>
        /// <param name="snapshotFolder">Folder holding the FNN file to snapshot.</param>
        /// <returns>true if successful.</returns>
        public bool Deploy(Dictionary<string, TaggedVariable> taggedVariableDictionary,
            IEnumerable<TrainedVariable> trainedVariables, String snapshotFolder)
        {
            bool nameConflict;
            // The calculator is named after TRAINSETEXC, which equals ModelName; on a name
            // conflict nothing else is changed and false is returned.
            _model.AddCalculator(_model.TRAINSETEXC, out nameConflict);
            if (nameConflict)
            {
                //something went wrong
                return false;
            }

            // Paths get the same "cxs:" prefix as in Initialize, so matching paths look the same
            // in both.
            foreach (var v in taggedVariableDictionary.Values)
            {
                v.CxsPath = UnifyCxsPath(v.CxsPath);
            }
            foreach (var tv in trainedVariables)
            {
                tv.CxsPath = UnifyCxsPath(tv.CxsPath);
            }

            // Passed by ref through every add call below, so each call carries on from the
            // previous count.
            int ntup = 0;
            foreach (var kv in taggedVariableDictionary)
            {
                // Only input variables from the dictionary are added here; trained variables are
                // added next as outputs.
                if (kv.Value.IsInput)
                {
                    if (kv.Value.VariableType == TaggedVariableType.Parameter)
                    {
                        // A parameter number is taken for every input parameter, even one that
                        // already has a name.
                        int parNum = _model.GetNextParameterNumber();
                        if (string.IsNullOrEmpty(kv.Value.Name))
                        {
                            kv.Value.Name = "PARAM" + parNum.ToString();
                        }
                        _model.AddParamToCalculator(kv.Value, parNum, ref ntup);
                    }
                    else
                    {
                        // A variable with no path is reported and left out of the calculator, and
                        // the rest are still added.
                        if (kv.Value.CxsPath == null)
                        {
                            MMMessageBox.Show("CXSPath for variable " + kv.Value.Description + " was null");
                            continue;
                        }
                        string name = null;
                        // The name is filled in by the call and stored back into the variable.
                        _model.AddAccessibleVariableToCalculator(ref name, kv.Value.CxsPath, kv.Value.IsInput,
                            HelperFuncs.Fnduntrow(kv.Value.UnitType), kv.Value.Units, kv.Value.LowerLimit,
                            kv.Value.UpperLimit, kv.Value.Description, ref ntup);
                        kv.Value.Name = name;
                    }
                }
            }

            foreach (TrainedVariable tv in trainedVariables)
            {
                if (tv.CxsPath == null)
                {
                    MMMessageBox.Show("CXSPath for variable " + tv.Description + " was null");
                    continue;
                }

                string name = null;
                // Trained variables go in with isInput false, although the train set registered
                // them as inputs.
                _model.AddAccessibleVariableToCalculator(ref name, tv.CxsPath, false,
                    HelperFuncs.Fnduntrow(tv.UnitType), tv.Units, tv.LowerLimit, tv.UpperLimit, tv.Description, ref ntup);
                tv.Name = name;
            }

            // Snapshot FNN file to mergeNN's files directory
            CopyFNNToMergeNNFilesDirectory(snapshotFolder);

            return true;
        }

        /// <summary>
        /// Remove all the files in the working directory.
        /// </summary>
        public string DeleteWorkingDirectory()
        {
            // Passes the call to the train model, which needs Initialize to have run.
            return _model.DeleteWorkingDirectory();
        }

        public void CheckLicense()
        {
        }

        /// <summary>
        /// Copy the outputs of the training run to a folder.
        /// </summary>
        /// <param name="destFolder">A string containing the destination folder.</param>
        /// <returns>A list of the files that were succesfully copied</returns>
        public IEnumerable<string> CopyOutputFiles(string destFolder)
        {
            // The derived names follow the data file names; for example "YieldData.csv" also gives
            // "YieldData-scale.csv", and "YieldResults.csv" gives "-comp.csv" and "-misc.csv"
            // files.
            string[] outputFiles = new string[]
            {
                _model.SAVETONN,
                _model.INPUTDATA,
                Path.GetFileNameWithoutExtension(_model.INPUTDATA) + "-scale.csv",
                _model.OUTDESCDATA,
                _model.GENOUTDATA,
                Path.GetFileNameWithoutExtension(_model.GENOUTDATA) + "-comp.csv",
                Path.GetFileNameWithoutExtension(_model.GENOUTDATA) + "-misc.csv",
                _model.cfgFileName
            };

            if (!Directory.Exists(destFolder))
            {
                Directory.CreateDirectory(destFolder);
            }

            // remove previous results file
            foreach (string pastFile in Directory.GetFiles(destFolder, "*.fnn", SearchOption.TopDirectoryOnly))
            {
                try
                {
                    File.Delete(pastFile);
                }
                catch (Exception ex)
                {
                    var message = $"{ex.Message}{Environment.NewLine}{ex.StackTrace}";
                    SystemEnvironment.Logger.Log(message, Microsoft.Practices.Composite.Logging.Category.Exception,
                        Microsoft.Practices.Composite.Logging.Priority.High);
                }
            }

            // Only names that copied are returned. Same-named files in the destination are
            // overwritten, and a missing source is logged and skipped.
            var copied = new List<string>();
            foreach (var fileName in outputFiles)
            {
                try
                {
                    string sourcePath = Path.Combine(_model.WorkingDirectory, fileName);
                    string destPath = Path.Combine(destFolder, fileName);
                    File.Copy(sourcePath, destPath, true);
                    copied.Add(fileName);
                }
                catch (Exception ex)
                {
                    //It doesn't matter if some fail to copy
                    var message = $"{ex.Message}{Environment.NewLine}{ex.StackTrace}";
                    SystemEnvironment.Logger.Log(message, Microsoft.Practices.Composite.Logging.Category.Exception,
                        Microsoft.Practices.Composite.Logging.Priority.High);
                }
            }
            return copied;
        }

        private void CopyFileToWorkingDirectory(string filePath)
        {
            // File may not be in working directory
            string sourceFileName = Path.GetFileName(filePath);

            // Path of file after copying into working directory
            File.Copy(filePath, Path.Combine(_model.WorkingDirectory, sourceFileName), true);
        }

        /// <summary>
        /// Add accessible variables to train model
        /// </summary>
        /// <param name="trainModel"></param>
        /// <param name="taggedVariableDictionary"></param>
        /// <param name="trainedVariables"></param>
        private void AddAccessibleVariablesToTrainModel(APTrainModel trainModel,
            Dictionary<string, TaggedVariable> taggedVariableDictionary, IEnumerable<TrainedVariable> trainedVariables)
        {
            // All inputs, parameters included, go into the first builder, non-parameter inputs
            // also go into the second, and non-inputs go into the third.
            StringBuilder preBlockInputBuilder = new StringBuilder();
            StringBuilder postBlockInputBuilder = new StringBuilder();
            StringBuilder outputBuilder = new StringBuilder();
            string name;
            // Counter passed by ref to every AddAccessibleVariableToTrainSet call in both loops.
            int ntup = 0;
            foreach (var kv in taggedVariableDictionary)
            {
                TaggedVariable taggedVariable = kv.Value;
                if (taggedVariable.VariableType == TaggedVariableType.Tag)
                {
                    // A tag with no path is reported and skipped, so it ends up in none of the
                    // name lists.
                    if (taggedVariable.CxsPath == null)
                    {
                        MMMessageBox.Show("CXSPath for variable " + taggedVariable.Description + " was null");
                        continue;
                    }
                    name = taggedVariable.Name;
                    // The train set may change the name, so the result is written back into the
                    // variable.
                    trainModel.AddAccessibleVariableToTrainSet(ref name, taggedVariable.CxsPath, taggedVariable.IsInput,
                        HelperFuncs.Fnduntrow(taggedVariable.UnitType), taggedVariable.Units, ref ntup);
                    taggedVariable.Name = name;
                }
                else //must be a parameter
                {
                    // Add a description-less parameter to the dictionary
                    if (string.IsNullOrEmpty(taggedVariable.Name))
                    {
                        // A parameter with no name gets one such as "PARAM3", which Deploy then
                        // keeps because the name is already set.
                        int parNum = _model.GetNextParameterNumber();
                        taggedVariable.Name = "PARAM" + parNum.ToString();
                    }
                }

                if (taggedVariable.IsInput)
                {
                    // Names are joined with a space; example: tag T1 and parameter PARAM1 as
                    // inputs with tag Y as output give INPUTNN "T1 PARAM1" and OUTPUTEXC "Y".
                    preBlockInputBuilder.AppendFormat(taggedVariable.Name + " ");
                    if (taggedVariable.VariableType != TaggedVariableType.Parameter)
                    {
                        postBlockInputBuilder.AppendFormat(taggedVariable.Name + " ");
                    }
                }
                else
                {
                    outputBuilder.AppendFormat(taggedVariable.Name + " ");
                }
            }
            // TrimEnd drops the separator left after the last name.
            trainModel.INPUTNN = preBlockInputBuilder.ToString().TrimEnd();
            trainModel.OUTPUTEXC = outputBuilder.ToString().TrimEnd();

            outputBuilder = new StringBuilder();
            StringBuilder estimateBuilder = new StringBuilder();
            foreach (TrainedVariable trainedVariable in trainedVariables)
            {
                if (trainedVariable.CxsPath == null)
                {
                    MMMessageBox.Show("CXSPath for variable " + trainedVariable.Description + " was null");
                    continue;
                }
                name = trainedVariable.Name;
                // Trained variables are registered on the train set as inputs (true).
                trainModel.AddAccessibleVariableToTrainSet(ref name, trainedVariable.CxsPath, true,
                    HelperFuncs.Fnduntrow(trainedVariable.UnitType), trainedVariable.Units, ref ntup);
                trainedVariable.Name = name;
                outputBuilder.Append(trainedVariable.Name + " ");
                // The estimate section is added only when at least one value was entered by the
                // user; X with 2.5 and Z give OUTPUTNN "X Z\r\n   estimate X 2.5".
                if (trainedVariable.Initial_UserEntered)
                {
                    if (estimateBuilder.Length == 0)
                    {
                        estimateBuilder.Append("\r\n   estimate ");
                    }
                    estimateBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0} {1} ", trainedVariable.Name, trainedVariable.Initial));
                }
            }
            // Counts every trained variable passed in.
            trainModel.NTRAINVAR = trainedVariables.Count().ToString();
            trainModel.OUTPUTNN = outputBuilder.ToString().TrimEnd() + estimateBuilder.ToString().TrimEnd();
            // The second builder keeps its trailing space as the separator, so T1 and trained X
            // and Z give "T1 X Z".
            trainModel.INPUTEXC = postBlockInputBuilder.ToString() + outputBuilder.ToString().TrimEnd();
        }

        /// <summary>
        /// Adds the blocks to execute to train model.
        /// </summary>
        /// <param name="trainModel">The train model.</param>
        /// <param name="blocksToExecute">The blocks to execute.</param>
        private void AddBlocksToExecuteToTrainModel(APTrainModel trainModel, IEnumerable<string> blocksToExecute)
        {
            // Each block is added one by one and then pushed once at the end.
            foreach (string blockName in blocksToExecute)
            {
                trainModel.AddBlockToExecute(blockName);
            }
            trainModel.PushBlocksToExecute();
        }

        /// <summary>
        /// Generate a csv file for the case study variable definitions from the conditioned data.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="csvStr">The CSV string.</param>
        private void GenerateConditionedCsvFile(string fileName, string csvStr)
        {
            // Writes the whole string, replacing any existing file.
            File.WriteAllText(fileName, csvStr);
        }

        /// <summary>
        /// Generates the trained variables CSV file.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="trainedVariables">The trained variables.</param>
        private void GenerateTrainedVariablesCsvFile(string fileName, IEnumerable<TrainedVariable> trainedVariables)
        {
            // Five rows with one column per trained variable: name, "notrans", "subdiv", lower
            // limit and upper limit.
            List<string>[] lines = new List<string>[]
            {
                new List<string>(), new List<string>(), new List<string>(), new List<string>(), new List<string>(),                 
            };
            foreach (TrainedVariable var in trainedVariables)
            {
                // A null name gives an empty cell, so the columns still line up; X on [0,10] and Z
                // on [1.5,3] give rows "X,Z" and "0,1.5".
                lines[0].Add(var.Name ?? "");
                lines[1].Add("notrans");
                lines[2].Add("subdiv");
                lines[3].Add(var.LowerLimit.ToString(CultureInfo.InvariantCulture) ?? "");
                lines[4].Add(var.UpperLimit.ToString(CultureInfo.InvariantCulture) ?? "");
            }
            // Creates or overwrites the file; disposing the writer closes it.
            using (var sw = new StreamWriter(fileName))
            {
                foreach (var line in lines)
                {
                    sw.WriteLine(string.Join(",", line));
                }
                sw.Flush();
            }
        }

        void WriteToControlPanel(string s)
        {
            // Resolved for each line; if it resolves to null, the line is only kept in the buffer.
            IApwnSimulationViewModel simCP = _container.Resolve<IApwnSimulationViewModel>();
            if (simCP != null)
            {
                simCP.WriteLine(s);
            }
        }

        void APOutputHandler(object sender, DataReceivedEventArgs e)
        {
            // Data is null when the stream ends, so the buffer can hold a null entry.
            APTerminalOutput.Add(e.Data);

            // write to control panel
            WriteToControlPanel(e.Data);
        }

        void MergeNNOutputHandler(object sender, DataReceivedEventArgs e)
        {
            // Data is null when the stream ends, so the buffer can hold a null entry.
            MergeNNTerminalOutput.Add(e.Data);
           
            // write to control panel
            WriteToControlPanel(e.Data);

            // extract NN step info and send to Case Study UI
            EventHandler<NNIterationStepEventArgs> NNIterationStepEvent = this.NNIterationStepEvent;
            if (NNIterationStepEvent != null && !string.IsNullOrEmpty(e.Data))
            {
                // Tokens are split on single spaces, so a double space adds an empty token and the
                // line no longer has eight parts.
                string[] msgs = e.Data.Split(' ');
                int iter;
                double error, testError;
                // Only lines of exactly eight tokens count. For example "iter 12 train-err 0.034
                // valid-err 0.041 a b" gives iteration 12, error 0.034 and test error 0.041, and
                // the last two tokens are not read.
                if (msgs != null && msgs.Length == 8 && msgs[0] == "iter" && msgs[2] == "train-err" && msgs[4] == "valid-err" &&
                        int.TryParse(msgs[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out iter) &&
                        double.TryParse(msgs[3], NumberStyles.Number, CultureInfo.InvariantCulture, out error) &&
                        double.TryParse(msgs[5], NumberStyles.Number, CultureInfo.InvariantCulture, out testError))
                {
                    NNIterationStepEvent(this, new NNIterationStepEventArgs(iter, error, testError));
                }
            }
        }

        string UnifyCxsPath(string path)
        {
            // "Blocks.B1" becomes "cxs:Blocks.B1". "CXS:..." is left unchanged because the check
            // ignores case, and null is returned as null.
            if (path != null && !path.StartsWith("cxs:", StringComparison.InvariantCultureIgnoreCase))
            {
                path = "cxs:" + path;
            }
            return path;
        }
    }
}
