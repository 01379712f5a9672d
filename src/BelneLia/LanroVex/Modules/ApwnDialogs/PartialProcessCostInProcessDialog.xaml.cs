using System;
using System.Windows;
using BelneLia.LanroVex.Infrastructure.Events;

namespace BelneLia.LanroVex.Modules.ApwnDialogs
{
    /// <summary>
    /// Shown while the blocks of a partial flowsheet are costed. The document starts the costing
    /// once the dialog has loaded and closes it when the costing ends; Cancel tells the document
    /// to stop.
    /// </summary>
    public partial class PartialProcessCostInProcessDialog : Window
    {
        public PartialProcessCostInProcessDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The blocks to cost, kept for the document's Loaded handler.
        /// </summary>
        public ShowPartialFlowsheetCostBlocksEventArgs ShowPartialFlowsheetCostBlocksEventArgs { get; set; }

        public event EventHandler CancelOccured;

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            EventHandler handler = CancelOccured;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
