using BelneLia.CydaRa.CxsViewModel;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Localization;
using BelneLia.LanroVex.Modules.SpecChemPlot;
using BelneLia.LanroVex.MMControls;
using BelneLia.LanroVex.UnmanagedWrapper;
using BelneLia.Engineering.GridControls;
using Microsoft.Practices.Composite.Logging;
using Microsoft.Practices.Unity;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using ValvoTec;
using ApwnApp = BelneLia.LanroVex.Modules.ApwnApplication.ApwnApplication;
using BelneLia.LanroVex.Happ;

namespace BelneLia.LanroVex
{
    /// <summary>
    /// Interaction logic for VariableFinder.xaml
    /// </summary>
    public partial class VariableFinder : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Static so that the CommandBinding field below can refer to it. Its text comes from the
        /// localized resources, and it is offered only through the context menu built by
        /// InitializeSelectedVariablesGrid.
        /// </summary>
        public static readonly RoutedUICommand ClearSortingCommand = new RoutedUICommand(VariableFinderResources.ClearSorting, "ClearSorting", typeof(VariableFinder));

        /// <summary>
        /// Set only when a Unity container was passed and the shell's active window shows a
        /// SpecChemPlotScreen. When it is non-null, DoneButton_Click makes sure the plot variable
        /// group exists, uses that group as the container and adds each created variable to the
        /// plot.
        /// </summary>
        SpecChemPlotScreen _specChemPlotScreen = null;
        string _formsCxsPath = null;
        IUnityContainer _unityContainer = null;
        private MMViewModel _viewModel;

        /// <summary>
        /// The handlers are static, so they recover the window from the sender rather than from an
        /// instance.
        /// </summary>
        private CommandBinding ClearSortingCommandBinding = new CommandBinding(ClearSortingCommand, ClearSortingCommand_Executed, CommandBinding_CanExecute);
        /// <summary>
        /// Combined predicate for ObjectsDataGrid. It holds IsNotInHierarchy when no hierarchy
        /// context is given or the hierarchy checkbox is cleared, and IsInDesiredCategory while a
        /// specific category node is selected.
        /// </summary>
        private GroupFilter objectsDataGridGroupFilter = new GroupFilter();
        /// <summary>
        /// Predicate set for AllVariablesDataGrid; PopulateVariables adds DisplayNone to it when
        /// both the input and result boxes are unchecked.
        /// </summary>
        private GroupFilter variablesDataGridGroupFilter = new GroupFilter();
        /// <summary>
        /// Flags tested with HasFlag against each variable's type in CreateVariablesDataSource. The
        /// value is both Vary and Define by default, and Vary alone while the input box is checked.
        /// </summary>
        private FSOVType filterType = FSOVType.Vary | FSOVType.Define;

        /// <summary>
        /// Which controller slot the dialog fills, chosen from the forms path suffix: .SHOWDLGFVN
        /// gives PV1, .SHOWDLGFVN2 gives PV2, .SHOWDLGVARY gives OP1 and .SHOWDLGVARY2 gives OP2.
        /// Any value other than None drops controllers from the object list, skips heat and work
        /// streams, changes the fetch attribute in GetVariables and fixes canFV in
        /// DoneButton_Click.
        /// </summary>
        private enum ControllerTarget
        {
            None = 0,
            PV1,
            PV2,
            OP1,
            OP2
        }
        private ControllerTarget controllerTarget = ControllerTarget.None;
        /// <summary>
        /// Upper-level hierarchy path that limits the object list. It must be set before AllObjects
        /// is first read, since GetAllObjects uses it both to filter objects and as the virtual
        /// root's path.
        /// </summary>
        public string HierarchyContext = "";
        /// <summary>
        /// DefaultValue is only metadata and assigns nothing; the working values of these flags are
        /// set in InitVariableFinder.
        /// </summary>
        [DefaultValue(true)]
        public bool AllowMultipleSelection { get; set; }
        [DefaultValue(false)]
        public bool InputOnly { get; set; }
        [DefaultValue(true)]
        public bool bControllers { get; set; }
        [DefaultValue(true)]
        public bool bSensor { get; set; }

        /// <summary>
        /// Without a container no plot screen can be found, so Done only creates the accessing
        /// variables.
        /// </summary>
        public VariableFinder(MMViewModel viewModel, string hierarchyContext = "", string formsCxsPath = "", bool allowMultipleSelection = true, bool inputOnly = false)
        {
            InitVariableFinder(null, viewModel, hierarchyContext, formsCxsPath, allowMultipleSelection, inputOnly);
        }

        public VariableFinder(IUnityContainer unitContainer, MMViewModel viewModel, string hierarchyContext = "", string formsCxsPath = "", bool allowMultipleSelection = true, bool inputOnly = false)
        {
            InitVariableFinder(unitContainer, viewModel, hierarchyContext, formsCxsPath, allowMultipleSelection, inputOnly);
        }

