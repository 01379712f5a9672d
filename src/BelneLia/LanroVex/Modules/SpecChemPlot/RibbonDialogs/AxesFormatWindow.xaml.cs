/*
 * Lets the user edit the y-axis format of a plot in a grid and apply it. The constructor builds
 * the grid columns and hooks the grid events; assigning PlotControl then fills the rows, one
 * AxesFormatDataItem per axis group when the plot shows multiple y-axes, otherwise a single row
 * for the shared axis. Any cell edit sets _changed, which enables the update command. Executing it
 * runs CheckInput over all rows, writes the settings to the curves or to the plot's y-axis title,
 * and closes the window. Cancelling closes without writing anything.
 */
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Localization;
using BelneLia.Engineering.GridControls;
using BelneLia.Engineering.GridControls.Bindings;
using BelneLia.Engineering.GridControls.EventArgs;
using BelneLia.Visualisation.Controls.Support.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;

namespace BelneLia.LanroVex.Modules.SpecChemPlot.RibbonDialogs
{
    public partial class AxesFormatWindow : Window
    {
        #region private members

        /// <summary>
        /// Set by the first cell edit and never cleared, so the update command stays enabled after
        /// that.
        /// </summary>
        private bool _changed;

        private SpecChemPlotControl _plotControl;

        #endregion

        #region public members

        public SpecChemPlotControl PlotControl
        {
            get
            {
                return _plotControl;
            }

            // Rows are rebuilt only for a different control; assigning the same control again
            // keeps the edits already made.
            set
            {
                // check if value has been changed
                if (_plotControl != value)
                {
                    _plotControl = value;
                    InitializeGridData();
                }
            }
        }
        #endregion

        #region commands

        private ICommand _updateCommand;

        public ICommand UpdateCommand
        {
            get
            {
                if (_updateCommand == null)
                {
                    // Created on first access and reused afterwards.
                    _updateCommand = new RelayActionCommand(UpdateCommand_Executed, UpdateCommand_CanExecute);
                }

                return _updateCommand;
            }
        }

        void UpdateCommand_Executed()
        {
            // Reads the rows back from the grid's table; these are the items built in
            // InitializeGridData, already updated by the two-way cell bindings.
            var items = (theGridControl.DataSource as BindingDataTable).ItemsSource as IEnumerable<AxesFormatDataItem>;

            if (CheckInput(items))
            {
                // In multiple-axes mode each row writes only to the curves of its own group.
                if (PlotControl.ShowMultipleYAxes)
                {
                    foreach (var item in items)
                    {
                        item.ApplySettingsBackToVariables();
                    }
                }
                else
                {
                    // Single-axis mode has at most one row; its label becomes the plot's y-axis
                    // name, and its range and type go to every displayed curve.
                    var item = items.FirstOrDefault();
                    if (item != null)
                    {
                        // set AxisLabel to YAxisName, but could be overrided by line description
                        if (PlotControl.ProfilePlotData != null)
                        {
                            PlotControl.ProfilePlotData.Content.YAxisName = item.AxisLabel;
                            PlotControl.ProfilePlotData.RefreshResolvedYAxisName();
                        }
                        else
                        {
                            PlotControl.plotControl.PlotData.YAxisTitle = item.AxisLabel;
                        }

                        foreach (var curve in PlotControl.DisplayedCurves)
                        {
                            curve.YAxisAttribute.AutoAdjustYAxisRange = item.IsAutoAdjust;
                            if (!item.IsAutoAdjust)
                            {
                                curve.YAxisAttribute.YAxisRange = new MMControls.Plotting.SpecPlotValueRange(item.RangeMin.GetValueOrDefault(), item.RangeMax.GetValueOrDefault());
                            }

                            curve.YAxisAttribute.AxisType = item.AxisType;
                        }
                    }
                }

                // Reached only when validation passed; on failure the window stays open after the
                // error message.
                Close();
            }
        }

