// Stand-in for the Infragistics ribbon (Infragistics.Windows.Ribbon): the ribbon, its tabs, groups
// and tools as plain WPF controls of the nearest kind, with the members the program uses.
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media;

[assembly: XmlnsDefinition("http://infragistics.com/Ribbon", "Infragistics.Windows.Ribbon")]
[assembly: XmlnsDefinition("http://schemas.infragistics.com/xaml", "Infragistics.Windows.Ribbon")]

namespace Infragistics.Windows.Ribbon
{
    using Infragistics.Windows.Ribbon.Events;

    /// <summary>The content of a ribbon window: the ribbon, the content and the status bar.</summary>
    public partial class RibbonWindowContentHost : ContentControl
    {
        public System.Windows.Controls.Primitives.StatusBar StatusBar { get; set; }
    }

    /// <summary>
    /// The ribbon: a header row with the application menu and the quick-access toolbar, then the
    /// tabs (PART_RibbonTabControlSite holds a tab control whose content part is ContentPanel).
    /// </summary>
    public partial class XamRibbon : Control
    {
        /// <summary>
        /// This template has only a header row and the tab site; the Infragistics ribbon also
        /// offers key tips and minimizing, neither of which this stub has.
        /// </summary>
        private static readonly ControlTemplate RibbonTemplate = CreateRibbonTemplate();

        private Infragistics.Windows.Controls.XamTabControl _tabControl;

        private ApplicationMenuMode _applicationMenuMode;

        private bool _selectingTab;

        private readonly CompositeCollection _shownTabs;

        private Panel _header;

        public XamRibbon()
        {
            Template = RibbonTemplate;
            _shownTabs = new CompositeCollection { new CollectionContainer { Collection = _tabs } };
            _contextualTabGroups.CollectionChanged += ContextualTabGroups_CollectionChanged;
            _tabs.CollectionChanged += (sender, e) =>
            {
                foreach (RibbonTabItem tab in e.OldItems ?? new RibbonTabItem[0])
                    RemoveLogicalChild(tab);
                foreach (RibbonTabItem tab in e.NewItems ?? new RibbonTabItem[0])
                {
                    tab.Ribbon = this;
                    AddLogicalChild(tab);
                }
            };
        }

