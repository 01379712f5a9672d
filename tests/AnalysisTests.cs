/*
 * Checks the economics overlay, the energy analysis messenger, the heat curve path converter, the
 * relief tool, the neural network trainer, the units provider and the turbo open helpers. Each
 * test builds its object directly, mostly on a new UnityContainer or with null arguments. Tests
 * that switch the thread culture to German restore it in a finally block. Tests that touch files
 * put them back afterwards. The relief scenario tests share the static data provider, which
 * ReliefCase replaces with a fresh case each time.
 */
using System.Globalization;
using System.IO;
using System.Threading;
using BelneLia.ActivationDashboard.Infrastructure.Contracts;
using BelneLia.Adb.Acs;
using BelneLia.AspenCxs;
using BelneLia.AspenCxs.CxsViewModel;
using BelneLia.EquipmentAnalysis.Infrastructure;
using BelneLia.LanroVex.Modules.ActivationDashboard;
using BelneLia.LanroVex.Modules.EmbeddedAI;
using BelneLia.LanroVex.Modules.PSV;
using BelneLia.LanroVex.Modules.SimulationUnitsProvider;
using BelneLia.LanroVex.Modules.TurboStart;
using BelneLia.LanroVex.Modules.UnitsProvider;
using Microsoft.Practices.Unity;
using Xunit;

namespace Tests
{
    public class AnalysisTests
    {
        [Fact]
        public void EconomicsOverlayRanksByTheStoredCategoryNamedExactly()
        {
            // SortCategory matches the category text exactly: "Weight" gives _weight, while
            // lowercase "weight" falls to _none.
            Assert.Equal(OverlayDataCategory._installcost, new OverlayComparator("Installed Cost").SortCategory());
            Assert.Equal(OverlayDataCategory._weight, new OverlayComparator("Weight").SortCategory());
            Assert.Equal(OverlayDataCategory._none, new OverlayComparator("weight").SortCategory());
        }

        [Fact]
        public void EconomicsOverlayRanksABlockEqualToItself()
        {
            var block = new AcsUoBlock(new AcsBlock());
            // The same instance compares as 0, and so do two separately built blocks over empty
            // AcsBlock instances.
            Assert.Equal(0, new OverlayComparator("Weight").Compare(block, block));
            Assert.Equal(0, new OverlayComparator("Operating Cost").Compare(block, new AcsUoBlock(new AcsBlock())));
        }

        [Fact]
        public void EnergyAnalysisDataChangeCarriesTheRefreshRequest()
        {
            var messenger = new EnergyAnalysisMessenger(new UnityContainer());
            EARefreshEventArgs told = null;
            // The handler keeps the args it was given so the assertions can see them; since they
            // run right after NotifyDataChanged, the event is expected to be raised before that
            // call returns.
            messenger.DataChanged += (sender, args) => told = args;

            messenger.NotifyDataChanged(true);

            Assert.NotNull(told);
            // The flag passed to NotifyDataChanged comes back as RefreshView.
            Assert.True(told.RefreshView);
        }

        [Fact]
        public void HeatCurvePathGetsZeroBasedStreamIndex()
        {
            // The stream index after "HCURVE.#2" is one-based in the input: "3" becomes "#2", the
            // zero-based index written in the same "#" form as the segment before it.
            Assert.Equal("Top.Data.Blocks.B1.Output.Prop Data.HCURVE.#2.#2.TEMP",
                PathHappDataAccessorConverter.ConvertPath("Top.Data.Blocks.B1.Output.Prop Data.HCURVE.#2.3.TEMP"));
        }

        [Fact]
        public void PathWithoutHeatCurveSegmentStaysAsItIs()
        {
            // Without an "HCURVE" segment the "#2.3" pair is left as it is, even under a block id
            // that shares its first letters.
            const string path = "Top.Data.Blocks.HCU1.Input.#2.3.TEMP";
            Assert.Equal(path, PathHappDataAccessorConverter.ConvertPath(path));
        }

