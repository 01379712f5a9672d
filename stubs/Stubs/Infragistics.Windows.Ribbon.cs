// Stand-in for the Infragistics ribbon (Infragistics.Windows.Ribbon): the ribbon, its tabs, groups
// and tools as plain WPF controls of the nearest kind, with the members the program uses.
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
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

    public partial class XamRibbon : Control
    {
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

        public ApplicationMenuMode ApplicationMenuMode { get; set; }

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
                if (previous != null)
                    previous.IsSelected = false;
                if (value != null)
                    value.IsSelected = true;
                EventHandler<RibbonTabItemSelectedEventArgs> handler = RibbonTabItemSelected;
                if (handler != null)
                    handler(this, new RibbonTabItemSelectedEventArgs(value, previous));
            }
        }

        public event EventHandler<RibbonTabItemSelectedEventArgs> RibbonTabItemSelected;

        private readonly ObservableCollection<object> _toolsNotInRibbon = new ObservableCollection<object>();

        /// <summary>Tools the ribbon knows that stand on none of its tabs.</summary>
        public ObservableCollection<object> ToolsNotInRibbon { get { return _toolsNotInRibbon; } }
    }

    [ContentProperty("RibbonGroups")]
    public partial class RibbonTabItem : TabItem
    {
        private readonly ObservableCollection<RibbonGroup> _ribbonGroups = new ObservableCollection<RibbonGroup>();

        public ObservableCollection<RibbonGroup> RibbonGroups { get { return _ribbonGroups; } }

        public ObservableCollection<RibbonGroup> Groups { get { return _ribbonGroups; } }

        public string Caption { get; set; }

        public string ContextualTabGroupKey { get; set; }

        public ContextualTabGroup ContextualTabGroup { get; set; }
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

    public partial class RibbonGroup : ItemsControl
    {
        /// <summary>The largest size a tool may take in its group.</summary>
        public static readonly DependencyProperty MaximumSizeProperty = DependencyProperty.RegisterAttached("MaximumSize", typeof(RibbonToolSizingMode), typeof(RibbonGroup));

        public static void SetMaximumSize(DependencyObject element, RibbonToolSizingMode value)
        {
            element.SetValue(MaximumSizeProperty, value);
        }

        public static RibbonToolSizingMode GetMaximumSize(DependencyObject element)
        {
            return (RibbonToolSizingMode)element.GetValue(MaximumSizeProperty);
        }

        public string Caption { get; set; }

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

        public string Caption { get; set; }

        public string Id { get; set; }

        public ImageSource SmallImage { get; set; }

        public ImageSource LargeImage { get; set; }

        public string KeyTip { get; set; }
    }

    public partial class CheckBoxTool : CheckBox
    {
        public string Caption { get; set; }

        public string Id { get; set; }
    }

    public partial class CheckboxTool : CheckBox
    {
        public string ToolbarKeyMap { get; set; }

        public ToolbarKeyDisplayMode ToolbarKeyDisplayMode { get; set; }
    }

    /// <summary>A tool that drops down a gallery of items drawn by PopupItemTemplate.</summary>
    public partial class PopupGalleryTool : Control
    {
        public static readonly DependencyProperty PopupGalleryContentStyleProperty =
            DependencyProperty.Register("PopupGalleryContentStyle", typeof(Style), typeof(PopupGalleryTool));

        public Style PopupGalleryContentStyle
        {
            get { return (Style)GetValue(PopupGalleryContentStyleProperty); }
            set { SetValue(PopupGalleryContentStyleProperty, value); }
        }

        public string ToolbarKeyMap { get; set; }

        public ToolbarKeyDisplayMode ToolbarKeyDisplayMode { get; set; }

        public DataTemplate PopupItemTemplate { get; set; }
    }

    public partial class ToggleButtonTool : ToggleButton
    {
        public string Caption { get; set; }

        public string Id { get; set; }

        public ImageSource SmallImage { get; set; }

        public ImageSource LargeImage { get; set; }
    }

    public partial class RadioButtonTool : RadioButton
    {
        public static readonly DependencyProperty CaptionProperty = DependencyProperty.Register("Caption", typeof(string), typeof(RadioButtonTool));

        public string Caption
        {
            get { return (string)GetValue(CaptionProperty); }
            set { SetValue(CaptionProperty, value); }
        }

        public string Id { get; set; }
    }

    public partial class LabelTool : Label
    {
        public string Caption { get; set; }

        public string Id { get; set; }
    }

    public partial class SeparatorTool : Separator
    {
    }

    /// <summary>A combo box of the ribbon.</summary>
    public partial class ComboEditorTool : Infragistics.Windows.Editors.XamComboEditor
    {
        public string Caption { get; set; }

        public string Id { get; set; }
    }

    public partial class MenuTool : MenuToolBase
    {
        public string Caption { get; set; }

        public string Id { get; set; }

        public ImageSource SmallImage { get; set; }

        public ImageSource LargeImage { get; set; }

        public bool ShouldDisplayGalleryPreview { get; set; }

        public string KeyTip { get; set; }

        public MenuToolButtonType ButtonType { get; set; }
    }

    /// <summary>The base of the ribbon's menu tools: raises Opening, Opened and Closed with its submenu.</summary>
    public partial class MenuToolBase : MenuItem
    {
        public event RoutedEventHandler Opened;

        public event RoutedEventHandler Closed;

        public event EventHandler<Infragistics.Windows.Ribbon.Events.ToolOpeningEventArgs> Opening;

        protected override void OnSubmenuOpened(RoutedEventArgs e)
        {
            base.OnSubmenuOpened(e);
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

    public partial class ToolMenuItem : MenuItem
    {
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

    /// <summary>A gallery of items; clicking one raises ItemClicked.</summary>
    public partial class GalleryTool : Control
    {
        private readonly GalleryItemCollection _items = new GalleryItemCollection();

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

    /// <summary>A quick-access toolbar entry that stands for a ribbon tool.</summary>
    public partial class QatPlaceholderTool : Control
    {
        public QatPlaceholderTool()
        {
        }

        public QatPlaceholderTool(string targetId, QatPlaceholderToolType targetType)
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

    /// <summary>The file menu of the Office 2010 style: a list of items, one of them shown.</summary>
    public partial class ApplicationMenu2010 : ItemsControl
    {
        public event RoutedEventHandler Opened;

        public event RoutedEventHandler Closed;

        private bool _isOpen;

        /// <summary>Whether the menu is open; opening and closing it raise Opened and Closed.</summary>
        public bool IsOpen
        {
            get { return _isOpen; }
            set
            {
                if (_isOpen == value)
                    return;
                _isOpen = value;
                RoutedEventHandler handler = value ? Opened : Closed;
                if (handler != null)
                    handler(this, new RoutedEventArgs());
            }
        }

        public object SelectedTabItem { get; set; }
    }

    public partial class ApplicationMenu2010Item : MenuItem
    {
        public string KeyTip { get; set; }
    }

    /// <summary>The file menu of the Office 2007 style, with its list of recent files.</summary>
    public partial class ApplicationMenu : MenuTool
    {
        private readonly ObservableCollection<object> _recentItems = new ObservableCollection<object>();

        public ObservableCollection<object> RecentItems { get { return _recentItems; } }

        public object RecentItemsHeader { get; set; }
    }

    public partial class QuickAccessToolbar : ItemsControl
    {
    }

    /// <summary>A text editor tool of the ribbon: its text shows its value in its format.</summary>
    public partial class TextEditorTool : TextBox
    {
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
}
