// Stand-in for the maker's MM controls library (BelneLia.LanroVex.MMControls): its module, the
// forms manager and the in-context guidance attached properties.
using System.Windows;
using System.Windows.Controls;
using Microsoft.Practices.Composite.Modularity;
using System.ComponentModel;
using BelneLia.Adb.Interfaces;
using System.Collections.Generic;
using BelneLia.Engineering.GridControls;
using System;
using System.Windows.Media;
using BelneLia.InContextGuidance.CfsNet;
using Infragistics.Windows.Controls;

namespace BelneLia.LanroVex.MMControls
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Linq;
    using BelneLia.AspenCxs.CxsViewModel;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using BelneLia.LanroVex.Infrastructure;
    using BelneLia.LanroVex.Infrastructure.Events;
    using Microsoft.Practices.Unity;
    using System.Windows.Media;

    /// <summary>A stand-in module: the program's module catalog names it; it has nothing to start.</summary>
    public partial class MMControlsModule : IModule
    {
        public void Initialize()
        {
        }
    }

    /// <summary>Keeps where the form assemblies are, which files they are and where their list is cached.</summary>
    public static partial class FormsManager
    {
        public static string FormsFolder { get; private set; }

        public static string FormsListFile { get; private set; }

        public static string FormsAssemblyFileFilter { get; private set; }

        public static void Initialize(string formsFolder, string formsListFile, string AssemblyFileFilter)
        {
            FormsFolder = formsFolder;
            FormsListFile = formsListFile;
            FormsAssemblyFileFilter = AssemblyFileFilter;
        }
    }

    /// <summary>The help file and topic that in-context guidance shows for an element.</summary>
    public static partial class MMInContextGuidance
    {
        public static readonly DependencyProperty HelpFileProperty =
            DependencyProperty.RegisterAttached("HelpFile", typeof(string), typeof(MMInContextGuidance), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));

        public static readonly DependencyProperty HelpIdProperty =
            DependencyProperty.RegisterAttached("HelpId", typeof(int), typeof(MMInContextGuidance), new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.Inherits));

        public static string GetHelpFile(DependencyObject element) { return (string)element.GetValue(HelpFileProperty); }

        public static void SetHelpFile(DependencyObject element, string value) { element.SetValue(HelpFileProperty, value); }

        public static int GetHelpId(DependencyObject element) { return (int)element.GetValue(HelpIdProperty); }

        public static void SetHelpId(DependencyObject element, int value) { element.SetValue(HelpIdProperty, value); }

        /// <summary>Which guidance the help id belongs to (for example equipment or energy analysis).</summary>
        public static readonly DependencyProperty HelpContextProperty =
            DependencyProperty.RegisterAttached("HelpContext", typeof(object), typeof(MMInContextGuidance), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));

        public static void SetHelpId(DependencyObject element, int? value) { element.SetValue(HelpIdProperty, value); }

        public static object GetHelpContext(DependencyObject element) { return element.GetValue(HelpContextProperty); }

        public static void SetHelpContext(DependencyObject element, object value) { element.SetValue(HelpContextProperty, value); }
    }

    /// <summary>The in-context guidance button; whether an element's template carries it.</summary>
    public partial class MMInContextGuidanceButton : Control
    {
        public static readonly DependencyProperty UsedInTemplateProperty =
            DependencyProperty.RegisterAttached("UsedInTemplate", typeof(bool), typeof(MMInContextGuidanceButton), new PropertyMetadata(false));

        public static bool GetUsedInTemplate(DependencyObject element) { return (bool)element.GetValue(UsedInTemplateProperty); }

        public static void SetUsedInTemplate(DependencyObject element, bool value) { element.SetValue(UsedInTemplateProperty, value); }

        private static readonly HashSet<Type> _injectableContentControls = new HashSet<Type>();

        public static readonly DependencyProperty SuppressAutoInjectionProperty =
            DependencyProperty.RegisterAttached("SuppressAutoInjection", typeof(bool), typeof(MMInContextGuidanceButton), new PropertyMetadata(false));

        public static bool GetSuppressAutoInjection(DependencyObject element) { return (bool)element.GetValue(SuppressAutoInjectionProperty); }

        public static void SetSuppressAutoInjection(DependencyObject element, bool value) { element.SetValue(SuppressAutoInjectionProperty, value); }

        public static void RegisterContentControlToAllowInjection(Type contentControlType)
        {
            _injectableContentControls.Add(contentControlType);
        }

        /// <summary>Puts a guidance button into the tab control's header; the stand-in draws none.</summary>
        public static void InjectIntoXamTabControl(XamTabControl tabControl)
        {
        }

        /// <summary>The first element below the root (breadth first, at most maxDepth levels down) that matches.</summary>
        public static DependencyObject FindDescendantElement(DependencyObject root, Func<DependencyObject, bool> match, int maxDepth)
        {
            var level = new List<DependencyObject> { root };
            for (int depth = 0; depth < maxDepth && level.Count > 0; depth++)
            {
                var next = new List<DependencyObject>();
                foreach (var parent in level)
                {
                    for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
                    {
                        var child = VisualTreeHelper.GetChild(parent, i);
                        if (match(child))
                            return child;
                        next.Add(child);
                    }
                }
                level = next;
            }
            return null;
        }

        /// <summary>The nearest element above the start that matches, looking no higher than stopAt.</summary>
        public static DependencyObject FindAncestorElement(DependencyObject start, Func<DependencyObject, bool> match, DependencyObject stopAt)
        {
            for (var element = VisualTreeHelper.GetParent(start); element != null; element = VisualTreeHelper.GetParent(element))
            {
                if (match(element))
                    return element;
                if (element == stopAt)
                    break;
            }
            return null;
        }
    }

    public partial class NumericSpinBox : Control
    {
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(int?), typeof(NumericSpinBox));

        /// <summary>The number the box shows and the user types; none while the box is blank.</summary>
        public int? Value
        {
            get { return (int?)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public NumericSpinBox()
        {
            Template = MMValueEdit.CreateTextTemplate(typeof(NumericSpinBox));
        }

        /// <summary>The least value the box takes; a box given no limits takes any value.</summary>
        public int LowerLimit { get; set; } = int.MinValue;

        public int UpperLimit { get; set; } = int.MaxValue;
    }

    public partial class MMValueEdit : Control
    {
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(object), typeof(MMValueEdit));

        /// <summary>The value the box shows.</summary>
        public object Value
        {
            get { return GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public MMValueEdit()
        {
            Template = CreateTextTemplate(typeof(MMValueEdit));
        }

        /// <summary>The plainest editor: a text box bound two-way to the control's Value; a blank box is no value.</summary>
        internal static ControlTemplate CreateTextTemplate(Type owner)
        {
            var box = new FrameworkElementFactory(typeof(TextBox));
            box.SetBinding(TextBox.TextProperty, new System.Windows.Data.Binding("Value") { RelativeSource = System.Windows.Data.RelativeSource.TemplatedParent, Mode = System.Windows.Data.BindingMode.TwoWay, TargetNullValue = string.Empty });
            return new ControlTemplate(owner) { VisualTree = box };
        }
    }

    public partial class MMScrollArea : Control
    {
        /// <summary>A cell was pressed with the mouse.</summary>
        public event System.EventHandler<CellMouseEventArgs> CellMouseDown;

        /// <summary>A row was double-clicked.</summary>
        public event System.EventHandler<RowDoubleClickEventArgs> RowDoubleClick;

        private readonly Infragistics.Windows.DataPresenter.XamDataGrid _dataGrid = new Infragistics.Windows.DataPresenter.XamDataGrid();

        private readonly System.Collections.ObjectModel.ObservableCollection<MMScrollAreaField> _mmFields =
            new System.Collections.ObjectModel.ObservableCollection<MMScrollAreaField>();

        /// <summary>The grid that shows the rows.</summary>
        public Infragistics.Windows.DataPresenter.XamDataGrid DataGrid
        {
            get { return _dataGrid; }
        }

        /// <summary>The columns the grid shows, in order.</summary>
        public System.Collections.ObjectModel.ObservableCollection<MMScrollAreaField> MMFields
        {
            get { return _mmFields; }
        }

        /// <summary>Shows its grid; the fields are handed on to the grid as its field layout, and the grid's mouse presses and double-clicks are raised as the area's own events.</summary>
        public MMScrollArea()
        {
            Template = CreateGridHostTemplate(typeof(MMScrollArea));
            _mmFields.CollectionChanged += (sender, e) =>
            {
                var layout = new Infragistics.Windows.DataPresenter.FieldLayout();
                foreach (MMScrollAreaField field in _mmFields)
                {
                    layout.Fields.Add(new Infragistics.Windows.DataPresenter.Field
                    {
                        Name = field.FieldName,
                        Label = field.Label,
                        BindingPath = field.PropertyPath,
                        HorizontalContentAlignment = field.HorizontalContentAlignment,
                        Settings = field is MMScrollAreaReadOnlyField ? new Infragistics.Windows.DataPresenter.FieldSettings { AllowEdit = false } : null
                    });
                }
                _dataGrid.FieldLayouts.Clear();
                _dataGrid.FieldLayouts.Add(layout);
            };
            _dataGrid.PreviewMouseDown += (sender, e) =>
            {
                var cell = BelneLia.Engineering.GridControls.Internal.GridControlHelper.GetAncestor<DataGridCell>(e.OriginalSource as DependencyObject, _dataGrid);
                var column = cell == null ? null : cell.Column as DataGridBoundColumn;
                var binding = column == null ? null : column.Binding as System.Windows.Data.Binding;
                var item = cell == null ? null : cell.DataContext;
                var property = item == null || binding == null ? null : item.GetType().GetProperty(binding.Path.Path);
                if (cell != null && CellMouseDown != null)
                    CellMouseDown(this, new CellMouseEventArgs { DataItem = item, CellValue = property == null ? null : property.GetValue(item, null), EventArg = e });
            };
            _dataGrid.MouseDoubleClick += (sender, e) =>
            {
                var row = BelneLia.Engineering.GridControls.Internal.GridControlHelper.GetAncestor<DataGridRow>(e.OriginalSource as DependencyObject, _dataGrid);
                if (row != null && RowDoubleClick != null)
                    RowDoubleClick(this, new RowDoubleClickEventArgs { DataItem = row.Item });
            };
        }

        /// <summary>A template that shows the control's DataGrid.</summary>
        internal static ControlTemplate CreateGridHostTemplate(Type owner)
        {
            var host = new FrameworkElementFactory(typeof(ContentPresenter));
            host.SetBinding(ContentPresenter.ContentProperty, new System.Windows.Data.Binding("DataGrid") { RelativeSource = System.Windows.Data.RelativeSource.TemplatedParent });
            return new ControlTemplate(owner) { VisualTree = host };
        }

        public static readonly DependencyProperty DataSourceProperty =
            DependencyProperty.Register("DataSource", typeof(System.Collections.IEnumerable), typeof(MMScrollArea),
                new PropertyMetadata(null, (d, e) => ((MMScrollArea)d)._dataGrid.DataSource = (System.Collections.IEnumerable)e.NewValue));

        /// <summary>The rows the grid shows; handed on to the grid.</summary>
        public System.Collections.IEnumerable DataSource
        {
            get { return (System.Collections.IEnumerable)GetValue(DataSourceProperty); }
            set { SetValue(DataSourceProperty, value); }
        }

        /// <summary>Whether the active cell stays where it is when a value is entered.</summary>
        public bool doNotMoveCell { get; set; }

        /// <summary>Shows or hides the row at the index.</summary>
        public void SetRecordVisibility(Visibility visibility, int index)
        {
            if (index >= 0 && index < _dataGrid.Records.Count)
            {
                _dataGrid.Records[index].Visibility = visibility;
                var row = _dataGrid.ItemContainerGenerator.ContainerFromIndex(index) as DataGridRow;
                if (row != null)
                    row.Visibility = visibility;
            }
        }
    }

    /// <summary>Base of the screens' view models; keeps the view it serves.</summary>
    public partial class MMViewModel : BelneLia.AspenCxs.CxsViewModel.CxvViewModel
    {
        public object View { get; set; }

        /// <summary>Reads an attribute at a data path of the model.</summary>
        public virtual object ExpandDataPathAndGet(string path, string attribute)
        {
            return base.ExpandDataPathAndGet(path, attribute);
        }

        private readonly BelneLia.AspenCxs.CxsViewModel.CxvParameterCollection _parameters = new BelneLia.AspenCxs.CxsViewModel.CxvParameterCollection();

        /// <summary>The named parameters the view model works with.</summary>
        public BelneLia.AspenCxs.CxsViewModel.CxvParameterCollection Parameters
        {
            get { return _parameters; }
        }

        /// <summary>Adds or removes a variable of the variable group named by the "main" parameter; no engine is loaded in the stand-in, so nothing is added.</summary>
        public virtual bool SMVariableAccessingParse2(string cxsPath, BelneLia.LanroVex.UnmanagedWrapper.VarAcessType accessType, ref bool showMessage, ref string definedVariableId)
        {
            return false;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>The data path that variable paths given to the view model are read relative to.</summary>
        public string SpecifiedMainPath { get; set; }

        /// <summary>Reads every value of the view again from the case; nothing to read without an engine.</summary>
        public void UpdateAll()
        {
        }

        /// <summary>Adds or removes a variable of the variable group named by the "main" parameter; no engine is loaded in the stand-in, so nothing is added.</summary>
        public virtual bool SMVariableAccessingParse(string cxsPath, BelneLia.LanroVex.UnmanagedWrapper.VarAcessType accessType, ref bool nonIncreaseVarType)
        {
            return false;
        }

        /// <summary>Tells the equation-oriented objectives that one was added, deleted or renamed; no engine here.</summary>
        public void EOObjective(CompositeEvents.EOEventOperation operation, string name, string scope, string runMode, string oldName)
        {
        }

        /// <summary>
        /// Asks for a new id of the child under the parent (its id offered) and renames it in the
        /// case, updating the display as the rename; false, the id kept, when cancelled or refused.
        /// </summary>
        public bool? ShowRenameChildDialog(string parentPath, ref string id)
        {
            string newId = AskChildId("Rename", id, parentPath);
            if (newId == null || !InvokeAction(parentPath, "RenameChild", true, id, newId).Succeeded)
                return false;
            id = newId;
            UpdateDisplay("MMViewModel.ShowRenameChildDialog");
            return true;
        }

        /// <summary>Publishes the display update, with the sender given, to every view.</summary>
        public override void UpdateDisplay(object arg = null)
        {
            if (UnityContainer != null)
                UnityContainer.Resolve<Microsoft.Practices.Composite.Events.IEventAggregator>().GetEvent<CompositeEvents.UpdateDisplayEvent>().Publish(new CompositeEvents.UpdateDisplayEventArgs { Sender = arg });
        }

        public void HideNodeChildren(string parentPath, IList<string> ids)
        {
        }

        public void ShowRevealNodeDialog(string path)
        {
        }

        public void CopyChildren(string parentPath, IList<string> ids)
        {
        }
    }

    /// <summary>Gives the data-base root of the active document.</summary>
    public partial interface IAdbTopProvider
    {
        IAdbTop GetActiveAdbTop();
    }

    /// <summary>The units of the open model: display units and conversions of each quantity.</summary>
    public partial interface IAdbUnitsProvider
    {
        string GetSIUnits(object unitType);

        string GetDefaultDisplayUnits(object unitType);

        System.Collections.Generic.IEnumerable<string> GetUnitsList(object unitType);

        double? Convert(object unitType, double valueFrom, string unitsFrom, string unitsTo);

        double? ConvertFromSI(object unitsType, double sSIValue, string unitsTo);

        string GetUnitsRowName(int unitsrow);
    }

    /// <summary>A search field: a text box that reports each change of its text.</summary>
    public partial class SearchBox : UserControl
    {
        public delegate void SearchBoxTextChangedHandler(string strNewText);

        public event SearchBoxTextChangedHandler SearchBoxTextChangedEvent;

        public SearchBox()
        {
            SearchTextBox = new TextBox();
            SearchTextBox.TextChanged += (s, e) => SearchBoxTextChangedEvent?.Invoke(SearchTextBox.Text);
            Content = SearchTextBox;
        }

        public TextBox SearchTextBox { get; }

        public static readonly DependencyProperty IsPopupSuppressedProperty =
            DependencyProperty.Register("IsPopupSuppressed", typeof(bool), typeof(SearchBox), new PropertyMetadata(false));

        public bool IsPopupSuppressed
        {
            get { return (bool)GetValue(IsPopupSuppressedProperty); }
            set { SetValue(IsPopupSuppressedProperty, value); }
        }

        public string ContextId { get; set; }

        public CfsProductName ProductName { get; set; }

        public CfsProductVersion ProductVersion { get; set; }
    }

    /// <summary>Supplies and takes the values of a scroll area's grid; registered under the scroll area's name.</summary>
    public partial interface IMMScrollAreaMSDataRetriever
    {
    }

    public partial interface IDataRetrieverServiceRowsRemover
    {
    }

    public partial interface IDataRetrieverServiceCellValueEditor
    {
    }

    /// <summary>A retriever that is told which scroll area it serves.</summary>
    public partial interface IDataRetrieverServiceViewHost
    {
        MMScrollAreaMS ScrollAreaOwner { get; set; }
    }

    /// <summary>A scroll area of a form, showing a vector property in a grid.</summary>
    public partial class MMScrollAreaMS : Control
    {
        /// <summary>The grid the area shows; its retriever fills the grid's data source.</summary>
        public GridControl DataGrid { get; set; } = new GridControl();

        public MMScrollAreaMS()
        {
            Template = MMScrollArea.CreateGridHostTemplate(typeof(MMScrollAreaMS));
        }
    }

    /// <summary>Reads and writes the spec plot's records in the simulation's result data; no results are loaded in the stand-in.</summary>
    public partial class SpecChemPlotDataProvider
    {
        public virtual void RemoveDefineVariableFromAds(string definedVariableId)
        {
        }
    }

    /// <summary>
    /// The catalog of form controls by prog id: the form classes of the form assemblies that
    /// FormsManager names (its folder and file filter), each under the prog id its ProgId attribute
    /// gives, read once.
    /// </summary>
    public partial class MMFormsCatalog
    {
        private static Dictionary<string, Type> _forms;

        /// <summary>The form registered under the prog id; null when no form assembly holds one.</summary>
        public virtual Type LookupControlType(string progId)
        {
            if (_forms == null)
            {
                _forms = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
                if (FormsManager.FormsFolder != null && System.IO.Directory.Exists(FormsManager.FormsFolder))
                {
                    foreach (string file in System.IO.Directory.GetFiles(FormsManager.FormsFolder, FormsManager.FormsAssemblyFileFilter ?? "*.dll"))
                    {
                        foreach (Type type in System.Reflection.Assembly.LoadFrom(file).GetExportedTypes())
                        {
                            foreach (System.Runtime.InteropServices.ProgIdAttribute form in type.GetCustomAttributes(typeof(System.Runtime.InteropServices.ProgIdAttribute), false))
                            {
                                _forms[form.Value] = type;
                            }
                        }
                    }
                }
            }
            Type control;
            return progId != null && _forms.TryGetValue(progId, out control) ? control : null;
        }
    }

    /// <summary>The maker's flat button with rounded corners.</summary>
    public partial class MMFlatButton : Button
    {
        public static readonly DependencyProperty CornerRadiusProperty =
            DependencyProperty.Register("CornerRadius", typeof(CornerRadius), typeof(MMFlatButton), new PropertyMetadata(default(CornerRadius)));

        public CornerRadius CornerRadius
        {
            get { return (CornerRadius)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }
    }

    /// <summary>The help file and help id that an element's F1 help opens.</summary>
    public static partial class MMHelp
    {
        public static readonly DependencyProperty HelpFileProperty =
            DependencyProperty.RegisterAttached("HelpFile", typeof(string), typeof(MMHelp), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));

        public static readonly DependencyProperty HelpIdProperty =
            DependencyProperty.RegisterAttached("HelpId", typeof(int?), typeof(MMHelp), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));

        public static string GetHelpFile(DependencyObject element) { return (string)element.GetValue(HelpFileProperty); }

        public static void SetHelpFile(DependencyObject element, string value) { element.SetValue(HelpFileProperty, value); }

        public static int GetHelpId(DependencyObject element) { return (int?)element.GetValue(HelpIdProperty) ?? 0; }

        public static void SetHelpId(DependencyObject element, int? value) { element.SetValue(HelpIdProperty, value); }
    }

    /// <summary>The row item and cell value under the mouse.</summary>
    public partial class CellMouseEventArgs : System.EventArgs
    {
        public object DataItem { get; set; }

        public object CellValue { get; set; }

        public System.Windows.Input.MouseButtonEventArgs EventArg { get; set; }
    }

    /// <summary>The row item that was double-clicked.</summary>
    public partial class RowDoubleClickEventArgs : System.EventArgs
    {
        public object DataItem { get; set; }
    }
    /// <summary>A tab of a form.</summary>
    public partial class MMTabItem : System.Windows.Controls.TabItem
    {
    }

    /// <summary>A ribbon label tool whose image keeps its size.</summary>
    public partial class LabelToolWithFixedImageSize : Infragistics.Windows.Ribbon.LabelTool
    {
        /// <summary>Whether the tool shows that its job is running.</summary>
        public bool IsWaiting { get; private set; }

        public void RaiseWaitingEvent()
        {
            IsWaiting = true;
        }

        public void RaiseStopWaitingEvent()
        {
            IsWaiting = false;
        }
    }

    /// <summary>A small window that shows the progress of a long task.</summary>
    public partial class ProcessBarWindow : System.Windows.Window
    {
        public ProcessBarWindow(int maximum, Microsoft.Practices.Composite.Events.IEventAggregator eventAggregator)
        {
            Maximum = maximum;
            EventAggregator = eventAggregator;
        }

        public int Maximum { get; private set; }

        public Microsoft.Practices.Composite.Events.IEventAggregator EventAggregator { get; private set; }

        public string WindowTitle { get; set; }

        public string LogFile { get; set; }

        public int ProgressValue { get; set; }

        public int SolutionFoundStatus { get; set; }

        public int SolutionNumber { get; set; }
    }

    /// <summary>A tab page whose grid takes the ribbon's copy and paste; the stand-in page has no grid, so nothing is handled.</summary>
    public partial class MMTabPagePastable
    {
        public bool OnRibbonCopy() { return false; }

        public bool OnRibbonPaste() { return false; }

        public bool OnRibbonCanPaste() { return false; }
    }

    /// <summary>A form of tabs.</summary>
    public partial class MMTabTemplate : System.Windows.Controls.UserControl
    {
        public MMTabPage ActiveTabPage { get; set; }

        /// <summary>Selects the tab of that name; false where the form has none.</summary>
        public bool SetSelectedTab(string tabName)
        {
            return false;
        }
    }

    public partial interface IFlowsheetContextScreen
    {
        string ContextFlowsheetHierarchy { get; }
    }
    /// <summary>Base of the screens' view models: raises PropertyChanged.</summary>
    public partial class MMViewModel : INotifyPropertyChanged
    {
        /// <summary>The form's assistant and its review of parameters; the stand-in form has neither.</summary>
        public void AssistVw() { }

        public void GxReviewParameterMenuItem() { }
    }

    /// <summary>How a scroll area's column takes its width.</summary>
    public enum FieldSizeMode { SizeToCells, Stretch, EqualShare, FitToWindow, Mixed }

    /// <summary>A column of a scroll area: the row item property it shows, its label and width.</summary>
    public partial class MMScrollAreaField
    {
        public string FieldName { get; set; }

        public object Label { get; set; }

        public string PropertyPath { get; set; }

        public double Width { get; set; }

        public FieldSizeMode WidthMode { get; set; }

        public bool IsFieldFixed { get; set; }

        public HorizontalAlignment HorizontalContentAlignment { get; set; }
    }

    /// <summary>A column whose cells can't be edited.</summary>
    public partial class MMScrollAreaReadOnlyField : MMScrollAreaField
    {
    }

    /// <summary>A search field: a text box that reports each change of its text.</summary>
    public partial class SearchBox : UserControl
    {

        /// <summary>The text searched for: the text of the box.</summary>
        public string SearchValue
        {
            get { return SearchTextBox.Text; }
            set { SearchTextBox.Text = value; }
        }
    }

    /// <summary>The tabs of a form; the active tab is the selected one.</summary>
    public partial class MMTabStrip : TabControl
    {
        public MMTabItem ActiveTab
        {
            get { return SelectedItem as MMTabItem; }
        }

        public string GetActiveTabName()
        {
            return ActiveTab == null ? string.Empty : Convert.ToString(ActiveTab.Header);
        }

        /// <summary>Selects the tab of that name; false where the strip has none.</summary>
        public bool SetTab(string tabName)
        {
            var tab = Items.OfType<MMTabItem>().FirstOrDefault(t => Convert.ToString(t.Header) == tabName);
            if (tab == null)
                return false;
            SelectedItem = tab;
            return true;
        }
    }

    /// <summary>A page of a form, shown over its view model.</summary>
    public partial class MMTabPage : UserControl
    {
        public CxvViewModel ViewModel { get; set; }

        /// <summary>The program id of the content the page hosts, where it hosts other content.</summary>
        public string ContentProgId { get; set; }

        /// <summary>Moves on as the page's Next button does; the stand-in page has nowhere to go.</summary>
        public void DoNextButtonFromScript()
        {
        }

        /// <summary>Writes the view model's data to the file, or hands it back where no file is given; nothing here.</summary>
        public string DumpViewModelTo(string fileName)
        {
            return null;
        }
    }

    /// <summary>An edit of one variable of a form, named by its path.</summary>
    public partial class MMVariableEdit : Control
    {
        public string VariablePath { get; set; }
    }

    /// <summary>A screen whose form has tab pages.</summary>
    public partial interface ITabPageScreen
    {
        MMTabPage ActivePage { get; }

        IEnumerable<MMTabPage> Pages { get; }

        bool ActivatePage(MMTabPage page);

        void ApplyCommonShellSettings();
    }

    /// <summary>A screen that shows a form: the request it was opened with and why it closes.</summary>
    public partial interface IFormedScreenInfo
    {
        ShowFormEventArgs FormArgs { get; }

        FormClosingCause ClosingCause { get; }
    }

    /// <summary>The strip of tabs of a form.</summary>
    public partial class MMTabStrip
    {
        public static readonly RoutedEvent SelectedTabItemChangedEvent =
            EventManager.RegisterRoutedEvent("SelectedTabItemChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(MMTabStrip));

        private readonly ObservableCollection<MMTabItem> _items = new ObservableCollection<MMTabItem>();

        public ObservableCollection<MMTabItem> Items
        {
            get { return _items; }
        }
    }

    public partial class MMTabTemplate
    {
        /// <summary>The pages of the form's tabs.</summary>
        public IEnumerable<MMTabPage> Pages
        {
            get
            {
                var strip = Content as MMTabStrip;
                return strip == null ? Enumerable.Empty<MMTabPage>() : strip.Items.Select(t => t.Content as MMTabPage).Where(p => p != null).ToList();
            }
        }

        /// <summary>Selects the tab of the page; false where the form has no such page.</summary>
        public bool ActivatePage(MMTabPage page)
        {
            var strip = Content as MMTabStrip;
            var tab = strip == null ? null : strip.Items.FirstOrDefault(t => t.Content == page);
            if (tab == null)
                return false;
            foreach (var other in strip.Items)
                other.IsSelected = other == tab;
            ActiveTabPage = page;
            return true;
        }

        /// <summary>Whether the active page has plot variables chosen.</summary>
        public bool HasDataToDisplayPlot { get; set; }

        public void AboutToClose()
        {
        }

        /// <summary>The form's view models as text; the stand-in form has none.</summary>
        public string DumpViewModel()
        {
            return string.Empty;
        }

        /// <summary>Moves to the next incomplete input; 0 where there is none.</summary>
        public int NextHit(out string message)
        {
            message = null;
            return 0;
        }

        public bool IsIncomplete()
        {
            return false;
        }

        /// <summary>Disables the input tabs of the form.</summary>
        public void TabDisable(bool disable)
        {
            var strip = Content as MMTabStrip;
            if (strip == null)
                return;
            foreach (var tab in strip.Items)
                tab.IsEnabled = !disable;
        }
    }

    /// <summary>What a page lets the plot ribbon offer.</summary>
    public partial class MMPlotBehavior
    {
        public bool SuppressCustom { get; set; }

        public bool SuppressParametric { get; set; }
    }

    /// <summary>The page of one tab of a form.</summary>
    public partial class MMTabPage : UserControl
    {
        public static readonly DependencyProperty SubScreenTitleProperty =
            DependencyProperty.Register("SubScreenTitle", typeof(string), typeof(MMTabPage));

        private readonly ObservableCollection<string> _requiredContextualTabs = new ObservableCollection<string>();

        private readonly List<IMMScrollAreaPlot> _scrollAreas = new List<IMMScrollAreaPlot>();

        public MMPlotBehavior PlotBehavior { get; set; }

        /// <summary>The ribbon tabs the shell shows while the page is active.</summary>
        public ObservableCollection<string> RequiredContextualTabs
        {
            get { return _requiredContextualTabs; }
        }

        public IEnumerable<IMMScrollAreaPlot> ScrollAreas
        {
            get { return _scrollAreas; }
        }

        public string DumpViewModel()
        {
            return string.Empty;
        }

        public int NextHit(out string message)
        {
            message = null;
            return 0;
        }

        /// <summary>Whether the page's input is complete; null where the page does not say.</summary>
        public bool? CheckComplete()
        {
            return null;
        }

        /// <summary>The page's shell settings as text; the stand-in page keeps none.</summary>
        public string SaveCommonShellSettings()
        {
            return null;
        }

        public void RestoreCommonShellSettings(string settings)
        {
        }

        /// <summary>The built-in plot types the page offers: all of them.</summary>
        public List<string> FilterBuiltInPlotTypes(List<string> builtInPlotTypes)
        {
            return builtInPlotTypes;
        }
    }

    public partial class MMTabPagePastable : MMTabPage
    {
    }

    /// <summary>An area of a page whose variables can be plotted.</summary>
    public partial interface IMMScrollAreaPlot
    {
        void ClearSelection();

        bool HasSelectedFields { get; }

        /// <summary>The fields shown, by their ids.</summary>
        Dictionary<int, string> GetVisibleFields();

        List<string> GetSelectedFields();

        void SelectField(int id, bool select);

        void SetIndependentVariable(string variableName);
    }

    /// <summary>Content whose view models are disposed of when the screen closes.</summary>
    public partial interface IViewModelDisposable
    {
        void DisposeViewModel();
    }

    /// <summary>A form's content holding its view model.</summary>
    public partial class MMViewModelContainer : ContentControl
    {
        public void OnClosed()
        {
        }

        /// <summary>Whether the form may close; the stand-in form has nothing to keep open.</summary>
        public bool OnClosing()
        {
            return true;
        }

        public void OnRequestingClosingEvent(RequestingClosingEventArgs args)
        {
        }
    }

    /// <summary>Finds the parents of elements in the visual and logical trees.</summary>
    public static partial class MyVisualHelper
    {
        /// <summary>The element's parent: its visual parent, or for content elements its logical one.</summary>
        public static DependencyObject GetParentObject(DependencyObject child)
        {
            if (child == null)
                return null;
            var contentElement = child as ContentElement;
            if (contentElement != null)
            {
                DependencyObject parent = System.Windows.ContentOperations.GetParent(contentElement);
                return parent ?? LogicalTreeHelper.GetParent(contentElement);
            }
            return System.Windows.Media.VisualTreeHelper.GetParent(child) ?? LogicalTreeHelper.GetParent(child);
        }
    }

    /// <summary>Times blocks of work for the timing report; the stand-in keeps no report.</summary>
    public static partial class TimingDebugger
    {
        public static void RegisterTimingReportKey(object owner)
        {
        }

        public static void BeingTimingBlock(string name)
        {
        }

        public static void EndTimingBlock()
        {
        }
    }

    /// <summary>Asks the user for the id of a new object; no dialog here, so none is given.</summary>
    public partial class OneIdDialog : Window
    {
        /// <summary>What the id may hold.</summary>
        public enum maskType
        {
            None
        }

        public OneIdDialog(IUnityContainer container, string message, string initialId, object existingIds, maskType mask, string title, int maxTextLength)
        {
            Title = title;
            NewID = initialId;
        }

        /// <summary>The id the user gave.</summary>
        public string NewID { get; private set; }
    }
    /// <summary>Kinds of model the flowsheet drawing reports.</summary>
    public enum ModelTypeEnum
    {
        BLOCK_MODEL = 1,
        STREAM_MODEL = 2,
        CONNECTED_MODEL = 3,
        HIERARCHY_MODEL = 4
    }

    /// <summary>Verbs and hot spots of the flowsheet drawing's object menu.</summary>
    public enum PFSObjectMenu
    {
        VERB_EDITBLOCK = 1,
        VERB_EDITSTREAM = 2,
        HOT_BCK = 3
    }

    /// <summary>Hints the flowsheet drawing takes to redraw its objects.</summary>
    public enum PFS_OBJECT_EVENTS
    {
        PFS_RECHECK_DISABLED = 1
    }

    /// <summary>Status of the stream results file that the engine reports while reading it.</summary>
    public enum StreamResultsFileStatus
    {
        Begin = 1,
        End = 2,
        Redraw = 3
    }

    /// <summary>The drawing's boolean values.</summary>
    public enum AW_BOOL
    {
        AW_FALSE = 0,
        AW_TRUE = 1
    }

    /// <summary>The fill state of the selected drawing items.</summary>
    public enum AW_FILL_BACK_CONDITION
    {
        AW_FILLSELECT_NOSELECTED = 0,
        AW_FILLSELECT_FILLED = 1,
        AW_FILLSELECT_NOTFILLED = 2
    }

    /// <summary>The line types of the drawing; line types past the count are the same types again.</summary>
    public enum ApwnDrawLineTypes
    {
        adrltMaxLinesNumber = 5
    }

    /// <summary>Kinds of form the flowsheet drawing embeds.</summary>
    public enum eApwnFormType
    {
        atObjectForm = 1,
        atInformationStreamSummaryForm = 2,
        atAllStreamSummaryForm = 3
    }

    /// <summary>What an embedded form reports on.</summary>
    public enum eApwnTargetType
    {
        atyBlockObject = 1,
        atyStreamObject = 2,
        atyAllObject = 3
    }

    /// <summary>The safety streams the drawing shows.</summary>
    public enum EApwnStreamType
    {
        estPSV = 1,
        estPRD = 2
    }

    /// <summary>Constants of the navigator's node paths.</summary>
    public static partial class CommonConstants
    {
        public const string NODEPATH_SEPARATOR = ".";
        public const string EO_TreeViewNode = "EO Variables";
        public const string THISHIERARCHY_KEY = "THISHIERARCHY";
    }

    /// <summary>Shows a line's colour, style and weight, with a button to edit them; raises LineFormatChanged when they change.</summary>
    public partial class MMLineFormatBox : Control
    {
        public static readonly DependencyProperty IsShowEditButtonProperty =
            DependencyProperty.Register("IsShowEditButton", typeof(bool), typeof(MMLineFormatBox));

        public static readonly DependencyProperty LineColorProperty =
            DependencyProperty.Register("LineColor", typeof(Color), typeof(MMLineFormatBox), new PropertyMetadata(Colors.Black, OnLineFormatPropertyChanged));

        public static readonly DependencyProperty LineStyleProperty =
            DependencyProperty.Register("LineStyle", typeof(int), typeof(MMLineFormatBox), new PropertyMetadata(0, OnLineFormatPropertyChanged));

        public static readonly DependencyProperty LineWeightProperty =
            DependencyProperty.Register("LineWeight", typeof(double), typeof(MMLineFormatBox), new PropertyMetadata(1.0, OnLineFormatPropertyChanged));

        public static readonly RoutedEvent LineFormatChangedEvent =
            EventManager.RegisterRoutedEvent("LineFormatChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(MMLineFormatBox));

        public bool IsShowEditButton
        {
            get { return (bool)GetValue(IsShowEditButtonProperty); }
            set { SetValue(IsShowEditButtonProperty, value); }
        }

        public Color LineColor
        {
            get { return (Color)GetValue(LineColorProperty); }
            set { SetValue(LineColorProperty, value); }
        }

        public int LineStyle
        {
            get { return (int)GetValue(LineStyleProperty); }
            set { SetValue(LineStyleProperty, value); }
        }

        public double LineWeight
        {
            get { return (double)GetValue(LineWeightProperty); }
            set { SetValue(LineWeightProperty, value); }
        }

        public event RoutedEventHandler LineFormatChanged
        {
            add { AddHandler(LineFormatChangedEvent, value); }
            remove { RemoveHandler(LineFormatChangedEvent, value); }
        }

        private static void OnLineFormatPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var box = (MMLineFormatBox)d;
            if (box.IsLoaded)
            {
                box.RaiseEvent(new RoutedEventArgs(LineFormatChangedEvent, box));
            }
        }
    }

    /// <summary>Finds elements in the visual tree.</summary>
    public static partial class MyVisualHelper
    {
        /// <summary>The nearest ancestor of type T; null where there is none.</summary>
        public static T TryFindParent<T>(DependencyObject child) where T : DependencyObject
        {
            DependencyObject parent = child == null ? null : (child is Visual ? VisualTreeHelper.GetParent(child) : LogicalTreeHelper.GetParent(child));
            while (parent != null && !(parent is T))
            {
                parent = parent is Visual ? VisualTreeHelper.GetParent(parent) : LogicalTreeHelper.GetParent(parent);
            }
            return parent as T;
        }

        /// <summary>The element of type T at the point of the reference element, or its nearest ancestor of that type; null where there is none.</summary>
        public static T TryFindFromPoint<T>(UIElement reference, Point point) where T : DependencyObject
        {
            var element = reference == null ? null : reference.InputHitTest(point) as DependencyObject;
            if (element == null || element is T)
            {
                return element as T;
            }
            return TryFindParent<T>(element);
        }
    }
}

namespace BelneLia.LanroVex.MMControls.Scripting
{
    using System.Collections.Generic;

    /// <summary>One named value that a script hands to the dialog it drives.</summary>
    public partial class DialogArg
    {
        public DialogArg(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; private set; }

        public object Value { get; set; }
    }

    /// <summary>The values a script hands to a dialog; Find gives the index of a name, or -1.</summary>
    public partial class DialogArgList : List<DialogArg>
    {
        public int Find(string name)
        {
            return FindIndex(arg => arg.Name == name);
        }
    }

    /// <summary>The scripting state the forms and dialogs consult while a script drives them.</summary>
    public static partial class ScriptingSupport
    {
        public static bool Enabled { get; set; }

        public static bool ScriptRunning { get; set; }

        public static bool IsModalForm { get; set; }

        public static DialogArgList DialogArgs { get; set; } = new DialogArgList();

        public static object Result { get; set; }
    }
}

namespace BelneLia.LanroVex.MMControls.ViewModelExtensions
{
    using BelneLia.AspenCxs;
    using BelneLia.LanroVex.Infrastructure;
    using Microsoft.Practices.Unity;

    public static partial class UnityContainerExtensions
    {
        /// <summary>The case of the active document of the registered application; null when there is none.</summary>
        public static CxsCase GetActiveCxsCase(this IUnityContainer container)
        {
            if (container == null || !container.IsRegistered<IApwnApplication>())
            {
                return null;
            }
            var document = container.Resolve<IApwnApplication>().ActiveDocument;
            return document == null ? null : document.Case;
        }
    }
}
