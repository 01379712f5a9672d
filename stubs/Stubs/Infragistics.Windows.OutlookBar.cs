// Stand-in for the Infragistics outlook bar (Infragistics.Windows.OutlookBar): the navigator's groups.
namespace Infragistics.Windows.OutlookBar
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>The bar that holds the navigator's groups.</summary>
    public partial class XamOutlookBar : Control
    {
        private readonly System.Collections.ObjectModel.ObservableCollection<OutlookBarGroup> _groups = new System.Collections.ObjectModel.ObservableCollection<OutlookBarGroup>();

        public System.Collections.ObjectModel.ObservableCollection<OutlookBarGroup> Groups { get { return _groups; } }
    }

    /// <summary>One group of the outlook bar.</summary>
    public partial class OutlookBarGroup : HeaderedContentControl
    {
        public static readonly DependencyProperty IsSelectedProperty =
            DependencyProperty.Register("IsSelected", typeof(bool), typeof(OutlookBarGroup), new PropertyMetadata(false));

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
