/*
 * Asks which equipment to size: all equipment, everything on the current tab, or the current
 * selection. The selection option is shown only when SelectedEquipments is non-empty. The chosen
 * names go to SummaryGridWrapper.SizeEquipment along with a native callback pointer and a window
 * pointer. Any error message is shown, and the dialog closes either way.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using BelneLia.LanroVex.UnmanagedWrapper;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Localization;

namespace BelneLia.LanroVex.Modules.ApwnDialogs
{
    /// <summary>
    /// Interaction logic for SizeScopeDialog.xaml
    /// </summary>
    public partial class SizeScopeDialog : Window
    {
        /// <summary>
        /// Keeping the delegate in a field keeps it reachable; a pointer from
        /// Marshal.GetFunctionPointerForDelegate does not keep its delegate alive by itself.
        /// </summary>
        private Action _equipmentCallbackDelegate;

        public IEnumerable<string> SelectedEquipments { get; set; }
        public IEnumerable<string> AllEquipments { get; set; }

        public IEnumerable<string> AllEquipmentsOnCurrentTab { get; set; }

        public SizeScopeDialog()
        {
            InitializeComponent();
            Loaded += SizeScopeDialog_Loaded;
        }

        void SizeScopeDialog_Loaded(object sender, RoutedEventArgs e)
        {
            rd3.Visibility = SelectedEquipments != null && SelectedEquipments.Count() > 0 ? Visibility.Visible : Visibility.Collapsed;
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            IEnumerable<string> equipList = null;
            // The first checked option wins. The selection option counts only while it is visible.
            if (rd1.IsChecked ?? false)
            {
                equipList = AllEquipments;
            }
            else if (rd2.IsChecked ?? false)
            {
                equipList = AllEquipmentsOnCurrentTab;
            }
            else if (Visibility.Visible == rd3.Visibility && (rd3.IsChecked ?? false))
            {
                equipList = SelectedEquipments;
            }

            // A null or empty list skips sizing, but the dialog still closes below.
            if (null != equipList && equipList.Count() > 0)
            {
                string errorMsg;
                if (!SummaryGridWrapper.SizeEquipment(equipList.ToList(), GetEquipmentCallbackPointer(), CurrentWindowPointer, out errorMsg))
                {
                    // A failed sizing call that returns no message shows nothing to the user.
                    if (!String.IsNullOrEmpty(errorMsg))
                    {
                        MMMessageBox.Show(this, errorMsg, SummaryGridResources.MMSummaryGridForm_ErrorMessage_DialogTitle, MMMessageBoxButton.OK, MMMessageBoxImage.None);
                    }
                }
            }
            Close();
        }
        private IntPtr GetEquipmentCallbackPointer()
        {
            if (_equipmentCallbackDelegate == null)
            {
                // The delegate is created once, so repeated calls return a pointer to the same
                // delegate.
                _equipmentCallbackDelegate = EquipmentCallback;
            }

            return Marshal.GetFunctionPointerForDelegate(_equipmentCallbackDelegate);
        }
        private void EquipmentCallback()
        {
        }

        public IntPtr CurrentWindowPointer
        {
            get
            {
                // This always returns a zero pointer.
                return new IntPtr(0);
            }
        }
    }
}
