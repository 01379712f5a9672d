/*
 * A dialog that lists the string values read from the model's USPROP results path in a two-column
 * grid, with a check box in each row and a header check box bound to AreAllVariablesChecked. On
 * OK, the checked rows are gathered into a dictionary keyed by row position and handed to
 * OperationForCopyHelp to create and fill a new scalar form. Header and row check boxes stay in
 * sync both ways, and _isUpdatingAllCheckboxes stops the bulk write from the header from echoing
 * back through CellValueChanged. The container must be set before the grid is built, because
 * reading the values resolves MMViewModel from it.
 */
namespace BelneLia.LanroVex.Modules.ApwnDialogs
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Markup;

    using BelneLia.AspenCxs;
    using BelneLia.AspenCxs.CxsViewModel;
    using BelneLia.LanroVex.Localization;
    using BelneLia.LanroVex.MMControls;
    using BelneLia.Engineering.GridControls;
    using BelneLia.Engineering.GridControls.EventArgs;
    using Microsoft.Practices.Unity;

    public partial class CopyPureScalarDialog : Window , INotifyPropertyChanged, IComponentConnector
    {
        /// <summary>
        /// Filled by GetScalarParameter before the grid's data source is created, and each entry
        /// becomes one row's Tag.
        /// </summary>
        private List<string> sourceList = new List<string>();
        private bool _areAllVariablesChecked = true;
        private bool _haveItemChecked = true;
        /// <summary>
        /// True only while the AreAllVariablesChecked setter writes every row, so that
        /// plotGrid_CellValueChanged skips RefreshCheckAllStatus during that pass.
        /// </summary>
        private bool _isUpdatingAllCheckboxes; // 标志位
        public IUnityContainer UnityContainer { get; private set; }

        private ICommand _cmdOKScalar_Command;

        public CopyPureScalarDialog(IUnityContainer container)
        {
            this.UnityContainer = container;
            // With the window as its own DataContext, XAML bindings to AreAllVariablesChecked,
            // HaveItemChecked and cmdOKScalar_Command resolve against this instance.
            this.DataContext = this;
            InitializeComponent();
            // Must follow InitializeComponent because plotGrid is created by the XAML.
            InitializePlotGrid();
            KeyDown += CopyPureScalarDialog_KeyDown;
        }

        private void CopyPureScalarDialog_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                this.Close();
            }
        }

        private void InitializePlotGrid()
        {
            // Fills sourceList, which CreateGridDataSource reads on the next line.
            GetScalarParameter();
            this.plotGrid.DataSource = this.CreateGridDataSource();
            this.plotGrid.CellValueQueried += this.plotGrid_CellValueQueried;
            this.plotGrid.CellValueChanged += this.plotGrid_CellValueChanged;
        }

        private void GetScalarParameter()
        {
            string path = "Top.appModelV8.Properties.Parameters.Results.Output.USPROP";
            MMViewModel MM = this.UnityContainer.Resolve<MMViewModel>();

            // Only the number of child ids is used; each child is then read by index. For example,
            // 3 ids lead to reads of path.1, path.2 and path.3, and any null value is skipped, so
            // the list can be shorter than the id count.
            var temp = (string[])CxsConverter.ValueToStringArray(MM.ExpandDataPathAndGet(path, "child_ids"));
            if (temp != null)
                for (int i = 1; i<temp.Count()+1; i++)
                {
                    var temp2 = CxsConverter.ValueToString(MM.ExpandDataPathAndGet(path + "."  + i, "value"));
                    if (temp2 != null)
                    {
                         this.sourceList.Add(temp2);
                    }
                }
        }

        private DataTable CreateGridDataSource()
        {
            DataColumn checkColumn = new DataColumn { DefaultDataType = typeof(bool), Width = 100 };

            DataTemplate template = new DataTemplate();
            FrameworkElementFactory checkBox = new FrameworkElementFactory(typeof(CheckBox));
            checkBox.SetValue(CheckBox.HorizontalAlignmentProperty, HorizontalAlignment.Center);
            // The header check box reaches the window through the enclosing GridControl's
            // DataContext, and because IsChecked binds two-way by default, clicking it runs the
            // AreAllVariablesChecked setter.
            checkBox.SetBinding(CheckBox.IsCheckedProperty, new System.Windows.Data.Binding("DataContext.AreAllVariablesChecked")
            {
                RelativeSource = new System.Windows.Data.RelativeSource
                {
                    Mode = System.Windows.Data.RelativeSourceMode.FindAncestor,
                    AncestorType = typeof(GridControl)
                }
            });
            template.VisualTree = checkBox;
            checkColumn.HeaderContentTemplate = template;

            var checkAll = checkColumn;

            DataColumn contentColumn = new DataColumn(ApwDlgRes.CopyPureScalarDialog_Gird_Parameter) { Width = 170 };
            List<DataColumn> columns = new List<DataColumn> { checkAll, contentColumn };
            DataTable dt = new DataTable(columns);

            this.AddRowsToDataTable(dt, this.sourceList);

            return dt;
        }

        private void AddRowsToDataTable(DataTable dt, List<string> list)
        {
            foreach (string s in sourceList)
            {
                var row = new DataRow(dt.Columns);
                // The row holds only its text in Tag, and its cells are supplied on demand by
                // plotGrid_CellValueQueried.
                row.Tag = s;
                dt.Rows.Add(row);
            }
        }

        void plotGrid_CellValueQueried(object sender, CellValueQueriedEventArgs e)
        {
            string header = e.Column.Header as string;
            string tag = e.Row.Tag as string;

            if (e.Column.DisplayIndex == 0)
            {
                // The check column starts as true, which matches the initial true of
                // _areAllVariablesChecked and _haveItemChecked.
                e.Data = DataRow.CreateDataCell(true, false, null, CellUIType.CheckBoxCell);
                  return;
            }

            if (e.Column.DisplayIndex == 1)
            {
                // The second column shows the row's Tag text.
                e.Data = DataRow.CreateDataCell(tag, false, null, CellUIType.Simple);
                return;
            }
    
        }

        void plotGrid_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            if (this.plotGrid.CurrentDataRow == null)
            {
                return;
            }
            // Skips the recount while the header setter rewrites all rows, since the setter sets
            // HaveItemChecked itself afterwards.
            if (_isUpdatingAllCheckboxes)
            {
                return;
            }

           this.RefreshCheckAllStatus();

        }

        #region Implementation of INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propName)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propName));
            }
        }

        #endregion

        /// <summary>
        /// Counts a cell as checked only when it holds true, and a null or non-bool value counts as
        /// unchecked. For example, rows true, false, true give allChecked false and anyChecked
        /// true, so the header clears and HaveItemChecked stays true. With no rows, allChecked
        /// stays true.
        /// </summary>
        private void RefreshCheckAllStatus()
        {
            DataTable dt = this.plotGrid.DataSource;
            bool allChecked = true; // 是否全选
            bool anyChecked = false; // 是否有至少一项选中

            foreach (DataRow row in dt.Rows)
            {
                if (row[0].Value is bool isChecked && isChecked)
                {
                    anyChecked = true; // 至少有一项被选中
                }
                else
                {
                    allChecked = false; // 没有全选
                }
            }

            // 更新全选复选框状态
            if (_areAllVariablesChecked != allChecked)
            {
                // Writes the field rather than the property, so the rows are not rewritten and
                // only the header binding is notified.
                _areAllVariablesChecked = allChecked;
                OnPropertyChanged(nameof(AreAllVariablesChecked));
            }

            if (allChecked != true)
            {
                HaveItemChecked = anyChecked;
            }
            else
            {
                HaveItemChecked = true;
            }
        }


        /// <summary>
        /// The setter pushes the header value into every row whose check cell differs, treating
        /// null as false, and then reassigns DataSource so the grid redraws. HaveItemChecked then
        /// follows the header, so unchecking all clears it.
        /// </summary>
        public bool AreAllVariablesChecked
        {
            get { return this._areAllVariablesChecked; }
            set
            {
                _areAllVariablesChecked = value;
                OnPropertyChanged(nameof(AreAllVariablesChecked));

                DataTable dt = this.plotGrid.DataSource;

                _isUpdatingAllCheckboxes = true;
                foreach (var row in dt.Rows)
                {
                    if ((row[0].Value as Boolean?).GetValueOrDefault(false) != this._areAllVariablesChecked)
                        row[0].Value = this._areAllVariablesChecked;
                }

                this.plotGrid.DataSource = dt; // Force update
                _isUpdatingAllCheckboxes = false;
                HaveItemChecked = this._areAllVariablesChecked;
            }
        }

        public bool HaveItemChecked
        {
            // The setter raises PropertyChanged only on an actual change.
            get => _haveItemChecked;
            set
            {
                if (_haveItemChecked != value)
                {
                    _haveItemChecked = value;
                    OnPropertyChanged(nameof(HaveItemChecked));
                }
            }
        }

        public ICommand cmdOKScalar_Command
        {
            get
            {
                if (this._cmdOKScalar_Command == null)
                {
                    // Created on first access and reused afterwards.
                    this._cmdOKScalar_Command = new CxvDelegateCommand<object>(this.cmdOKScalar_CommandExecute);
                }
                return this._cmdOKScalar_Command;
            }
        }

        /// <summary>
        /// count is the 1-based position among BoundRows and becomes the dictionary key. When texts
        /// repeat, the earlier entry is removed, so the last checked row keeps the text. For
        /// example, checked rows A, B, A give {2:B, 3:A}.
        /// </summary>
        private void cmdOKScalar_CommandExecute(object parameter)
        {
            // 创建字典存储键值对
            var dicProReport = new Dictionary<int, String>();
            int count = 0;
            foreach (DataRow row in plotGrid.BoundRows)
            {
                count = count + 1;
                if ((bool)row[0].Value)
                {
                    var existingEntry = dicProReport.FirstOrDefault(x => x.Value == row[1].Value.ToString());
                    // When no match is found, FirstOrDefault returns a default KeyValuePair whose
                    // Value is null, so nothing is removed.
                    if (existingEntry.Value != null)
                    {
                        dicProReport.Remove(existingEntry.Key);
                    }
                    dicProReport.Add(count, row[1].Value.ToString());
                }
            }
            // With nothing checked, the dialog closes without creating a form.
            if (dicProReport.Count == 0)
            {
                this.Close();
                return;
            }

            OperationForCopyHelp creatScalarForm = new OperationForCopyHelp(UnityContainer);
            // The current override cursor is saved so that it can be restored once the wait cursor
            // is no longer needed.
            Cursor showCursor = Mouse.OverrideCursor;
            Mouse.OverrideCursor = Cursors.Wait;
            creatScalarForm.CreatNewScalarForm("REVIEW-1");

            var overcheck = check1.IsChecked.Value;
            this.OverwriteUser = radioIncludeUSER.IsChecked.Value;
            // GetScalarData fills creatScalarForm.scalarData, which SetScalarData reads next
            // together with the check1 and radioIncludeUSER states.
            creatScalarForm.GetScalarData(dicProReport);
            creatScalarForm.SetScalarData(creatScalarForm.scalarData, overcheck, this.OverwriteUser, false);
            Mouse.OverrideCursor = showCursor;
            this.Close();
        }

        /// <summary>
        /// Assigned only when OK runs with at least one checked row, and false otherwise.
        /// </summary>
        public bool OverwriteUser { get; private set; }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            // Closes like the Escape key handler, without creating anything.
            this.Close();
        }
    }
}