        /// <summary>
        /// Order matters here. The controller and input settings derived from formsCxsPath, and the
        /// category nodes, must exist before AllObjects is read. That first read runs
        /// GetAllObjects, which depends on bControllers, controllerTarget, HierarchyContext and the
        /// view model.
        /// </summary>
        public void InitVariableFinder(IUnityContainer unityContainer, MMViewModel viewModel, string hierarchyContext = "", string formsCxsPath = "", bool allowMultipleSelection = true, bool inputOnly = false)
        {
            this.InitializeComponent();
            DataContext = this;
            bControllers = true;
            bSensor = true;
            if (!string.IsNullOrWhiteSpace(formsCxsPath))
            {
                // The OPERATINGCHANGES test ignores case, while the .SHOWDLG suffix tests below
                // compare against exact upper-case text.
                if (inputOnly || formsCxsPath.ToUpper().EndsWith("OPERATINGCHANGES"))
                {
                    InputCheckBox.IsChecked = true;
                    InputCheckBox.IsEnabled = false;
                }
                // The four tests do not overlap because EndsWith matches whole suffixes: a path
                // ending in .SHOWDLGFVN2 does not end in .SHOWDLGFVN, so each suffix selects its
                // own target.
                if (formsCxsPath.EndsWith(".SHOWDLGFVN"))
                {
                    controllerTarget = ControllerTarget.PV1;
                    bControllers = false;
                }
                else if (formsCxsPath.EndsWith(".SHOWDLGFVN2"))
                {
                    controllerTarget = ControllerTarget.PV2;
                    bControllers = false;
                }
                else if (formsCxsPath.EndsWith(".SHOWDLGVARY"))
                {
                    controllerTarget = ControllerTarget.OP1;
                    bControllers = false;
                }
                else if (formsCxsPath.EndsWith(".SHOWDLGVARY2"))
                {
                    controllerTarget = ControllerTarget.OP2;
                    bControllers = false;
                }
                // In controller mode the input choice is hidden, because GetVariables fetches a
                // controller attribute for both the Vary and the Define pass.
                if (controllerTarget != ControllerTarget.None)
                {
                    InputCheckBox.Visibility = Visibility.Hidden;
                }

                // remove the <TOOLTAG>.Input token
                int trimIndex = formsCxsPath.ToUpper().IndexOf(".INPUT.SHOWDLG");
                // The search runs on an upper-cased copy, so mixed-case tokens are found too. For
                // example, T.INPUT.SHOWDLGVARY first sets OP1 above and is then cut at the matched
                // index to T.
                if (trimIndex >= 0)
                    formsCxsPath = formsCxsPath.Substring(0, trimIndex);
            }
            else
            {
                // With no forms path, controllers are left out of both the category tree and the
                // object list.
                bControllers = false;
            }

            // Assumes the XAML leaves a category node selected. The Controllers and Sensors nodes
            // are added under it, and their Tag strings are later parsed as FSOCategory names by
            // CreateDataSource and IsInDesiredCategory.
            TreeViewItem parentItem = CategoriesTreeView.SelectedItem as TreeViewItem;
            if(bControllers)
            {
                TreeViewItem tviControllers = new TreeViewItem();
                tviControllers.Header = VariableFinderResources.Controllers;
                tviControllers.Tag = "Controller";
                tviControllers.Name = "ControllersTVI";
                parentItem.Items.Add(tviControllers);
            }
            if(bSensor)
            {
                TreeViewItem tviSensors = new TreeViewItem();
                tviSensors.Header = VariableFinderResources.Sensors;
                tviSensors.Tag = "Sensor";
                tviSensors.Name = "SensorsTVI";
                parentItem.Items.Add(tviSensors);
            }

            _formsCxsPath = formsCxsPath;
            _viewModel = viewModel;
            HierarchyContext = hierarchyContext;
            // First read of AllObjects. It runs GetAllObjects, which also fills
            // objectsTreeViewItems for the gcObjects grid.
            ObjectsDataGrid.DataContext = AllObjects;
            if (!string.IsNullOrWhiteSpace(HierarchyContext))
            {
                // Enable search in hierarchy checkbox and make sure its checked
                SearchInHierarchiesCB.IsChecked = true;
            }
            else
            {
                // Without a hierarchy context only objects outside any hierarchy, and not
                // hierarchy blocks themselves, show in ObjectsDataGrid. The combined filter has to
                // be assigned to Items.Filter for the view to use it.
                objectsDataGridGroupFilter.AddFilter(this.IsNotInHierarchy);
                this.ObjectsDataGrid.Items.Filter = objectsDataGridGroupFilter.Filter;
            }
            this.ObjectsDataGrid.Items.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));
            this.ObjectsDataGrid.Items.Refresh();

            // Attempt to resolve and use the unity container
            if (unityContainer != null)
            {
                _unityContainer = unityContainer;
                _specChemPlotScreen = null;
                // Resolves the shell application and casts down step by step. Any missing link
                // leaves _specChemPlotScreen null and the dialog in plain mode.
                ApwnApp applicationObject = _unityContainer.Resolve<BelneLia.Visualisation.CommonShell.IShellApplication>() as ApwnApp;
                if (applicationObject != null)
                {
                    ValvoTecWindow window = applicationObject.ActiveWindow as ValvoTecWindow;
                    if (window != null)
                    {
                        _specChemPlotScreen = window.ActiveScreen as SpecChemPlotScreen;
                    }
                }
            }

            // Must follow the AllObjects read above, since CreateDataSource walks
            // objectsTreeViewItems, which GetAllObjects fills.
            this.InitializeObjectsGrid();
            this.InitializeSelectedVariablesGrid();

            this.AllowMultipleSelection = allowMultipleSelection;
            // Single mode lets only one variable row be selected, in line with the single-add
            // checks in gcVariables_SelectionChanged and AddButton_Click.
            if (this.AllowMultipleSelection)
            {
                gcVariables.SelectionMode = System.Windows.Controls.DataGridSelectionMode.Extended;
            }
            else
            {
                gcVariables.SelectionMode = System.Windows.Controls.DataGridSelectionMode.Single;
            }

            this.SizeChanged += VariableFinder_SizeChanged;
        }

        /// <summary>
        /// Only width changes matter. The change in window width is passed on so the description
        /// column grows or shrinks by the same amount; a window going from 800 to 900 pixels turns
        /// a 168-pixel column into 268.
        /// </summary>
        private void VariableFinder_SizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
        {
            if (!e.WidthChanged)
                return;

            var delta = e.NewSize.Width - e.PreviousSize.Width;
            UpdateVariableDescriptionColumnWidth(delta);
        }

        /// <summary>
        /// Updates the Description column width by the supplied delta.  Additionally, the column width can be set to an explicit value.
        /// </summary>
        private void UpdateVariableDescriptionColumnWidth(double delta, double? newWidth = null)
        {
            if (this.gcVariables == null)
                return;

            var descriptionCol = this.GetVariableDescriptionColumn();
            // A column without a width value is left alone. An explicit newWidth wins over delta,
            // which is how gcObjects_SelectionChanged restores a remembered width. The grid is
            // refreshed whenever it exists.
            if (descriptionCol != null && descriptionCol.Width.HasValue)
            {
                if (newWidth.HasValue)
                    descriptionCol.Width = newWidth;
                else
                    descriptionCol.Width = descriptionCol.Width + delta;
            }

            this.gcVariables.RefreshData();
        }

        /// <summary>
        /// The description column is taken to be the last column of the current data source;
        /// CreateVariablesDataSource builds Name then Description. Returns null before the first
        /// data source exists or when it has no columns.
        /// </summary>
        private DataColumn GetVariableDescriptionColumn()
        {
            if (this.gcVariables == null)
                return null;

            var dataSource = this.gcVariables.DataSource;

            if (dataSource == null || dataSource.Columns == null || dataSource.Columns.Count() == 0)
                return null;

            return dataSource.Columns.Last();
        }

        /// <summary>
        /// Executed when the "Clear sorting" command is executed.
        /// Clears the sorting direction off of all columns of the SelectedVariablesDataGrid.
        /// Clears all sorts for the SelectedVariablesCollectionView.
        /// </summary>
        private static void ClearSortingCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Clears both the column sort arrows and the sorts on the grid's default collection
            // view, including the Name sort that AddButton_Click adds.
            var finder = sender as VariableFinder;
            if (finder == null)
                return;

            var selectedVariablesDataGrid = finder.SelectedVariablesDataGrid;
            if (selectedVariablesDataGrid == null)
                return;

            foreach (var column in selectedVariablesDataGrid.Columns)
            {
                column.SortDirection = null;
            }

            var selectedVariablesCollectionView = CollectionViewSource.GetDefaultView(selectedVariablesDataGrid.ItemsSource);
            if (selectedVariablesCollectionView == null || selectedVariablesCollectionView.SortDescriptions == null || selectedVariablesCollectionView.SortDescriptions.Count <= 0)
                return;

            selectedVariablesCollectionView.SortDescriptions.Clear();
        }

        /// <summary>
        /// Fired when the binding evaluates whether or not commands are allowed to proceed in the VariableFinder.
        /// Determines whether or not at least one column in the SelectedVariablesDataGrid is currently sorted.
        /// Also considers whether or not items in SelectedVariablesCollectionView have possible sorts on them.
        /// Requires that both are true in order to allow the command to proceed.
        /// </summary>
        private static void CommandBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Starts disabled and turns on only once a window and a grid with columns are found.
            // The command is then enabled when any column shows a sort direction or, failing that,
            // when the view still holds at least one sort description.
            e.CanExecute = false;

            var finder = sender as VariableFinder;
            if (finder == null)
                return;

            var selectedVariablesDataGrid = finder.SelectedVariablesDataGrid;

            if (selectedVariablesDataGrid == null || selectedVariablesDataGrid.Columns == null || selectedVariablesDataGrid.Columns.Count <= 0)
                return;

            var selectedVariablesCollectionView = CollectionViewSource.GetDefaultView(selectedVariablesDataGrid.ItemsSource);

            if (selectedVariablesDataGrid.Columns.All(column => column.SortDirection == null))
            {
                if (selectedVariablesCollectionView == null || selectedVariablesCollectionView.SortDescriptions == null || selectedVariablesCollectionView.SortDescriptions.Count <= 0)
                    return;
            }

            e.CanExecute = true;
        }

        /// <summary>
        /// Initializes the command bindings for clearing sorting and the datagrid context menu.
        /// </summary>
        private void InitializeSelectedVariablesGrid()
        {
            // The ContextMenu check means the binding and menu are added only when the grid has no
            // context menu of its own.
            if (this.SelectedVariablesDataGrid == null)
                return;

            if (this.SelectedVariablesDataGrid.ContextMenu == null)
            {
                this.CommandBindings.Add(ClearSortingCommandBinding);
                var clearSortingMenuItem = new System.Windows.Controls.MenuItem();
                clearSortingMenuItem.Command = VariableFinder.ClearSortingCommand;
                clearSortingMenuItem.Icon = new System.Windows.Controls.Image { Source = BelneLia.Engineering.GridControls.Internal.ImageSourceHelper.SortClear16 };
                var contextMenu = new System.Windows.Controls.ContextMenu();
                contextMenu.Items.Add(clearSortingMenuItem);
                this.SelectedVariablesDataGrid.ContextMenu = contextMenu;
            }
        }

        private void InitializeObjectsGrid()
        {
            // Every object-grid change (category, search text, hierarchy mode) is applied by
            // rebuilding the whole data source. The grid then asks for cell text through
            // CellValueQueried.
            DataTable dataSource = this.CreateDataSource();
            this.gcObjects.DataSource = dataSource;
            this.gcObjects.CellValueQueried += this.gcObjects_CellValueQueried;
        }

        private void gcObjects_CellValueQueried(object sender, BelneLia.Engineering.GridControls.EventArgs.CellValueQueriedEventArgs e)
        {
            // Rows carry their FlowsheetObject in Tag. The column is recognized only by its header
            // text: the Name header gets the name, and any other column gets the type.
            FlowsheetObject fso = e.Row.Tag as FlowsheetObject;
            if (e.Column.Header == VariableFinderResources.Name)
            {
                e.Data = DataRow.CreateDataCell(fso.Name);
                return;
            }

            e.Data = DataRow.CreateDataCell(fso.Type);
        }

        private DataTable CreateDataSource()
        {
            // All four categories are wanted by default. A selected category node with a Tag
            // narrows this to the one category its tag names, parsed ignoring case, so a tag of
            // Sensor gives FSOCategory.Sensor.
            TreeViewItem categoryTreeViewItem = CategoriesTreeView.SelectedItem as TreeViewItem;
            var desiredCategories = FSOCategory.Block | FSOCategory.Stream | FSOCategory.Controller | FSOCategory.Sensor;
            if (categoryTreeViewItem != null && categoryTreeViewItem.Tag != null)
            {
                string tvi_tag = categoryTreeViewItem.Tag.ToString();
                desiredCategories = (FSOCategory)Enum.Parse(typeof(FSOCategory), tvi_tag, true);
            }
            // The search text is trimmed and upper-cased. An empty string matches every name and
            // type through Contains.
            string searchText = ObjectSearchField.SearchValue != null ? ObjectSearchField.SearchValue.Trim().ToUpper() : string.Empty;

            List<DataColumn> columns = new List<DataColumn>()
            {
                new DataColumn(VariableFinderResources.Name) { Width = 105, IsReadOnly = true},
                new DataColumn(VariableFinderResources.Type) { Width = 105, IsReadOnly = true}
            };

            DataTable dataTable = new DataTable(columns);

            // if not searching in "hierarchy" just display the subobjects of the Flowsheet Object
            if (!SearchInHierarchy)
            {
                // Flatten the treeview structure
                foreach (FlowsheetObject fso in objectsTreeViewItems)
                {
                    // Flat mode walks only the top level of the tree and drops hierarchy blocks,
                    // so objects nested inside hierarchy blocks are not listed.
                    if (!fso.IsHierarchyBlock && desiredCategories.HasFlag(fso.Category))
                    {
                        if (fso.Name.Contains(searchText) || fso.Type.Contains(searchText))
                        {
                            DataRow dataRow = new DataRow(columns);
                            dataRow.Tag = fso;
                            dataTable.Rows.Add(dataRow);
                        }
                    }
                }
            }
            // for helping to locate the object in the tree view
            else
            {
                // Hierarchy mode keeps a hierarchy block when it has children and lets
                // AddRowsToDataTable decide whether any child survives. It keeps other objects
                // that match the search text and category.
                foreach (FlowsheetObject fso in objectsTreeViewItems)
                {
                    int _subObjs = 0;
                    // Filter objects in case we are filtering by name search field
                    if ((fso.IsHierarchyBlock && fso.SubObjects.Count > 0) || ((fso.Name.Contains(searchText) || fso.Type.Contains(searchText)) && desiredCategories.HasFlag(fso.Category)))
                    {
                        AddRowsToDataTable(dataTable, fso, desiredCategories, searchText, ref _subObjs);
                    }
                }
            }

           return dataTable;
        }

        /// <summary>
        /// Adds the object's row, then its kept descendants, and reports through subCount how many
        /// rows the subtree produced. A hierarchy block left with no kept descendant has its row
        /// removed and the count undone. For block H holding B1, B2 and block H2 with B3, B1 and B2
        /// add 1 each and H2 adds 1 plus 1 for B3, so H's GroupingRowsCount is 4.
        /// </summary>
        private void AddRowsToDataTable(DataTable dt, FlowsheetObject fobj, FSOCategory desiredCategory, string searchText, ref int subCount)
        {
            subCount++; // auto-adjusts for rows we add at the end

            DataRow dcRow = new DataRow(dt.Columns);
            dcRow.Tag = fobj;
            dt.Rows.Add(dcRow);

            // _subObjects is assigned only in the FlowsheetObject constructor, so this branch runs
            // for every row.
            if (fobj.SubObjects != null)
            {
                int _subObjs = 0;
                foreach (FlowsheetObject subObject in fobj.SubObjects)
                {
                    // Filter objects in case we are filtering by name search field
                    if ((subObject.IsHierarchyBlock && subObject.SubObjects.Count > 0) || ((subObject.Name.Contains(searchText) || subObject.Type.Contains(searchText)) && desiredCategory.HasFlag(subObject.Category)))
                    {
                        AddRowsToDataTable(dt, subObject, desiredCategory, searchText, ref _subObjs);
                    }
                }

                // if the row has no valid subobjects then don't display it
                if (fobj.IsHierarchyBlock && _subObjs == 0)
                {
                    dt.Rows.Remove(dcRow);
                    subCount--;
                    return;
                }

                // GroupingRowsCount is the number of rows beneath this one at every depth, and
                // rows that have any start as expanded group headers.
                dcRow.GroupingRowsCount = _subObjs;
                if (_subObjs > 0)
                {
                    dcRow.GroupingState |= RowGroupingState.ExpandedGroupHeader;
                }
                else
                {
                    dcRow.GroupingState &= ~RowGroupingState.ExpandedGroupHeader;
                }

                subCount += _subObjs;
            }
        }

        public MMViewModel ViewModel
        {
            get
            {
                return _viewModel;
            }
        }

        /// <summary>
        /// Filled lazily by the AllObjects getter and never reset here, so the object list is
        /// loaded once per window.
        /// </summary>
        private ObservableCollection<FlowsheetObject> _allObjects;
        /// <summary>
        /// Top level of the object tree: the children of the virtual root built in GetAllObjects.
        /// It is also the ObjectsTreeView data context and what CreateDataSource walks.
        /// </summary>
        private ObservableCollection<FlowsheetObject> objectsTreeViewItems;
        private ObservableCollection<FlowsheetObject> AllObjects
        {
            get
            {
                if (_allObjects == null)
                    _allObjects = GetAllObjects();
                return _allObjects;
            }
        }

        /// <summary>
        /// One object from the flowsheet list, with its upper-cased parent hierarchy path and
        /// CxsPath. For hierarchy blocks, SubObjects holds the objects that InsertFSOIntoTree
        /// placed beneath it.
        /// </summary>
        private class FlowsheetObject
        {
            private string _name;
            private FSOCategory _category;
            private string _type;
            private bool _isInHierarchy;
            private string _cxsPath;
            private string _hierarchyPath;
            private bool _isHierarchyBlock;
            private List<FlowsheetObject> _subObjects;

            public string Name { get { return _name; } }
            public FSOCategory Category { get { return _category; } }
            public string Type { get { return _type; } }
            public bool IsInHierarchy { get { return _isInHierarchy; } }
            public string CxsPath { get { return _cxsPath; } }
            public string HierarchyPath { get { return _hierarchyPath; } }
            public bool IsHierarchyBlock { get { return _isHierarchyBlock; } }
            public List<FlowsheetObject> SubObjects { get { return _subObjects; } }

            public FlowsheetObject(string name, FSOCategory category, bool isInHierarchy, string subType, string cxsPath, string hierarchyPath)
            {
                _name = name;
                _category = category;
                _isInHierarchy = isInHierarchy;
                _type = subType ?? string.Empty;
                _cxsPath = cxsPath;
                _hierarchyPath = hierarchyPath;
                // The ?? above keeps Type non-null. A type of HIERARCHY, in any case, marks a
                // hierarchy block, which both grids treat as a grouping node.
                _isHierarchyBlock = _type.ToUpper() == "HIERARCHY";
                _subObjects = new List<FlowsheetObject>();
            }

            public void SetCxsPath(string cxsPath)
            {
                _cxsPath = cxsPath;
            }
        }

        /// <summary>
        /// Powers of two, so a combined value such as CreateDataSource's all-category default can
        /// be tested with HasFlag.
        /// </summary>
        [Flags]
        enum FSOCategory
        {
            Block = 0x1,
            Stream = 0x2,
            Controller = 0x4,
            Sensor = 0x8
        }

        /// <summary>
        /// Each value from HelperFuncs is a semicolon list: field 0 is the name, 1 the hierarchy
        /// path, 3 the category and 4 the subtype. An entry whose category does not parse as an
        /// FSOCategory is skipped. Accepted objects go to the returned flat list and into a tree
        /// under a virtual root, whose children become objectsTreeViewItems and the ObjectsTreeView
        /// data context.
        /// </summary>
        ObservableCollection<FlowsheetObject> GetAllObjects()
        {
            ObservableCollection<FlowsheetObject> objects = new ObservableCollection<FlowsheetObject>();
            Dictionary<string, string> lstAllObjects = HelperFuncs.MMGetListAllObjectsOfaGivenType(0);
            string hierachyContext = null;
            bool bFilter = false;
            if (!string.IsNullOrWhiteSpace(HierarchyContext))
            {
                bFilter = true;
                hierachyContext = HierarchyContext.ToUpper();
            }

            // Virtual root of the tree, used only as the insertion start. Its HierarchyPath is the
            // raw HierarchyContext, so objects sitting directly in that context attach to it.
            FlowsheetObject virtualHierarchy = new FlowsheetObject(null, FSOCategory.Block, true, "HIERARCHY", null, HierarchyContext);
            foreach (KeyValuePair<string, string> pair in lstAllObjects)
            {
                string[] objectProperties = pair.Value.Split(';');
                FSOCategory category;
                if (Enum.TryParse(objectProperties[3], true, out category))
                {
                    try
                    {
                        // determine if object is in hierarchy of interest
                        string hierarchyPath = objectProperties[1];
                        // An object is in a hierarchy when its path contains a dot. Its parent
                        // path is everything before the last dot, so H1.H2.B1 gives H1.H2.
                        int stripIndex = hierarchyPath.LastIndexOf('.');
                        bool isInHierarchy = stripIndex >= 0;

                        ControllerType controllerType = ControllerType.OTHER;
                        if (objectProperties[3].Equals("CONTROLLER", StringComparison.OrdinalIgnoreCase))
                        {
                            // Controllers are dropped when bControllers is off, when any
                            // controller target is set, or when their subtype is not PID, LAG,
                            // DEADTIME or SPLITRANGE.
                            if (!bControllers)
                            {
                                continue;
                            }

                            // Get the controller type
                            if (objectProperties[4].Equals("PID", StringComparison.OrdinalIgnoreCase))
                            {
                                controllerType = ControllerType.PID;
                            }
                            else if (objectProperties[4].Equals("LAG", StringComparison.OrdinalIgnoreCase))
                            {
                                controllerType = ControllerType.LAG;
                            }
                            else if (objectProperties[4].Equals("DEADTIME", StringComparison.OrdinalIgnoreCase))
                            {
                                controllerType = ControllerType.DEADTIME;
                            }
                            else if (objectProperties[4].Equals("SPLITRANGE", StringComparison.OrdinalIgnoreCase))
                            {
                                controllerType = ControllerType.SPLITRANGE;
                            }

                            if (controllerTarget != ControllerTarget.None || controllerType == ControllerType.OTHER)
                            {
                                continue;
                            }
                        }

                        // For sensors and HYBMODEL blocks, the subtype field is replaced by the
                        // type attribute read at the object's CxsPath, so the Type column shows
                        // that value.
                        if (objectProperties[3].Equals("SENSOR", StringComparison.OrdinalIgnoreCase) ||
                           (objectProperties[3].Equals("BLOCK", StringComparison.OrdinalIgnoreCase) && objectProperties[4].Equals("HYBMODEL", StringComparison.OrdinalIgnoreCase)))
                        {
                            var cxsDataProvider = ViewModel.ResolvedCxsProvider;
                            string cxsPath = GetCxsPath(pair.Key);
                            var sensorTypeObj = cxsDataProvider.BatchGet(cxsPath, "type");
                            objectProperties[4] = sensorTypeObj.ToString();
                        }


                        string propertyName = "";
                        if (isInHierarchy)
                        {
                            propertyName = hierarchyPath.Substring(0, stripIndex);
                        }

                        propertyName = propertyName.ToUpper();
                        // Keeps only objects whose upper-case parent path equals the context or
                        // lies below it. With context H1, parents H1 and H1.H2 pass and H10 does
                        // not; top-level objects, whose path is empty, are dropped.
                        if (bFilter && (propertyName != hierachyContext && !propertyName.StartsWith(hierachyContext + ".")))
                        {
                            continue;
                        }

                        FlowsheetObject fso = new FlowsheetObject(objectProperties[0], category, isInHierarchy, objectProperties[4], GetCxsPath(pair.Key), propertyName);

                        // Heat and work streams cannot be used as controller targets.
                        if (controllerTarget != ControllerTarget.None &&
                            fso.Category == FSOCategory.Stream)
                        {
                            if (fso.Type.Equals("HEAT", StringComparison.OrdinalIgnoreCase) ||
                                fso.Type.Equals("WORK", StringComparison.OrdinalIgnoreCase))
                            {
                                continue;
                            }
                        }

                        // For output targets, an object with a non-blank source_block attribute is
                        // not offered.
                        if (controllerTarget == ControllerTarget.OP1 || controllerTarget == ControllerTarget.OP2)
                        {
                             object blockObjToCheck = ViewModel.ResolvedCxsProvider.BatchGet(fso.CxsPath, "source_block");
                            if (blockObjToCheck != null && !String.IsNullOrWhiteSpace(blockObjToCheck.ToString()))
                                continue;                             
                        }

                        // Added to the flat list before the tree insert, so an object whose parent
                        // block cannot be found still appears in AllObjects but not in the tree.
                        objects.Add(fso);
                        this.InsertFSOIntoTree(virtualHierarchy, fso);
                    }
                    catch (Exception ex)
                    {
                        // A failure on one entry is logged and only that entry is left out; the
                        // loop goes on with the rest.
                        SystemEnvironment.Logger.Log(ex.ToString(), Category.Exception, Priority.Low);
                    }
                }
            }
            objectsTreeViewItems = new  ObservableCollection<FlowsheetObject>();
            foreach (FlowsheetObject Obj in virtualHierarchy.SubObjects)
            {
                objectsTreeViewItems.Add(Obj);
            }
            ObjectsTreeView.DataContext =objectsTreeViewItems;
            return objects;
        }

        /// <summary>
        /// Method inserts a single FSO into a tree structure that holds all Flowsheet Objects sorted by hierarchy.
        /// </summary>
        /// <param name="rootNode">The FSO that all root nodes in the tree descends from</param>
        /// <param name="fso">The FSO object that is to be inserted into the tree</param>
        private void InsertFSOIntoTree(FlowsheetObject rootNode, FlowsheetObject fso)
        {
            // Objects whose parent path equals the root's path attach directly. Otherwise the
            // context prefix is cut off by length and the rest split into block names walked from
            // the root: with an empty context, path H1.H2 finds block H1 under the root, then H2
            // under H1, and adds the object there. Parent blocks must be inserted before their
            // members; a missing one logs a warning and leaves the object out of the tree.
            if (fso.HierarchyPath == rootNode.HierarchyPath)
            {
                rootNode.SubObjects.Add(fso);
                return;
            }
            string[] lowerHierarchyPath = fso.HierarchyPath.Substring(this.HierarchyContext.Length).Trim('.').Split('.');
            int indexOfLowLevelHier = lowerHierarchyPath.Length - 1;
            FlowsheetObject curNode = rootNode;

            for (int i = 0; i <= indexOfLowLevelHier; i++)
            {
                string curHier = lowerHierarchyPath[i];
                FlowsheetObject curHierObj = curNode.SubObjects.Find(obj => obj.IsHierarchyBlock && obj.Name == curHier);

                if (curHierObj != null)
                {
                    if (i == indexOfLowLevelHier)
                    {
                        curHierObj.SubObjects.Add(fso);
                    }
                    else
                    {
                        curNode = curHierObj;
                    }
                }
                else
                {
                    string warningMsg = string.Format("Failed to place flowsheet object '{0}' into Variable Finder tree. Unable to find parent node named '{1}'.", fso.HierarchyPath, curHier);
                    SystemEnvironment.Logger.Log(warningMsg, Category.Warn, Priority.Medium);
                    return;
                }
            }
        }

        /// <summary>
        /// Drops the first five characters of the list key, turns each ! into a dot and prefixes
        /// the model root. For example, the key ABCDEBlocks!B1 becomes Top.appModelV8.Blocks.B1.
        /// </summary>
        private string GetCxsPath(string path)
        {
            path = path.Substring(5);
            path = path.Replace('!', '.');
            return "Top.appModelV8." + path;
        }

        /// <summary>
        /// One variable of a flowsheet object, or one ID level of a vector variable. Vector
        /// children hang under a parent through SubVariables. PostSelectionName, the dotted path of
        /// object, variable and IDs, is the identity used for the duplicate and already-added
        /// checks.
        /// </summary>
        private class FSOVariable
        {
            private string _name;
            private string _AppendedIds;
            private string _description;
            private FlowsheetObject _fso;
            private FSOVType _variableType;
            private IHNode _sourceObject;
            private bool _isVectorVariable;
            private List<FSOVariable> _subVariables;
            private FSOVariable _parent;
            private string _physicalType;
            private string _postSelectionName;
            /// <summary>
            /// Incremented by each child constructor that names this object as its parent.
            /// </summary>
            public int DisplayedChildren = 0;

            public string Name { get { return _name; } }
            public string AppendedIds { get { return _AppendedIds; } }
            public string Description { get { return _description; } }
            public FlowsheetObject FlowsheetObject { get { return _fso; } }
            public FSOVType VariableType { get { return _variableType; } }
            public IHNode SourceObject { get { return _sourceObject; } }
            public bool IsVectorVariable { get { return _isVectorVariable; } }
            public List<FSOVariable> SubVariables { get { return _subVariables; } }
            public FSOVariable Parent { get { return _parent; } }
            public string PhysicalType { get { return _physicalType; } }
            public string PostSelectionName { get { return _postSelectionName; } }

            /// <summary>
            /// Set in the constructor from the last @ token of the name; DoneButton_Click asks the
            /// user for an ID before creating a variable that has it.
            /// </summary>
            private bool _needsIntID = false;
            public bool NeedsIntID 
            {
                get { return _needsIntID; } 
            }
            public FSOVariable(string name, string description, FlowsheetObject fso, FSOVType varType, IHNode sourceObject, string physicalType, FSOVariable parent = null)
            {
                // Text after the first @ is a list of IDs joined by @, so X@ID1@ID2 gives Name X
                // and AppendedIds ID1.ID2 and marks a vector variable. A last token containing two
                // dots sets NeedsIntID.
                int appendIndex = name.IndexOf('@');
                if (appendIndex >= 0)
                {
                    _name = name.Substring(0, appendIndex);
                    string appendedIds = name.Substring(appendIndex + 1);
                    string[] idTokens = appendedIds.Split('@');

                    var lastToken = idTokens.Last();
                    if (lastToken.Contains(".."))
                    {
                        _needsIntID = true;
                        appendedIds = string.Join(".", idTokens, 0, idTokens.Length - 1);
                    }

                    if (!string.IsNullOrWhiteSpace(appendedIds))
                    {
                        _AppendedIds = string.Join(".", idTokens);
                        _isVectorVariable = true;
                    }
                }
                else
                {
                    _name = name;
                    _AppendedIds = null;
                    _isVectorVariable = false;
                }
                _description = description;
                _variableType = varType;
                _fso = fso;
                _sourceObject = sourceObject;
                _physicalType = physicalType;
                _parent = parent;
                if (parent != null)
                {
                    parent.SubVariables.Add(this);
                    parent.DisplayedChildren++;
                }

                // With appended IDs, the post-selection name is object, name and IDs, such as
                // B1.X.ID1.ID2. Otherwise it is built from the parent chain, so child ID2 under
                // ID1 under parent X of object B1 also gives B1.X.ID1.ID2.
                if(AppendedIds != null)
                {
                    _postSelectionName = fso.Name + "." + Name + "." + AppendedIds;
                }
                else
                {
                    FSOVariable var = parent;
                    List<string> tokens = new List<string>() { Name };
                    while (var != null)
                    {
                        tokens.Add(var.Name);
                        var = var.Parent;
                    }
                    tokens.Add(fso.Name);
                    tokens.Reverse();
                    _postSelectionName = String.Join(".", tokens.ToArray());
                }

                // Assigned last. Children register in parent.SubVariables only after the parent's
                // own constructor has finished, so the list already exists by then.
                _subVariables = new List<FSOVariable>();
            }

            /// <summary>
            /// This is not an override of object.Equals, so collection methods such as Contains
            /// still compare references. Only the explicit calls in MatchingVarExists and
            /// IsVariableAlreadyAdded use this name comparison.
            /// </summary>
            public bool Equals(FSOVariable otherVariable)
            {
                return this.PostSelectionName == otherVariable.PostSelectionName;
            }
        }

        /// <summary>
        /// Flags, so filterType can hold Vary and Define together; each variable itself carries a
        /// single value.
        /// </summary>
        [Flags]
        enum FSOVType
        {
            Vary = 0x1,
            Define = 0x2,
            Input = 0x4,
            Output = 0x8
        }

        /// <summary>
        /// Only these four kinds are offered as controllers; OTHER stands for any other subtype,
        /// which GetAllObjects skips.
        /// </summary>
        enum ControllerType
        {
            PID,
            LAG,
            DEADTIME,
            SPLITRANGE,
            OTHER
        }

        private bool searchInHierarchy = false;
        /// <summary>
        /// Setting a new value raises PropertyChanged and rebuilds the gcObjects data source, which
        /// switches CreateDataSource between its flat and nested layouts. Setting the same value
        /// does nothing.
        /// </summary>
        public bool SearchInHierarchy
        {
            get { return searchInHierarchy; }
            set
            {
                if (searchInHierarchy != value)
                {
                    searchInHierarchy = value;
                    OnPropertyChanged("SearchInHierarchy");

                    this.InitializeObjectsGrid();
                }
            }
        }

        /// <summary>
        /// Method handler for when the checkbox to filter in search by hierarchy is checked.
        /// This displays a treeview of Flowsheet Objects and their corresponding sub Hierarchy blocks.
        /// </summary>
        private void SearchInHierarchiesCB_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            if (this.SearchInHierarchiesCB == null || this.ObjectsDataGrid == null)
            {
                return;
            }
            // Removal works even though a new delegate is created here, because delegates for the
            // same method on the same instance compare equal; AddFilter relies on the same rule to
            // avoid duplicates.
            objectsDataGridGroupFilter.RemoveFilter(IsNotInHierarchy);
            this.ObjectsDataGrid.Items.Filter = objectsDataGridGroupFilter.Filter;
            this.ObjectsDataGrid.Items.Refresh();
        }

        /// <summary>
        /// Method handler for when the checkbox to filter in search by hierarchy is unchecked.
        /// This filters the collection of Flowsheet Objects to just those within the Hierarchy block and hides the hierarchy blocks.
        /// </summary>
        private void SearchInHierarchiesCB_Unchecked(object sender, System.Windows.RoutedEventArgs e)
        {
            if (this.SearchInHierarchiesCB == null || this.ObjectsDataGrid == null)
            {
                return;
            }
            objectsDataGridGroupFilter.AddFilter(IsNotInHierarchy);
            this.ObjectsDataGrid.Items.Filter = objectsDataGridGroupFilter.Filter;
            this.ObjectsDataGrid.Items.Refresh();
        }

        /// <summary>
        /// Utility method used for filtering objects in the Objects Grid.
        /// The item must have the IsInHierarchy boolean set to false and be a non virtual hierarchy block to be acceptable.
        /// </summary>
        private bool IsNotInHierarchy(object o)
        {
            // The hard cast throws for anything other than a FlowsheetObject. The predicate keeps
            // only non-hierarchy objects that are not inside a hierarchy.
            FlowsheetObject fso = (FlowsheetObject)o;
            return !fso.IsHierarchyBlock && !fso.IsInHierarchy;
        }

        /// <summary>
        /// Method handler for when an item in the categories TreeView is selected. 
        /// This modifies the filter collection view to show the objects of the category selected in the objects grid.
        /// </summary>
        private void CategoriesTreeView_SelectedItemChanged(object sender, System.Windows.RoutedPropertyChangedEventArgs<object> e)
        {
            if (this.CategoriesTreeView == null || this.ObjectsDataGrid == null)
            {
                return;
            }

            TreeViewItem selectedItem = CategoriesTreeView.SelectedItem as TreeViewItem;
            // No selection, or the top Simulation node, means every category. Any other node adds
            // the category predicate; GroupFilter ignores a duplicate add.
            if (selectedItem == null || selectedItem == SimulationTVI)
            {
                objectsDataGridGroupFilter.RemoveFilter(IsInDesiredCategory);
            }
            else
            {
                objectsDataGridGroupFilter.AddFilter(IsInDesiredCategory);
            }
            this.ObjectsDataGrid.Items.Filter = objectsDataGridGroupFilter.Filter;
            this.ObjectsDataGrid.Items.Refresh();
            // Both grids are updated: the WPF ObjectsDataGrid through its filter, and gcObjects by
            // rebuilding its data source, which reads the new selection itself.
            this.InitializeObjectsGrid();
        }

        /// <summary>
        /// Utility method used for objects grid filter method, ensures that the FSO belongs to the desired category found in the categories treeview.
        /// </summary>
        private bool IsInDesiredCategory(object o)
        {
            if (this.CategoriesTreeView == null)
                return false;

            // The selected node's Tag is parsed again on every call and compared for equality, so
            // an object matches only its own single category.
            string tviTag = (CategoriesTreeView.SelectedItem as TreeViewItem).Tag.ToString();
            FSOCategory _desiredCategory = (FSOCategory)Enum.Parse(typeof(FSOCategory), tviTag, true);
            return ((FlowsheetObject)o).Category == _desiredCategory;
        }

        /// <summary>
        /// Method handler for the search text field in the objects grid theme.
        /// Changes the collection view to reflect the items shown in the grid are valid to what is typed into the search text box.
        /// </summary>
        private void ObjectSearchField_SearchBoxTextChangedEvent(string strNewText)
        {
            // The new text is not passed on, because CreateDataSource reads
            // ObjectSearchField.SearchValue itself.
            this.InitializeObjectsGrid();
        }

        /// <summary>
        /// Utility method used for filtering the Objects Grid by search text.
        /// The item must match in name or type to be acceptable.
        /// </summary>
        private bool ObjectContainsMatchingText(object o)
        {
            if (this.ObjectsDataGrid == null || this.ObjectSearchField == null)
            {
                return false;
            }

            // Both sides are upper-cased so the match ignores case, and an empty box matches every
            // object.
            string strSearchVal = this.ObjectSearchField.SearchTextBox.Text.ToUpper();

            FlowsheetObject fso = (FlowsheetObject)o;
            bool bNameContainsText = fso.Name.ToUpper().Contains(strSearchVal);
            bool bTypeContainsText = fso.Type.ToUpper().Contains(strSearchVal);

            return (bNameContainsText || bTypeContainsText);
        }

        /// <summary>
        /// Method handler for when an item in the gcObjects grid is selected.
        /// The VariablesGrid collection view is refreshed after selecting an item in the objects grid.
        /// </summary>
        private void gcObjects_SelectionChanged(object sender, System.Windows.RoutedEventArgs e)
        {
            // The width is read before PopulateVariables because a rebuilt data source brings a
            // new Description column of width 168. It is then written back, so a width set by a
            // resize survives the new selection.
            double? descriptionColWidth = null;
            // Get the width set to the description column
            {
                var descriptionCol = this.GetVariableDescriptionColumn();
                if (descriptionCol != null)
                    descriptionColWidth = descriptionCol.Width;
            }

            PopulateVariables();

            // Preserve the width on selection changed and update the control.
            this.UpdateVariableDescriptionColumnWidth(0, descriptionColWidth);
        }

        private void ObjectsDataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // PopulateVariables reads the selection from gcObjects, not from this grid.
            PopulateVariables();
        }

        /// <summary>
        /// Modifies the variables filter to include variables set to Vary.
        /// </summary>
        private void InputCheckBox_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            if (this.InputCheckBox == null)
            {
                return;
            }

            // Checked means inputs only, so only Vary variables pass the HasFlag test. The data
            // source is rebuilt at once through the combo handler with null arguments.
            filterType = FSOVType.Vary;
            this.PhysicalTypeComboBox_SelectionChanged(null, null);
        }

        /// <summary>
        /// Modifies the variables filter to include variables set to Define.
        /// </summary>
        private void InputCheckBox_Unchecked(object sender, System.Windows.RoutedEventArgs e)
        {
            if (this.InputCheckBox == null)
            {
                return;
            }

            // Unchecked lets both Vary and Define variables through again.
            filterType = FSOVType.Vary | FSOVType.Define;
            this.PhysicalTypeComboBox_SelectionChanged(null, null);
        }

        private void ResultCheckBox_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
        }

        private void ResultCheckBox_Unchecked(object sender, System.Windows.RoutedEventArgs e)
        {
        }

        private bool IsInputVariable(object o)
        {
            // Exact equality, so only variables whose type is Vary alone match.
            var checkB = ((FSOVariable)o).VariableType == FSOVType.Vary;

            return checkB;
        }

        private bool IsResultsVariable(object o)
        {
            var checkB = ((FSOVariable)o).VariableType == FSOVType.Define;

            return checkB;
        }

        /// <summary>
        /// Rejects every item, so once added to a GroupFilter it hides the whole grid.
        /// </summary>
        private bool DisplayNone(object o)
        {
            return false;
        }

        /// <summary>
        /// Populates the Variables Grid with a data table of objects based on which object is selected in the Objects Grid.
        /// </summary>
        private void PopulateVariables()
        {
            // Clearing _allVariables makes the next AllVariables read rerun GetAllVariables for
            // the object now selected in gcObjects, which also refills the physical type list. The
            // WPF grid is rebound and the gcVariables source is rebuilt through the combo handler
            // with the current type choice.
            if (this.AllVariablesDataGrid == null || this.gcVariables == null || this.VariableSearchField == null || this.InputCheckBox == null || this.ResultCheckBox == null)
            {
                return;
            }
            this._allVariables = null;

            // When neither checkbox is checked, DisplayNone is added so the WPF variable grid
            // shows nothing.
            if (!InputCheckBox.IsChecked.Value && !ResultCheckBox.IsChecked.Value) variablesDataGridGroupFilter.AddFilter(DisplayNone);

            this.AllVariablesDataGrid.DataContext = AllVariables;
            this.AllVariablesDataGrid.Items.Filter = variablesDataGridGroupFilter.Filter;

            this.AllVariablesDataGrid.Items.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));
            this.AllVariablesDataGrid.Items.Refresh();
  
            this.PhysicalTypeComboBox_SelectionChanged(null, null);
            gcVariables.CellValueQueried += this.gcVariables_CellValueQueried;
        }

        /// <summary>
        /// unitType is an exact physical type name, or empty for all types.
        /// </summary>
        private void SetVariablesDataSource(string unitType)
        {
            if (this.gcVariables == null || this.VariableSearchField == null)
                return;

            this.gcVariables.DataSource = CreateVariablesDataSource(unitType);
            // Freeze the first column so the column with big width is shown
            this.gcVariables.FreezeColumn(this.gcVariables.DataSource.Columns.First());
        }

        private DataTable CreateVariablesDataSource(string unitType)
        {
            if (this.VariableSearchField == null)
                return null;

            // Trimmed and upper-cased; an empty string matches every name and description.
            string searchText = this.VariableSearchField.SearchValue != null ? VariableSearchField.SearchValue.Trim().ToUpper() : string.Empty;

            List<DataColumn> columns = new List<DataColumn>()
            {
                new DataColumn(VariableFinderResources.Name){IsReadOnly = true},
                new DataColumn(VariableFinderResources.Description){IsReadOnly = true, Width = 168}
            };

            DataTable dataTable = new DataTable(columns);

            // AllVariables holds only top-level entries, and vector children are reached through
            // AddRowsToVariablesDataTable. A child is matched on its parent's name, and a group
            // passes only while it has not itself been added. For example, a leaf of type Define
            // passes the type test only while filterType includes Define.
            foreach (FSOVariable variable in this.AllVariables)
            {
                var variableName = (variable.Parent != null) ? variable.Parent.Name : variable.Name;
                bool addReadableVariable = (filterType.HasFlag(variable.VariableType) && ((variableName.ToUpper().Contains(searchText) || variable.Description.ToUpper().Contains(searchText)) && (variable.SubVariables.Count == 0 || !IsVariableAlreadyAdded(variable))));
                // A non-empty unitType must equal the variable's physical type exactly.
                if (!string.IsNullOrWhiteSpace(unitType))
                    addReadableVariable &= variable.PhysicalType == unitType;

                if (addReadableVariable)
                {
                    if (variable.SubVariables.Count > 0)
                    {
                        int _subObjs = 0;
                        AddRowsToVariablesDataTable(dataTable, variable, ref _subObjs);
                    }
                    else
                    {
                        dataTable.Rows.Add(new DataRow(columns) { Tag = variable });
                    }
                }
            }
            return dataTable;
        }

        /// <summary>
        /// Counts rows the same way AddRowsToDataTable does: each row adds one to the caller's
        /// count plus all rows below it. Children with their own children are always recursed into,
        /// leaves only when they are not yet in SelectedVariables, and a vector variable left with
        /// no rows beneath it is removed again. For a parent with leaves ID1 and ID2 where ID1 is
        /// already selected, the parent's GroupingRowsCount is 1.
        /// </summary>
        private void AddRowsToVariablesDataTable(DataTable table, FSOVariable variable, ref int subCount)
        {
            subCount++; // auto-adjusts for rows we add at the end
            DataRow row = new DataRow(table.Columns);
            row.Tag = variable;
            table.Rows.Add(row);
            if (variable.SubVariables != null)
            {
                int addedSubcount = 0;
                foreach (FSOVariable subVariable in variable.SubVariables)
                {
                    if (subVariable.SubVariables.Count > 0)
                    {
                        AddRowsToVariablesDataTable(table, subVariable, ref addedSubcount);
                    }
                    else if((subVariable.SubVariables.Count == 0) && !IsVariableAlreadyAdded(subVariable))
                    {
                        AddRowsToVariablesDataTable(table, subVariable, ref addedSubcount);
                    }
                }

                // if the row has no valid subobjects then don't display it
                if (variable.IsVectorVariable && addedSubcount == 0)
                {
                    table.Rows.Remove(row);
                    subCount--;
                    return;
                }

                row.GroupingRowsCount = addedSubcount;
                if (addedSubcount > 0)
                {
                    row.GroupingState |= RowGroupingState.ExpandedGroupHeader;
                }
                else
                {
                    row.GroupingState &= ~RowGroupingState.ExpandedGroupHeader;
                }


                subCount += addedSubcount;

            }
        }

        private void gcVariables_CellValueQueried(object sender, BelneLia.Engineering.GridControls.EventArgs.CellValueQueriedEventArgs e)
        {
            // Uses the same header-text dispatch as the objects grid. The description also becomes
            // the cell tooltip so long text can be read in full.
            FSOVariable fsov = e.Row.Tag as FSOVariable;
            if (e.Column.Header == VariableFinderResources.Name)
            {
                e.Data = DataRow.CreateDataCell(fsov.Name);
                return;
            }

            e.Data = DataRow.CreateDataCell(fsov.Description);
            e.Data.Tooltip = fsov.Description;
        }

        /// <summary>
        /// Method handler for when the physical type selection changes.
        /// Rebuilds the variables grid for the selected physical type, or for all types.
        /// </summary>
        private void PhysicalTypeComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // unitTypes is filled only by GetVariables, so before any object has been read this
            // returns without building a source. The entry All, put first by GetAllVariables and
            // matched here ignoring case, becomes an empty filter meaning every type.
            if (this.PhysicalTypeComboBox == null || this.gcVariables == null || this.unitTypes == null)
            {
                return;
            }

            object selectedItem = this.PhysicalTypeComboBox.SelectedItem;
            if (selectedItem == null)
            {
                return;
            }

            string unitType = selectedItem.ToString();
            if (unitType.ToUpper() == "ALL")
            {
                unitType = "";
            }
            SetVariablesDataSource(unitType);
        }

