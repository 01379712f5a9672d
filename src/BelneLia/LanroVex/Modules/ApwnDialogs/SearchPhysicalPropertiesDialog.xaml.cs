/*
 * Searches the full list of physical properties, which is fetched once at construction, and fills
 * AvailableProps with the matches. Search and OK are routed commands bound at class level, and
 * their static handlers get the dialog instance from the sender. OK needs exactly one selected
 * grid row: it opens PropertySetCalculationOptions for that property, and if that dialog is
 * confirmed, stores the created property-set ID in PropSetName and closes with DialogResult true.
 * Double-clicking anywhere in the window with exactly one row selected does the same as OK.
 */
using BelneLia.LanroVex.UnmanagedWrapper;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace BelneLia.LanroVex.Modules.ApwnDialogs
{
    /// <summary>
    /// Interaction logic for SearchPhysicalPropertiesDialog.xaml
    /// </summary>
    public partial class SearchPhysicalPropertiesDialog : Window
    {
        private readonly IList<StreamPropertyInfo> _allProps;
        public string PropSetName { get; set; }

        public static readonly DependencyProperty TextToSearchProperty = DependencyProperty.Register("TextToSearch", typeof(string), typeof(SearchPhysicalPropertiesDialog));
        public string TextToSearch
        {
            get
            {
                return (string)GetValue(TextToSearchProperty);
            }
            set
            {
                SetValue(TextToSearchProperty, value);
            }
        }

        private readonly ObservableCollection<StreamPropertyInfo> _availableProps;
        public ObservableCollection<StreamPropertyInfo> AvailableProps { get { return _availableProps; } }

        /// <summary>
        /// The bindings for these commands are registered in the static constructor, so every
        /// instance handles them without per-instance bindings.
        /// </summary>
        public static readonly RoutedUICommand SearchCommand = new RoutedUICommand("Search", "SearchCommand", typeof(SearchPhysicalPropertiesDialog));
        public static readonly RoutedUICommand OKCommand = new RoutedUICommand("OK", "OKCommand", typeof(SearchPhysicalPropertiesDialog));

        static SearchPhysicalPropertiesDialog()
        {
            CommandManager.RegisterClassCommandBinding(typeof(SearchPhysicalPropertiesDialog), new CommandBinding(SearchCommand, SearchCommand_Executed, SearchCommand_CanExecute));
            CommandManager.RegisterClassCommandBinding(typeof(SearchPhysicalPropertiesDialog), new CommandBinding(OKCommand, OKCommand_Executed, OKCommand_CanExecute));
        }

        public SearchPhysicalPropertiesDialog()
        {
            var helper = new SmgeHelper();
            // Every search filters this one list; it is never fetched again while the dialog is
            // open.
            _allProps = helper.GetAllPhysicalProperties();
            _availableProps = new ObservableCollection<StreamPropertyInfo>();

            Loaded += SearchPhysicalPropertiesDialog_Loaded;

            InitializeComponent();

            // Passing true for handledEventsToo means double-clicks the grid has already marked
            // handled still reach OnRowDoubleClicked.
            AddHandler(Control.MouseDoubleClickEvent, (MouseButtonEventHandler)OnRowDoubleClicked, true);
        }


        private void OnRowDoubleClicked(object sender, MouseButtonEventArgs arg)
        {
            if (this.theXamDataGrid != null && this.theXamDataGrid.SelectedItems != null)
            {
                var selectedItemsCount = this.theXamDataGrid.SelectedItems.Count();

                if (selectedItemsCount == 1)
                {
                    // The event args are passed as null; OKCommand_Executed reads only the sender.
                    OKCommand_Executed(this, null);
                }
            }
        }

        private void SearchPhysicalPropertiesDialog_Loaded(object sender, RoutedEventArgs e)
        {
            if (!textBoxSearch.IsFocused)
                textBoxSearch.Focus();
        }

        private void DoSearch()
        {
            // Empty text, whitespace-only text and "*" all mean show everything. Any other text is
            // trimmed and lower-cased with the current culture, then matched as a substring
            // against the lower-cased DisplayName and EngineName. For example, "  Dens " becomes
            // "dens" and matches "Density".
            string trimmedSearchText = TextToSearch;
            if (string.IsNullOrWhiteSpace(trimmedSearchText))
            {
                trimmedSearchText = string.Empty;
            }
            else
            {
                trimmedSearchText = trimmedSearchText.Trim().ToLower(CultureInfo.CurrentCulture);
                if (string.Equals(trimmedSearchText, "*", StringComparison.OrdinalIgnoreCase))
                {
                    trimmedSearchText = string.Empty;
                }
            }

            // The collection is cleared and refilled, so each search replaces the previous results
            // instead of adding to them.
            AvailableProps.Clear();
            if (trimmedSearchText == string.Empty)
            {
                foreach (StreamPropertyInfo item in _allProps)
                {
                    AvailableProps.Add(item);
                }
            }
            else
            {
                foreach (StreamPropertyInfo item in _allProps)
                {
                    // When filtering, items with a blank DisplayName or EngineName are skipped,
                    // even though the show-all branch includes them.
                    if (!string.IsNullOrWhiteSpace(item.DisplayName) && !string.IsNullOrWhiteSpace(item.EngineName) && (item.DisplayName.ToLower(CultureInfo.CurrentCulture).Contains(trimmedSearchText) || item.EngineName.ToLower(CultureInfo.CurrentCulture).Contains(trimmedSearchText)))
                    {
                        AvailableProps.Add(item);
                    }
                }
            }
        }

        private static void SearchCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            (sender as SearchPhysicalPropertiesDialog).DoSearch();
        }

        private static void SearchCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        private static void OKCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            var parent = sender as SearchPhysicalPropertiesDialog;

            // Takes the first selected record's data item as the property. CanExecute allows OK
            // only with exactly one selected row, and the double-click path checks the same count.
            var item = (parent.theXamDataGrid.SelectedItems.Records[0] as Infragistics.Windows.DataPresenter.DataRecord).DataItem as StreamPropertyInfo;

            //Show Calculation Options dialog
            PropertySetCalculationOptions calcDialog = new PropertySetCalculationOptions(item);
            calcDialog.Owner = Window.GetWindow(parent);

            // A null result from ShowDialog is treated as cancel, leaving this dialog open.
            if (calcDialog.ShowDialog() ?? false)
            {
                parent.PropSetName = calcDialog.CreatedPropSetId;
                parent.DialogResult = true;
                parent.Close();
            }

            return;
        }

        private static void OKCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            var parent = sender as SearchPhysicalPropertiesDialog;
            // OK is enabled only when the grid exists and exactly one item is selected.
            e.CanExecute = parent.theXamDataGrid != null && parent.theXamDataGrid.SelectedItems != null && parent.theXamDataGrid.SelectedItems.Count() == 1;
        }
    }
}
