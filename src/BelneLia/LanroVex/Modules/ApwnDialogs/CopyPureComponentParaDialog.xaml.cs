/*
 * Lists the given parameter names in a two-column grid with one check box per row, lets the user
 * tick the ones to copy, and on OK hands the ticked names to OperationForDialog to read and write
 * the data. The constructor fills sourceList before the grid is built. plotGrid_CellValueQueried
 * then builds each row's cells from the name kept in that row's Tag. A header check box bound to
 * AreAllVariablesChecked sets every row at once, while RefreshCheckAllStatus recomputes that flag
 * and HaveItemChecked after a single edit. _isUpdatingAllCheckboxes keeps these two paths from
 * triggering each other.
 */
using BelneLia.AspenCxs.CxsViewModel;
using BelneLia.Engineering.GridControls;
using Microsoft.Practices.Unity;
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using BelneLia.Engineering.GridControls.EventArgs;
using System.ComponentModel;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Data;
using BelneLia.LanroVex.Localization;

namespace BelneLia.LanroVex.Modules.ApwnDialogs
{
    /// <summary>
    /// Interaction logic for CopyPureComponentParaDialog.xaml
    /// </summary>
    public partial class CopyPureComponentParaDialog : Window, INotifyPropertyChanged
    {
        #region  private data
        /// <summary>
        /// Container passed on to OperationForDialog when the copy runs.
        /// </summary>
        public IUnityContainer UnityContainer { get; private set; }
        /// <summary>
        /// Parameter names shown in the grid, one row per entry and in the same order.
        /// </summary>
        private List<string> sourceList = new List<string>();
        /// <summary>
        /// The row whose name equals this starts ticked.
        /// </summary>
        private string _currentParameterName;
        /// <summary>
        /// True while at least one row is ticked. It starts true, matching the pre-ticked row of
        /// the current parameter.
        /// </summary>
        private bool _haveItemChecked = true;
        /// <summary>
        /// Set while the AreAllVariablesChecked setter rewrites rows, so plotGrid_CellValueChanged
        /// skips its per-row refresh during the bulk update.
        /// </summary>
        private bool _isUpdatingAllCheckboxes = false;
        /// <summary>
        /// Backing field for the header check box. RefreshCheckAllStatus writes it directly so the
        /// setter's row rewrite is not run.
        /// </summary>
        private bool _areAllVariablesChecked = false;
        #endregion

