// Stand-in for the maker's backstage file-menu controls (BelneLia.Engineering.Controls.FileMenu):
// the items of a file-menu page and the control that shows them.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

namespace BelneLia.Engineering.Controls.FileMenu
{
    /// <summary>One item of a file-menu page; containers hold their items in Children.</summary>
    public partial class FileMenuItemData : DependencyObject
    {
        public enum FileMenuItemType
        {
            CommandButton,
            HorizontalContainer,
            TabControlContainer,
            TabControlItem,
            RecentItem,
            TemplateItem,
            Section
        }

        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register("Command", typeof(ICommand), typeof(FileMenuItemData));

        public static readonly DependencyProperty ImageProperty = DependencyProperty.Register("Image", typeof(ImageSource), typeof(FileMenuItemData));

        public FileMenuItemData()
        {
            Children = new ObservableCollection<FileMenuItemData>();
        }

        public FileMenuItemType Type { get; set; }

        public string Title { get; set; }

        public string Description { get; set; }

        public string Uid { get; set; }

        public string TooltipTitle { get; set; }

        public string Tooltip { get; set; }

        public double Width { get; set; }

        public double FontSize { get; set; }

        public object CommandParameter { get; set; }

        public string CommandText { get; set; }

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public ImageSource Image
        {
            get { return (ImageSource)GetValue(ImageProperty); }
            set { SetValue(ImageProperty, value); }
        }

        public ObservableCollection<FileMenuItemData> Children { get; private set; }

        /// <summary>Adds the items, each replacing a child of the same Uid.</summary>
        public void Update(IEnumerable<FileMenuItemData> items)
        {
            Remove(items);
            foreach (FileMenuItemData item in items)
            {
                Children.Add(item);
            }
        }

        /// <summary>Removes the children whose Uid is one of the items'.</summary>
        public void Remove(IEnumerable<FileMenuItemData> items)
        {
            foreach (FileMenuItemData child in Children.Where(c => items.Any(i => i.Uid == c.Uid)).ToList())
            {
                Children.Remove(child);
            }
        }
    }

    /// <summary>
    /// Shows a file-menu page built of items: each entry a button with its title that runs its
    /// command with its parameter, each container a list of its children (side by side for a
    /// horizontal container, under its title for a tab or a section).
    /// </summary>
    public partial class FileMenuControl : ItemsControl
    {
        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
            var presenter = element as ContentPresenter;
            var data = item as FileMenuItemData;
            if (presenter != null && data != null)
                presenter.Content = CreateEntry(data);
        }

        private static FrameworkElement CreateEntry(FileMenuItemData data)
        {
            switch (data.Type)
            {
                case FileMenuItemData.FileMenuItemType.HorizontalContainer:
                case FileMenuItemData.FileMenuItemType.TabControlContainer:
                case FileMenuItemData.FileMenuItemType.TabControlItem:
                case FileMenuItemData.FileMenuItemType.Section:
                    var list = new FileMenuControl { ItemsSource = data.Children, Focusable = false };
                    if (data.Type == FileMenuItemData.FileMenuItemType.HorizontalContainer)
                    {
                        var panel = new FrameworkElementFactory(typeof(StackPanel));
                        panel.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
                        list.ItemsPanel = new ItemsPanelTemplate(panel);
                    }
                    if (data.Type == FileMenuItemData.FileMenuItemType.TabControlItem || data.Type == FileMenuItemData.FileMenuItemType.Section)
                        return new GroupBox { Header = data.Title, Content = list, ToolTip = data.Tooltip };
                    return list;
                default:
                    var button = new Button { HorizontalContentAlignment = HorizontalAlignment.Left, Margin = new Thickness(2), ToolTip = data.Tooltip ?? data.Description };
                    button.SetBinding(ContentControl.ContentProperty, new Binding("Title") { Source = data });
                    button.SetBinding(ButtonBase.CommandProperty, new Binding("Command") { Source = data });
                    button.SetBinding(ButtonBase.CommandParameterProperty, new Binding("CommandParameter") { Source = data });
                    return button;
            }
        }

        public void SetData(IEnumerable<FileMenuItemData> items)
        {
            ItemsSource = items;
        }

        public void Clear()
        {
            ItemsSource = null;
        }
    }
}
