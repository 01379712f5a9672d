// Stand-in for the energy analysis integration library (Belnelia.EnergyAnalysis.Integration).
using Microsoft.Practices.Composite.Modularity;

namespace Belnelia.EnergyAnalysis.Integration
{
    using BelneLia.ActivationDashboard.Infrastructure.Contracts;
    /// <summary>The energy analysis module (the catalog's "EACModule"); it registers itself as the energy analysis the shell and the dashboard resolve, and the one set of analysis parameters they share.</summary>
    public partial class StartEnergyAnalysis : IModule
    {
        private readonly Microsoft.Practices.Unity.IUnityContainer _container;

        public StartEnergyAnalysis(Microsoft.Practices.Unity.IUnityContainer container)
        {
            _container = container;
        }

        public void Initialize()
        {
            Microsoft.Practices.Unity.UnityContainerExtensions.RegisterInstance<IEnergyAnalysis>(_container, this);
            Microsoft.Practices.Unity.UnityContainerExtensions.RegisterType<Belnelia.EnergyAnalysis.ClassLibrary.HYSYSParameters>(_container, new Microsoft.Practices.Unity.ContainerControlledLifetimeManager());
        }
    }

    /// <summary>The energy analysis as the shell drives it.</summary>
    public partial interface IEnergyAnalysis
    {
        void LaunchEnergyAnalyzer(string simulatorName);

        /// <summary>Takes a snapshot of the case for the energy analyzer; no analyzer here.</summary>
        void Snapshoot();

        void StartAnalysis(string simulatorName, object simCase, string simulatorFile, object uiParameter, object utilityNames, object utilityFactors, object utilityDeltaMinTemperature, object options);
    }

    public partial class StartEnergyAnalysis : IEnergyAnalysis, System.IDisposable
    {
        private readonly System.Collections.ObjectModel.Collection<Belnelia.EnergyAnalysis.UserInterface.BackDoorMessage> _backDoorMessage =
            new System.Collections.ObjectModel.Collection<Belnelia.EnergyAnalysis.UserInterface.BackDoorMessage>();

        /// <summary>The settings handed to the analysis engine on its next run.</summary>
        public System.Collections.ObjectModel.Collection<Belnelia.EnergyAnalysis.UserInterface.BackDoorMessage> BackDoorMessage
        {
            get { return _backDoorMessage; }
        }

        public bool DashboardGenerate { get; set; }

        public double GlobalDeltaMinTemperature { get; set; }

        public bool HasTopologyChanged { get; set; }

        /// <summary>The stand-in has no analysis engine running.</summary>
        public bool IsEnginAlive
        {
            get { return false; }
        }

        public void LaunchEnergyAnalyzer(string simulatorName)
        {
        }

        /// <summary>Takes a snapshot of the analysis results; the stand-in has none.</summary>
        public void Snapshoot()
        {
        }

        public void StartAnalysis(string simulatorName, object simCase, string simulatorFile, object uiParameter, object utilityNames, object utilityFactors, object utilityDeltaMinTemperature, object options)
        {
        }

        public bool AmIRetrofitReady()
        {
            return false;
        }

        public bool FirstTimeEACaseRestore(string casePath)
        {
            return false;
        }

        public string GetWorkingFileIfExists(string casePath)
        {
            return casePath;
        }

        public void UpdateCurProject(string simulatorName, string projectName)
        {
        }

        public void RemoveClosedFile(string casePath)
        {
        }

        public void DestroyStaticObjects()
        {
        }

        public void Dispose()
        {
        }
    }
    public partial interface IEnergyAnalysis
    {
        void RemoveClosedFile(string caseFilePath);
    }

    public partial class StartEnergyAnalysis : IAuxiliaryFilesProvider
    {
        /// <summary>The case the analysis works on; kept as set.</summary>
        public string CaseFilePath { get; set; }

        /// <summary>Asks the host to mark the case changed; the stand-in has no host link.</summary>
        public void SetDocumentDirty()
        {
        }

        public string[] CreateRecoveryFiles(string casepath, string recoverycasepath) { return new string[0]; }
        public void DeleteRecoveryFiles(string casepath, string recoverycasepath) { }
        public string[] RestoreRecoveryFiles(string casepath, string recoverycasepath) { return new string[0]; }
        public void OnSave(string casepath) { }
        public void OnSaveAs(string casepath, string newcasepath) { }
        public void OnQuit(string casepath) { }
        public void DeleteRecoveredFiles(string casepath) { }
        public void CascadeBackups(string casepath, int number_to_save) { }
    }
}
