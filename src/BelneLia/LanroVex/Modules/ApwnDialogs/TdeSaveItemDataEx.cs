using BelneLia.AspenCxs.CxsViewModel.ViewData;
using BelneLia.LanroVex.UnmanagedWrapper;

namespace BelneLia.LanroVex.Modules.ApwnDialogs
{
    /// <summary>
    /// Extended TdeSaveItemData class to use in the SaveToDb treeview. 
    /// Hold Column2 as CxvManualVariable instead of MvsColumn2, so that it can 
    /// show the Spin button for Editable variable
    /// </summary>
    public class TdeSaveItemDataEx : TdeSaveItemData
    {
        public TdeSaveItemDataEx() : base()
        {
            // Keep track changing of Save property, then update IsReadOnly and IsEntered properties of Column2Ex
            this.PropertyChanged += TdeSaveItemDataEx_PropertyChanged;
        }

        /// <summary>
        /// Runs after every change notification from the base, so only a change of Save is acted
        /// on; other properties leave Column2Ex untouched.
        /// </summary>
        private void TdeSaveItemDataEx_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Column2Ex is set after construction, so a Save change before it is assigned is
            // skipped and its state is not synced later.
            if (e.PropertyName == nameof(Save) && Column2Ex != null)
            {
                // The spin control is editable only while the row is marked for saving, and shown
                // as entered at the same time.
                Column2Ex.IsReadOnly = !Save;
                Column2Ex.IsEntered = Save;
            }
        }

        /// <summary>
        /// Extended Column2 based on spin button style
        /// </summary>
        public CxvManualVariableData Column2Ex { get; set; }

        public string Column3 { get; set; }
        public string Column4 { get; set; }
        public string Column5 { get; set; }
        public string Column6 { get; set; }
    }
}
