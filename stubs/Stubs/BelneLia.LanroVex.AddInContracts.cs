// Stand-in for the maker's add-in contracts library (BelneLia.LanroVex.AddInContracts): the
// contracts between the program and its add-ins.
using System;
using System.Collections.Generic;

namespace BelneLia.LanroVex.AddInContracts
{
    /// <summary>An add-in that supplies the content of a document screen.</summary>
    public partial interface IScreenContract
    {
        string Header { get; }

        object GenerateAddInContent();
    }

    /// <summary>A screen of the customization environment.</summary>
    public partial interface IAceScreenContract : IScreenContract
    {
        void OpenSearchWindow(object parameter);

        void Configure(object parameter);
    }

    /// <summary>The host's AI model: trains a neural network on case data and deploys it as a calculator.</summary>
    public partial interface IAIModel
    {
    }

    /// <summary>The host's training set and calculator of an AI model.</summary>
    public partial interface ITrainModel
    {
    }

    public enum TaggedVariableType
    {
        Tag,
        Parameter
    }

    /// <summary>A variable of the case known to the AI engine, with its place in the flowsheet.</summary>
    public partial class TaggedVariable
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public string CxsPath { get; set; }
        public bool IsInput { get; set; }
        public TaggedVariableType VariableType { get; set; }
        public string UnitType { get; set; }
        public string Units { get; set; }
        public double LowerLimit { get; set; }
        public double UpperLimit { get; set; }
    }

    /// <summary>A variable the network is trained to predict, with its control range.</summary>
    public partial class TrainedVariable
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public string CxsPath { get; set; }
        public string UnitType { get; set; }
        public string Units { get; set; }
        public double LowerLimit { get; set; }
        public double UpperLimit { get; set; }
        public double Initial { get; set; }
        public bool Initial_UserEntered { get; set; }
    }

    public enum ActivationFunction
    {
        Linear,
        Sigmoid,
        Tanh,
        Relu,
        Threshold
    }

    public enum FitType
    {
        LeastSquares,
        Huber
    }

    public enum StartOption
    {
        NewRun,
        ImproveLastRun
    }

    public partial class NNHiddenLayer
    {
        public int NumberOfNeurons { get; set; }
        public ActivationFunction ActivationFunction { get; set; }
        public double ActivationParameter { get; set; }
    }

    public partial class NNOutputLayerNeuron
    {
        public ActivationFunction ActivationFunction { get; set; }
        public double ActivationParameter { get; set; }
    }

    public partial class NNOutputLayer
    {
        private readonly List<NNOutputLayerNeuron> _neurons = new List<NNOutputLayerNeuron>();

        public IList<NNOutputLayerNeuron> Neurons
        {
            get { return _neurons; }
        }
    }

    /// <summary>How the neural network is built and trained.</summary>
    public partial class NeuralNetworkConfiguration
    {
        private readonly List<NNHiddenLayer> _hiddenLayers = new List<NNHiddenLayer>();
        private readonly NNOutputLayer _outputLayer = new NNOutputLayer();

        public IList<NNHiddenLayer> HiddenLayers
        {
            get { return _hiddenLayers; }
        }

        public NNOutputLayer OutputLayer
        {
            get { return _outputLayer; }
        }

        public StartOption StartOption { get; set; }
        public string FnnFileForLastRun { get; set; }
        public bool ParallelComputing { get; set; }
        public double TrainingSetFraction { get; set; }
        public int NumberOfEpochs { get; set; }
        public double LearningRate { get; set; }
        public bool AdaptiveLearningRate { get; set; }
        public int BatchSize { get; set; }
        public FitType FitType { get; set; }
        public bool FitScale { get; set; }
        public double HuberDelta { get; set; }
        public int Cycles { get; set; }
        public double DecayRate { get; set; }
        public double RRStop { get; set; }
        public int NumberOfStopsToTerminate { get; set; }
        public double LRMultiplier { get; set; }
        public bool ShuffleTrainingSetOnEachPass { get; set; }
        public int VIPTrials { get; set; }
        public double Momentum { get; set; }
        public double AdamBeta1 { get; set; }
        public double AdamBeta2 { get; set; }
        public double AdamEps { get; set; }
        public double ValidWeight { get; set; }
        public int NumTry { get; set; }
        public int TryCycle { get; set; }
    }

    /// <summary>How a training run ended; CONVERGENCE_OK is the trainer's status 2 (a model was written).</summary>
    public enum TrainingResultStatus
    {
        CONVERGENCE_OK = 2,
        STOPPED = 3
    }

    /// <summary>The errors after one training iteration.</summary>
    public partial class NNIterationStepEventArgs : EventArgs
    {
        public NNIterationStepEventArgs(int iteration, double trainingError, double validationError)
        {
            Iteration = iteration;
            TrainingError = trainingError;
            ValidationError = validationError;
        }

        public int Iteration { get; private set; }
        public double TrainingError { get; private set; }
        public double ValidationError { get; private set; }
    }

    /// <summary>Whether the AI model's licence was granted.</summary>
    public partial class AILicenseCheckedEventArgs : EventArgs
    {
        public AILicenseCheckedEventArgs(bool isLicensed)
        {
            IsLicensed = isLicensed;
        }

        public bool IsLicensed { get; private set; }
    }
    /// <summary>What the safety add-in asks the host about the simulation.</summary>
    public partial interface IABEIntegration
    {
    }

    /// <summary>What the online (plant data) add-in asks the host for.</summary>
    public partial interface IAOLContract
    {
    }

    /// <summary>A measurement of the plant: its tag and its description in the model.</summary>
    public partial class MeasurementInfo
    {
        public string TagName { get; set; }

        public string DescriptionInModel { get; set; }
    }
    /// <summary>The products that host an add-in call.</summary>
    public enum Sim
    {
        LanroVex,
        FLOWSHEET,
        Input
    }

    /// <summary>Where in the host an add-in call starts.</summary>
    public enum Trig
    {
        Economics_Menu
    }

    /// <summary>The add-in applications a host can start.</summary>
    public enum ABEApp
    {
        Partial_Flowsheet_Costing
    }

    /// <summary>A request to start an add-in application from the host.</summary>
    public partial class ABEIntegrationEventArgs : System.EventArgs
    {
        public Sim Host { get; set; }
        public Trig Trigger { get; set; }
        public ABEApp App { get; set; }
    }
}
