/*
 * A dialog that shows and edits the grid and tick settings of one axis of a 3D plot. It reads and
 * writes the visibility and colour of four visual elements: the major and minor grid and the major
 * and minor 3D ticks. The constructor caches the X, Y and Z axes of the plot's selected frame and
 * picks the tab for the requested axis. Each tab selection loads that axis's current settings into
 * the controls. Every checkbox and colour handler writes one element straight back to the selected
 * axis and refreshes the plot, so edits take effect at once with no apply step. The bIsCreated
 * flag keeps control loading from being echoed back as edits.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using BelneLia.Visualisation.Controls.Plot;

namespace BelneLia.LanroVex.Modules.ApwnApplication
{
    /// <summary>
    /// Interaction logic for Plot3DAxesPropertiesDlg.xaml
    /// </summary>
    public partial class Plot3DAxesPropertiesDlg : Window
    {
        /// <summary>
        /// Refreshed after every edit so the plot redraws with the changed axis settings.
        /// </summary>
        private PlotCtrl _plot3D;
        private IPlot miplot;
        private IGraphLayout migraphLayout;
        private IGraphAxis migrapAxisX;
        private IGraphAxis migrapAxisY;
        private IGraphAxis migrapAxisZ;
        /// <summary>
        /// The axis the controls currently edit. It is set by LoadSelectedAxisData and is null
        /// until that first runs.
        /// </summary>
        private IGraphAxis migrapAxisSel;
        private int miAxisID;

        public Plot3DAxesPropertiesDlg(PlotCtrl plotCtrl3D, int iAxisID)
        {
            InitializeComponent();
            // Cleared before any control is populated, so Checked and Unchecked events raised
            // while loading return early instead of writing to an axis that has not been chosen
            // yet.
            this.bIsCreated = false;
            // Initialization
            _plot3D = plotCtrl3D;
            miplot = _plot3D.Plot;
            migraphLayout = miplot.SelectedFrame.GraphLayout;
            // The axes are captured once here. If the plot's selected frame changes while the
            // dialog is open, the dialog keeps editing the old frame's axes.
            migrapAxisX = miplot.SelectedFrame.GraphLayout.Graph.Axes.GetAxis(PlotAxisID.X);
            migrapAxisY = miplot.SelectedFrame.GraphLayout.Graph.Axes.GetAxis(PlotAxisID.Y);
            migrapAxisZ = miplot.SelectedFrame.GraphLayout.Graph.Axes.GetAxis(PlotAxisID.Z);
            this.miAxisID = iAxisID;
            // The tab index doubles as the axis ID, so the tabs must be ordered X, Y, Z to match
            // LoadSelectedAxisData.
            this.nTabCtrl3D.SelectedIndex = iAxisID;
        }

        /// <summary>
        /// Maps 0 to X, 1 to Y and 2 to Z, then copies the title, four visibility states and four
        /// colours into the controls. Any other ID keeps the previously selected axis.
        /// </summary>
        public void LoadSelectedAxisData(int iAxisID)
        {
            if (iAxisID == 0) { this.migrapAxisSel = migrapAxisX; }
            if (iAxisID == 1) { this.migrapAxisSel = migrapAxisY; }
            if (iAxisID == 2) { this.migrapAxisSel = migrapAxisZ; }
            string strAxisTitle = migrapAxisSel.Title;
            this.ntbAxisTitle3D.Text = strAxisTitle;
            // Setting IsChecked raises Checked or Unchecked when the value changes, which is why
            // callers clear bIsCreated before loading.
            if (this.migrapAxisSel.GetVisualElementVisibility(PlotAxisVisualElements.Grid))
            {
                this.ncbMajorGrid3D.IsChecked = true;
            }
            else
            {
                this.ncbMajorGrid3D.IsChecked = false;
            }
            if (this.migrapAxisSel.GetVisualElementVisibility(PlotAxisVisualElements.MinorGrid))
            {
                this.ncbMinorGrid3D.IsChecked = true;
            }
            else
            {
                this.ncbMinorGrid3D.IsChecked = false;
            }
            if (this.migrapAxisSel.GetVisualElementVisibility(PlotAxisVisualElements.Tick3D))
            {
                this.ncbMajorTick3D.IsChecked = true;
            }
            else
            {
                this.ncbMajorTick3D.IsChecked = false;
            }
            if (this.migrapAxisSel.GetVisualElementVisibility(PlotAxisVisualElements.MinorTick3D))
            {
                this.ncbMinorTick3D.IsChecked = true;
            }
            else
            {
                this.ncbMinorTick3D.IsChecked = false;
            }
            this.nbtnMajorGrid3DColor.SelectedColour = this.migrapAxisSel.GetVisualElementColour(PlotAxisVisualElements.Grid);
            this.nbtnMinorGrid3DColor.SelectedColour = this.migrapAxisSel.GetVisualElementColour(PlotAxisVisualElements.MinorGrid);
            this.nbtnMajorTick3DColor.SelectedColour = this.migrapAxisSel.GetVisualElementColour(PlotAxisVisualElements.Tick3D);
            this.nbtnMinorTick3DColor.SelectedColour = this.migrapAxisSel.GetVisualElementColour(PlotAxisVisualElements.MinorTick3D);
        }

        /// <summary>
        /// True once the controls show the selected axis. Every edit handler returns early while it
        /// is false.
        /// </summary>
        public bool bIsCreated { get; set; }

        private void nTabCtrl3D_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only a TabControl sender triggers a reload. Any other sender is ignored.
            TabControl objTabCtrl3D = sender as TabControl;
            if (objTabCtrl3D != null)
            {
                int iAxisID = objTabCtrl3D.SelectedIndex;
                // The flag is cleared only when the axis actually changes. For example, switching
                // from tab 0 to tab 2 clears it, loads Z without writing back, and then sets it
                // again.
                if (this.miAxisID != iAxisID) { this.miAxisID = iAxisID; this.bIsCreated = false; }
                LoadSelectedAxisData(iAxisID);
                this.bIsCreated = true;
            }
        }

        /// <summary>
        /// Each visibility handler writes one element of the selected axis and then refreshes the
        /// plot. Its Unchecked twin writes false.
        /// </summary>
        private void ncbMajorGrid3D_Checked(object sender, RoutedEventArgs e)
        {
            if (!this.bIsCreated) { return; }
            this.migrapAxisSel.SetVisualElementVisibility(PlotAxisVisualElements.Grid, true);
            this._plot3D.Refresh();
        }

        private void ncbMajorGrid3D_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!this.bIsCreated) { return; }
            this.migrapAxisSel.SetVisualElementVisibility(PlotAxisVisualElements.Grid, false);
            this._plot3D.Refresh();
        }

        private void ncbMinorGrid3D_Checked(object sender, RoutedEventArgs e)
        {
            if (!this.bIsCreated) { return; }
            this.migrapAxisSel.SetVisualElementVisibility(PlotAxisVisualElements.MinorGrid, true);
            this._plot3D.Refresh();
        }

        private void ncbMinorGrid3D_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!this.bIsCreated) { return; }
            this.migrapAxisSel.SetVisualElementVisibility(PlotAxisVisualElements.MinorGrid, false);
            this._plot3D.Refresh();
        }

        private void ncbMajorTick3D_Checked(object sender, RoutedEventArgs e)
        {
            if (!this.bIsCreated) { return; }
            this.migrapAxisSel.SetVisualElementVisibility(PlotAxisVisualElements.Tick3D, true);
            this._plot3D.Refresh();
        }

        private void ncbMajorTick3D_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!this.bIsCreated) { return; }
            this.migrapAxisSel.SetVisualElementVisibility(PlotAxisVisualElements.Tick3D, false);
            this._plot3D.Refresh();
        }

        private void ncbMinorTick3D_Checked(object sender, RoutedEventArgs e)
        {
            if (!this.bIsCreated) { return; }
            this.migrapAxisSel.SetVisualElementVisibility(PlotAxisVisualElements.MinorTick3D, true);
            this._plot3D.Refresh();
        }

        private void ncbMinorTick3D_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!this.bIsCreated) { return; }
            this.migrapAxisSel.SetVisualElementVisibility(PlotAxisVisualElements.MinorTick3D, false);
            this._plot3D.Refresh();
        }

        /// <summary>
        /// Colours are applied when the drop-down closes, using the button's SelectedColour at that
        /// moment. Closing without picking a new colour writes the current one back and still
        /// refreshes.
        /// </summary>
        private void nbtnMajorGrid3DColor_DropDownClosed(object sender, EventArgs e)
        {
            if (!this.bIsCreated) { return; }
            this.migrapAxisSel.SetVisualElementColour(PlotAxisVisualElements.Grid, this.nbtnMajorGrid3DColor.SelectedColour);
            this._plot3D.Refresh();
        }

        private void nbtnMinorGrid3DColor_DropDownClosed(object sender, EventArgs e)
        {
            if (!this.bIsCreated) { return; }
            this.migrapAxisSel.SetVisualElementColour(PlotAxisVisualElements.MinorGrid, this.nbtnMinorGrid3DColor.SelectedColour);
            this._plot3D.Refresh();
        }

        private void nbtnMajorTick3DColor_DropDownClosed(object sender, EventArgs e)
        {
            if (!this.bIsCreated) { return; }
            this.migrapAxisSel.SetVisualElementColour(PlotAxisVisualElements.Tick3D, this.nbtnMajorTick3DColor.SelectedColour);
            this._plot3D.Refresh();
        }

        /// <summary>
        /// Like the other colour handlers, this one edits only the selected axis, so the same
        /// choice on another tab needs a separate edit.
        /// </summary>
        private void nbtnMinorTick3DColor_DropDownClosed(object sender, EventArgs e)
        {
            if (!this.bIsCreated) { return; }
            this.migrapAxisSel.SetVisualElementColour(PlotAxisVisualElements.MinorTick3D, this.nbtnMinorTick3DColor.SelectedColour);
            this._plot3D.Refresh();
        }
    }
}