        /// <summary>
        /// Checks the rows in order and stops at the first failure, showing an error that names the
        /// row's axis group. Labels are checked against the resolved axis groups of hidden curves
        /// and against rows already checked, case-insensitively in the current culture, so with
        /// rows "Temp" and "temp" the second fails. Range checks run only when auto-adjust is off.
        /// </summary>
        bool CheckInput(IEnumerable<AxesFormatDataItem> items)
        {
            // get existing axis groups
            var existingNames = PlotControl.AllCurves.Where(x => !x.IsVisible).Select(x => x.ResolvedAxisGroup).ToList();

            foreach (var item in items)
            {
                // A blank label is checked as null; the comparer treats two nulls as equal, so a
                // second blank row is reported as a duplicate.
                var curAxisGroup = string.IsNullOrWhiteSpace(item.AxisLabel) ? null : item.AxisLabel;

                if (existingNames.Contains(curAxisGroup, System.StringComparer.CurrentCultureIgnoreCase))
                {
                    MMMessageBox.Show(string.Format(ApwnResources.SpecChemPlot_AxesFormat_CheckInput_DuplicatedAxisLabel, curAxisGroup),
                                      SystemEnvironment.ApplicationName, MMMessageBoxButton.OK, MMMessageBoxImage.Error);
                    return false;
                }

                if (!item.IsAutoAdjust)
                {
                    // check range must be number
                    if (item.RangeMin == null)
                    {
                        MMMessageBox.Show(string.Format(ApwnResources.SpecChemPlot_AxesFormat_CheckInput_InvalidRangeMin, curAxisGroup),
                                          SystemEnvironment.ApplicationName, MMMessageBoxButton.OK, MMMessageBoxImage.Error);
                        return false;
                    }

                    if (item.RangeMax == null)
                    {
                        MMMessageBox.Show(string.Format(ApwnResources.SpecChemPlot_AxesFormat_CheckInput_InvalidRangeMax, curAxisGroup),
                                          SystemEnvironment.ApplicationName, MMMessageBoxButton.OK, MMMessageBoxImage.Error);
                        return false;
                    }

                    // ranmin must less than ranmax
                    var range = new MMControls.Plotting.SpecPlotValueRange(item.RangeMin.GetValueOrDefault(), item.RangeMax.GetValueOrDefault());

                    if (!range.IsValid)
                    {
                        MMMessageBox.Show(string.Format(ApwnResources.SpecChemPlot_AxesFormat_CheckInput_InvalidRange, curAxisGroup),
                                          SystemEnvironment.ApplicationName, MMMessageBoxButton.OK, MMMessageBoxImage.Error);
                        return false;
                    }

                    // additional check for probability
                    if (item.AxisType == MMControls.Plotting.SpecPlotAxisType.SpecPlotAxisType_Probability)
                    {
                        // For example, a probability axis with bounds 0.2 and 1.5 is rejected
                        // here.
                        if (item.RangeMin < 0 || item.RangeMax > 1)
                        {
                            MMMessageBox.Show(string.Format(ApwnResources.SpecChemPlot_AxesFormat_ProbabilityNote, curAxisGroup),
                                              SystemEnvironment.ApplicationName, MMMessageBoxButton.OK, MMMessageBoxImage.Error);
                            return false;
                        }
                    }
                }

                // Added only after the row passes, so later rows cannot reuse this label.
                existingNames.Add(curAxisGroup);
            }

            return true;
        }

        bool UpdateCommand_CanExecute()
        {
            // Needs at least one edit, a plot control and a grid with at least one row; with no
            // displayed curves there are no rows and the command stays disabled.
            return _changed &&
                PlotControl != null &&
                theGridControl != null &&
                theGridControl.DataSource != null &&
                theGridControl.DataSource.Rows.Count > 0;
        }

        #region ICommand itself

        private ICommand _cancelCommand;

        public ICommand CancelCommand
        {
            get
            {
                if (_cancelCommand == null)
                {
                    _cancelCommand = new RelayActionCommand(CancelCommand_Executed, CancelCommand_CanExecute);
                }

                return _cancelCommand;
            }
        }
        /// <summary>
        /// Edits already held in the row items go away with the window, since nothing is written to
        /// the curves or the plot.
        /// </summary>
        void CancelCommand_Executed()
        {
            this.Close();
        }

        bool CancelCommand_CanExecute()
        {
            return true;
        }
        #endregion

        #endregion

        public AxesFormatWindow()
        {
            // Must run first, because it creates theGridControl from the XAML that
            // InitializeGridUI then configures.
            InitializeComponent();

            InitializeGridUI();
        }

        #region grid view
        void InitializeGridUI()
        {
            // Columns bind by dependency property name, so renaming a property in
            // AxesFormatDataItem breaks its column. Two-way binding writes cell edits straight
            // into the row items. The axis type column edits AxisTypeText, whose callback sets
            // AxisType; its choices come from GenerateAxisTypeTexts. The order of this array
            // matters, because theGridControl_RowLoading picks the range columns by index 2 and 3.
            var s = new BindingDataColumn[] {
                new BindingDataColumn(AxesFormatDataItem.AxisLabelProperty.Name)
                {
                    BindingMode = BindingMode.TwoWay,
                    Header = ApwnResources.SpecChemPlot_AxesFormat_Column_AxisLabel,
                    Width = 350,
                },
                new BindingDataColumn(AxesFormatDataItem.IsAutoAdjustProperty.Name)
                {
                    BindingMode = BindingMode.TwoWay,
                    Header = ApwnResources.SpecChemPlot_AxesFormat_Column_AutoAdjust,
                },
                new BindingDataColumn(AxesFormatDataItem.RangeMinProperty.Name)
                {
                    BindingMode = BindingMode.TwoWay,
                    Header = ApwnResources.SpecChemPlot_AxesFormat_Column_RangeMin,
                    CellContentHorizontalAlignment = System.Windows.HorizontalAlignment.Right,
                },
                new BindingDataColumn(AxesFormatDataItem.RangeMaxProperty.Name)
                {
                    BindingMode = BindingMode.TwoWay,
                    Header = ApwnResources.SpecChemPlot_AxesFormat_Column_RangeMax,
                    CellContentHorizontalAlignment = System.Windows.HorizontalAlignment.Right,
                },
                new BindingDataColumn(AxesFormatDataItem.AxisTypeTextProperty.Name)
                {
                    BindingMode = BindingMode.TwoWay,
                    Header = ApwnResources.SpecChemPlot_AxesFormat_Column_AxisType,
                    CellsItemsSource = AxesFormatDataItem.GenerateAxisTypeTexts(),
                },
            };

            theGridControl.DataSource = new BindingDataTable(s);

            theGridControl.RowLoading += new EventHandler<DataRowEventArgs>(theGridControl_RowLoading);
            theGridControl.CellValueChanged += new EventHandler<CellValueChangedEventArgs>(theGridControl_CellValueChanged);
        }

