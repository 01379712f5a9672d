// Stand-in for the maker's relief-device model library (BelneLia.EquipmentAnalysis.PSVModelLibrary).
using System.Collections.ObjectModel;

namespace BelneLia.EquipmentAnalysis.PSVModelLibrary
{
    /// <summary>The model of one pressure relief device and its scenarios.</summary>
    public partial class PRDModel
    {
        private readonly ObservableCollection<object> _scenarioModels = new ObservableCollection<object>();

        public ObservableCollection<object> ScenarioModels
        {
            get { return _scenarioModels; }
        }
    }
}
