using System.Collections;
using System.Windows;
using BelneLia.LanroVex.UnmanagedWrapper;

namespace BelneLia.LanroVex.Modules.ApwnDialogs
{
    /// <summary>
    /// Creates a data regression case for a saved mixture data set: the data set's form (its value
    /// in the saved list) is regressed with the global property method, under the case ID given.
    /// </summary>
    public partial class TDERegress : Window
    {
        public TDERegress(string dataSetNodeName, SortedList savedDataSets, string globalProperty)
        {
            InitializeComponent();
            txtDataSet.Text = savedDataSets != null && dataSetNodeName != null ? savedDataSets[dataSetNodeName] as string : null;
            txtPropertyMethod.Text = globalProperty;
        }

        /// <summary>Whether the regression case was created.</summary>
        public bool IsCreationOK { get; private set; }

        /// <summary>The ID of the regression case.</summary>
        public string DRSCaseIDName { get; private set; }

        /// <summary>
        /// An empty ID keeps the dialog open; a case the engine does not create closes it with
        /// IsCreationOK false.
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            string caseId = txtCaseID.Text.Trim();
            if (caseId.Length == 0)
            {
                return;
            }
            DRSCaseIDName = caseId;
            IsCreationOK = TDEDialogHelp.CreateRegressionCase(caseId, txtDataSet.Text, txtPropertyMethod.Text);
            DialogResult = IsCreationOK;
        }
    }
}