#region AllVariablesDataGrid Related Functions/Methods

        private ObservableCollection<FSOVariable> _allVariables;
        /// <summary>
        /// Unit row names fetched once from SmgeHelper; PropertyItem.UnitRow indexes them starting
        /// at 1.
        /// </summary>
        private ObservableCollection<string> unitTypes;
        /// <summary>
        /// Physical types of the current object's variables, sorted, with All in front; this is the
        /// combo box source.
        /// </summary>
        private ObservableCollection<string> unitTypesInUse;

        private ObservableCollection<FSOVariable> AllVariables
        {
            get
            {
                // The getter fills the field as a side effect of GetAllVariables rather than from
                // a return value.
                if (_allVariables == null)
                    GetAllVariables();
                return _allVariables;
            }
        }

        /// <summary>
        /// Clears the Variables CollectionView and fills it with variables that match what is currently selected in the objects grid.
        /// </summary>
        private void GetAllVariables()
        {
            // The list is reset first, so any early return leaves an empty list rather than the
            // previous object's variables. Exactly one row must be selected in gcObjects.
            _allVariables = new ObservableCollection<FSOVariable>();
            if (this.gcObjects == null || this.gcObjects.SelectedRows == null || this.gcObjects.SelectedRows.Count() != 1 ||
                this.AllVariablesDataGrid == null || this.InputCheckBox == null || this.ResultCheckBox == null)
            {
                return;
            }

            // Get the object value
            FlowsheetObject fso;
            try
            {
                fso = gcObjects.SelectedRows.ToList()[0].Tag as FlowsheetObject;
            }
            catch (InvalidCastException ex)
            {
                SystemEnvironment.Logger.Log(ex.ToString(), Category.Exception, Priority.Medium);
                return;
            }

            // Hierarchy blocks only group other objects, so the list stays empty for them.
            if (fso.IsHierarchyBlock)
            {
                return;
            }

            // Get the CXS path 
            IHNode iNode;
            try
            {
                // The object's CxsPath is turned into the node that the SmgeHelper queries run
                // against. A failure is logged and leaves the list empty.
                iNode = (IHNode) HelperFuncs.PathToIHNode(fso.CxsPath);
            }
            catch (Exception e)
            {
                SystemEnvironment.Logger.Log(e.ToString(), Category.Exception, Priority.Medium);
                return;
            }

            // Vary is fetched before Define. Because MatchingVarExists drops repeats, a variable
            // returned by both passes keeps the Vary type.
            unitTypesInUse = new ObservableCollection<string>();
            GetVariables(fso, FSOVType.Vary, iNode);
            GetVariables(fso, FSOVType.Define, iNode);

            // Sorted alphabetically, with All put first and selected.
            unitTypesInUse = new ObservableCollection<string>(from type in unitTypesInUse orderby type select type);
            unitTypesInUse.Insert(0, "All");
            this.PhysicalTypeComboBox.ItemsSource = unitTypesInUse;
            this.PhysicalTypeComboBox.Items.Refresh();
            this.PhysicalTypeComboBox.SelectedIndex = 0;
        }

        const string MissingId = "@missing_id";
        /// <summary>
        /// Fetches one kind of variable for an object and merges it into _allVariables. The
        /// attribute is FNDVAR-VARY or FNDVAR-DEFINE by kind, but any controller target replaces it
        /// for both passes: the controller define attribute for PV targets and the controller vary
        /// attribute for OP targets. A failing fetch is logged and adds nothing.
        /// </summary>
        private void GetVariables(FlowsheetObject fso, FSOVType varType, IHNode ihnode)
        {
            // Find variables vary or define
            ObservableCollection<PropertyItem> matchVars = null;
            string searchString = "";
            int rowNum = 0;
            bool useAlias = true;

            // Get variables
            string findVarAttribute = (varType == FSOVType.Vary) ? "FNDVAR-VARY" : "FNDVAR-DEFINE";

            if (controllerTarget != ControllerTarget.None)
            {
                if (controllerTarget == ControllerTarget.PV1 ||
                    controllerTarget == ControllerTarget.PV2)
                {
                    findVarAttribute = "FNDVAR-CNTRL-DEFINE";
                }
                else
                {
                    findVarAttribute = "FNDVAR-CNTRL-VARY";
                }
            }

            try
            {
                matchVars = SmgeHelper.SMFetchFindVariablesWithIds(searchString, ihnode, rowNum, findVarAttribute, useAlias);

                // Postprocess alias path for non en-US localized systems
                if (Thread.CurrentThread.CurrentCulture.Name != "en-US")
                {
                    foreach (var matchVar in matchVars)
                    {
                        char pathSepChar = matchVar.Alias.Contains(".") ? '.' : '。';
                        // if this is a vector variable type
                        var pathEndIndex = matchVar.Alias.IndexOf("ID1");
                        if (pathEndIndex >= 0)
                        {
                            pathEndIndex = matchVar.Alias.Substring(0, pathEndIndex).LastIndexOf(pathSepChar);
                            matchVar.Alias = matchVar.Alias.Substring(0, pathEndIndex + 1);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SystemEnvironment.Logger.Log(ex.ToString(), Category.Exception, Priority.Medium);
                return;
            }

            // Unit row names are fetched only on the first call and kept for the window's
            // lifetime.
            if (this.unitTypes == null)
            {
                this.unitTypes = SmgeHelper.SMGetUnitRowNames();
            }
            string strCategory = fso.Category.ToString();

            // Add to the variables collectionview.
            foreach (PropertyItem item in matchVars)
            {
                // UnitRow is a 1-based index into unitTypes, and 0 or a value past the end leaves
                // DIMENSIONLES. With UnitRow 3 the type is the third name in the list.
                int _unitRow = item.UnitRow;

                string _variableUnitType = "DIMENSIONLES";
                if (_unitRow > 0 && _unitRow <= unitTypes.Count())
                {
                    _variableUnitType = unitTypes.ElementAt(_unitRow - 1);
                }

                // Controller variables never add to the physical type list. The type is recorded
                // before the missing-ID check, so a skipped variable can still add its type.
                if (!unitTypesInUse.Contains(_variableUnitType)
                      && strCategory.ToUpper() != "CONTROLLER")
                {
                    unitTypesInUse.Add(_variableUnitType);
                }

                // Names ending in @missing_id, compared ignoring case, are not offered at all.
                if (item.Name.EndsWith(VariableFinder.MissingId, StringComparison.InvariantCultureIgnoreCase))
                {
                    continue;
                }

                // Add the variable to the list.
                FSOVariable variable = new FSOVariable(item.Name, item.Alias, fso, varType, ihnode, _variableUnitType);

                // Exclude the variable based on some smge problems.
                if (ExcludedVariableNames.Any(excludedName => excludedName.Equals(variable.Name, StringComparison.InvariantCultureIgnoreCase))) continue;

                // Exclude the variables if a match exists instead
                if (MatchingVarExists(_allVariables, variable)) continue;

                // Create a parent variable for 'X' part of a vector variable (e.g, Block-Var : X -> ID1 = I1(component))
                if (variable.IsVectorVariable)
                {
                    // A vector variable joins an existing top-level entry with the same base name;
                    // otherwise a new parent named base@firstID is made. Its IDs are then walked,
                    // finding or creating one child level per ID, so X@ID1@ID2 yields parent X,
                    // child ID1 and grandchild ID2. A later X@ID1@ID3 reuses X and ID1 and adds
                    // only ID3. New children register with their parent inside the FSOVariable
                    // constructor.
                    var parentVar = _allVariables.Where(v => v.Name == variable.Name).Count() == 0 ? new FSOVariable(variable.AppendedIds != null ? variable.Name + "@" + variable.AppendedIds.Split('.').First() : variable.Name, item.Alias, fso, varType, ihnode, _variableUnitType) : _allVariables.Where(v => v.Name == variable.Name).First();
                    FSOVariable lastParent = parentVar;
                    foreach (string ID in variable.AppendedIds.Split('.'))
                    {
                        lastParent = ((from v2 in lastParent.SubVariables where v2.Name == ID select v2).Count() == 0) ? new FSOVariable(ID, item.Alias, fso, varType, ihnode, _variableUnitType, lastParent) : (from v2 in lastParent.SubVariables where v2.Name == ID select v2).First();
                    }
                    // Contains compares references here, so a reused parent is not added a second
                    // time.
                    if (!_allVariables.Contains(parentVar)) _allVariables.Add(parentVar);
                }
                else
                    _allVariables.Add(variable);
            }
        }

        /// <summary>
        /// Method used to exclude the variables that match regardless of sub-variables
        /// </summary>
        private bool MatchingVarExists(IEnumerable<FSOVariable> vars, FSOVariable target)
        {
            // Searches the whole tree depth-first by PostSelectionName, so a match against a child
            // at any level counts. A null or empty list gives false.
            if (vars == null || vars.Count() == 0) return false;

            foreach (var v in vars)
            {
                if (v.Equals(target) || MatchingVarExists(v.SubVariables, target)) return true;
            }

            return false;
        }

        /// <summary>
        /// Stream property names that DoneButton_Click sends as their own vector kind instead of
        /// STREAM-VAR when the selection has more than three name parts.
        /// </summary>
        private string[] streamVectorTypes = new string[] { "MASS-FLOW", "MASS-FRAC", "MOLE-FLOW", "MOLE-FRAC", "PSD-VAR", "STDVOL-FLOW" };
        private void SpecificationComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        /// <summary>
        /// Base names compared ignoring case in GetVariables; variables with these names are never
        /// offered.
        /// </summary>
        private List<string> ExcludedVariableNames = new List<string>()
        {
            "ACCUM-DUTY",
            "REAC-DUTY",
            "REAC-MASS",
            "REAC-PRES",
            "REAC-TEMP",
            "REAC-TIME",
            "REAC-VOLUME",
            "VENT-ACC-MAS",
            "VENT-FLOW"
        };

        /// <summary>
        /// Method used for filtering the Variables Grid.
        /// The variable must have text matching what is in the search field in order to be acceptable for the grid.
        /// </summary>
        private bool VariableContainsMatchingText(object o)
        {
            if (this.AllVariablesDataGrid == null || this.VariableSearchField == null)
            {
                return false;
            }

            // Get Variable Name or Description with search text...
            string strSearchVal = this.VariableSearchField.SearchTextBox.Text.ToUpper();

            FSOVariable fso = (FSOVariable)o;
            bool bNameContainsText = fso.Name.ToUpper().Contains(strSearchVal);
            bool bDescriptionContainsText = fso.Description.ToUpper().Contains(strSearchVal);

            return (bNameContainsText || bDescriptionContainsText);
        }

        /// <summary>
        /// Method handler for when the search text field in the AllVariables Grid is changed.
        /// Updates the collection view to reflect the new search.
        /// </summary>
        private void VariableSearchField_SearchBoxTextChangedEvent(string strNewText)
        {
            if (this.VariableSearchField == null)
            {
                return;
            }
            // Rebuilds gcVariables through the combo handler, which reads the new search text from
            // VariableSearchField itself.
            this.PhysicalTypeComboBox_SelectionChanged(null, null);
        }

        /// <summary>
        /// Method handler for when a variable item in the AllVariablesDataGrid is selected.
        /// If it is selected, enables the add button, disables the add button otherwise.
        /// </summary>
        private void AllVariablesDataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Enables adding only while this WPF grid has a selected item.
            if(this.AllVariablesDataGrid.SelectedItem == null)
            {
                this.AddButton.IsEnabled = false;
            }
            else
            {
                this.AddButton.IsEnabled = true;
            }
        }

        private void gcVariables_SelectionChanged(object sender, System.Windows.RoutedEventArgs e)
        {
            if (gcVariables == null) return;
            // In multiple mode every selected row must pass IsVariableRowValid. In single mode
            // exactly one valid row may be selected, and only while nothing has been added yet.
            if (!gcVariables.HasSelection || gcVariables.SelectedRows.Count() == 0)
            {
                this.AddButton.IsEnabled = false;
                return;
            }

            if (AllowMultipleSelection)
            {
                // We shouldn't allow the user to add the Unit selected from another variable type.
                this.AddButton.IsEnabled = gcVariables.SelectedRows.All((row) => IsVariableRowValid(row));
            }
            else
            {
                this.AddButton.IsEnabled = (gcVariables.SelectedRows.Count() == 1 &&
                                            IsVariableRowValid(gcVariables.SelectedRows.First()) &&
                                            SelectedVariables.Count == 0);
            }
        }

        private bool IsVariableRowValid(DataRow row)
        {
            // Rows without a variable or object are rejected. Otherwise the variable must not
            // already be selected and must be a leaf. A stream variable with a parent and a
            // physical type of MOLE-FLOW, MASS-FLOW or VOLUME-FLOW may be added even when it has
            // children.
            FSOVariable variable = row.Tag as FSOVariable;
            if (variable?.FlowsheetObject == null)
                return false;

            string physicalType = variable.PhysicalType;
            return !IsVariableAlreadyAdded(variable) &&
                   (variable.SubVariables.Count == 0 ||
               // If this is a stream and the rate of that stream, allow adding it
               (variable.FlowsheetObject.Category == FSOCategory.Stream &&
               variable.Parent != null &&
               (physicalType.Equals("MOLE-FLOW", StringComparison.InvariantCultureIgnoreCase) ||
               physicalType.Equals("MASS-FLOW", StringComparison.InvariantCultureIgnoreCase) ||
               physicalType.Equals("VOLUME-FLOW", StringComparison.InvariantCultureIgnoreCase))));
        }

        private bool IsVariableAlreadyAdded(FSOVariable variable)
        {
            // Uses the PostSelectionName comparison, so a new FSOVariable built for the same path
            // after an object is reloaded still counts as added.
            return SelectedVariables.Any(v => v.Equals(variable));
        }

#endregion



#region SelectedVariablesDataGrid Related Functions/Methods

        /// <summary>
        /// Method handler for when an item in the SelectedVariablesDataGrid is selected.
        /// Enables the remove button when an item is selected, disables it otherwise.
        /// </summary>
        private void SelectedVariablesDataGrid_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Enables removal only while a selected variable is highlighted.
            if (this.SelectedVariablesDataGrid.SelectedItem == null)
            {
                this.RemoveButton.IsEnabled = false;
            }
            else
            {
                this.RemoveButton.IsEnabled = true;
            }
        }

        /// <summary>
        /// Variables chosen so far. The collection lives for the whole window, survives changes of
        /// object, and becomes the grid's ItemsSource on the first add if none was set.
        /// </summary>
        private ObservableCollection<FSOVariable> _selectedVariables = new ObservableCollection<FSOVariable>();
        private ObservableCollection<FSOVariable> SelectedVariables
        {
            get { return _selectedVariables; }
        }

        /// <summary>
        /// Method handler for the add button.
        /// Adds the currently selected variable in the gcVariables grid to the collection of variables to use in post-processing.
        /// Sets the SelectedVariablesDataGrid's itemsSource if not already set as well.
        /// </summary>
        private void AddButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Rows that fail IsVariableRowValid are skipped without notice. Leaf rows are
            // collapsed in gcVariables once added, while group rows stay visible so their other
            // children remain reachable; RemoveButton_Click shows them again.
            if (this.gcVariables == null || !this.gcVariables.HasSelection || this.SelectedVariablesDataGrid == null)
            {
                return;
            }

            // only allow one variable to be selected at a time for the relative variable dialog
            if (!AllowMultipleSelection && SelectedVariables.Count > 0)
            {
                return;
            }

            foreach (var row in this.gcVariables.SelectedRows)
            {
                FSOVariable fsoVar = row.Tag as FSOVariable;
                if (IsVariableRowValid(row))
                {
                    SelectedVariables.Add(fsoVar);
                    // Hide the variables that are selected.
                    if (row.GroupingRowsCount <= 0)
                    {
                        row.Visibility = System.Windows.Visibility.Collapsed;
                    }
                }
            }

            // ItemsSource is set once; later adds reach the grid through the observable
            // collection.
            if (this.SelectedVariablesDataGrid.ItemsSource == null)
            {
                this.SelectedVariablesDataGrid.ItemsSource = SelectedVariables;
            }

            // Force autosort when adding into collection
            this.SelectedVariablesDataGrid.Items.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));

            // Stays disabled until the next selection change checks the rows again.
            this.AddButton.IsEnabled = false;

            this.ResizeDataGridColumns(this.SelectedVariablesDataGrid.Columns);
        }

        /// <summary>
        /// Method handler for the remove button.
        /// Removes the currently selected Variable from the SelectedVariablesDataGrid and the collection of Variables.
        /// </summary>
        private void RemoveButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Rows in gcVariables whose Tag is the same object are found by reference and shown
            // again. The rows must still be the ones built before the add, since a rebuilt table
            // holds new rows.
            if (this.SelectedVariablesDataGrid == null || this.SelectedVariablesDataGrid.SelectedItem == null || this.gcVariables == null)
            {
                return;
            }

            // SelectedItems is a live list: removing a bound item from SelectedVariables also
            // drops it from this list. That is why the removal below keeps taking the first entry
            // until none remain instead of enumerating.
            System.Collections.IList items = SelectedVariablesDataGrid.SelectedItems;
            foreach (FSOVariable item in items)
            {
                var seletedVariable = item;
                foreach (DataRow dr in this.gcVariables.DataSource.Rows.Where(row => row.Tag == seletedVariable))
                    dr.Visibility = System.Windows.Visibility.Visible;
            }

            while (items.Count > 0) SelectedVariables.Remove((FSOVariable)items[0]);

            this.ResizeDataGridColumns(this.SelectedVariablesDataGrid.Columns);
        }

        /// <summary>
        /// Removes the pixel width for each column and allows it to be resized as necessary based on the data it contains.
        /// </summary>
        private void ResizeDataGridColumns(System.Collections.ObjectModel.Collection<DataGridColumn> columns)
        {
            // SizeToCells sizes each column to its widest cell, replacing any fixed pixel width.
            foreach (DataGridColumn column in columns)
            {
                column.Width = new DataGridLength(1, DataGridLengthUnitType.SizeToCells);
            }
        }
