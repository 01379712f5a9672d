/*
 * Hosts the subflowsheet selection page as an editable object. Editing begins as soon as the
 * dialog is built; OK commits it with EndEdit and Cancel reverts it with CancelEdit.
 */
using System.ComponentModel;
using System.Windows;
using Belnelia_EnergyAnalysis_UserInterface_ItemPages;
using Microsoft.Practices.Unity;

namespace BelneLia.LanroVex.Modules.ApwnDialogs
{
    /// <summary>
    /// Interaction logic for EnergyAnalysisOptionsDialog.xaml
    /// </summary>
    public partial class EnergyAnalysisOptionsDialog : Window
    {
        private Project_Setup_SubflowsheetSelection _content;
        public EnergyAnalysisOptionsDialog(IUnityContainer container)
        {
            InitializeComponent();
            _content = new Project_Setup_SubflowsheetSelection(container);
            border.Child = _content;
            ((IEditableObject)_content).BeginEdit();
        }


        /// <summary>
        /// EndEdit runs before DialogResult is set, because setting it closes the dialog.
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            ((IEditableObject)_content).EndEdit();
            DialogResult = true;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            ((IEditableObject)_content).CancelEdit();
        }
    }
}
