// Stand-in for the maker's BelneLia.LanroVex.MMControls library: only the members the program calls.
using System.Windows.Controls;

namespace BelneLia.LanroVex.MMControls
{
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
    }
}
