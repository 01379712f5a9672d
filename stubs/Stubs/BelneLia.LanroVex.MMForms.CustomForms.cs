// Stand-in for the maker's custom forms library (BelneLia.LanroVex.MMForms.CustomForms): the case data
// of the custom forms placed in a simulation.
using BelneLia.AspenCxs;
using BelneLia.AspenCxs.CxsViewModel;

namespace BelneLia.LanroVex.MMForms.CustomForms
{
    /// <summary>Finds and updates the custom forms of a case; the stand-in case holds none.</summary>
    public static partial class DataHelper
    {
        public static CxsNode[] FindAllCustomForms(CxsCase cxsCase) { return new CxsNode[0]; }

        public static void UpdateCustomFormLayout(CxsNode customForm, CxsDataProvider provider) { }
    }
}