        #region public method
        public CopyPureComponentParaDialog(IUnityContainer container, IEnumerable<string> list, string currentParameterName)
        {
            UnityContainer = container;
            _currentParameterName = currentParameterName;
            // The window is its own DataContext, so the header binding to
            // DataContext.AreAllVariablesChecked on the ancestor GridControl inherits it and
            // reaches this class.
            this.DataContext = this;
            sourceList = list.ToList();
            this.InitializeComponent();
            // sourceList must be set and InitializeComponent must have created plotGrid before
            // this call, because the grid setup reads both.
            this.InitializePlotGrid();
            this.KeyDown += new KeyEventHandler(CopyPureComponentParaDialog_KeyDown);
        }
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string propName)
        {
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propName));
        }
        #endregion

        #region private method
        /// <summary>
        /// Escape closes the window without copying anything, the same as Cancel.
        /// </summary>
        private void CopyPureComponentParaDialog_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                Close();
            }
        }
        private void InitializePlotGrid()
        {
            this.plotGrid.DataSource = this.CreateGridDataSource();
            this.plotGrid.CellValueQueried += plotGrid_CellValueQueried;
            this.plotGrid.CellValueChanged += plotGrid_CellValueChanged;
        }
        private Engineering.GridControls.DataTable CreateGridDataSource()
        {
            DataColumn checkBoxColumn = new DataColumn() { DefaultDataType = typeof(bool), Width = 100 };

            //create column header
            DataTemplate headerTemplate = new DataTemplate();
            // Header check box for the first column. Ticking or clearing it goes through the
            // AreAllVariablesChecked setter.
            FrameworkElementFactory checkBoxTemplate = new FrameworkElementFactory(typeof(CheckBox));
            checkBoxTemplate.SetValue(CheckBox.HorizontalAlignmentProperty, HorizontalAlignment.Center);

            // Bind to the binding property in the grid control's parent window
            checkBoxTemplate.SetBinding(System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty,
                                   new Binding("DataContext.AreAllVariablesChecked")
                                   {
                                       RelativeSource = new RelativeSource() { Mode = RelativeSourceMode.FindAncestor, AncestorType = typeof(GridControl) }
                                   });
            headerTemplate.VisualTree = checkBoxTemplate;
            checkBoxColumn.HeaderContentTemplate = headerTemplate;
            // Column 0 holds the check boxes and column 1 the names. The query handler and the OK
            // command address cells by these positions.
            DataTable dataTable = new DataTable(new[] { checkBoxColumn,
                new DataColumn(ApwDlgRes.CopyPureScalarDialog_Gird_Parameter)
                {
                    Width = 170,
                }
            });
            this.AddRowsToDataTable(dataTable, this.sourceList);

            return dataTable;
        }
        private void AddRowsToDataTable(DataTable dt, List<string> list)
        {
            // Rows get no cell values here. Each name is kept only in Tag, and
            // plotGrid_CellValueQueried builds the cells from it.
            foreach (string variable in sourceList)
            {
                var newRow = new DataRow(dt.Columns)
                {
                    Tag = variable
                };
                dt.Rows.Add(newRow);
            }
        }
        private void plotGrid_CellValueQueried(object sender, CellValueQueriedEventArgs e)
        {
            Column column = e.Column;
            var columnHeader = column.Header;
            string variable = e.Row.Tag as string;
            // Only the current parameter's row is queried as ticked. For example, with names A, B,
            // C and current name B, the first column shows false, true, false.
            if (column.DisplayIndex == 0)
            {
                if (variable == _currentParameterName)
                {
                    e.Data = DataRow.CreateDataCell(true, allowEmpty: false, items: null, cellUIType: CellUIType.CheckBox);
                }
                else
                {
                    e.Data = DataRow.CreateDataCell(false, allowEmpty: false, items: null, cellUIType: CellUIType.CheckBox);
                }
            }
            else if (column.DisplayIndex == 1)
            {
                e.Data = DataRow.CreateDataCell(variable, allowEmpty: false, items: null, cellUIType: CellUIType.TextBox);
            }
        }
        void plotGrid_CellValueChanged(object sender, Engineering.GridControls.EventArgs.CellValueChangedEventArgs e)
        {
            // During a bulk update from the header box this is skipped, so the status is not
            // recomputed once per row.
            if (this.plotGrid.CurrentDataRow == null || this._isUpdatingAllCheckboxes) return;
            this.RefreshCheckAllStatus();
        }
        private void RefreshCheckAllStatus()
        {
            var dt = plotGrid.DataSource;
            var allItemsChecked = true;
            var existItemChecked = false;

            // A null or false cell clears allItemsChecked, and any true cell sets
            // existItemChecked. For rows true, false, true, the header ends up unchecked and
            // HaveItemChecked ends up true.
            foreach (DataRow rowNode in dt.Rows)
            {
                var cb = rowNode[0].Value as Nullable<bool>;
                if (cb.HasValue && cb.Value == true)
                {
                    existItemChecked = true;
                }
                else
                {
                    allItemsChecked = false;
                }
            }
            // Raises the notification only on a real change, so the bound header box follows
            // without calling the setter.
            if (this._areAllVariablesChecked != allItemsChecked)
            {
                this._areAllVariablesChecked = allItemsChecked;
                this.OnPropertyChanged("AreAllVariablesChecked");
            }

            // With no rows the loop never runs, so allItemsChecked stays true and HaveItemChecked
            // becomes true.
            if (allItemsChecked)
                this.HaveItemChecked = true;
            else
                this.HaveItemChecked = existItemChecked;
        }
        #endregion

        #region public property
        public bool AreAllVariablesChecked
        {
            get
            {
                return _areAllVariablesChecked;
            }
            set
            {
                this._areAllVariablesChecked = value;
                this.OnPropertyChanged("AreAllVariablesChecked");

                var dt = this.plotGrid.DataSource;
                this._isUpdatingAllCheckboxes = true;
                foreach (DataRow rowNode in dt.Rows)
                {
                    // A null cell counts as false, and only cells that differ from the new value
                    // are written.
                    if ((rowNode[0].Value as Nullable<bool>).GetValueOrDefault(false) != this._areAllVariablesChecked)
                    {
                        rowNode[0].Value = this._areAllVariablesChecked;
                    }
                }
                this.plotGrid.DataSource = dt;
                this._isUpdatingAllCheckboxes = false;
                // Clearing the header means no row is ticked, and ticking it means every row is
                // ticked, so HaveItemChecked simply follows the header value.
                this.HaveItemChecked = this._areAllVariablesChecked;
            }
        }
        public bool HaveItemChecked
        {
            get { return _haveItemChecked; }
            set
            {
                // Notifies only when the value actually changes.
                if (_haveItemChecked != value)
                {
                    _haveItemChecked = value;
                    this.OnPropertyChanged("HaveItemChecked");
                }
            }
        }
        public bool OverwriteUser { get; private set; }
        #endregion

        #region command function
        private ICommand _cmdOKParameter_Command;

        public ICommand cmdOKParameter_Command
        {
            get
            {
                // Created on first access and reused afterwards.
                if (this._cmdOKParameter_Command == null)
                {
                    this._cmdOKParameter_Command = new CxvDelegateCommand<object>(this.cmdOKParameter_CommandExecute);
                }
                return this._cmdOKParameter_Command;
            }
        }
        private void cmdOKParameter_CommandExecute(object parameter)
        {
            List<string> listToCopy = new List<string>();
            // Gathers the names, from column 1, of rows whose column 0 cell is true.
            foreach (DataRow row in plotGrid.BoundRows)
            {
                if ((bool)row[0].Value)
                {
                    listToCopy.Add(row[1].Value.ToString());
                }
            }
            // With nothing ticked the window closes without any read or write.
            if(listToCopy.Count == 0)
            {
                this.Close();
                return;
            }
            OperationForDialog operationForDialog = new OperationForDialog(this.UnityContainer);
            // The previous override cursor is saved here and restored once the copy finishes.
            Cursor cursor = Mouse.OverrideCursor;
            Mouse.OverrideCursor = Cursors.Wait;
            // Get selected data from ADS
            operationForDialog.GetDataFromADS(listToCopy);
            // Write selected data
            operationForDialog.CreatNewPureCompParamWindow(operationForDialog.needToCopy);
            // These calls must follow GetDataFromADS, which fills needToCopy and the other fields
            // that they read. check1 and radioIncludeUSER pass the user's choices along.
            operationForDialog.WriteDataToTDependent(operationForDialog.needToCopy, this.check1.IsChecked.Value, this.radioIncludeUSER.IsChecked.Value);
            operationForDialog.WriteDataToFormula(operationForDialog.copiedToMolecularFormula, this.check1.IsChecked.Value);
            operationForDialog.WriteDataToFunctionalGroup(operationForDialog.copiedToMolecularGroup);             
            Mouse.OverrideCursor = cursor;
            this.Close();
        }
        #endregion
        /// <summary>
        /// Closes the window without copying anything.
        /// </summary>
        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
