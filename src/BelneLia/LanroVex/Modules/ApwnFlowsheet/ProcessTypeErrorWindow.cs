using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace BelneLia.LanroVex.Modules.ApwnFlowsheet
{
    /// <summary>
    /// The one window that lists the blocks whose models do not suit the process type chosen for a
    /// flowsheet. Every flowsheet screen shares it; it shows the findings of the last check.
    /// </summary>
    public class ProcessTypeErrorWindow : Window
    {
        private static ProcessTypeErrorWindow _instance;
        private readonly ListView _blocks = new ListView();

        private ProcessTypeErrorWindow()
        {
            GridView columns = new GridView();
            columns.Columns.Add(new GridViewColumn { Header = "Block", DisplayMemberBinding = new System.Windows.Data.Binding("s_BlockName") });
            columns.Columns.Add(new GridViewColumn { Header = "Path", DisplayMemberBinding = new System.Windows.Data.Binding("s_BlockPath") });
            _blocks.View = columns;
            Content = _blocks;
            Width = 400;
            Height = 300;
            ShowInTaskbar = false;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            // Closing only hides the window, so the shared instance stays usable.
            Closing += (sender, e) => { e.Cancel = true; Hide(true); };
        }

        public static ProcessTypeErrorWindow GetInstance()
        {
            if (_instance == null)
            {
                _instance = new ProcessTypeErrorWindow();
            }
            return _instance;
        }

        /// <summary>The flowsheet whose findings are shown.</summary>
        public string FlowSheetSubject { get; private set; }

        /// <summary>True when the findings are for a change to batch.</summary>
        public bool bBatchProcFlag { get; private set; }

        public void UpdateOrDisplay(List<ProcessTypeBlockData> incompatibleBlocks, string flowsheetSubject, bool batchProcFlag)
        {
            FlowSheetSubject = flowsheetSubject;
            bBatchProcFlag = batchProcFlag;
            Title = string.Format(Localization.ApwnResources.ErrorChangingProcessTypesMessage, string.IsNullOrEmpty(flowsheetSubject) ? "Top Level" : flowsheetSubject);
            _blocks.ItemsSource = incompatibleBlocks;
            if (!IsVisible)
            {
                Show();
            }
            Activate();
        }

        /// <summary>Hides the window; with clear, its findings are dropped too.</summary>
        public void Hide(bool clear)
        {
            if (clear)
            {
                FlowSheetSubject = null;
                _blocks.ItemsSource = null;
            }
            Hide();
        }
    }
}