        [Fact]
        public void ReliefToolFlashCommandsKeepThePointUnderACommaCulture()
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            // de-DE uses a comma as decimal separator, so a culture-dependent format would write
            // "101325,5"; the test expects the point.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                // PSVCommands is expected to be a LanroVexPSVCommands; if it is not, the as cast
                // gives null and the next line throws.
                var commands = new LanroVexPSVSimulationCommands().PSVCommands as LanroVexPSVCommands;
                Assert.Equal("PHFlash 101325.5 -2.5", commands.Flash_PH(101325.5, -2.5));
            }
            finally
            {
                // Restores the thread's culture so later tests on this thread do not format
                // numbers as German.
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void ReliefToolTakesNamesOfUpToEightCharacters()
        {
            var commands = new LanroVexPSVCommands();
            // Eight characters is the longest accepted name: "PSV12345" passes, "PSV123456" with
            // nine fails.
            Assert.True(commands.NameIsValid("PSV1"));
            Assert.True(commands.NameIsValid("PSV12345"));
            Assert.False(commands.NameIsValid("PSV123456"));
        }

        [Fact]
        public void ReliefNodeKeyEndsBeforeTheLastStreamsSegment()
        {
            var strings = new LanroVexPSVNavigationStrings();
            // The key is cut just before the last ".Streams." segment, so "...S1.B.Streams.S2"
            // gives "...S1.B"; a path with no such segment comes back whole.
            Assert.Equal("Top.A.Streams.S1.B", strings.ExtractPsvNodeKey("Top.A.Streams.S1.B.Streams.S2"));
            Assert.Equal("Top.A", strings.ExtractPsvNodeKey("Top.A"));
        }

        /// <summary>
        /// The scenario record the relief tests read and write under; its inputs sit at
        /// ReliefScenario + ".Input.&lt;name&gt;".
        /// </summary>
        private const string ReliefScenario = "Top.appModelV8.PSVScenario.SC1";

        /// <summary>
        /// Gives each test a new empty case and points the static CxsCaseHelper.MyDataProvider at
        /// it, so values left by one test do not reach the next.
        /// </summary>
        private static CxsCase ReliefCase()
        {
            var cxsCase = new CxsCase();
            CxsCaseHelper.MyDataProvider = new CxsDataProvider { Case = cxsCase };
            return cxsCase;
        }

        [Theory]
        [InlineData(0, "Top.appModelV8.Streams.S1")]
        [InlineData(1, "Top.appModelV8.Blocks.B1.Data.Blocks.B2.Data.Streams.S2")]
        public void ReliefScenarioReferenceStreamIsReadUnderTheScenario(int overridden, string expected)
        {
            var cxsCase = ReliefCase();
            // With OVRIDESTREAM 0 the path is built from STREAMID under the flowsheet's Streams;
            // with 1 it is built from REFSTREAMID, whose dotted "B1.B2.S2" turns into nested
            // Blocks.<id>.Data parts ending in Streams.S2.
            cxsCase.BatchSet(ReliefScenario + ".Input.OVRIDESTREAM", "value", overridden);
            cxsCase.BatchSet(ReliefScenario + ".Input.STREAMID", "value", "S1");
            cxsCase.BatchSet(ReliefScenario + ".Input.REFSTREAMID", "value", "B1.B2.S2");
            Assert.Equal(expected, new LanroVexPSVNavigationStrings().ScenarioReferenceStreamPath(ReliefScenario));
        }

        /// <summary>
        /// Stands in for the relief tool's messenger: the reference-stream dialog answers with
        /// Picked, the other members do nothing, and the event's empty accessors drop every
        /// subscriber.
        /// </summary>
        private class StreamPicker : IPSVMessager
        {
            public string Picked;
            public string ShowSelectReferenceStreamDialog(string plantStreamsPath) { return Picked; }
            public void Initialize() { }
            public void PSVAddRibbonToHost() { }
            public void PSVRefreshUI() { }
            public void UpdateTreeView(UpdateTreeViewEventArgs args) { }
            public void LeavePSVEnvironment() { }
            public event System.EventHandler HostDataChangedEvent { add { } remove { } }
        }

        [Theory]
        [InlineData("Top.appModelV8.Streams.S1", "S1")]
        [InlineData("Top.appModelV8.Blocks.B1.Data.Streams.S1", "B1.S1")]
        [InlineData("Top.appModelV8.Blocks.B1.Data.Blocks.B2.Data.Streams.S1", "B1.B2.S1")]
        public void ReliefScenarioStoresThePickedOverrideStreamByItsBlocksAndId(string picked, string expected)
        {
            var cxsCase = ReliefCase();
            // Gives the picked record the id that the stored reference is expected to end with.
            cxsCase.BatchSet(picked, "id", "S1");
            new LanroVexPSVNavigationStrings().OverrideStreamReference(ReliefScenario, true, new StreamPicker { Picked = picked });
            // The stored reference lists the block ids along the path, dot-separated, then the
            // stream id: "...Blocks.B1.Data.Streams.S1" becomes "B1.S1".
            Assert.Equal(expected, cxsCase.BatchGet(ReliefScenario + ".Input.REFSTREAMID", "value"));
        }

        [Fact]
        public void RecoveredReliefDataBaseGoesBesideTheCase()
        {
            // A random folder under the temp path keeps this test's files apart; it is deleted
            // with its contents in the finally block.
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            try
            {
                string recovered = Path.Combine(folder, "rec.mdb");
                File.WriteAllText(recovered, "relief data");
                var provider = new PSVAuxiliaryFilesProvider(new UnityContainer());

                // The recovery backup "rec.bkp" has its side file "rec.mdb"; the test expects it
                // moved to "case.mdb" beside "case.bkp", with the restored paths returned.
                var restored = provider.RestoreRecoveryFiles(Path.Combine(folder, "case.bkp"), Path.Combine(folder, "rec.bkp"));

                Assert.Equal(new[] { Path.Combine(folder, "case.mdb") }, restored);
                Assert.Equal("relief data", File.ReadAllText(Path.Combine(folder, "case.mdb")));
                Assert.False(File.Exists(recovered));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void StoppingTheTrainerLeavesAStopFileBesideItsConfigurationAndResultsComeFromTheCompFile()
        {
            // Null constructor arguments are enough here; GENOUTDATA "M1Results.csv" leads to the
            // results file "M1Results-comp.csv", and AIModelName "M1" to the stop file
            // "M1Config.stop".
            var model = new APTrainModel(null, null) { AIModelName = "M1", GENOUTDATA = "M1Results.csv" };
            // CreateWorkingDirectory, KillMergeNN and DeleteWorkingDirectory are each expected to
            // return null when they succeed.
            Assert.Null(model.CreateWorkingDirectory());
            try
            {
                // Before any comp file exists, the results table is the empty string.
                Assert.Equal("", model.GetResultsTable());
                File.WriteAllLines(Path.Combine(model.WorkingDirectory, "M1Results-comp.csv"), new[] { "x,y", "1,2" });
                // Carriage returns are stripped so the expected text holds whatever line ending
                // WriteAllLines uses.
                Assert.Equal("x,y\n1,2\n", model.GetResultsTable().Replace("\r", ""));

                Assert.Null(model.KillMergeNN());
                Assert.True(File.Exists(Path.Combine(model.WorkingDirectory, "M1Config.stop")));
            }
            finally
            {
                // Sits in finally so the working directory is removed even when an assertion above
                // fails.
                Assert.Null(model.DeleteWorkingDirectory());
            }
        }

        [Fact]
        public void TrainerLayersListEachHiddenLayerThenTheOutputNeuronsWithThresholdsUnderACommaCulture()
        {
            var config = new BelneLia.LanroVex.AddInContracts.NeuralNetworkConfiguration();
            config.HiddenLayers.Add(new BelneLia.LanroVex.AddInContracts.NNHiddenLayer { NumberOfNeurons = 10, ActivationFunction = BelneLia.LanroVex.AddInContracts.ActivationFunction.Tanh });
            config.HiddenLayers.Add(new BelneLia.LanroVex.AddInContracts.NNHiddenLayer { NumberOfNeurons = 4, ActivationFunction = BelneLia.LanroVex.AddInContracts.ActivationFunction.Threshold, ActivationParameter = 0.5 });
            config.OutputLayer.Neurons.Add(new BelneLia.LanroVex.AddInContracts.NNOutputLayerNeuron { ActivationFunction = BelneLia.LanroVex.AddInContracts.ActivationFunction.Linear });
            config.OutputLayer.Neurons.Add(new BelneLia.LanroVex.AddInContracts.NNOutputLayerNeuron { ActivationFunction = BelneLia.LanroVex.AddInContracts.ActivationFunction.Threshold, ActivationParameter = 0.25 });
            var culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                // GetNNLayerString is private, so it is reached by reflection on a model built
                // with null arguments.
                var layers = typeof(APAIModel).GetMethod("GetNNLayerString", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(new APAIModel(null, null), new object[] { config });
                // "nLayer 3" counts the two hidden layers plus the output layer. Each hidden layer
                // line has its neuron count and function. The output line has its neuron count 2,
                // then each neuron's function, with Threshold followed by its parameter written
                // with a point (0.25) despite de-DE.
                Assert.Equal("nLayer 3\n   Layer 10 Tanh\n   Layer 4 Threshold 0.5\n   Layer 2 Linear Threshold 0.25", ((string)layers).Replace("\r", ""));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void UnitsProviderKnowsNoUnitsForAnUnknownUnitType()
        {
            var provider = new APlusUnitsProvider(new UnityContainer());
            // The unknown types tried are null, a double and the string "0"; each of the four
            // lookups is expected to give null rather than throw.
            foreach (object unitType in new object[] { null, 2.5, "0" })
            {
                Assert.Null(provider.GetSIUnits(unitType));
                Assert.Null(provider.GetUnitsList(unitType));
                Assert.Null(provider.Convert(unitType, 1.0, "C", "F"));
                Assert.Null(provider.ConvertFromSI(unitType, 1.0, "F"));
            }
        }

        [Fact]
        public void TurboOpenTakesTheFirstPendingCaseUntilTheFileIsDeleted()
        {
            // The pending case file sits at a fixed path, so any content already there is saved
            // first and written back in finally.
            string path = TurboStartHelper.GetTurboOpenTempFilePath();
            string saved = File.Exists(path) ? File.ReadAllText(path) : null;
            try
            {
                // Two pending cases are written, and only the first line is expected back.
                File.WriteAllLines(path, new[] { @"C:\cases\first.bkp", @"C:\cases\second.bkp" });
                Assert.Equal(@"C:\cases\first.bkp", TurboStartHelper.GetCaseFileNameInPending());

                TurboStartHelper.DeleteTurboOpenTempFile();
                // Once the temp file is deleted, no pending case is found and the result is null.
                Assert.Null(TurboStartHelper.GetCaseFileNameInPending());
            }
            finally
            {
                // If no file existed before, the one deleted above stays gone.
                if (saved != null)
                    File.WriteAllText(path, saved);
            }
        }
    }
}