#endregion




#region UI Footer Buttons Handler Methods

        /// <summary>
        /// Method handler for the Done button. 
        /// Takes the available variables in the SelectedVariablesDataGrid and adds them to a collected in the Post Processing Menu.
        /// </summary>
        private void DoneButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // If spec plot, make sure the plot variable group exists
            if (_specChemPlotScreen != null)
            {
                // check the plot group
                VariableGroupManager pvgm = new VariableGroupManager(_unityContainer);
                // Runs before the count check, so the plot group is ensured even if the dialog
                // then refuses to finish.
                pvgm.EnsurePlotVariableGroup();
            }

            // More than 100 selections shows an error and returns without closing, so the user can
            // remove some and try again.
            if (SelectedVariables.Count > 100)
            {
                MMMessageBox.Show(ApwnResources.BatchopVarGroup_TooManyVars,
                                          MMVersionHelper.MVGetI18nProductNameM(),
                                          MMMessageBoxButton.OK, MMMessageBoxImage.Error,
                                          helpTopic: "apwn.chm");

                return;
            }

            // Each selected variable becomes one SmgeHelper create call. A failure is logged and
            // skips only that variable, and the window closes after the loop however many
            // succeeded.
            foreach (FSOVariable item in SelectedVariables)
            {
                try
                {
                    FlowsheetObject fso = item.FlowsheetObject;

                    string cxsPath = _formsCxsPath;
                    // If the forms path is NOT specified, then don't add the path
                    if (string.IsNullOrWhiteSpace(cxsPath))
                    {
                        // DR_219996: Expand the @main as tool path
                        //        The user used to work a lot in the PROPERTIES environment and
                        //        an @main was not needed to address data.  This caused a tool
                        //        dialog loaded into the Model Analysis Tools NavPanel to
                        //        specify only the tool path during CxsPath resolution.
                        cxsPath = this.ViewModel.ExpandDataPath("@main");
                    }

                    var cxsDataProvider = ViewModel.ResolvedCxsProvider;

                    // The path is read from the variable's own object, while the container type
                    // and ID below come from the forms path.
                    var path = cxsDataProvider.BatchGet(fso.CxsPath, "path");
                    bool subFlowsheet = false;
                    string contType;
                    string contID;

                    // In plot mode every variable goes into the plot variable group. Otherwise the
                    // container is the object at the forms path, cut before any .Subobjects part,
                    // and a UNIT-PROC container sets subFlowsheet.
                    if (this._specChemPlotScreen != null)
                    {
                        contType = "VAR-GROUP";
                        contID = "$PLOTVG";
                    }
                    else
                    {
                        // strip any "Subobjects" for user variable selected from nested flowsheet object
                        int idx = cxsPath.IndexOf(".Subobjects");
                        if (idx >= 0)
                        {
                            cxsPath = cxsPath.Substring(0, idx);
                        }
                        var contTypeobj = cxsDataProvider.BatchGet(cxsPath, "type");
                        var contIDobj = cxsDataProvider.BatchGet(cxsPath, "id");

                        contType = contTypeobj.ToString();
                        contID = contIDobj.ToString();
                        subFlowsheet = contType == "UNIT-PROC";

                        var container = cxsDataProvider.BatchGet(cxsPath, "container");
                        if (container != null)
                        {
                            // User variable - the variable's context is the user variable itself
                            // we need to set the CxsPath so that the Ids are resolved
                            // with respect to the parent user variable, else the @valId tokens get resolved incorrectly
                            contID = cxsPath.Replace("Top.appModelV8.", "").Replace("Blocks.", "").Replace("Data.", "").Replace("Streams.", "").Replace("Controllers.", "").Replace("Unit Procedures.", "").Replace("Setup.", "").Replace("Variable-Groups.", "");
                        }
                    }
                    // The data path is BLOCKS for every category.
                    string dataPath = "BLOCKS";

                    // contName is the object path with the model root and the listed section names
                    // removed, so Top.appModelV8.Blocks.B1 gives B1.
                    string contName = path.ToString().Replace("Top.appModelV8.", "").Replace("Blocks.", "").Replace("Data.", "").Replace("Streams.", "").Replace("Sensors.", "").Replace("Controllers.", "");
                    string isVar;
                    string varName;
                    string _ID;

                    // Get the variable to check.
                    // this checks to see if the property has two parts (meaning multiple properties)
                    if (item.Parent != null)
                    {
                        // Could also come through here if there's a subobject in use
                        string[] fullNameParts = item.PostSelectionName.Split('.');
                        // For a child, part 0 of PostSelectionName is the object and part 1 the
                        // base variable, so B1.X.ID1.ID2 gives varName X and ID X.ID1.ID2.
                        varName = fullNameParts[1];
                        _ID = string.Join(".", fullNameParts.Skip(1).ToArray());
                    }
                    else
                    {
                        // A top-level variable uses its name as ID followed by its appended IDs,
                        // so X with AppendedIds ID1 gives X.ID1.
                        varName = item.Name;
                        _ID = varName;
                        if (!string.IsNullOrWhiteSpace(item.AppendedIds))
                        {
                            _ID += "." + item.AppendedIds;
                        }

                        if (item.NeedsIntID)
                        {
                            // The prompt is modal. An entered value is appended as one more ID
                            // level, while a blank answer or Cancel skips this variable entirely.
                            string userValue = new VarIDMessageBox(item.Name)
                            {
                                Owner = this,
                                WindowStartupLocation = WindowStartupLocation.CenterOwner
                            }.Show();

                            if (!string.IsNullOrWhiteSpace(userValue))
                            {
                                _ID += "." + userValue;
                            }
                            else
                            {
                                continue;
                            }
                        }
                    }

                    // The kind sent to SmgeHelper follows the object's category; vector block
                    // variables use BLOCK-VEC.
                    if (fso.Category == FSOCategory.Block)
                    {
                        if (item.IsVectorVariable)
                        {
                            isVar = "BLOCK-VEC";
                        }
                        else
                        {
                            isVar = "BLOCK-VAR";
                        }
                    }
                    else if (fso.Category == FSOCategory.Stream)
                    {
                        isVar = "STREAM-VAR";

                        // only allow stream vectors if path is BOTH i.e., not STREAM..
                        // only create STREAM-VECs for properties that do not have a singular property counterpart, otherwise create a general STREAM-VAR with ID
                        if (item.PostSelectionName.Split('.').Length > 3)
                        {
                            // Applies only when the name has more than three parts, such as
                            // S1.MOLE-FRAC.ID1.ID2, and the base name is in streamVectorTypes; the
                            // kind is then that name, here MOLE-FRAC.
                            IEnumerable<string> streamVector = from name in streamVectorTypes where name == varName select name;
                            if (streamVector.Count() > 0)
                            {
                                isVar = streamVector.First();
                            }
                        }
                    }
                    else if (fso.Category == FSOCategory.Controller)
                    {
                        isVar = "CONT-VAR";
                    }
                    else if (fso.Category == FSOCategory.Sensor)
                    {
                        isVar = "SENSOR-VAR";
                    }
                    else if (item.IsVectorVariable)
                    {
                        isVar = "BLOCK-VEC";
                    }
                    else
                    {
                        isVar = "BLOCK-VAR";
                    }

                    // canFV starts at 0, and Vary variables of controllers get 9. A UNIT-PROC
                    // container forces 0, and a controller target overrides everything last with
                    // 10, 12, 9 or 11 for PV1, PV2, OP1 and OP2. For example, any variable picked
                    // with target OP2 is sent with 11.
                    int canFV = 0;
                    // Set canFV value for some cases.
                    if (fso.Category == FSOCategory.Block || fso.Category == FSOCategory.Stream)
                    {
                        if (item.VariableType == FSOVType.Vary && subFlowsheet)
                        {
                            canFV = 1;
                        }
                        else
                        {
                            canFV = 0;
                        }
                    }
                    else if (fso.Category == FSOCategory.Controller && item.VariableType == FSOVType.Vary)
                    {
                        // divert these vary variables to be used as outputs instead, since they have been specified as the vary variables in the controller
                        canFV = 9;
                    }

                    // Dont allow sub flowsheet vary variables.
                    if (contType == "UNIT-PROC")
                    {
                        canFV = 0;
                    }

                    switch (controllerTarget)
                    {
                        case ControllerTarget.PV1:
                            canFV = 10;
                            break;
                        case ControllerTarget.PV2:
                            canFV = 12;
                            break;
                        case ControllerTarget.OP1:
                            canFV = 9;
                            break;
                        case ControllerTarget.OP2:
                            canFV = 11;
                            break;
                        default:
                            break;
                    }

                    string outvarId = null;
                    // outvarId receives the ID of the created variable, which the plot entry below
                    // records.
                    int success = SmgeHelper.SMAutoCreateVariableAcessing(contType, contID, dataPath, contName, isVar, varName, _ID, -1, canFV, ref outvarId);

                    // Only results of 1 or more count as success, and only in plot mode is the
                    // variable also plotted. Its name is PostSelectionName, prefixed with the
                    // object's hierarchy path when that path is not blank, such as H1.B1.X.
                    if (success >= 1 && _specChemPlotScreen != null)
                    {
                        string canonicalName;
                        bool embeddedFlowsheet = string.IsNullOrWhiteSpace(item.FlowsheetObject.HierarchyPath);

                        if (embeddedFlowsheet)
                            canonicalName = item.PostSelectionName;
                        else
                            canonicalName = item.FlowsheetObject.HierarchyPath + "." + item.PostSelectionName;
                        // add to the plot group
                        this._specChemPlotScreen.scpc.AddVariable(new SpecChemPlotVariable
                        {
                            CxsPath = contName,
                            DefinedVariableId = outvarId,
                            Name = canonicalName
                        });
                    }
                }
                catch (Exception ex)
                {
                    SystemEnvironment.Logger.Log(ex.ToString(), Category.Exception, Priority.Medium);
                }
            }

            this.Close();
        }

        /// <summary>
        /// Small modal prompt built in code. Show hides Window.Show, blocks in ShowDialog and
        /// returns the typed text, or null after Cancel or any other close, since ID starts null.
        /// </summary>
        class VarIDMessageBox : Window
        {
            string ID = null;
            TextBlock textBlock = new TextBlock();
            TextBox textBox = new TextBox();
            Button okButton = new Button();
            Button cancelButton = new Button();
            StackPanel mainPanel = new StackPanel();

            public VarIDMessageBox(string variableName)
            {
                this.Initialize(variableName);
            }

            private void Initialize(string variableName)
            {
                this.Title = VariableFinderResources.VariableIdRequired;

                this.textBlock.Text = VariableFinderResources.EnterId + " '" + variableName + "':";

                this.textBox.Margin = new Thickness(10, 0, 0, 0);
                this.textBox.Width = 30;

                StackPanel textPanel = new StackPanel();
                textPanel.Children.Add(this.textBlock);
                textPanel.Children.Add(this.textBox);
                textPanel.Orientation = Orientation.Horizontal;

                this.okButton.Content = VariableFinderResources.Ok;
                this.okButton.Click += okButton_Click;

                this.cancelButton.Content = VariableFinderResources.Cancel;
                this.cancelButton.Click += cancelButton_Click;

                StackPanel buttonPanel = new StackPanel();
                buttonPanel.Children.Add(this.okButton);
                buttonPanel.Children.Add(this.cancelButton);
                buttonPanel.Orientation = Orientation.Horizontal;
                buttonPanel.Margin = new Thickness(0, 50, 0, 0);
                buttonPanel.HorizontalAlignment = HorizontalAlignment.Right;

                this.mainPanel.Children.Add(textPanel);
                this.mainPanel.Children.Add(buttonPanel);
                this.mainPanel.Margin = new Thickness(10);

                this.Content = this.mainPanel;

                this.Height = 160;
                this.Width = 300;

            }

            private void okButton_Click(object sender, RoutedEventArgs e)
            {
                if (this.textBox != null)
                {
                    // Empty text is returned as is; the caller treats a blank answer like Cancel.
                    this.ID = this.textBox.Text;
                }
                this.Close();
            }

            private void cancelButton_Click(object sender, RoutedEventArgs e)
            {
                this.ID = null;
                this.Close();
            }

            /// <summary>
            /// Declared with new, so a call made through a Window reference runs the base non-modal
            /// Show instead.
            /// </summary>
            public new string Show()
            {
                this.ShowDialog();
                return this.ID;
            }
        }

