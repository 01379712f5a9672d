// Stand-in for the Infragistics outlook bar (Infragistics.Windows.OutlookBar): the navigator's groups.
namespace Infragistics.Windows.OutlookBar
{
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Data;
    using System.Windows.Markup;

    /// <summary>
    /// The bar that holds the navigator's groups: the selected group's content above, the groups'
    /// headers below (PART_NavigationArea); a group is selected by clicking its header.
    /// </summary>
    [ContentProperty("Groups")]
    public partial class XamOutlookBar : Control
    {
        public static readonly DependencyProperty SelectedGroupProperty =
            DependencyProperty.Register("SelectedGroup", typeof(OutlookBarGroup), typeof(XamOutlookBar), new PropertyMetadata(null, OnSelectedGroupChanged));

        private static readonly ControlTemplate BarTemplate = CreateBarTemplate();

        private readonly ObservableCollection<OutlookBarGroup> _groups = new ObservableCollection<OutlookBarGroup>();

        public XamOutlookBar()
        {
            Template = BarTemplate;
            _groups.CollectionChanged += Groups_CollectionChanged;
        }

        public ObservableCollection<OutlookBarGroup> Groups { get { return _groups; } }

        public OutlookBarGroup SelectedGroup
        {
            get { return (OutlookBarGroup)GetValue(SelectedGroupProperty); }
            set { SetValue(SelectedGroupProperty, value); }
        }

        public event RoutedPropertyChangedEventHandler<OutlookBarGroup> SelectedGroupChanged;

        /// <summary>
        /// This template only stacks the groups' headers (PART_NavigationArea) under the selected
        /// group's content; the Infragistics bar also has a splitter and an overflow area, which
        /// this stub lacks.
        /// </summary>
        private static ControlTemplate CreateBarTemplate()
        {
            var root = new FrameworkElementFactory(typeof(DockPanel));
            var groups = new FrameworkElementFactory(typeof(GroupsPresenter), "PART_NavigationArea");
            groups.SetValue(DockPanel.DockProperty, Dock.Bottom);
            groups.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("Groups") { RelativeSource = RelativeSource.TemplatedParent });
            root.AppendChild(groups);
            var content = new FrameworkElementFactory(typeof(ContentPresenter));
            content.SetBinding(ContentPresenter.ContentProperty, new Binding("SelectedGroup.Content") { RelativeSource = RelativeSource.TemplatedParent });
            root.AppendChild(content);
            return new ControlTemplate(typeof(XamOutlookBar)) { VisualTree = root };
        }

        private void Groups_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (OutlookBarGroup group in e.NewItems)
                {
                    group.OutlookBar = this;
                    if (group.IsSelected)
                        SelectedGroup = group;
                }
            }
            if (SelectedGroup != null && !_groups.Contains(SelectedGroup))
                SelectedGroup = null;
        }

        private static void OnSelectedGroupChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var bar = (XamOutlookBar)d;
            var oldGroup = e.OldValue as OutlookBarGroup;
            var newGroup = e.NewValue as OutlookBarGroup;
            if (oldGroup != null)
                oldGroup.IsSelected = false;
            if (newGroup != null)
                newGroup.IsSelected = true;
            RoutedPropertyChangedEventHandler<OutlookBarGroup> handler = bar.SelectedGroupChanged;
            if (handler != null)
                handler(bar, new RoutedPropertyChangedEventArgs<OutlookBarGroup>(oldGroup, newGroup));
        }
    }

    /// <summary>One group of the outlook bar: it shows as an option of its header; its content shows in the bar while it is selected.</summary>
    public partial class OutlookBarGroup : HeaderedContentControl
    {
        public static readonly DependencyProperty IsSelectedProperty =
            DependencyProperty.Register("IsSelected", typeof(bool), typeof(OutlookBarGroup), new PropertyMetadata(false, OnIsSelectedChanged));

        private static readonly ControlTemplate GroupTemplate = CreateGroupTemplate();

        public OutlookBarGroup()
        {
            Template = GroupTemplate;
        }

        /// <summary>The bar the group was added to.</summary>
        internal XamOutlookBar OutlookBar { get; set; }

        private static ControlTemplate CreateGroupTemplate()
        {
            var header = new FrameworkElementFactory(typeof(RadioButton));
            header.SetValue(ContentControl.ContentProperty, new TemplateBindingExtension(HeaderProperty));
            header.SetValue(HorizontalContentAlignmentProperty, HorizontalAlignment.Left);
            header.SetBinding(ToggleButton.IsCheckedProperty, new Binding("IsSelected") { RelativeSource = RelativeSource.TemplatedParent, Mode = BindingMode.TwoWay });
            return new ControlTemplate(typeof(OutlookBarGroup)) { VisualTree = header };
        }

        private static void OnIsSelectedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var group = (OutlookBarGroup)d;
            if (group.OutlookBar == null)
                return;
            if ((bool)e.NewValue)
            {
                // A group bound to its owner's state (the shell's navigator view) asks it first, while
                // the old group is still selected; the owner may refuse, which the group then takes.
                var expression = BindingOperations.GetBindingExpression(group, IsSelectedProperty);
                if (expression != null)
                {
                    expression.UpdateSource();
                    expression.UpdateTarget();
                    if (!group.IsSelected)
                        return;
                }
                group.OutlookBar.SelectedGroup = group;
            }
            else if (group.OutlookBar.SelectedGroup == group)
                group.OutlookBar.SelectedGroup = null;
        }

        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }
    }

    /// <summary>The part of the outlook bar's template that lays out the groups.</summary>
    public partial class GroupsPresenter : ItemsControl
    {
    }
}
