// Stand-in for the maker's summary grid form (BelneLia.LanroVex.MMForms.SummaryGrid).
using System.Windows.Controls;
using BelneLia.AspenCxs.CxsViewModel;

namespace BelneLia.LanroVex.MMForms.SummaryGrid
{
    /// <summary>The summary grid form; shows what its view model holds.</summary>
    public partial class MMSummaryGridForm : UserControl
    {
        public MMSummaryGridFormViewModel ViewModel { get; set; }

        /// <summary>The tab the form shows; kept as set.</summary>
        public string SelectedTab { get; private set; }

        public void SetSelectedTab(string tabName)
        {
            SelectedTab = tabName;
        }
        /// <summary>Whether the grid shows the cached case data instead of reading it again.</summary>
        public bool UseCachedData { get; set; }
    }

    /// <summary>The summary grid's view model: its case data, its parameters and its view.</summary>
    public partial class MMSummaryGridFormViewModel
    {
        private readonly System.Collections.Generic.Dictionary<string, string> _parameters = new System.Collections.Generic.Dictionary<string, string>();

        public CxsDataProvider ResolvedCxsProvider { get; set; }

        public MMSummaryGridForm View { get; set; }

        public void ResolveUpdateParameter(string name, string value)
        {
            _parameters[name] = value;
        }

        protected void OnViewChanged()
        {
        }
    }
}