#endregion

        private void AllVariablesDataGridCell_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Double-clicking a cell acts as the Add button, with the same guards.
            if (e.ClickCount == 2)
                AddButton_Click(sender, e);
        }

        private void SelectedVariablesDataGridCell_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Double-clicking a cell acts as the Remove button, with the same guards.
            if (e.ClickCount == 2)
                RemoveButton_Click(sender, e);
        }

        /// <summary>
        /// The GroupFilter class contains a List, which holds each filter method assigned to it.
        /// This class works by filtering the ICollectionView with an InternalFilter method and executing the filter methods within the list sequentialy.
        /// </summary>
        public class GroupFilter
        {
            /// <summary>
            /// Assigned once in the constructor, so the delegate a view holds stays the same while
            /// predicates are added or removed. Callers reassign it and refresh the view to apply a
            /// change.
            /// </summary>
            public Predicate<object> Filter { get; private set; }
            // ICollectionView offers similar functionality
            private List<Predicate<object>> _filters;

            public GroupFilter()
            {
                _filters = new List<Predicate<object>>();
                Filter = this.InternalFilter; // <- filter method assigned here
            }

            private bool InternalFilter(object o)
            {
                // Every predicate must pass, checked in the order added and stopping at the first
                // failure; with none, every item passes.
                foreach (Predicate<object> filter in _filters)
                {
                    if (!filter(o))
                        return false;
                }
                return true;
            }

            public void AddFilter(Predicate<object> filter)
            {
                // Delegate equality compares method and target, so adding the same instance method
                // twice is ignored.
                if (!this._filters.Contains(filter))
                {
                    _filters.Add(filter);
                }
            }

            public void RemoveFilter(Predicate<object> filter)
            {
                if (_filters.Contains(filter))
                {
                    _filters.Remove(filter);
                }
            }

            public bool ContainsFilter(Predicate<object> filter)
            {
                return _filters.Contains(filter);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        // Create the OnPropertyChanged method to raise the event
        protected void OnPropertyChanged(string propName)
        {
            // Copying the handler to a local means a subscriber removed between the null check and
            // the call cannot cause a null invocation.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propName));
            }
        }
    }
}