        void theGridControl_RowLoading(object sender, DataRowEventArgs e)
        {
            var row = e.Row as BindingDataRow;

            // Column 2 is RangeMin; binding read-only state and background to IsAutoAdjust locks
            // and shades the cell while auto-adjust is on, and unlocks it when the flag is
            // cleared.
            var c3 = e.Row[theGridControl.DataSource.Columns[2]];
            c3.SetBinding(IDataCellHelper.IsReadOnlyProperty, new Binding(AxesFormatDataItem.IsAutoAdjustProperty.Name) { Source = row.DataItem, Mode = BindingMode.OneWay });
            c3.SetBinding(IDataCellHelper.BackgroundProperty, new Binding(AxesFormatDataItem.IsAutoAdjustProperty.Name) { Source = row.DataItem, Converter = new IsReadOnlyToBackgroundConverter(), Mode = BindingMode.OneWay });

            // Column 3 is RangeMax, handled the same way.
            var c4 = e.Row[theGridControl.DataSource.Columns[3]];
            c4.SetBinding(IDataCellHelper.IsReadOnlyProperty, new Binding(AxesFormatDataItem.IsAutoAdjustProperty.Name) { Source = row.DataItem, Mode = BindingMode.OneWay });
            c4.SetBinding(IDataCellHelper.BackgroundProperty, new Binding(AxesFormatDataItem.IsAutoAdjustProperty.Name) { Source = row.DataItem, Converter = new IsReadOnlyToBackgroundConverter(), Mode = BindingMode.OneWay });
        }

        void theGridControl_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            _changed = true;
        }

        void InitializeGridData()
        {
            // Called from the PlotControl setter; a null control leaves the grid without rows.
            if (PlotControl == null)
            {
                return; // not init yet
            }

            var result = new List<AxesFormatDataItem>();

            if (PlotControl.ShowMultipleYAxes)
            {
                // Groups the displayed curves by axis group name without unit, one row per group;
                // for example two curves in group "Pressure" and one in "Temp" give two rows.
                foreach (var curveGroup in from x in PlotControl.DisplayedCurves
                                           group x by x.ResolvedAxisGroupWithoutUnit into vg
                                           select vg)
                {
                    result.Add(new AxesFormatDataItem(curveGroup));
                }
            }
            else
            {
                var firstCurve = PlotControl.DisplayedCurves.FirstOrDefault();
                if (firstCurve != null)
                {
                    // Starts from the plot's y-axis title rather than from a curve's own axis
                    // group.
                    var onlyCurve = new AxesFormatDataItem() { AxisLabel = PlotControl.plotControl.PlotData.YAxisTitle };

                    // initialize only curve
                    if (string.IsNullOrWhiteSpace(onlyCurve.AxisLabel) && PlotControl.DisplayedCurves.Count() == 1)
                    {
                        // set yaxis name to one and only curve's name
                        onlyCurve.AxisLabel = firstCurve.ResolvedAxisGroupWithoutUnit;
                    }

                    onlyCurve.IsAutoAdjust = firstCurve.YAxisAttribute.AutoAdjustYAxisRange;

                    // Unlike InitializeWithVariable, the range is copied whenever it is present,
                    // without checking IsValid.
                    if (firstCurve.YAxisAttribute.YAxisRange != null)
                    {
                        onlyCurve.RangeMin = firstCurve.YAxisAttribute.YAxisRange.Left;
                        onlyCurve.RangeMax = firstCurve.YAxisAttribute.YAxisRange.Right;
                    }

                    // Set after the range, so the AxisType callback updates AxisTypeText and, for
                    // a probability axis, clamps the bounds just copied.
                    onlyCurve.AxisType = firstCurve.YAxisAttribute.AxisType;

                    result.Add(onlyCurve);
                }
            }

            (theGridControl.DataSource as BindingDataTable).ItemsSource = result;
        }
        #endregion
    }
}
