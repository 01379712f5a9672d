/*
 * A dialog that lets the user choose between one combined Y axis and separate Y axes, and in
 * separate mode regroup and reorder the plot's displayed curves into named axis groups shown as a
 * two-level tree. Assigning PlotControl builds the tree: one top-level folder node per resolved
 * axis group, holding a child node per curve whose Tag is the curve. The add, remove, move and
 * rename actions edit only that tree and raise the _changed flag. Nothing reaches the plot until
 * UpdateCommand writes the axis groups back and re-inserts the curves in tree order. The two
 * radio-style dependency properties keep each other exclusive through their change callbacks.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using BelneLia.LanroVex.Localization;
using BelneLia.Engineering.GridControls.Internal;
using BelneLia.Visualisation.Controls.Support.Commands;

namespace BelneLia.LanroVex.Modules.SpecChemPlot.RibbonDialogs
{
    public partial class YAxisMapWindow : Window
    {
        #region Fields

        /// <summary>
        /// Setting this to true forces IsSeparateYAxesChecked to false through the change callback,
        /// and once PlotControl has been assigned it also marks the map as changed.
        /// </summary>
        public static readonly DependencyProperty IsCombinedYAxisCheckedProperty =
            DependencyProperty.Register( "IsCombinedYAxisChecked", typeof( Boolean ), typeof( YAxisMapWindow ), new PropertyMetadata( OnIsCombinedYAxisCheckedPropertyChanged ) );

        /// <summary>
        /// Mirror of the combined flag: setting true forces IsCombinedYAxisChecked to false, so at
        /// most one of the two stays true.
        /// </summary>
        public static readonly DependencyProperty IsSeparateYAxesCheckedProperty =
            DependencyProperty.Register( "IsSeparateYAxesChecked", typeof( Boolean ), typeof( YAxisMapWindow ), new PropertyMetadata( OnIsSeparateYAxesCheckedPropertyChanged ) );

        /// <summary>
        /// Top-level entries are folder nodes, one per axis group; their Children are curve nodes.
        /// </summary>
        public static readonly DependencyProperty TreeViewItemsSourceProperty =
            DependencyProperty.Register( "TreeViewItemsSource", typeof( ObservableCollection<YAxisMapTreeViewItem> ), typeof( YAxisMapWindow ) );

        private SpecChemPlotControl _plotControl;

        /// <summary>
        /// Stays false until the first PlotControl assignment has run InitializeData, so setting
        /// the check properties during that load does not count as a user change.
        /// </summary>
        private Boolean _initialized;

        /// <summary>
        /// Gates UpdateCommand; any tree edit, rename or mode switch after load sets it.
        /// </summary>
        private Boolean _changed; // if the users has changed the axes map

        private ICommand _addAxisCommand;

        private ICommand _removeAxisCommand;

        private ICommand _moveUpCommand;

        private ICommand _moveDownCommand;

        private ICommand _updateCommand;

        private ICommand _cancelCommand;

        #endregion

        #region Properties

        public Boolean IsCombinedYAxisChecked
        {
            get { return (Boolean) GetValue( IsCombinedYAxisCheckedProperty ); }

            set { SetValue( IsCombinedYAxisCheckedProperty, value ); }
        }

        public Boolean IsSeparateYAxesChecked
        {
            get { return (Boolean) GetValue( IsSeparateYAxesCheckedProperty ); }

            set { SetValue( IsSeparateYAxesCheckedProperty, value ); }
        }

        public ObservableCollection<YAxisMapTreeViewItem> TreeViewItemsSource
        {
            get { return (ObservableCollection<YAxisMapTreeViewItem>) GetValue( TreeViewItemsSourceProperty ); }

            set { SetValue( TreeViewItemsSourceProperty, value ); }
        }

        /// <summary>
        /// Asks each top-level node for its SelectedTreeViewItem and returns the first non-null
        /// answer in tree order, or null when there is no source or nothing is selected.
        /// </summary>
        public YAxisMapTreeViewItem SelectedTreeViewItem
        {
            get
            {
                if (null != TreeViewItemsSource)
                {
                    foreach (var node in TreeViewItemsSource)
                    {
                        YAxisMapTreeViewItem selectedTreeViewItem = node.SelectedTreeViewItem;
                        if (selectedTreeViewItem != null)
                        {
                            return selectedTreeViewItem;
                        }
                    }
                }
                return null;
            }
        }

        public SpecChemPlotControl PlotControl
        {
            get { return _plotControl; }

            // The setter reacts only to a different instance; the plot state is read into the
            // dialog first and _initialized is set afterwards, so the initial load is not taken as
            // a user edit.
            set
            {
                if (_plotControl != value)
                {
                    _plotControl = value;

                    InitializeData();

                    _initialized = true;
                }
            }
        }

        /// <summary>
        /// The command object is created on first access and reused afterwards, and the same holds
        /// for every command property below.
        /// </summary>
        public ICommand AddAxisCommand
        {
            get
            {
                if (null == _addAxisCommand)
                {
                    _addAxisCommand = new RelayActionCommand( AddAxisCommand_Executed, AddAxisCommand_CanExecute );
                }
                return _addAxisCommand;
            }
        }

        /// <summary>
        /// Builds a unique folder label. For example, with two folders the format gets 3; if that
        /// label is already taken, " (1)", " (2)" and so on are appended until no used label
        /// matches.
        /// </summary>
        private void AddAxisCommand_Executed()
        {
            String headerPrefix = String.Format( ApwnResources.SpecChemPlot_YAxisMap_AxisLabelFormat, TreeViewItemsSource.Count() + 1 );

            String header = headerPrefix;
            // Used labels include the axis groups of hidden curves as well as every current folder
            // header, so a new folder cannot collide with either.
            List<String> usedAxisGroups = GetUsedLabels();
            Int32 counter = 0;

            while (usedAxisGroups.Contains( header ))
            {
                counter++;

                header = string.Format( "{0} ({1})", headerPrefix, counter );
            }

            // The new folder starts empty and selected; curves reach it only through the move
            // commands.
            TreeViewItemsSource.Add( new YAxisMapTreeViewItem
                {
                    Header = header,
                    IsSelected = true,
                    IsFolderNode = true
                } );

            _changed = true;
        }

        /// <summary>
        /// Allowed only in separate-axes mode and only while there are fewer folders than displayed
        /// curves. With 3 displayed curves, at most 3 folders can exist.
        /// </summary>
        private Boolean AddAxisCommand_CanExecute()
        {
            return null != PlotControl && IsSeparateYAxesChecked && (null != TreeViewItemsSource && TreeViewItemsSource.Count < PlotControl.DisplayedCurves.Count());
        }

        public ICommand RemoveAxisCommand
        {
            get
            {
                if (null == _removeAxisCommand)
                {
                    _removeAxisCommand = new RelayActionCommand( RemoveAxisCommand_Executed, RemoveAxisCommand_CanExecute );
                }
                return _removeAxisCommand;
            }
        }

        /// <summary>
        /// Finds the first selected top-level folder and remembers the folder just before it;
        /// CanExecute guarantees that such a folder exists.
        /// </summary>
        private void RemoveAxisCommand_Executed()
        {
            YAxisMapTreeViewItem selected = null;
            YAxisMapTreeViewItem prevFoldeNode = null;
            foreach (var item in TreeViewItemsSource)
            {
                if (item.IsSelected)
                {
                    selected = item;
                    break;
                }
                prevFoldeNode = item;
            }

            TreeViewItemsSource.Remove( selected );
            // If the removed folder was first, its curves go to the folder that is now first.
            // Otherwise they go to the folder above it, so no curve is left without a group.
            if (prevFoldeNode == null)
            {
                prevFoldeNode = TreeViewItemsSource.FirstOrDefault();
            }

            if (null != prevFoldeNode)
            {
                foreach (var item in selected.Children)
                {
                    prevFoldeNode.Children.Add( item );
                }
            }

            _changed = true;
        }

        /// <summary>
        /// Needs at least two folders and a selected top-level folder, so the last folder can never
        /// be removed. A selected curve child alone does not enable this command.
        /// </summary>
        private Boolean RemoveAxisCommand_CanExecute()
        {
            if (TreeViewItemsSource != null && TreeViewItemsSource.Count > 1)
            {
                foreach (var item in TreeViewItemsSource)
                {
                    if (item.IsSelected)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public ICommand MoveUpCommand
        {
            get
            {
                if (null == _moveUpCommand)
                {
                    _moveUpCommand = new RelayActionCommand( MoveUpCommand_Executed, MoveUpCommand_CanExecute );
                }
                return _moveUpCommand;
            }
        }

        /// <summary>
        /// A selected folder swaps with its upper neighbour. A selected curve moves up within its
        /// folder, and from the top of a folder it jumps to the end of the folder above.
        /// </summary>
        private void MoveUpCommand_Executed()
        {
            YAxisMapTreeViewItem selected = SelectedTreeViewItem;
            if (null != selected)
            {
                if (selected.IsFolderNode)
                {
                    int index = TreeViewItemsSource.IndexOf( selected );
                    if (index > 0)
                    {
                        TreeViewItemsSource.Move( index, index - 1 );
                    }
                }
                else
                {
                    // Finds the folder that owns the curve by scanning each folder's Children.
                    YAxisMapTreeViewItem folderNode = TreeViewItemsSource.FirstOrDefault( x => x.Children.Contains( selected ) );
                    if (folderNode != null)
                    {
                        int index = folderNode.Children.IndexOf( selected );
                        if (index > 0)
                        {
                            folderNode.Children.Move( index, index - 1 );
                        }
                        else
                        {
                            int folderNodeIndex = TreeViewItemsSource.IndexOf( folderNode );
                            if (folderNodeIndex > 0)
                            {
                                // From index 0 the curve crosses into the previous group and is
                                // appended last, so it sits directly above its old position in the
                                // flattened order.
                                YAxisMapTreeViewItem prevFolderNode = TreeViewItemsSource[folderNodeIndex - 1];

                                folderNode.Children.Remove( selected );
                                prevFolderNode.Children.Add( selected );
                            }
                        }
                    }
                }
            }

            _changed = true;
        }

        /// <summary>
        /// Disabled for the first folder and for the first curve of the first folder, the two
        /// positions that cannot go higher. Calls First(), so it assumes the source is not empty
        /// whenever something is selected.
        /// </summary>
        private Boolean MoveUpCommand_CanExecute()
        {
            if (null != TreeViewItemsSource)
            {
                YAxisMapTreeViewItem selected = SelectedTreeViewItem;
                if (null != selected)
                {
                    return selected != TreeViewItemsSource.First() && selected != TreeViewItemsSource.First().Children.FirstOrDefault();
                }
            }
            return false;
        }

        public ICommand MoveDownCommand
        {
            get
            {
                if (null == _moveDownCommand)
                {
                    _moveDownCommand = new RelayActionCommand( MoveDownCommand_Executed, MoveDownCommand_CanExecute );
                }
                return _moveDownCommand;
            }
        }

        /// <summary>
        /// Mirror of MoveUp: a folder swaps with its lower neighbour, and a curve moves down within
        /// its folder or, from the last slot, is inserted at the start of the next folder.
        /// </summary>
        private void MoveDownCommand_Executed()
        {
            YAxisMapTreeViewItem selected = SelectedTreeViewItem;
            if (null != selected)
            {
                if (selected.IsFolderNode)
                {
                    int index = TreeViewItemsSource.IndexOf( selected );
                    if (index < TreeViewItemsSource.Count - 1)
                    {
                        TreeViewItemsSource.Move( index, index + 1 );
                    }
                }
                else
                {
                    YAxisMapTreeViewItem folderNode = TreeViewItemsSource.FirstOrDefault( x => x.Children.Contains( selected ) );
                    if (folderNode != null)
                    {
                        int index = folderNode.Children.IndexOf( selected );
                        if (index < folderNode.Children.Count - 1)
                        {
                            folderNode.Children.Move( index, index + 1 );
                        }
                        else
                        {
                            int folderNodeIndex = TreeViewItemsSource.IndexOf( folderNode );
                            if (folderNodeIndex < TreeViewItemsSource.Count - 1)
                            {
                                YAxisMapTreeViewItem nextFolderNode = TreeViewItemsSource[folderNodeIndex + 1];

                                folderNode.Children.Remove( selected );
                                // Inserting at index 0 keeps the curve directly below its old
                                // position in the flattened order.
                                nextFolderNode.Children.Insert( 0, selected );
                            }
                        }
                    }
                }
            }

            _changed = true;
        }

        /// <summary>
        /// Disabled for the last folder and for the last curve of the last folder.
        /// </summary>
        private Boolean MoveDownCommand_CanExecute()
        {
            if (null != TreeViewItemsSource)
            {
                YAxisMapTreeViewItem selected = SelectedTreeViewItem;
                if (null != selected)
                {
                    return selected != TreeViewItemsSource.Last() && selected != TreeViewItemsSource.Last().Children.LastOrDefault();
                }
            }
            return false;
        }

        public ICommand UpdateCommand
        {
            get
            {
                if (null == _updateCommand)
                {
                    _updateCommand = new RelayActionCommand( UpdateCommand_Executed, UpdateCommand_CanExecute );
                }
                return _updateCommand;
            }
        }

        /// <summary>
        /// Combined mode only turns multiple axes off and leaves curve axis groups untouched.
        /// Separate mode writes each folder header into its curves' AxisGroup, then re-inserts the
        /// curves so the plot follows the tree order, then turns multiple axes on and closes.
        /// </summary>
        private void UpdateCommand_Executed()
        {
            if (IsCombinedYAxisChecked)
            {
                PlotControl.ShowMultipleYAxes = false;
            }
            else
            {
                if (null != TreeViewItemsSource)
                {
                    List<ISpecChemPlotCurve> movedCurves = new List<ISpecChemPlotCurve>();

                    foreach (var node in TreeViewItemsSource)
                    {
                        List<ISpecChemPlotCurve> curvesInNode = new List<ISpecChemPlotCurve>();
                        // Collects the distinct PhysicalType values within one folder.
                        List<Int32> usedPhysicalTypes = new List<Int32>();
                        foreach (var child in node.Children)
                        {
                            ISpecChemPlotCurve curve = child.Tag as ISpecChemPlotCurve;
                            if (null != curve)
                            {
                                if (!usedPhysicalTypes.Contains( curve.PhysicalType ))
                                {
                                    usedPhysicalTypes.Add( curve.PhysicalType );
                                }
                                // A header that is null or whitespace becomes an empty axis group.
                                curve.YAxisAttribute.AxisGroup = string.IsNullOrWhiteSpace( node.Header ) ? String.Empty : node.Header;
                                curvesInNode.Add( curve );
                                movedCurves.Add( curve );
                            }
                        }
                        foreach (var curve in curvesInNode)
                        {
                            // Units are ignored for the group only when it mixes physical types.
                            // For example, two curves of one type and one of another give two
                            // types, so the flag is true; a folder with a single type gets false.
                            curve.IgnoreUnitsForAxisGroup = usedPhysicalTypes.Count > 1;
                        }
                    }

                    // Every curve is removed before any is re-added, so the adds run in tree order
                    // (folder by folder, child by child) and set the final sequence.
                    if (PlotControl.Mode == SpecChemPlotMode.StripChart)
                    {
                        // The foreach casts each curve to SpecChemPlotVariable. In strip chart
                        // mode every moved curve must be a SpecChemPlotVariable, or the cast throws
                        // InvalidCastException.
                        foreach (SpecChemPlotVariable var in movedCurves)
                        {
                            // The false argument is passed through to RemoveVariable for each
                            // curve.
                            PlotControl.RemoveVariable( var, false );
                        }

                        foreach (SpecChemPlotVariable var in movedCurves)
                        {
                            PlotControl.AddVariable( var );
                        }
                    }
                    else
                    {
                        // Profile mode does the same with the profile data's Y-axis vector list.
                        // The cast requires each moved curve to be a SpecChemProfilePlotVector.
                        foreach (SpecChemProfilePlotVector vector in movedCurves)
                        {
                            PlotControl.ProfilePlotData.Content.YAxisVectors.Remove( vector );
                        }

                        foreach (SpecChemProfilePlotVector vector in movedCurves)
                        {
                            PlotControl.ProfilePlotData.Content.YAxisVectors.Add( vector );
                        }
                        // Rebuilds the profile series from the reordered vector list.
                        PlotControl.UpdateProfilePlotDataSeries();
                    }
                }

                PlotControl.ShowMultipleYAxes = true;
            }
            Close();
        }

        /// <summary>
        /// Stays disabled until something has changed, so an untouched dialog can only be closed
        /// through Cancel.
        /// </summary>
        private Boolean UpdateCommand_CanExecute()
        {
            return null != PlotControl && _changed;
        }

        public ICommand CancelCommand
        {
            get
            {
                if (null == _cancelCommand)
                {
                    _cancelCommand = new RelayActionCommand( CancelCommand_Executed, CancelCommand_CanExecute );
                }
                return _cancelCommand;
            }
        }

        /// <summary>
        /// Closes without writing anything; all edits lived only in the tree.
        /// </summary>
        private void CancelCommand_Executed()
        {
            Close();
        }

        private Boolean CancelCommand_CanExecute()
        {
            return true;
        }

        #endregion

        #region Constructor

        public YAxisMapWindow()
        {
            InitializeComponent();

            // Double-click on a folder opens the rename dialog. The preview event is used so the
            // handler runs while the event is still tunnelling down toward the clicked element.
            theTreeView.PreviewMouseDoubleClick += theTreeView_PreviewMouseDoubleClick;
        }

        #endregion

        #region EventHandler

        private void theTreeView_PreviewMouseDoubleClick( object sender, System.Windows.Input.MouseButtonEventArgs e )
        {
            // Resolves the TreeViewItem that holds the clicked element, bounded by theTreeView.
            // Clicks outside any item give null and are ignored.
            TreeViewItem treeViewItem = GridControlHelper.GetAncestor<TreeViewItem>( e.OriginalSource as DependencyObject, theTreeView );
            if (treeViewItem != null)
            {
                YAxisMapTreeViewItem item = treeViewItem.DataContext as YAxisMapTreeViewItem;
                // Only folder nodes can be renamed; double-clicks on curve nodes pass through
                // unhandled.
                if (item != null && item.IsFolderNode)
                {
                    OpenRenameWindow( item );
                    e.Handled = true;
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// The item being renamed is excluded from the used labels, so keeping its current name is
        /// not reported as a clash.
        /// </summary>
        private void OpenRenameWindow( YAxisMapTreeViewItem item )
        {
            RenameWindow dlg = new RenameWindow( GetUsedLabels( item ) )
            {
                CurrentAxisLabel = item.Header,
                Owner = this
            };

            // A null or false dialog result counts as cancel. _changed is set only when the label
            // actually differs.
            if (dlg.ShowDialog().GetValueOrDefault())
            {
                if (item.Header != dlg.NewAxisLabel)
                {
                    item.Header = dlg.NewAxisLabel;
                    _changed = true;
                }
            }
        }

        /// <summary>
        /// Returns the axis groups of hidden curves plus the headers of all folders except exclude.
        /// Duplicates are kept, and both PlotControl and TreeViewItemsSource must be set.
        /// </summary>
        private List<String> GetUsedLabels( YAxisMapTreeViewItem exclude = null )
        {
            List<String> usedAxisGroups = PlotControl.AllCurves.Where( x => !x.IsVisible ).Select( x => x.ResolvedAxisGroupWithoutUnit ).ToList();
            foreach (YAxisMapTreeViewItem item in TreeViewItemsSource)
            {
                if (item != exclude)
                {
                    usedAxisGroups.Add( item.Header );
                }
            }
            return usedAxisGroups;
        }

        /// <summary>
        /// Does nothing until a plot is assigned. The check properties are set first; their
        /// callbacks keep the pair exclusive.
        /// </summary>
        private void InitializeData()
        {
            if (null == PlotControl)
            {
                return;
            }

            IsCombinedYAxisChecked = !PlotControl.ShowMultipleYAxes;
            IsSeparateYAxesChecked = PlotControl.ShowMultipleYAxes;
            TreeViewItemsSource = BuildTreeViewItemsSource( PlotControl );
        }

        /// <summary>
        /// Groups the displayed curves by resolved axis group without unit. For example, curves A,
        /// B and C with groups G1, G2 and G1 give folder G1 holding A and C, and folder G2 holding
        /// B, with children in DisplayedCurves order.
        /// </summary>
        private ObservableCollection<YAxisMapTreeViewItem> BuildTreeViewItemsSource( SpecChemPlotControl pc )
        {
            Dictionary<string, IList<ISpecChemPlotCurve>> newAxisGroups = new Dictionary<string, IList<ISpecChemPlotCurve>>();

            foreach (ISpecChemPlotCurve curve in pc.DisplayedCurves)
            {
                if (!newAxisGroups.ContainsKey( curve.ResolvedAxisGroupWithoutUnit ))
                {
                    newAxisGroups.Add( curve.ResolvedAxisGroupWithoutUnit, new List<ISpecChemPlotCurve>() );
                }
                newAxisGroups[curve.ResolvedAxisGroupWithoutUnit].Add( curve );
            }

            ObservableCollection<YAxisMapTreeViewItem> itemsSource = new ObservableCollection<YAxisMapTreeViewItem>();

            foreach (String key in newAxisGroups.Keys)
            {
                YAxisMapTreeViewItem item = new YAxisMapTreeViewItem
                {
                    Header = key,
                    IsFolderNode = true
                };

                foreach (ISpecChemPlotCurve curve in newAxisGroups[key])
                {
                    // Tag keeps the curve object so UpdateCommand can write the new group back to
                    // it.
                    item.Children.Add( new YAxisMapTreeViewItem
                    {
                        Header = curve.ResolvedNameWithoutUnit,
                        Tag = curve
                    } );
                }
                itemsSource.Add( item );
            }

            return itemsSource;
        }

        /// <summary>
        /// Only a true value pushes the other flag to false. Setting false leaves the partner
        /// alone, which stops the two callbacks from bouncing back and forth.
        /// </summary>
        private static void OnIsCombinedYAxisCheckedPropertyChanged( DependencyObject d, DependencyPropertyChangedEventArgs e )
        {
            YAxisMapWindow window = d as YAxisMapWindow;
            bool isChecked = (bool) e.NewValue;
            if (isChecked)
            {
                window.IsSeparateYAxesChecked = !isChecked;
            }

            // Before the first PlotControl assignment finishes, changes only toggle the partner
            // and do not count as edits.
            if (window._initialized)
            {
                window._changed = true;
            }
        }

        private static void OnIsSeparateYAxesCheckedPropertyChanged( DependencyObject d, DependencyPropertyChangedEventArgs e )
        {
            YAxisMapWindow window = d as YAxisMapWindow;
            bool isChecked = (bool) e.NewValue;
            if (isChecked)
            {
                window.IsCombinedYAxisChecked = !isChecked;
            }

            if (window._initialized)
            {
                window._changed = true;
            }
        }

        #endregion
    }

    #region Converter

    /// <summary>
    /// Maps a Boolean true to a blue brush and anything else, including null or non-Boolean values,
    /// to black.
    /// </summary>
    public class YAxisItemBrushConverter : IValueConverter
    {
        public object Convert( object value, Type targetType, object parameter, System.Globalization.CultureInfo culture )
        {
            if (value is Boolean && (Boolean) value)
            {
                return System.Windows.Media.Brushes.Blue;
            }
            return System.Windows.Media.Brushes.Black;
        }

        /// <summary>
        /// One-way only; any attempt to convert back throws.
        /// </summary>
        public object ConvertBack( object value, Type targetType, object parameter, System.Globalization.CultureInfo culture )
        {
            throw new NotSupportedException();
        }
    }

    #endregion
}
