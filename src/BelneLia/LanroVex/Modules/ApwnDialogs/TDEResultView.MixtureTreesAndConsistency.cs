/*
 * Drives the view's two mixture trees: the data tree and the consistency test tree. Selecting a
 * group node gathers every level-3 descendant into five parallel lists and fills a summary grid.
 * Selecting a level-3 node instead shows that one data set: its measured points for the data tree,
 * or its test detail for the test tree. Double-clicking a summary row hands its name back to
 * SelectTreeNode for the same tree. All values are fetched from TDEDialogHelp by node name and
 * tdeResultType, and the grids get their rows by replacing bound collections that raise
 * PropertyChanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Localization;
using BelneLia.LanroVex.UnmanagedWrapper;
using BelneLia.LanroVex.MMControls;
using System.Collections.ObjectModel;

namespace BelneLia.LanroVex.Modules.ApwnDialogs
{
    public partial class TDEResultView : ApwnDocumentControl, INotifyPropertyChanged, IRibbonEmbeddable
    {
        #region Data

        /// <summary>
        /// Asks SelectTreeNode for the first top-level item when the tree has loaded with no
        /// selection. An empty tree, or one that already has a selection, is left untouched.
        /// </summary>
        private void treeData_Loaded(object sender, RoutedEventArgs e)
        {
            if (treeData.SelectedItem == null && treeData.Items.Count > 0)
            {
                SelectTreeNode(this.treeData, this.treeData.Items[0], false);
            }
        }

        private void treeData_Expanded(object sender, RoutedEventArgs e)
        {
            // Expanded is a routed event, so OriginalSource is the item that actually opened,
            // which may sit at any depth below the element the handler is attached to.
            TreeViewItem item = (TreeViewItem)e.OriginalSource;

            // The check adds the Name-ascending sort only the first time an item opens. Without
            // it, every re-expansion would stack another identical SortDescription.
            if (item.Items.SortDescriptions.Count == 0)
            {
                item.Items.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));
            }
        }

        private void treeData_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            MixTureTreeNodes treeNode = treeData.SelectedItem as MixTureTreeNodes;

            if (treeNode != null)
            {
                // Level 3 marks one mixture data set. Any other level is a group, whose level-3
                // descendants are summarised instead.
                if (treeNode.Level != 3)
                {
                    this.TextBoxCitation.Visibility = System.Windows.Visibility.Collapsed;
                    this.btnCheck.Visibility = System.Windows.Visibility.Collapsed;
                    // The binary buttons stay disabled for a group; only ShowSingleMixProperties
                    // turns them back on, each by its own test.
                    this.btnPlotBinary.IsEnabled = false;
                    this.btnSaveBinary.IsEnabled = false;
                    this.btnRegressBinary.IsEnabled = false;
                    this.btnConsistencyBinary.IsEnabled = false;

                    ArrayList PropSum = new ArrayList();
                    ArrayList YearSum = new ArrayList();
                    ArrayList IsothermalSum = new ArrayList();
                    ArrayList IsobaricSum = new ArrayList();
                    ArrayList PropPoints = new ArrayList();

                    // Level 0 makes CollectNodesSummary start from the selection in treeData.
                    int level = 0;
                    CollectNodesSummary(PropSum, YearSum, IsothermalSum, IsobaricSum, PropPoints, level);
                    // The five lists are parallel: index i in each list describes the same
                    // mixture.
                    ShowMultiMixProperties(PropSum, YearSum, IsothermalSum, IsobaricSum, PropPoints);
                }
                else
                {
                    this.TextBoxCitation.Visibility = System.Windows.Visibility.Visible;
                    this.TextBoxCitation.Text = treeNode.About;
                    this.btnCheck.Visibility = System.Windows.Visibility.Visible;

                    string name = treeNode.Name;
                    ShowSingleMixProperties(name);
                }
            }
        }

        private void SAMixture_RowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            // In rows built by ShowMultiMixProperties, Column1 holds the mixture name, and that
            // name is passed to SelectTreeNode for the data tree. Items that are not
            // TdeConfigItemData are ignored.
            TdeConfigItemData dataItemProp = e.DataItem as TdeConfigItemData;
            if (dataItemProp == null)
                return;

            SelectTreeNode(this.treeData, dataItemProp.Column1, true);
        }

        #endregion

        # region Test

        private void treeTest_Loaded(object sender, RoutedEventArgs e)
        {
            // Same first-item selection as treeData_Loaded, applied to the test tree.
            if (treeTest.SelectedItem == null && treeTest.Items.Count > 0)
            {
                SelectTreeNode(this.treeTest, this.treeTest.Items[0], false);
            }

        }

        private void treeTest_Expanded(object sender, RoutedEventArgs e)
        {
            // Same one-time Name sort as treeData_Expanded, applied to items of the test tree.
            TreeViewItem item = (TreeViewItem)e.OriginalSource;

            if (item.Items.SortDescriptions.Count == 0)
            {
                item.Items.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));
            }

        }

        private void treeTest_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            MixTureTreeNodes treeNode = treeTest.SelectedItem as MixTureTreeNodes;

            if (treeNode != null)
            {
                this.grdTestSummary.Visibility = System.Windows.Visibility.Visible;
                // Group nodes show the summary grid and hide the detail grid; a level-3 node swaps
                // the two.
                if (treeNode.Level != 3)
                {
                    this.grdTestSummary.Visibility = System.Windows.Visibility.Visible;
                    this.grdTestDetail.Visibility = System.Windows.Visibility.Collapsed;


                    ArrayList PropSum = new ArrayList();
                    ArrayList YearSum = new ArrayList();
                    ArrayList IsothermalSum = new ArrayList();
                    ArrayList IsobaricSum = new ArrayList();
                    ArrayList PropPoints = new ArrayList();

                    // Level 1 makes CollectNodesSummary start from the selection in treeTest.
                    int level = 1;
                    CollectNodesSummary(PropSum, YearSum, IsothermalSum, IsobaricSum, PropPoints, level);
                    // Only the names are passed on. ShowMultiMixPropertiesConsistencyTest reads
                    // each mixture's summary again by name, so the other four lists go unused on
                    // this path.
                    ShowMultiMixPropertiesConsistencyTest(PropSum);
                }
                else
                {
                    this.grdTestSummary.Visibility = Visibility.Collapsed;
                    this.grdTestDetail.Visibility = System.Windows.Visibility.Visible;

                    string name = treeNode.Name;
                    ShowSingleMixPropertiesConsistencyTest(name);

                }

            }
        }

        /// <summary>
        /// PropertyChanged is raised only when a different collection instance is assigned; changes
        /// inside the collection are reported by ObservableCollection itself. This collection is
        /// also the root set CollectNodesSummary walks for levels other than 0 and 1, and a
        /// non-empty one enables btnConsistencyBinary.
        /// </summary>
        public ObservableCollection<MixTureTreeNodes> AllTestTreeNodes
        {
            get
            {
                return _allTestTreeNodes;
            }
            set
            {
                if (_allTestTreeNodes != value)
                {
                    _allTestTreeNodes = value;
                    OnPropertyChanged("AllTestTreeNodes");
                }
            }
        }

        /// <summary>
        /// Replaced as a whole by ShowMultiMixPropertiesConsistencyTest and UpdateConsistencyTest.
        /// Assigning the same instance again raises no notification.
        /// </summary>
        public ObservableCollection<TdeConfigItemData> GridDataTestSummary
        {
            get
            {
                return _GridDataTestSummary;
            }
            set
            {
                if (value != _GridDataTestSummary)
                {
                    _GridDataTestSummary = value;
                    OnPropertyChanged("GridDataTestSummary");
                }
            }
        }

        /// <summary>
        /// Notifies only when a different instance is assigned, like the other grid properties.
        /// </summary>
        public ObservableCollection<TdeConfigItemData> GridDataTestDetail
        {
            get
            {
                return _GridDataTestDetail;
            }
            set
            {
                if (value != _GridDataTestDetail)
                {
                    _GridDataTestDetail = value;
                    OnPropertyChanged("GridDataTestDetail");
                }
            }
        }

        private void SATestSummary_RowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            TdeConfigItemData dataItemProp = e.DataItem as TdeConfigItemData;
            if (dataItemProp == null)
                return;

            // Column1 of a consistency summary row is the mixture name, which is looked up in the
            // test tree.
            SelectTreeNode(this.treeTest, dataItemProp.Column1, true);
        }

        #endregion

        /// <summary>
        /// Notifies only on a new instance; edits inside the collection rely on
        /// ObservableCollection's own events.
        /// </summary>
        public ObservableCollection<MixTureTreeNodes> AllMixTreeNodes
        {
            get
            {
                return _allMixTreeNodes;
            }
            set
            {
                if (_allMixTreeNodes != value)
                {
                    _allMixTreeNodes = value;
                    OnPropertyChanged("AllMixTreeNodes");
                }
            }
        }

        /// <summary>
        /// Holds either summary rows or one data set's points. Which columns show them depends on
        /// the field layout built just before each assignment.
        /// </summary>
        public ObservableCollection<TdeConfigItemData> GridDataMixture
        {
            get
            {
                return _GridDataMixture;
            }
            set
            {
                if (value != _GridDataMixture)
                {
                    _GridDataMixture = value;
                    OnPropertyChanged("GridDataMixture");
                }
            }
        }

        /// <summary>
        /// Collects the single mixtures (level-3 nodes) and their summaries: below the node
        /// selected in the data tree for level 0, in the test tree for level 1, and of the whole
        /// test tree for any other level.
        /// </summary>
        private void CollectNodesSummary(ArrayList PropSum, ArrayList YearSum, ArrayList IsothermalSum, ArrayList IsobaricSum,
            ArrayList PropPoints, int level)
        {
            var roots = new List<MixTureTreeNodes>();
            if (level == 0 || level == 1)
            {
                MixTureTreeNodes selected = (level == 0 ? treeData.SelectedItem : treeTest.SelectedItem) as MixTureTreeNodes;
                // With no selection, roots stays empty, all five lists stay empty, and the caller
                // shows an empty grid.
                if (selected != null)
                    roots.Add(selected);
            }
            else if (AllTestTreeNodes != null)
            {
                roots.AddRange(AllTestTreeNodes);
            }

            // Depth-first walk with an explicit stack. Children are pushed last-to-first so they
            // pop in their displayed order. Example: root A with level-3 children B and C: pop A,
            // push C then B; pop B, then pop C, giving leaves [B, C].
            var pending = new Stack<MixTureTreeNodes>(roots);
            var leaves = new List<MixTureTreeNodes>();
            while (pending.Count > 0)
            {
                MixTureTreeNodes node = pending.Pop();
                // A level-3 node is collected and its children are still visited. If the start
                // node is itself level 3, the result is a one-row summary.
                if (node.Level == 3)
                    leaves.Add(node);
                for (int i = node.Children.Count - 1; i >= 0; i--)
                    pending.Push(node.Children[i]);
            }

            // Each leaf adds exactly one entry to every list, so all five lists stay the same
            // length and in leaf order.
            foreach (MixTureTreeNodes leaf in leaves)
            {
                string points, year, isothermal, isobaric;
                TDEDialogHelp.RetrieveNodesSummary2(leaf.Name, tdeResultType, out points, out year, out isothermal, out isobaric);
                PropSum.Add(leaf.Name);
                PropPoints.Add(points);
                YearSum.Add(year);
                IsothermalSum.Add(isothermal);
                IsobaricSum.Add(isobaric);
            }
        }

        /// <summary>
        /// One summary row per mixture, numbered from 1, in the columns BuildFieldsForMixtureSummary
        /// lays out: name, points, year, temperature and pressure ranges.
        /// </summary>
        private void ShowMultiMixProperties(ArrayList PropSum, ArrayList YearSum, ArrayList IsothermalSum, ArrayList IsobaricSum,
            ArrayList PropPoints)
        {
            ObservableCollection<TdeConfigItemData> gridData = new ObservableCollection<TdeConfigItemData>();
            for (int i = 0; i < PropSum.Count; i++)
            {
                TdeConfigItemData oneNode = new TdeConfigItemData();
                // Row numbers are one-based; PropSum ["M1", "M2"] gives rows "1" and "2".
                oneNode.RowIndex = (i + 1).ToString();
                oneNode.Column1 = PropSum[i].ToString();
                // The other lists are cast to string and indexed by PropSum's count, so each must
                // be at least as long as PropSum. CollectNodesSummary keeps them all equal.
                oneNode.Column2 = (string)PropPoints[i];
                oneNode.Column3 = (string)YearSum[i];
                oneNode.Column4 = (string)IsothermalSum[i];
                oneNode.Column5 = (string)IsobaricSum[i];
                gridData.Add(oneNode);
            }
            // The summary columns are laid out before the rows are assigned, so the new rows bind
            // against this column set.
            BuildFieldsForMixtureSummary();
            GridDataMixture = gridData;
            // Runs after the grid swap. The single data set path ends with BuildPlottingRibbon
            // instead.
            RemovePlotWizardGallery();
        }

        /// <summary>
        /// Shows the points of one mixture data set in the columns BuildFieldsForMixtureSingleData
        /// lays out for its type, and offers its plots. Saving is offered for the types
        /// CollectSavableProperties counts, regression once the data set has been saved.
        /// </summary>
        private void ShowSingleMixProperties(string name)
        {
            // The three component names are refreshed only when ScreenSubject is a
            // TDEResultViewScreenSubject; otherwise the previously stored names stay.
            TDEResultViewScreenSubject screenSubject = ScreenSubject as TDEResultViewScreenSubject;
            if (screenSubject != null)
            {
                _myComponentName = screenSubject.TDEResultViewName1;
                _myComponentName2 = screenSubject.TDEResultViewName2;
                _myComponentName3 = screenSubject.TDEResultViewName3;
            }
            // Keeps the name of the data set now shown, for use by other members of the class.
            _SingleDataSetNodeName = name;

            string nodeType, sType;
            int nPropNameCount, nUnitCount;
            bool blegalData;
            // nodeType and sType choose the column layout and plotting options below. blegalData
            // decides whether the point detail is read.
            TDEDialogHelp.RetrieveSingleDataSet(name, tdeResultType, out nodeType, out nPropNameCount, out nUnitCount, out sType, out blegalData);

            MixProeprtyDataPackage data = new MixProeprtyDataPackage();
            if (blegalData)
            {
                // The lists are filled positionally by the call, so the argument order fixes which
                // list each quantity lands in.
                TDEDialogHelp.RetrieveSingleDataSetDetail(name, tdeResultType, data.expValues, data.expX1, data.expTemp, data.expPres,
                    data.expUncertainty, data.expUncX1, data.expUncT, data.expUncP, data.expX2, data.expY2, data.expUncX2, data.expUncY2);
            }

            ObservableCollection<TdeConfigItemData> gridData = new ObservableCollection<TdeConfigItemData>();
            // expValues sets the row count. Example: 5 values give rows "1" to "5", even if a
            // companion list is shorter.
            for (int i = 0; i < data.expValues.Count; i++)
            {
                TdeConfigItemData row = new TdeConfigItemData();
                row.RowIndex = (i + 1).ToString();
                // Columns 1 to 8 pair each quantity with its uncertainty: expX1/expUncX1,
                // expTemp/expUncT, expPres/expUncP, expValues/expUncertainty.
                row.Column1 = ValueAt(data.expX1, i);
                row.Column2 = ValueAt(data.expUncX1, i);
                row.Column3 = ValueAt(data.expTemp, i);
                row.Column4 = ValueAt(data.expUncT, i);
                row.Column5 = ValueAt(data.expPres, i);
                row.Column6 = ValueAt(data.expUncP, i);
                row.Column7 = ValueAt(data.expValues, i);
                row.Column8 = ValueAt(data.expUncertainty, i);
                // The second component's own composition, and its value in the second phase:
                // the vapour for VLE, the second liquid for LLE.
                row.TernaryColumn1 = ValueAt(data.expX2, i);
                row.TernaryColumn2 = ValueAt(data.expUncX2, i);
                // The same expY2 value goes into both TernaryColumn5 and TernaryColumn7, and its
                // uncertainty into both 6 and 8, so whichever pair the layout for this type binds
                // shows it.
                row.TernaryColumn5 = row.TernaryColumn7 = ValueAt(data.expY2, i);
                row.TernaryColumn6 = row.TernaryColumn8 = ValueAt(data.expUncY2, i);
                gridData.Add(row);
            }
            // The layout is picked from nodeType and sType before the rows are assigned.
            BuildFieldsForMixtureSingleData(nodeType, sType);
            GridDataMixture = gridData;

            // Must run before the save check, so that _SavableMixPropSortedList is current for
            // this data set.
            CollectSavableProperties();
            this.btnPlotBinary.IsEnabled = gridData.Count > 0;
            // Save needs the name as a key in _SavableMixPropSortedList; regression needs it in
            // _mySavedDataSetUserDefined; the consistency button needs any node in the test tree.
            this.btnSaveBinary.IsEnabled = _SavableMixPropSortedList.ContainsKey(name);
            this.btnRegressBinary.IsEnabled = _mySavedDataSetUserDefined.Contains(name);
            this.btnConsistencyBinary.IsEnabled = AllTestTreeNodes != null && AllTestTreeNodes.Count > 0;

            // The plot ribbon receives the raw lists together with the type and name that chose
            // the grid layout.
            BuildPlottingRibbon(data.expValues, data.expX1, data.expTemp, data.expPres, nodeType, sType, name);
        }

        private static string ValueAt(ArrayList values, int index)
        {
            // Returns an empty string for an index past the end of the list or for a null entry,
            // so shorter lists leave blank cells. Example: for a two-item list, index 2 gives "".
            return index < values.Count && values[index] != null ? values[index].ToString() : string.Empty;
        }

        #region consistency test

        private void ShowMultiMixPropertiesConsistencyTest(ArrayList PropSum)
        {
            // nPoints is filled by the call but never read in this method.
            double overall, heington, vanness, pointtest, infinite, eos, endpoint;
            int nPoints = 0;
            ObservableCollection<TdeConfigItemData> gridData = new ObservableCollection<TdeConfigItemData>();
            for (int i = 0; i < PropSum.Count; i++)
            {
                TdeConfigItemData oneNode = new TdeConfigItemData();
                oneNode.RowIndex = (i + 1).ToString();
                oneNode.Column1 = PropSum[i].ToString();

                string propPoints = "";
                string propYear = "";
                string propIsothermal = "";
                string propIsobaric = "";
                // Points, year and range counts are read again per name and go into Column7 to
                // Column10.
                TDEDialogHelp.RetrieveNodesSummary2(oneNode.Column1, tdeResultType, out propPoints, out propYear, out propIsothermal, out propIsobaric);
                oneNode.Column7 = propPoints;
                oneNode.Column8 = propYear;
                oneNode.Column9 = propIsothermal;
                oneNode.Column10 = propIsobaric;

                // Test results are read only once the test has finished; before that, every result
                // column shows NoValue.
                if (IsConsistencyTestFinished)
                {
                    TDEDialogHelp.RetrieveConsistencyTestResult(PropSum[i].ToString(), tdeResultType, out overall, out heington,
                        out vanness, out pointtest, out infinite, out eos, out endpoint, out nPoints);

                    // Rounded to three decimals with Math.Round's default to-even midpoint rule,
                    // then formatted in the current culture. Example: 0.87654 becomes "0.877".
                    oneNode.Column2 = System.Math.Round(overall, 3).ToString();
                    // Each test value is a code compared within 0.00001: 0 gives NoValue, -1
                    // NotAvailable, 1 Passed, and anything else Failed. Example: 0.999995 is
                    // Passed, while 0.5 or 2 is Failed.
                    if (System.Math.Abs(heington - 0) < 0.00001)
                        oneNode.Column3 = NoValue;
                    else if (System.Math.Abs(heington - (-1)) < 0.00001)
                        oneNode.Column3 = NotAvailable;
                    else if (System.Math.Abs(heington - 1) < 0.00001)
                        oneNode.Column3 = Passed;
                    else
                        oneNode.Column3 = Failed;

                    if (System.Math.Abs(vanness - 0) < 0.00001)
                        oneNode.Column4 = NoValue;
                    else if (System.Math.Abs(vanness - (-1)) < 0.00001)
                        oneNode.Column4 = NotAvailable;
                    else if (System.Math.Abs(vanness - 1) < 0.00001)
                        oneNode.Column4 = Passed;
                    else
                        oneNode.Column4 = Failed;
                    if (System.Math.Abs(pointtest - 0) < 0.00001)
                        oneNode.Column5 = NoValue;
                    else if (System.Math.Abs(pointtest - (-1)) < 0.00001)
                        oneNode.Column5 = NotAvailable;
                    else if (System.Math.Abs(pointtest - 1) < 0.00001)
                        oneNode.Column5 = Passed;
                    else
                        oneNode.Column5 = Failed;
                    if (System.Math.Abs(infinite - 0) < 0.00001)
                        oneNode.Column6 = NoValue;
                    else if (System.Math.Abs(infinite - (-1)) < 0.00001)
                        oneNode.Column6 = NotAvailable;
                    else if (System.Math.Abs(infinite - 1) < 0.00001)
                        oneNode.Column6 = Passed;
                    else
                        oneNode.Column6 = Failed;
                    // The end-point value is shown as a number, not mapped as a code: only zero
                    // becomes NoValue. Example: 0.12345 shows "0.123" and -1 shows "-1".
                    if (System.Math.Abs(endpoint - 0) < 0.00001)
                        oneNode.Column12 = NoValue;
                    else
                        oneNode.Column12 = System.Math.Round(endpoint, 3).ToString();

                    // The EOS result uses the same four-way code mapping, in Column11.
                    if (System.Math.Abs(eos - 0) < 0.00001)
                        oneNode.Column11 = NoValue;
                    else if (System.Math.Abs(eos - (-1)) < 0.00001)
                        oneNode.Column11 = NotAvailable;
                    else if (System.Math.Abs(eos - 1) < 0.00001)
                        oneNode.Column11 = Passed;
                    else
                        oneNode.Column11 = Failed;
                }
                else
                {
                    oneNode.Column2 = NoValue;
                    oneNode.Column3 = NoValue;
                    oneNode.Column4 = NoValue;
                    oneNode.Column5 = NoValue;
                    oneNode.Column6 = NoValue;
                    oneNode.Column11 = NoValue;
                    oneNode.Column12 = NoValue;
                }

                gridData.Add(oneNode);
            }


            // Fields are laid out first, then the rows are assigned, then the plot gallery is
            // removed, as in ShowMultiMixProperties.
            BuildFieldsForMixtureSummaryConsistencyTest();
            GridDataTestSummary = gridData;

            RemovePlotWizardGallery();

        }

        /// <summary>
        /// Builds the same rows as ShowMultiMixPropertiesConsistencyTest, but reads test results
        /// whatever IsConsistencyTestFinished says. It only replaces GridDataTestSummary, with no
        /// field rebuild and no gallery removal, so it relies on the columns an earlier layout call
        /// left in place.
        /// </summary>
        private void UpdateConsistencyTest(ArrayList PropSum)
        {
            double overall, heington, vanness, pointtest, infinite, eos, endpoint;
            int nPoints = 0;
            ObservableCollection<TdeConfigItemData> gridData = new ObservableCollection<TdeConfigItemData>();
            for (int i = 0; i < PropSum.Count; i++)
            {
                TdeConfigItemData oneNode = new TdeConfigItemData();
                oneNode.RowIndex = (i + 1).ToString();
                oneNode.Column1 = PropSum[i].ToString();

                string propPoints = "";
                string propYear = "";
                string propIsothermal = "";
                string propIsobaric = "";
                TDEDialogHelp.RetrieveNodesSummary2(oneNode.Column1, tdeResultType, out propPoints, out propYear, out propIsothermal, out propIsobaric);
                oneNode.Column7 = propPoints;
                oneNode.Column8 = propYear;
                oneNode.Column9 = propIsothermal;
                oneNode.Column10 = propIsobaric;

                // Read unconditionally, unlike the IsConsistencyTestFinished branch in
                // ShowMultiMixPropertiesConsistencyTest.
                TDEDialogHelp.RetrieveConsistencyTestResult(PropSum[i].ToString(), tdeResultType, out overall, out heington,
                        out vanness, out pointtest, out infinite, out eos, out endpoint, out nPoints);

                oneNode.Column2 = System.Math.Round(overall, 3).ToString();
                if (System.Math.Abs(heington - 0) < 0.00001)
                    oneNode.Column3 = NoValue;
                else if (System.Math.Abs(heington - (-1)) < 0.00001)
                    oneNode.Column3 = NotAvailable;
                else if (System.Math.Abs(heington - 1) < 0.00001)
                    oneNode.Column3 = Passed;
                else
                    oneNode.Column3 = Failed;

                if (System.Math.Abs(vanness - 0) < 0.00001)
                    oneNode.Column4 = NoValue;
                else if (System.Math.Abs(vanness - (-1)) < 0.00001)
                    oneNode.Column4 = NotAvailable;
                else if (System.Math.Abs(vanness - 1) < 0.00001)
                    oneNode.Column4 = Passed;
                else
                    oneNode.Column4 = Failed;
                if (System.Math.Abs(pointtest - 0) < 0.00001)
                    oneNode.Column5 = NoValue;
                else if (System.Math.Abs(pointtest - (-1)) < 0.00001)
                    oneNode.Column5 = NotAvailable;
                else if (System.Math.Abs(pointtest - 1) < 0.00001)
                    oneNode.Column5 = Passed;
                else
                    oneNode.Column5 = Failed;
                if (System.Math.Abs(infinite - 0) < 0.00001)
                    oneNode.Column6 = NoValue;
                else if (System.Math.Abs(infinite - (-1)) < 0.00001)
                    oneNode.Column6 = NotAvailable;
                else if (System.Math.Abs(infinite - 1) < 0.00001)
                    oneNode.Column6 = Passed;
                else
                    oneNode.Column6 = Failed;
                if (System.Math.Abs(endpoint - 0) < 0.00001)
                    oneNode.Column12 = NoValue;
                else
                    oneNode.Column12 = System.Math.Round(endpoint, 3).ToString();

                if (System.Math.Abs(eos - 0) < 0.00001)
                    oneNode.Column11 = NoValue;
                else if (System.Math.Abs(eos - (-1)) < 0.00001)
                    oneNode.Column11 = NotAvailable;
                else if (System.Math.Abs(eos - 1) < 0.00001)
                    oneNode.Column11 = Passed;
                else
                    oneNode.Column11 = Failed;

                gridData.Add(oneNode);
            }

            GridDataTestSummary = gridData;

        }

        private void BuildFieldsForMixtureSummaryConsistencyTest()
        {
            SATestSummary.doNotMoveCell = true;
            // Clearing first means repeated calls yield one set of fields, not duplicates.
            SATestSummary.MMFields.Clear();
            SATestSummary.MMFields.Add(new MMScrollAreaReadOnlyField() { HorizontalContentAlignment = System.Windows.HorizontalAlignment.Right, FieldName = "Number", Label = ApwDlgRes.TDEResultView_MMScrollAreaReadOnlyField_No, PropertyPath = "RowIndex", IsFieldFixed = true, Width = 35 });

            SATestSummary.MMFields.Add(new MMScrollAreaReadOnlyField() { Label = ApwDlgRes.TDEResultView_MMScrollAreaReadOnlyField_Name, PropertyPath = "Column1", IsFieldFixed = true, Width = 90 });
            // Display order is set here, not by ColumnN numbering. Column7 to Column10 appear
            // right after the name, ahead of the results in Column2 to Column6, Column11 and
            // Column12.
            SATestSummary.MMFields.Add(new MMScrollAreaReadOnlyField() { HorizontalContentAlignment = System.Windows.HorizontalAlignment.Right, FieldName = "Points", Label = ApwDlgRes.TDEResultView_MMScrollAreaReadOnlyField_Points, PropertyPath = "Column7", IsFieldFixed = true, Width = 50 });
            SATestSummary.MMFields.Add(new MMScrollAreaReadOnlyField() { HorizontalContentAlignment = System.Windows.HorizontalAlignment.Right, FieldName = "Year", Label = ApwDlgRes.TDEResultView_MMScrollAreaReadOnlyField_Year, PropertyPath = "Column8", IsFieldFixed = true, Width = 50 });
            SATestSummary.MMFields.Add(new MMScrollAreaReadOnlyField() { HorizontalContentAlignment = System.Windows.HorizontalAlignment.Right, FieldName = "Isothermal", Label = ApwDlgRes.TDEResultView_MMScrollAreaReadOnlyField_IsothermalK, PropertyPath = "Column9", IsFieldFixed = true, Width = 50 });
            SATestSummary.MMFields.Add(new MMScrollAreaReadOnlyField() { Label = ApwDlgRes.TDEResultView_MMScrollAreaReadOnlyField_IsobaricN, PropertyPath = "Column10", IsFieldFixed = true, Width = 50 });

            // The six summary columns above have fixed widths. The result columns use
            // FieldSizeMode.FitToWindow with Width 1.
            SATestSummary.MMFields.Add(new MMScrollAreaReadOnlyField() { Label = ApwDlgRes.TDEResultView_MMScrollAreaReadOnlyField_OverallDataQuality, PropertyPath = "Column2", IsFieldFixed = true, WidthMode = FieldSizeMode.FitToWindow, Width = 1 });
            SATestSummary.MMFields.Add(new MMScrollAreaReadOnlyField() { Label = ApwDlgRes.TDEResultView_MMScrollAreaReadOnlyField_HeringtonTest, PropertyPath = "Column3", IsFieldFixed = true, WidthMode = FieldSizeMode.FitToWindow, Width = 1 });
            SATestSummary.MMFields.Add(new MMScrollAreaReadOnlyField() { Label = ApwDlgRes.TDEResultView_MMScrollAreaReadOnlyField_VanNessTest, PropertyPath = "Column4", IsFieldFixed = true, WidthMode = FieldSizeMode.FitToWindow, Width = 1 });
            SATestSummary.MMFields.Add(new MMScrollAreaReadOnlyField() { Label = ApwDlgRes.TDEResultView_MMScrollAreaReadOnlyField_PointTest, PropertyPath = "Column5", IsFieldFixed = true, WidthMode = FieldSizeMode.FitToWindow, Width = 1 });
            SATestSummary.MMFields.Add(new MMScrollAreaReadOnlyField() { Label = ApwDlgRes.TDEResultView_MMScrollAreaReadOnlyField_InfiniteDilutionTest, PropertyPath = "Column6", IsFieldFixed = true, WidthMode = FieldSizeMode.FitToWindow, Width = 1 });
            SATestSummary.MMFields.Add(new MMScrollAreaReadOnlyField() { Label = ApwDlgRes.TDEResultView_MMScrollAreaReadOnlyField_EOSTest, PropertyPath = "Column11", IsFieldFixed = true, WidthMode = FieldSizeMode.FitToWindow, Width = 1 });
            SATestSummary.MMFields.Add(new MMScrollAreaReadOnlyField() { Label = ApwDlgRes.TDEResultView_MMScrollAreaReadOnlyField_EndPointTest, PropertyPath = "Column12", IsFieldFixed = true, WidthMode = FieldSizeMode.FitToWindow, Width = 1 });
        }
        #endregion

        /// <summary>
        /// Write-only; sets the label content directly. WPF controls belong to their UI thread, so
        /// callers on another thread must marshal the call there.
        /// </summary>
        public string TestProgressText
        {
            set
            {
                TestProgressLbl.Content = value;
            }
        }
        /// <summary>
        /// WPF's RangeBase coerces Value into the bar's Minimum to Maximum range, so values outside
        /// it are clamped for display.
        /// </summary>
        public int TestProgressValue
        {
            set
            {
                TestProgressBar.Value = value;
            }
        }
    }

}