        /// <summary>
        /// A contextual group's tabs show after the ribbon's own, each visible while its group is;
        /// the group itself stands (without size) in the header, so that it is visible while shown.
        /// </summary>
        private void ContextualTabGroups_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems == null)
                return;
            foreach (ContextualTabGroup group in e.NewItems)
            {
                foreach (RibbonTabItem tab in group.Tabs)
                    JoinContextualTab(group, tab);
                ContextualTabGroup tabGroup = group;
                group.Tabs.CollectionChanged += (tabs, args) =>
                {
                    if (args.NewItems != null)
                        foreach (RibbonTabItem tab in args.NewItems)
                            JoinContextualTab(tabGroup, tab);
                };
                _shownTabs.Add(new CollectionContainer { Collection = group.Tabs });
                // The group element gets no size here, so the header shows nothing for it; the
                // Infragistics ribbon draws a contextual group's caption above its tabs.
                if (_header != null && VisualTreeHelper.GetParent(group) == null)
                    _header.Children.Add(group);
            }
        }

        private void JoinContextualTab(ContextualTabGroup group, RibbonTabItem tab)
        {
            tab.Ribbon = this;
            tab.ContextualTabGroup = group;
            tab.SetBinding(VisibilityProperty, new Binding("Visibility") { Source = group });
        }

        private readonly ObservableCollection<RibbonTabItem> _tabs = new ObservableCollection<RibbonTabItem>();

        private readonly ObservableCollection<ContextualTabGroup> _contextualTabGroups = new ObservableCollection<ContextualTabGroup>();

        public ObservableCollection<RibbonTabItem> Tabs { get { return _tabs; } }

        public ObservableCollection<ContextualTabGroup> ContextualTabGroups { get { return _contextualTabGroups; } }

        private RibbonTabItem _selectedTab;

        private RibbonTabItem _previousSelectedTab;

        /// <summary>Selects again the tab that was selected before the selected one.</summary>
        public void SelectPreviousTab()
        {
            if (_previousSelectedTab != null)
                SelectedTab = _previousSelectedTab;
        }

        /// <summary>Where an element stands in the ribbon; the stand-in ribbon does not track it.</summary>
        public static ToolLocation GetLocation(DependencyObject element)
        {
            return ToolLocation.Unknown;
        }

        public ApplicationMenu2010 ApplicationMenu2010 { get; set; }

        public ApplicationMenu ApplicationMenu { get; set; }

        public QuickAccessToolbar QuickAccessToolbar { get; set; }

        /// <summary>Which application menu shows: the Office 2010 one or the Office 2007 one.</summary>
        public ApplicationMenuMode ApplicationMenuMode
        {
            get { return _applicationMenuMode; }
            set
            {
                _applicationMenuMode = value;
                if (ApplicationMenu2010 != null)
                    ApplicationMenu2010.Visibility = value == ApplicationMenuMode.Office2010 ? Visibility.Visible : Visibility.Collapsed;
                if (ApplicationMenu != null)
                    ApplicationMenu.Visibility = value == ApplicationMenuMode.Office2007 ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        private static ControlTemplate CreateRibbonTemplate()
        {
            var root = new FrameworkElementFactory(typeof(DockPanel));
            var header = new FrameworkElementFactory(typeof(StackPanel), "PART_Header");
            header.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            header.SetValue(DockPanel.DockProperty, Dock.Top);
            root.AppendChild(header);
            var tabSite = new FrameworkElementFactory(typeof(ContentControl), "PART_RibbonTabControlSite");
            tabSite.SetValue(FocusableProperty, false);
            root.AppendChild(tabSite);
            return new ControlTemplate(typeof(XamRibbon)) { VisualTree = root };
        }

        private static ControlTemplate CreateTabControlTemplate()
        {
            var root = new FrameworkElementFactory(typeof(DockPanel));
            var strip = new FrameworkElementFactory(typeof(TabPanel));
            strip.SetValue(Panel.IsItemsHostProperty, true);
            strip.SetValue(DockPanel.DockProperty, Dock.Top);
            root.AppendChild(strip);
            var contentPanel = new FrameworkElementFactory(typeof(Border), "ContentPanel");
            contentPanel.SetValue(Border.BorderBrushProperty, SystemColors.ActiveBorderBrush);
            contentPanel.SetValue(Border.BorderThicknessProperty, new Thickness(1));
            var content = new FrameworkElementFactory(typeof(ContentPresenter));
            content.SetValue(ContentPresenter.ContentProperty, new TemplateBindingExtension(TabControl.SelectedContentProperty));
            content.SetValue(ContentPresenter.ContentTemplateProperty, new TemplateBindingExtension(TabControl.SelectedContentTemplateProperty));
            contentPanel.AppendChild(content);
            root.AppendChild(contentPanel);
            return new ControlTemplate(typeof(TabControl)) { VisualTree = root };
        }

        /// <summary>Puts the application menus and the toolbar in the header and the tabs in their site.</summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            var header = GetTemplateChild("PART_Header") as Panel;
            _header = header;
            if (header != null)
            {
                var parts = new System.Collections.Generic.List<UIElement> { ApplicationMenu2010, ApplicationMenu, QuickAccessToolbar };
                parts.AddRange(_contextualTabGroups);
                foreach (UIElement part in parts)
                {
                    if (part != null && VisualTreeHelper.GetParent(part) == null)
                        header.Children.Add(part);
                }
            }
            var tabSite = GetTemplateChild("PART_RibbonTabControlSite") as ContentControl;
            if (tabSite != null)
            {
                if (_tabControl == null)
                {
                    _tabControl = new Infragistics.Windows.Controls.XamTabControl { Template = CreateTabControlTemplate(), ItemsSource = _shownTabs };
                    _tabControl.SelectionChanged += TabControl_SelectionChanged;
                    if (_selectedTab != null)
                        _tabControl.SelectedItem = _selectedTab;
                }
                tabSite.Content = _tabControl;
            }
        }

        private void TabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Selectors inside the tabs' tools raise the same event; only the tabs' own counts, and
            // not while SelectedTab itself moves the selection.
            if (e.OriginalSource == _tabControl && !_selectingTab && _tabControl.SelectedItem != null)
                SelectedTab = _tabControl.SelectedItem as RibbonTabItem;
        }

        /// <summary>The first tool of the tabs, the application menus or the tools not in the ribbon whose Id is the id.</summary>
        public FrameworkElement FindToolById(string id)
        {
            foreach (RibbonTabItem tab in _tabs)
            {
                foreach (RibbonGroup group in tab.RibbonGroups)
                {
                    FrameworkElement found = FindToolById(group, id);
                    if (found != null)
                        return found;
                }
            }
            foreach (object scope in new object[] { ApplicationMenu2010, ApplicationMenu })
            {
                FrameworkElement found = FindToolById(scope, id);
                if (found != null)
                    return found;
            }
            foreach (object tool in _toolsNotInRibbon)
            {
                FrameworkElement found = FindToolById(tool, id);
                if (found != null)
                    return found;
            }
            return null;
        }

        private static FrameworkElement FindToolById(object scope, string id)
        {
            if (scope == null)
                return null;
            System.Reflection.PropertyInfo idProperty = scope.GetType().GetProperty("Id", typeof(string));
            if (idProperty != null && string.Equals(idProperty.GetValue(scope, null) as string, id, StringComparison.OrdinalIgnoreCase))
                return scope as FrameworkElement;
            var itemsControl = scope as ItemsControl;
            if (itemsControl != null)
            {
                foreach (object item in itemsControl.Items)
                {
                    FrameworkElement found = FindToolById(item, id);
                    if (found != null)
                        return found;
                }
            }
            return null;
        }

        /// <summary>The selected tab; setting another one selects it and raises RibbonTabItemSelected.</summary>
        public RibbonTabItem SelectedTab
        {
            get { return _selectedTab; }
            set
            {
                if (_selectedTab == value)
                    return;
                RibbonTabItem previous = _selectedTab;
                _previousSelectedTab = previous;
                _selectedTab = value;
                _selectingTab = true;
                try
                {
                    if (_tabControl != null)
                        _tabControl.SelectedItem = value;
                    if (previous != null)
                        previous.IsSelected = false;
                    if (value != null)
                        value.IsSelected = true;
                }
                finally
                {
                    _selectingTab = false;
                }
                EventHandler<RibbonTabItemSelectedEventArgs> handler = RibbonTabItemSelected;
                if (handler != null)
                    handler(this, new RibbonTabItemSelectedEventArgs(value, previous));
            }
        }

        public event EventHandler<RibbonTabItemSelectedEventArgs> RibbonTabItemSelected;

        /// <summary>A tab whose IsSelected was set (also one not shown yet) becomes the selected tab.</summary>
        internal void OnTabSelected(RibbonTabItem tab)
        {
            if (!_selectingTab)
                SelectedTab = tab;
        }

        private readonly ObservableCollection<object> _toolsNotInRibbon = new ObservableCollection<object>();

        /// <summary>Tools the ribbon knows that stand on none of its tabs.</summary>
        public ObservableCollection<object> ToolsNotInRibbon { get { return _toolsNotInRibbon; } }
    }

    /// <summary>A tab of the ribbon: its content shows its groups side by side.</summary>
    [ContentProperty("RibbonGroups")]
    public partial class RibbonTabItem : TabItem
    {
        private readonly ObservableCollection<RibbonGroup> _ribbonGroups = new ObservableCollection<RibbonGroup>();

        private string _caption;

        public RibbonTabItem()
        {
            var groups = new ItemsControl { ItemsSource = _ribbonGroups, Focusable = false };
            groups.ItemsPanel = RibbonGroup.CreatePanel(Orientation.Horizontal);
            Content = groups;
        }

        public ObservableCollection<RibbonGroup> RibbonGroups { get { return _ribbonGroups; } }

        public ObservableCollection<RibbonGroup> Groups { get { return _ribbonGroups; } }

        /// <summary>The tab's caption; it is the header unless another header was given.</summary>
        public string Caption
        {
            get { return _caption; }
            set
            {
                ToolCaption.Show(this, HeaderProperty, _caption, value);
                _caption = value;
            }
        }

        public string ContextualTabGroupKey { get; set; }

        public ContextualTabGroup ContextualTabGroup { get; set; }

        /// <summary>The ribbon whose tabs hold this one.</summary>
        internal XamRibbon Ribbon { get; set; }

        protected override void OnSelected(RoutedEventArgs e)
        {
            base.OnSelected(e);
            if (Ribbon != null)
                Ribbon.OnTabSelected(this);
        }
    }

    [ContentProperty("Tabs")]
    public partial class ContextualTabGroup : FrameworkElement
    {
        private readonly ObservableCollection<RibbonTabItem> _tabs = new ObservableCollection<RibbonTabItem>();

        public string Key { get; set; }

        public object Caption { get; set; }

        public object Header { get; set; }

        public ObservableCollection<RibbonTabItem> Tabs { get { return _tabs; } }
    }

    public enum RibbonGroupResizingMode
    {
        DropDown,
        CollapseGroup
    }

    public enum CollapseButtonBehavior
    {
        Never,
        WhenGroupResizable
    }

    /// <summary>How a tool bound to a toolbar key shows itself.</summary>
    public enum ToolbarKeyDisplayMode
    {
        IconAndText,
        IconOnly,
        TextOnly
    }

    /// <summary>A group of tools: the tools in columns of up to three, the caption below them.</summary>
    public partial class RibbonGroup : ItemsControl
    {
        public static readonly DependencyProperty CaptionProperty = DependencyProperty.Register("Caption", typeof(string), typeof(RibbonGroup));

        private static readonly ControlTemplate GroupTemplate = CreateGroupTemplate();

        public RibbonGroup()
        {
            Template = GroupTemplate;
            ItemsPanel = CreatePanel(Orientation.Vertical);
            Focusable = false;
        }

        /// <summary>A wrapping panel of the orientation; a vertical one wraps after about three tools.</summary>
        internal static ItemsPanelTemplate CreatePanel(Orientation orientation)
        {
            var panel = new FrameworkElementFactory(orientation == Orientation.Vertical ? typeof(WrapPanel) : typeof(StackPanel));
            panel.SetValue(orientation == Orientation.Vertical ? WrapPanel.OrientationProperty : StackPanel.OrientationProperty, orientation);
            if (orientation == Orientation.Vertical)
                panel.SetValue(MaxHeightProperty, 72.0);
            return new ItemsPanelTemplate(panel);
        }

        private static ControlTemplate CreateGroupTemplate()
        {
            var border = new FrameworkElementFactory(typeof(Border));
            border.SetValue(Border.BorderBrushProperty, SystemColors.ActiveBorderBrush);
            border.SetValue(Border.BorderThicknessProperty, new Thickness(0, 0, 1, 0));
            border.SetValue(Border.PaddingProperty, new Thickness(3, 2, 3, 0));
            var dock = new FrameworkElementFactory(typeof(DockPanel));
            var caption = new FrameworkElementFactory(typeof(TextBlock));
            caption.SetValue(DockPanel.DockProperty, Dock.Bottom);
            caption.SetValue(HorizontalAlignmentProperty, HorizontalAlignment.Center);
            caption.SetValue(TextBlock.ForegroundProperty, SystemColors.GrayTextBrush);
            caption.SetValue(TextBlock.TextProperty, new TemplateBindingExtension(CaptionProperty));
            dock.AppendChild(caption);
            dock.AppendChild(new FrameworkElementFactory(typeof(ItemsPresenter)));
            border.AppendChild(dock);
            return new ControlTemplate(typeof(RibbonGroup)) { VisualTree = border };
        }

        /// <summary>The largest size a tool may take in its group.</summary>
        public static readonly DependencyProperty MaximumSizeProperty = DependencyProperty.RegisterAttached("MaximumSize", typeof(RibbonToolSizingMode), typeof(RibbonGroup));

        /// <summary>
        /// MaximumSize, like ResizingMode, is only stored in this stub; the Infragistics ribbon
        /// uses them to shrink or collapse tools and groups as it narrows.
        /// </summary>
        public static void SetMaximumSize(DependencyObject element, RibbonToolSizingMode value)
        {
            element.SetValue(MaximumSizeProperty, value);
        }

        public static RibbonToolSizingMode GetMaximumSize(DependencyObject element)
        {
            return (RibbonToolSizingMode)element.GetValue(MaximumSizeProperty);
        }

        public string Caption
        {
            get { return (string)GetValue(CaptionProperty); }
            set { SetValue(CaptionProperty, value); }
        }

        public RibbonGroupResizingMode ResizingMode { get; set; }

        public ItemCollection Tools { get { return Items; } }

        public string Id { get; set; }
    }

    public partial class ToolVerticalWrapPanel : WrapPanel
    {
        public ToolVerticalWrapPanel() { Orientation = Orientation.Vertical; }
    }

    public partial class ToolHorizontalWrapPanel : WrapPanel
    {
        public CollapseButtonBehavior CollapseButtonBehavior { get; set; }
    }

    public partial class ButtonGroup : ItemsControl
    {
    }

    public partial class ButtonTool : Button
    {
        public string ToolbarKeyMap { get; set; }

        public ToolbarKeyDisplayMode ToolbarKeyDisplayMode { get; set; }

        public Style CollapsedDropDownStyle { get; set; }

        private string _caption;

        /// <summary>The tool's caption; it is the content unless another content was given.</summary>
        public string Caption
        {
            get { return _caption; }
            set
            {
                // Caption is a plain field here and shows only by being copied into Content; in
                // Infragistics it is a dependency property, so a binding on Caption has no target
                // in this stub.
                ToolCaption.Show(this, ContentProperty, _caption, value);
                _caption = value;
            }
        }

        public string Id { get; set; }

        /// <summary>
        /// SmallImage, LargeImage and KeyTip are only stored here and nothing shows them, while
        /// Infragistics tools draw their images and show key tips.
        /// </summary>
        public ImageSource SmallImage { get; set; }

        public ImageSource LargeImage { get; set; }

        public string KeyTip { get; set; }
    }

    public partial class CheckBoxTool : CheckBox
    {
        private string _caption;

        /// <summary>The tool's caption; it is the content unless another content was given.</summary>
        public string Caption
        {
            get { return _caption; }
            set
            {
                ToolCaption.Show(this, ContentProperty, _caption, value);
                _caption = value;
            }
        }

        public string Id { get; set; }
    }

    public partial class CheckboxTool : CheckBox
    {
        public string ToolbarKeyMap { get; set; }

        public ToolbarKeyDisplayMode ToolbarKeyDisplayMode { get; set; }
    }

    /// <summary>A tool that drops down a gallery of items drawn by PopupItemTemplate; a click on an item closes it.</summary>
    public partial class PopupGalleryTool : ItemsControl
    {
        private static readonly ControlTemplate PopupGalleryTemplate = CreatePopupGalleryTemplate();

        public PopupGalleryTool()
        {
            Template = PopupGalleryTemplate;
        }

        private static ControlTemplate CreatePopupGalleryTemplate()
        {
            var root = new FrameworkElementFactory(typeof(StackPanel));
            var dropDown = new FrameworkElementFactory(typeof(ToggleButton), "PART_DropDownButton");
            dropDown.SetValue(ContentControl.ContentProperty, "\u25BE");
            root.AppendChild(dropDown);
            var popup = new FrameworkElementFactory(typeof(Popup), "PART_Popup");
            popup.SetValue(Popup.StaysOpenProperty, false);
            popup.SetValue(Popup.PlacementProperty, PlacementMode.Bottom);
            popup.SetBinding(Popup.IsOpenProperty, new Binding("IsChecked") { ElementName = "PART_DropDownButton", Mode = BindingMode.TwoWay });
            var border = new FrameworkElementFactory(typeof(Border));
            border.SetValue(Border.BackgroundProperty, SystemColors.MenuBrush);
            border.SetValue(Border.BorderBrushProperty, SystemColors.ActiveBorderBrush);
            border.SetValue(Border.BorderThicknessProperty, new Thickness(1));
            border.AddHandler(UIElement.MouseLeftButtonUpEvent, new System.Windows.Input.MouseButtonEventHandler(OnGalleryItemClick));
            border.AppendChild(new FrameworkElementFactory(typeof(ItemsPresenter)));
            popup.AppendChild(border);
            root.AppendChild(popup);
            return new ControlTemplate(typeof(PopupGalleryTool)) { VisualTree = root };
        }

        private static void OnGalleryItemClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            var tool = ((FrameworkElement)sender).TemplatedParent as PopupGalleryTool;
            var dropDown = tool == null ? null : tool.GetTemplateChild("PART_DropDownButton") as ToggleButton;
            if (dropDown != null)
                dropDown.IsChecked = false;
        }
        public static readonly DependencyProperty PopupGalleryContentStyleProperty =
            DependencyProperty.Register("PopupGalleryContentStyle", typeof(Style), typeof(PopupGalleryTool));

        public Style PopupGalleryContentStyle
        {
            get { return (Style)GetValue(PopupGalleryContentStyleProperty); }
            set { SetValue(PopupGalleryContentStyleProperty, value); }
        }

        public string ToolbarKeyMap { get; set; }

        public ToolbarKeyDisplayMode ToolbarKeyDisplayMode { get; set; }

        /// <summary>Draws each item of the gallery: the items' template.</summary>
        public DataTemplate PopupItemTemplate
        {
            get { return ItemTemplate; }
            set { ItemTemplate = value; }
        }
    }

    public partial class ToggleButtonTool : ToggleButton
    {
        private string _caption;

        /// <summary>The tool's caption; it is the content unless another content was given.</summary>
        public string Caption
        {
            get { return _caption; }
            set
            {
                ToolCaption.Show(this, ContentProperty, _caption, value);
                _caption = value;
            }
        }

        public string Id { get; set; }

        public ImageSource SmallImage { get; set; }

        public ImageSource LargeImage { get; set; }
    }

    public partial class RadioButtonTool : RadioButton
    {
        /// <summary>The tool's caption; it is the content unless another content was given.</summary>
        public static readonly DependencyProperty CaptionProperty = DependencyProperty.Register("Caption", typeof(string), typeof(RadioButtonTool),
            new PropertyMetadata(null, (d, e) =>
            {
                var tool = (RadioButtonTool)d;
                if (tool.Content == null || Equals(tool.Content, e.OldValue))
                    tool.Content = e.NewValue;
            }));

        public string Caption
        {
            get { return (string)GetValue(CaptionProperty); }
            set { SetValue(CaptionProperty, value); }
        }

        public string Id { get; set; }
    }

    public partial class LabelTool : Label
    {
        private string _caption;

        /// <summary>The tool's caption; it is the content unless another content was given.</summary>
        public string Caption
        {
            get { return _caption; }
            set
            {
                ToolCaption.Show(this, ContentProperty, _caption, value);
                _caption = value;
            }
        }

        public string Id { get; set; }
    }

    public partial class SeparatorTool : Separator
    {
    }

    /// <summary>
    /// A combo box of the ribbon: its caption, then a drop-down list of its items (read again each
    /// time it drops down); choosing one makes it the selected item.
    /// </summary>
    public partial class ComboEditorTool : Infragistics.Windows.Editors.XamComboEditor
    {
        private static readonly ControlTemplate ComboTemplate = CreateComboTemplate();

        private ComboBox _comboBox;

        public ComboEditorTool()
        {
            Template = ComboTemplate;
        }

        private static ControlTemplate CreateComboTemplate()
        {
            var root = new FrameworkElementFactory(typeof(StackPanel));
            root.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            var caption = new FrameworkElementFactory(typeof(TextBlock));
            caption.SetBinding(TextBlock.TextProperty, new Binding("Caption") { RelativeSource = RelativeSource.TemplatedParent });
            caption.SetValue(MarginProperty, new Thickness(0, 0, 4, 0));
            caption.SetValue(VerticalAlignmentProperty, VerticalAlignment.Center);
            root.AppendChild(caption);
            var combo = new FrameworkElementFactory(typeof(ComboBox), "PART_ComboBox");
            combo.SetValue(MinWidthProperty, 100.0);
            root.AppendChild(combo);
            return new ControlTemplate(typeof(ComboEditorTool)) { VisualTree = root };
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            _comboBox = GetTemplateChild("PART_ComboBox") as ComboBox;
            if (_comboBox != null)
            {
                _comboBox.DropDownOpened += (sender, e) => { ShowItems(); RaiseDropDownEvent(true); };
                _comboBox.DropDownClosed += (sender, e) => RaiseDropDownEvent(false);
                _comboBox.SelectionChanged += ComboBox_SelectionChanged;
                ShowItems();
            }
        }

        private void ShowItems()
        {
            _comboBox.ItemsSource = ItemsSource ?? (ItemsProvider == null ? null : ItemsProvider.Items);
            _comboBox.SelectedItem = SelectedItem;
        }

        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_comboBox.SelectedItem != null && !Equals(_comboBox.SelectedItem, SelectedItem))
                SelectedItem = _comboBox.SelectedItem;
        }

        /// <summary>The text follows the selected item; the list shows it too.</summary>
        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            if (_comboBox != null && !Equals(_comboBox.SelectedItem, SelectedItem))
                ShowItems();
        }

        public string Caption { get; set; }

        public string Id { get; set; }
    }

    public partial class MenuTool : MenuToolBase
    {
        private string _caption;

        /// <summary>The tool's caption; it is the header unless another header was given.</summary>
        public string Caption
        {
            get { return _caption; }
            set
            {
                ToolCaption.Show(this, HeaderProperty, _caption, value);
                _caption = value;
            }
        }

        public string Id { get; set; }

        public ImageSource SmallImage { get; set; }

        public ImageSource LargeImage { get; set; }

        /// <summary>
        /// Only stored in this stub; Infragistics uses it to show a gallery's preview in the ribbon
        /// itself.
        /// </summary>
        public bool ShouldDisplayGalleryPreview { get; set; }

        public string KeyTip { get; set; }

        public MenuToolButtonType ButtonType { get; set; }
    }

    /// <summary>
    /// The base of the ribbon's menu tools: raises Opening, Opened and Closed with its submenu.
    /// It shows as a button with its header and a drop-down button; the submenu is a popup
    /// (PART_Popup) of its items, closed again when one of them is clicked. The header button runs
    /// the tool's Command and Click; on a drop-down tool with a menu it opens the menu instead.
    /// </summary>
    public partial class MenuToolBase : MenuItem
    {
        private static readonly ControlTemplate ToolTemplate = CreateToolTemplate();

        public MenuToolBase()
        {
            Template = ToolTemplate;
            AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(OnItemClicked));
            AddHandler(MenuItem.ClickEvent, new RoutedEventHandler(OnItemClicked));
        }

        private static ControlTemplate CreateToolTemplate()
        {
            var root = new FrameworkElementFactory(typeof(StackPanel));
            root.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            var notOpen = new Binding("IsSubmenuOpen") { RelativeSource = RelativeSource.TemplatedParent, Converter = new NegationConverter() };
            var header = new FrameworkElementFactory(typeof(Button), "PART_HeaderButton");
            header.SetValue(ContentControl.ContentProperty, new TemplateBindingExtension(HeaderProperty));
            header.SetValue(ContentControl.ContentTemplateProperty, new TemplateBindingExtension(HeaderTemplateProperty));
            header.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(OnHeaderButtonClick));
            root.AppendChild(header);
            var dropDown = new FrameworkElementFactory(typeof(Button), "PART_DropDownButton");
            dropDown.SetValue(ContentControl.ContentProperty, "\u25BE");
            dropDown.SetBinding(IsHitTestVisibleProperty, notOpen);
            dropDown.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(OnDropDownButtonClick));
            root.AppendChild(dropDown);
            var popup = new FrameworkElementFactory(typeof(Popup), "PART_Popup");
            popup.SetValue(Popup.StaysOpenProperty, false);
            popup.SetValue(Popup.PlacementProperty, PlacementMode.Bottom);
            popup.SetBinding(Popup.IsOpenProperty, new Binding("IsSubmenuOpen") { RelativeSource = RelativeSource.TemplatedParent, Mode = BindingMode.TwoWay });
            var border = new FrameworkElementFactory(typeof(Border));
            border.SetValue(Border.BackgroundProperty, SystemColors.MenuBrush);
            border.SetValue(Border.BorderBrushProperty, SystemColors.ActiveBorderBrush);
            border.SetValue(Border.BorderThicknessProperty, new Thickness(1));
            border.AppendChild(new FrameworkElementFactory(typeof(ItemsPresenter)));
            popup.AppendChild(border);
            root.AppendChild(popup);
            return new ControlTemplate(typeof(MenuToolBase)) { VisualTree = root };
        }

        /// <summary>Whether the tool has a menu to drop down: items, or a handler that fills them when it opens.</summary>
        private bool HasMenu
        {
            get { return HasItems || Opening != null || Opened != null; }
        }

        private static void OnHeaderButtonClick(object sender, RoutedEventArgs e)
        {
            var tool = ((FrameworkElement)sender).TemplatedParent as MenuToolBase;
            if (tool == null)
                return;
            e.Handled = true;
            var menuTool = tool as MenuTool;
            bool segmented = menuTool != null && menuTool.ButtonType != MenuToolButtonType.DropDown;
            if (tool.HasMenu && !segmented)
                tool.IsSubmenuOpen = true;
            else
                tool.OnClick();
        }

        private static void OnDropDownButtonClick(object sender, RoutedEventArgs e)
        {
            var tool = ((FrameworkElement)sender).TemplatedParent as MenuToolBase;
            if (tool == null)
                return;
            e.Handled = true;
            tool.IsSubmenuOpen = true;
        }

        /// <summary>A click on one of the menu's items closes the menu.</summary>
        private void OnItemClicked(object sender, RoutedEventArgs e)
        {
            var source = e.OriginalSource as FrameworkElement;
            if (source != null && source.TemplatedParent == this)
                return;
            IsSubmenuOpen = false;
        }

        private sealed class NegationConverter : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                return !(value is bool && (bool)value);
            }

            public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                return !(value is bool && (bool)value);
            }
        }

        public event RoutedEventHandler Opened;

        public event RoutedEventHandler Closed;

        public event EventHandler<Infragistics.Windows.Ribbon.Events.ToolOpeningEventArgs> Opening;

        protected override void OnSubmenuOpened(RoutedEventArgs e)
        {
            base.OnSubmenuOpened(e);
            // Opening is raised here only after the submenu has already opened, just before
            // Opened; Infragistics raises Opening before the menu opens, so items a handler adds
            // here appear in a menu that is already showing.
            EventHandler<Infragistics.Windows.Ribbon.Events.ToolOpeningEventArgs> opening = Opening;
            if (opening != null)
                opening(this, new Infragistics.Windows.Ribbon.Events.ToolOpeningEventArgs());
            RoutedEventHandler opened = Opened;
            if (opened != null)
                opened(this, e);
        }

        protected override void OnSubmenuClosed(RoutedEventArgs e)
        {
            base.OnSubmenuClosed(e);
            RoutedEventHandler closed = Closed;
            if (closed != null)
                closed(this, e);
        }
    }

    /// <summary>
    /// A menu item whose content may hold buttons (as a colour picker's swatches in its template):
    /// a click on one of them clicks the item, as the button keeps the mouse-up a menu item clicks on.
    /// </summary>
    public partial class ToolMenuItem : MenuItem
    {
        public ToolMenuItem()
        {
            AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler((sender, e) => OnClick()));
        }
    }

    public enum GalleryToolItemBehavior
    {
        Button,
        StateButton
    }

    public partial class GalleryItemSettings
    {
        public TextPlacement TextPlacement { get; set; }

        public TextAlignment HorizontalTextAlignment { get; set; }

        public GalleryItemTextDisplayMode TextDisplayMode { get; set; }

        public Style GalleryItemPresenterStyle { get; set; }
    }

    public partial class GalleryItem : DependencyObject
    {
        public string Key { get; set; }

        public string Text { get; set; }

        public ImageSource Image { get; set; }

        public GalleryItemSettings Settings { get; set; }

        public object Tag { get; set; }

        public int ColumnSpan { get; set; }
    }

    /// <summary>A gallery of items, each shown as a button with its text; clicking one raises ItemClicked.</summary>
    public partial class GalleryTool : Control
    {
        private static readonly ControlTemplate GalleryTemplate = CreateGalleryTemplate();

        private readonly GalleryItemCollection _items = new GalleryItemCollection();

        public GalleryTool()
        {
            Template = GalleryTemplate;
            AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(OnItemButtonClick));
        }

        private static ControlTemplate CreateGalleryTemplate()
        {
            // Each item shows as a text button only; Image, ItemSettings, ItemBehavior and
            // MaxPreviewColumns are stored but unused in this stub, while Infragistics draws item
            // images and previews up to MaxPreviewColumns columns in the ribbon.
            var list = new FrameworkElementFactory(typeof(ItemsControl));
            list.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("Items") { RelativeSource = RelativeSource.TemplatedParent });
            var itemButton = new FrameworkElementFactory(typeof(Button));
            itemButton.SetBinding(ContentControl.ContentProperty, new Binding("Text"));
            itemButton.SetBinding(ToolTipProperty, new Binding("Key"));
            list.SetValue(ItemsControl.ItemTemplateProperty, new DataTemplate { VisualTree = itemButton });
            return new ControlTemplate(typeof(GalleryTool)) { VisualTree = list };
        }

        private void OnItemButtonClick(object sender, RoutedEventArgs e)
        {
            var button = e.OriginalSource as FrameworkElement;
            var item = button == null ? null : button.DataContext as GalleryItem;
            if (item != null && _items.Contains(item))
                RaiseItemClicked(item);
        }

        public string Caption { get; set; }

        public string Id { get; set; }

        public GalleryItemCollection Items { get { return _items; } }

        public GalleryToolItemBehavior ItemBehavior { get; set; }

        public GalleryItemSettings ItemSettings { get; set; }

        public int MaxPreviewColumns { get; set; }

        public event EventHandler<Infragistics.Windows.Ribbon.Events.GalleryItemEventArgs> ItemClicked;

        public void RaiseItemClicked(GalleryItem item)
        {
            EventHandler<Infragistics.Windows.Ribbon.Events.GalleryItemEventArgs> handler = ItemClicked;
            if (handler != null)
                handler(this, new Infragistics.Windows.Ribbon.Events.GalleryItemEventArgs(this, item));
        }
    }

    /// <summary>The ribbon groups of one tab, as RibbonResources.xaml keeps them.</summary>
    public partial class RibbonGroupCollection : ObservableCollection<RibbonGroup>
    {
    }

    /// <summary>
    /// A quick-access toolbar entry that stands for a ribbon tool: a button with the tool's caption
    /// that runs the tool's command (bound as the tool binds it) with its parameter, or its Click.
    /// </summary>
    public partial class QatPlaceholderTool : Control
    {
        private static readonly ControlTemplate PlaceholderTemplate = CreatePlaceholderTemplate();

        public QatPlaceholderTool()
        {
            Template = PlaceholderTemplate;
            Loaded += (sender, e) => LinkToTarget();
        }

        private static ControlTemplate CreatePlaceholderTemplate()
        {
            // A plain button stands for the tool here, taking only its caption, command and
            // parameter; Infragistics shows a copy of the tool itself, with its images and state.
            var button = new FrameworkElementFactory(typeof(Button), "PART_Button");
            button.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(OnButtonClick));
            return new ControlTemplate(typeof(QatPlaceholderTool)) { VisualTree = button };
        }

        private FrameworkElement FindTarget()
        {
            for (DependencyObject node = this; node != null; node = VisualTreeHelper.GetParent(node) ?? LogicalTreeHelper.GetParent(node))
            {
                var ribbon = node as XamRibbon;
                if (ribbon != null)
                    return ribbon.FindToolById(TargetId);
            }
            return null;
        }

        /// <summary>Takes the target tool's caption, command and parameter (its bindings where it has them).</summary>
        private void LinkToTarget()
        {
            ApplyTemplate();
            var button = GetTemplateChild("PART_Button") as Button;
            FrameworkElement target = FindTarget();
            if (button == null || target == null)
                return;
            System.Reflection.PropertyInfo caption = target.GetType().GetProperty("Caption", typeof(string));
            button.Content = (caption != null ? caption.GetValue(target, null) as string : null) ?? TargetId;
            bool isMenuItem = target is MenuItem;
            CopyValue(target, isMenuItem ? MenuItem.CommandProperty : ButtonBase.CommandProperty, button, ButtonBase.CommandProperty);
            CopyValue(target, isMenuItem ? MenuItem.CommandParameterProperty : ButtonBase.CommandParameterProperty, button, ButtonBase.CommandParameterProperty);
            button.Tag = target;
        }

        private static void CopyValue(DependencyObject source, DependencyProperty sourceProperty, DependencyObject target, DependencyProperty targetProperty)
        {
            BindingBase binding = BindingOperations.GetBindingBase(source, sourceProperty);
            if (binding != null)
                BindingOperations.SetBinding(target, targetProperty, binding);
            else
                target.SetValue(targetProperty, source.GetValue(sourceProperty));
        }

        /// <summary>A target without a command is clicked instead.</summary>
        private static void OnButtonClick(object sender, RoutedEventArgs e)
        {
            var button = (Button)sender;
            var target = button.Tag as UIElement;
            if (button.Command == null && target != null)
                target.RaiseEvent(new RoutedEventArgs(target is MenuItem ? MenuItem.ClickEvent : ButtonBase.ClickEvent, target));
        }

        public QatPlaceholderTool(string targetId, QatPlaceholderToolType targetType) : this()
        {
            TargetId = targetId;
            TargetType = targetType;
        }

        public string TargetId { get; set; }

        public QatPlaceholderToolType TargetType { get; set; }
    }

    /// <summary>What a quick-access toolbar entry stands for.</summary>
    public enum QatPlaceholderToolType
    {
        Tool
    }

    public enum ApplicationMenuMode
    {
        Office2007,
        Office2010
    }

    public enum MenuToolButtonType
    {
        DropDown,
        Segmented,
        SegmentedState
    }

    /// <summary>
    /// The file menu of the Office 2010 style, as a menu bar of its items: it is open while one of
    /// its items shows its submenu; opening it raises Loaded again (its pages load each time they
    /// show) and shows the selected item's submenu; a button clicked on one of its pages (a file
    /// menu entry) closes it.
    /// </summary>
    public partial class ApplicationMenu2010 : Menu
    {
        public event RoutedEventHandler Opened;

        public event RoutedEventHandler Closed;

        private bool _isOpen;

        private object _selectedTabItem;

        /// <summary>
        /// Here the Office 2010 menu is a menu bar whose items drop down their pages; the
        /// Infragistics one covers the window with its tabs and their pages while it is open.
        /// </summary>
        public ApplicationMenu2010()
        {
            AddHandler(MenuItem.SubmenuOpenedEvent, new RoutedEventHandler(OnItemSubmenuOpened));
            AddHandler(MenuItem.SubmenuClosedEvent, new RoutedEventHandler(OnItemSubmenuClosed));
            AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler((sender, e) => { if (e.OriginalSource is Button) IsOpen = false; }));
        }

        /// <summary>Whether the menu is open; opening and closing it raise Opened and Closed.</summary>
        public bool IsOpen
        {
            get { return _isOpen; }
            set
            {
                if (_isOpen == value)
                    return;
                _isOpen = value;
                if (value)
                {
                    RaiseEvent(new RoutedEventArgs(LoadedEvent, this));
                    OpenSelectedTabItem();
                }
                else
                    foreach (MenuItem item in System.Linq.Enumerable.OfType<MenuItem>(Items))
                        item.IsSubmenuOpen = false;
                RoutedEventHandler handler = value ? Opened : Closed;
                if (handler != null)
                    handler(this, new RoutedEventArgs());
            }
        }

        /// <summary>The item whose submenu shows while the menu is open.</summary>
        public object SelectedTabItem
        {
            get { return _selectedTabItem; }
            set
            {
                _selectedTabItem = value;
                if (_isOpen)
                    OpenSelectedTabItem();
            }
        }

        private void OpenSelectedTabItem()
        {
            var item = _selectedTabItem as MenuItem;
            if (item != null && item.HasItems)
                item.IsSubmenuOpen = true;
        }

        private void OnItemSubmenuOpened(object sender, RoutedEventArgs e)
        {
            if (Items.Contains(e.OriginalSource))
            {
                _selectedTabItem = e.OriginalSource;
                IsOpen = true;
            }
        }

        private void OnItemSubmenuClosed(object sender, RoutedEventArgs e)
        {
            if (Items.Contains(e.OriginalSource) && !System.Linq.Enumerable.Any(System.Linq.Enumerable.OfType<MenuItem>(Items), i => i.IsSubmenuOpen))
                IsOpen = false;
        }
    }

    public partial class ApplicationMenu2010Item : MenuItem
    {
        public string KeyTip { get; set; }
    }

    /// <summary>The file menu of the Office 2007 style, with its list of recent files after its own items.</summary>
    public partial class ApplicationMenu : MenuTool
    {
        private readonly ObservableCollection<object> _recentItems = new ObservableCollection<object>();

        private readonly System.Collections.Generic.List<object> _shownRecentItems = new System.Collections.Generic.List<object>();

        public ApplicationMenu()
        {
            // Recent items are appended after the menu's own items here and RecentItemsHeader is
            // never shown; the Infragistics menu lists them in a column of their own under that
            // header.
            _recentItems.CollectionChanged += (sender, e) =>
            {
                foreach (object item in _shownRecentItems)
                    Items.Remove(item);
                _shownRecentItems.Clear();
                foreach (object item in _recentItems)
                {
                    Items.Add(item);
                    _shownRecentItems.Add(item);
                }
            };
        }

        public ObservableCollection<object> RecentItems { get { return _recentItems; } }

        public object RecentItemsHeader { get; set; }
    }

    /// <summary>The quick-access toolbar: its tools side by side.</summary>
    public partial class QuickAccessToolbar : ItemsControl
    {
        public QuickAccessToolbar()
        {
            // Here the toolbar only lays out its items; the Infragistics toolbar also has a
            // customize menu for adding and removing tools and can move below the ribbon.
            ItemsPanel = RibbonGroup.CreatePanel(Orientation.Horizontal);
            Focusable = false;
        }
    }

    /// <summary>A text editor tool of the ribbon: its text shows its value in its format.</summary>
    public partial class TextEditorTool : TextBox
    {
        /// <summary>
        /// Value only flows into the text here: typing does not change Value, so a two-way binding
        /// never gets typed text back, unlike the Infragistics TextEditorTool, an editor whose
        /// Value follows what is typed.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(object), typeof(TextEditorTool),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, null, (d, value) => ((TextEditorTool)d).ShowValue(value)));

        public string Format { get; set; }

        public object Value
        {
            get { return GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        // Each value set, even an unchanged one, shows the value again in the editor's text.
        private object ShowValue(object value)
        {
            var formattable = value as IFormattable;
            Text = value == null ? string.Empty
                : formattable != null ? formattable.ToString(Format, System.Globalization.CultureInfo.CurrentCulture)
                : value.ToString();
            return value;
        }
    }

    /// <summary>The screen tip of a ribbon tool: a header, content and footer.</summary>
    public partial class XamRibbonScreenTip : System.Windows.Controls.ToolTip
    {
        /// <summary>
        /// Header and FooterSeparatorVisibility are only stored here, so this tip shows just its
        /// content, while the Infragistics screen tip draws its header above the content.
        /// </summary>
        public object Header { get; set; }

        public System.Windows.Visibility FooterSeparatorVisibility { get; set; }
    }

    public partial class ApplicationMenuPresenter : Control { }

    /// <summary>Values the shell reads.</summary>
    public enum ToolLocation
    {
        Unknown
    }

    /// <summary>Values the shell reads.</summary>
    public enum RibbonToolSizingMode
    {
        ImageAndTextLarge
    }

    /// <summary>Values the shell reads.</summary>
    public enum TextPlacement
    {
        Below,
        BelowImage
    }

    /// <summary>Values the shell reads.</summary>
    public enum GalleryItemTextDisplayMode
    {
        Always,
        WhenActiveOrHot
    }

    /// <summary>Shows one item of a gallery.</summary>
    public partial class GalleryItemPresenter : ContentControl
    {
    }

    /// <summary>The items of a gallery, found by their keys.</summary>
    public partial class GalleryItemCollection : ObservableCollection<GalleryItem>
    {
        public bool ContainsKey(string key)
        {
            return System.Linq.Enumerable.Any(this, i => i.Key == key);
        }

        public void AddRange(System.Collections.Generic.IEnumerable<GalleryItem> items)
        {
            foreach (var item in items)
                Add(item);
        }
    }
}

namespace Infragistics.Windows.Ribbon.Events
{
    public partial class ToolOpeningEventArgs : RoutedEventArgs
    {
    }

    public partial class GalleryItemEventArgs : RoutedEventArgs
    {
        public GalleryItemEventArgs(GalleryTool galleryTool, GalleryItem item)
        {
            GalleryTool = galleryTool;
            Item = item;
        }

        public GalleryTool GalleryTool { get; private set; }

        public GalleryItem Item { get; private set; }
    }

    public partial class RibbonTabItemSelectedEventArgs : RoutedEventArgs
    {
        public RibbonTabItemSelectedEventArgs(RibbonTabItem newSelectedRibbonTabItem, RibbonTabItem previousSelectedRibbonTabItem)
        {
            NewSelectedRibbonTabItem = newSelectedRibbonTabItem;
            PreviousSelectedRibbonTabItem = previousSelectedRibbonTabItem;
        }

        public RibbonTabItem NewSelectedRibbonTabItem { get; private set; }

        public RibbonTabItem PreviousSelectedRibbonTabItem { get; private set; }
    }

    /// <summary>A tool's or tab's caption: it shows as the content (header) unless another was given.</summary>
    internal static class ToolCaption
    {
        /// <summary>Shows the new caption where the old one, or nothing, was shown.</summary>
        internal static void Show(DependencyObject tool, DependencyProperty shownProperty, string oldCaption, string caption)
        {
            object shown = tool.GetValue(shownProperty);
            if (shown == null || Equals(shown, oldCaption))
                tool.SetValue(shownProperty, caption);
        }
    }
}
