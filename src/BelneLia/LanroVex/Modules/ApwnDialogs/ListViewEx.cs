using System.Collections;
using System.Windows;
using System.Windows.Controls;

namespace BelneLia.LanroVex.Modules.ApwnDialogs
{
    /// <summary>
    /// A list view whose selected items can be bound: SelectedItemsList hands the view's own
    /// SelectedItems list on to the binding each time the selection changes.
    /// </summary>
    public class ListViewEx : ListView
    {
        public static readonly DependencyProperty SelectedItemsListProperty =
            DependencyProperty.Register("SelectedItemsList", typeof(IList), typeof(ListViewEx), new PropertyMetadata(null));

        public ListViewEx()
        {
            this.SelectionChanged += ListViewEx_SelectionChanged;
        }

        public IList SelectedItemsList
        {
            get { return (IList)GetValue(SelectedItemsListProperty); }
            set { SetValue(SelectedItemsListProperty, value); }
        }

        private void ListViewEx_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.SelectedItemsList = this.SelectedItems;
        }
    }
}
