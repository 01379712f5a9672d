/*
 * Lets the user choose which equipment list to evaluate: every equipment, those on the current
 * tab, or the caller's selection. When OK is pressed, that list goes to
 * SummaryGridWrapper.EvaluateEquipment together with a function pointer to a callback. The caller
 * fills the three list properties before the window loads. The Loaded handler then hides the
 * selection option when the selection is empty. OK closes the dialog whether or not evaluation ran
 * or succeeded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using System.Runtime.InteropServices;

using BelneLia.LanroVex.Localization;
using BelneLia.LanroVex.UnmanagedWrapper;
using BelneLia.LanroVex.Infrastructure;

namespace BelneLia.LanroVex.Modules.ApwnDialogs
{
    public partial class EvaluationScopeDialog : Window
    {
        #region fields
        /// <summary>
        /// Holds the delegate behind the function pointer handed to EvaluateEquipment, so the
        /// delegate stays reachable from this dialog while the pointer may be called; it is created
        /// once, on first use.
        /// </summary>
        private Action _equipmentCallbackDelegate;
        #endregion

        #region properties
        public IEnumerable<string> SelectedEquipments { get; set; }

        public IEnumerable<string> AllEquipments { get; set; }

        public IEnumerable<string> AllEquipmentsOnCurrentTab { get; set; }
        #endregion

        #region constructors
        public EvaluationScopeDialog()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(EvaluationScopeDialog_Loaded);
        }
        #endregion

        #region event handlers
        private void EvaluationScopeDialog_Loaded(object sender, RoutedEventArgs e)
        {
            // A null or empty selection collapses the third option, so it cannot be chosen.
            this.rd3.Visibility = SelectedEquipments != null && SelectedEquipments.Count() > 0 ? Visibility.Visible : Visibility.Collapsed;
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            IEnumerable<string> temp = null;
            // The options are tested in order, so only the first checked one counts, and rd3 must
            // also be visible. With none checked, temp stays null and nothing is evaluated.
            if (this.rd1.IsChecked == true)
            {
                temp = this.AllEquipments;
            }
            else if (this.rd2.IsChecked == true)
            {
                temp = this.AllEquipmentsOnCurrentTab;
            }
            else if (this.rd3.Visibility == Visibility.Visible && this.rd3.IsChecked == true)
            {
                temp = this.SelectedEquipments;
            }

            string errorMessage;
            // Evaluation runs only for a non-empty list; a false result shows the returned
            // message, if it has any text, before the window closes.
            if (temp != null && temp.Count() > 0 && !SummaryGridWrapper.EvaluateEquipment(temp.ToList(), GetEquipmentCallbackPointer(), this.CurrentWindowPointer, out errorMessage))
            {
                if (!string.IsNullOrEmpty(errorMessage))
                {
                    MMMessageBox.Show(this, errorMessage, SummaryGridResources.MMSummaryGridForm_ErrorMessage_DialogTitle, MMMessageBoxButton.OK, MMMessageBoxImage.None);
                }

            }

            this.Close();
        }
        #endregion

        #region methods

        private IntPtr GetEquipmentCallbackPointer()
        {
            if (this._equipmentCallbackDelegate == null)
                this._equipmentCallbackDelegate = this.EquipmentCallback;
            return Marshal.GetFunctionPointerForDelegate(this._equipmentCallbackDelegate);
        }

        private void EquipmentCallback()
        {

        }

        public IntPtr CurrentWindowPointer
        {
            get
            {
                return new IntPtr(0);
            }
        }
        #endregion
    }
}
