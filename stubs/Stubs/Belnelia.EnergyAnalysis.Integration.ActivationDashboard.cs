// Stand-in for the energy analysis integration's dashboard helper (Belnelia.EnergyAnalysis.Integration.ActivationDashboard).
// No analysis engine here: nothing is activated, generated or saved.
using System.ComponentModel;
using BelneLia.ActivationDashboard.Infrastructure.Contracts;

namespace Belnelia.EnergyAnalysis.Integration.ActivationDashboard
{
    /// <summary>Does the energy analysis work the dashboard agent asks for.</summary>
    public partial class EnergyAnalysisAgentHelper
    {
        public void Activate(bool analyze) { }

        public ActivationResult RetrieveActivationResult() { return null; }

        public void NavigateToViewUtilities() { }

        public IEditableObject GenerateEditOptionsContent() { return null; }

        public bool CanDoGeneration() { return false; }

        public void EnsureDocumentOpenedExtecuted() { }

        public void NavigateToGenerateResult(string path) { }

        public void TrySaveEnergyAnalyzerResult() { }

        public void InitializeEASettings(bool launchEA) { }
    }
}
