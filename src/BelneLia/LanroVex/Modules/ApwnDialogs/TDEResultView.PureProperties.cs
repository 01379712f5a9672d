/*
 * Drives the pure-component property part of a result view. When the property list selection
 * changes, it builds a parameter grid of expandable header and child rows and loads experimental
 * and predicted data from TDEDialogHelp into the property's entry in myPropSortedList. It then
 * shows that data in grids and hands accepted, rejected, predicted and calculated series to the
 * plotting ribbon. PurePropList_SelectionChanged is the hub: it calls ShowPurePropParameter,
 * ShowPurePropExpData (which ends in DisplayPurePropExpData) and the plotting code, in an order
 * where the cache is filled before it is read. The tab setter and the selection handler both write
 * the revert and save button states, and cell alignment is applied later through the dispatcher.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Localization;
using BelneLia.LanroVex.UnmanagedWrapper;
using BelneLia.LanroVex.MMControls;
using System.Windows.Input;
using System.ComponentModel;
using System.Xml.Serialization;

namespace BelneLia.LanroVex.Modules.ApwnDialogs
{
    /// <summary>
    /// Interaction logic for TDEResultView.xaml
    /// </summary>
    public partial class TDEResultView : ApwnDocumentControl, INotifyPropertyChanged, IRibbonEmbeddable
    {
        /// <summary>
        /// Selecting a tab sets which pure-property buttons are usable and the save caption. Revert
        /// is enabled only on the evaluated-results tab. The two data tabs enable save only when
        /// the current property has more than one record there: 1 record leaves it disabled, 2
        /// enable it. Any other tab, null included, is treated as the parameters tab, with save
        /// enabled and the parameters caption. _PureSelectedTabName is written directly, so no
        /// change notification is raised for it.
        /// </summary>
        public MMTabItem PureSelectedTab
        {
            get => _PureSelectedTab;

            set
            {
                // Reassigning the same tab does nothing, so the button states below are not
                // recomputed and whatever the selection handler last set stays in place.
                if (value != _PureSelectedTab)
                {
                    _PureSelectedTab = value;
                    OnPropertyChanged("PureSelectedTab");

                    //Property to relect if the current tab is parameters/experimental data/predictioned value
                    if (_PureSelectedTab == PureTabResult)
                    {
                        btnRevPure.IsEnabled = true;
                        btnSavePure.IsEnabled = false;
                        _PureSelectedTabName = "Evaluated Results";
                        PureSaveBtnName = ApwnResources.Btn_Save_Data;
                    }
                    else if (_PureSelectedTab == PureTabData)
                    {
                        // Only the record count returned through the out argument is used here;
                        // the availability flag the call returns is ignored when deciding the save
                        // button.
                        TDEDialogHelp.CheckPureTabAvalilable(PureSelectedProperty,
                            (int)TDEResultsTabType.ExperimentalDataTab, out var iRecordNum);
                        if (iRecordNum > 1)
                        {
                            btnSavePure.IsEnabled = true;
                        }
                        else
                        {
                            btnSavePure.IsEnabled = false;
                        }

                        btnRevPure.IsEnabled = false;
                        _PureSelectedTabName = "Experimental Data";
                        PureSaveBtnName = ApwnResources.Btn_Save_Data;
                    }
                    else if (_PureSelectedTab == PureTabValue)
                    {
                        TDEDialogHelp.CheckPureTabAvalilable(PureSelectedProperty,
                            (int)TDEResultsTabType.PredictedValuesTab, out var iRecordNum);
                        if (iRecordNum > 1)
                        {
                            btnSavePure.IsEnabled = true;
                        }
                        else
                        {
                            btnSavePure.IsEnabled = false;
                        }

                        btnRevPure.IsEnabled = false;
                        _PureSelectedTabName = "Predicted Values";
                        PureSaveBtnName = ApwnResources.Btn_Save_Data;
                    }
                    else
                    {
                        btnRevPure.IsEnabled = false;
                        btnSavePure.IsEnabled = true;
                        _PureSelectedTabName = "Parameters";
                        PureSaveBtnName = ApwnResources.Btn_Save_Parameters;
                    }
                }
            }
        }

        /// <summary>
        /// Caption of the save button; change notification is raised only when the text actually
        /// differs.
        /// </summary>
        public string PureSaveBtnName
        {
            get => _PureSaveBtnName;

            set
            {
                if (_PureSaveBtnName != value)
                {
                    _PureSaveBtnName = value;
                    OnPropertyChanged("PureSaveBtnName");
                }
            }
        }

        /// <summary>
        /// Rebuilds everything that depends on the property list selection. A single ordinary
        /// property gets its parameter rows, its experimental and predicted data loaded and shown,
        /// and its evaluated results; a plot is added when some tab has more than one record. The
        /// all entry or a multi-selection only gets parameter rows and removes the plot gallery.
        /// The handler always finishes by setting the revert and save buttons, publishing the new
        /// parameter grid and queueing cell alignment.
        /// </summary>
        private void PurePropList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The flag is set only around the programmatic reselection below, so the change event
            // raised by assigning SelectedValue does not re-enter this handler midway.
            if (_suppressSelectionChanged)
                return;

            _mySelectedPureProps.Clear();

            // An empty selection is never left in place: the first entry of PureListProperties is
            // selected instead, and the loop below then reads that item.
            if (PurePropList.SelectedItems == null || PurePropList.SelectedItems.Count == 0 || PurePropList.SelectedValue == null)
            {
                _suppressSelectionChanged = true;
                PurePropList.SelectedValue = PureListProperties[0];
                _suppressSelectionChanged = false;
            }

            for (int i = 0; i < PurePropList.SelectedItems.Count; i++)
            {
                _mySelectedPureProps.Add(PurePropList.SelectedItems[i].ToString());
            }

            SetPureTabVisibility();

            // Rows are gathered in a fresh collection and assigned to GridDataPara once near the
            // end, so the grid binding sees a single replacement rather than row-by-row additions.
            ObservableCollection<TdeConfigItemData> tempGridDataPara = new ObservableCollection<TdeConfigItemData>();
            bool allKeyselected = false;
            if (_mySelectedPureProps.Count == 1)
            {
                string SinglePurePropName = _mySelectedPureProps[0].ToString();
                //selected All properties
                if (SinglePurePropName == _StrAll)
                {
                    // ShowPurePropParameter returns at once for the all key, so looping over every
                    // list entry, the all key included, only adds rows for real properties.
                    allKeyselected = true;
                    for (int i = 0; i < PureListProperties.Count; i++)
                    {
                        this.ShowPurePropParameter(PureListProperties[i].ToString(), tempGridDataPara);
                    }

                    string strFamily = "";
                    string strSubFamily = "";
                    // The family and sub-family rows have Column1 set, so they also end any run of
                    // child rows belonging to the parameter header above them.
                    if (TDEDialogHelp.RetrieveSinglePurePropDIPPRFamily(out strFamily, out strSubFamily))
                    {
                        TdeConfigItemData familyConfigData = new TdeConfigItemData();
                        familyConfigData.Column1 = "FAMILY";
                        familyConfigData.Column2 = "Compound family name";
                        familyConfigData.Column3 = strFamily;
                        tempGridDataPara.Add(familyConfigData);

                        TdeConfigItemData subFamilyConfigData = new TdeConfigItemData();
                        subFamilyConfigData.Column1 = "SUB FAMILY";
                        subFamilyConfigData.Column2 = "Compound sub family name";
                        subFamilyConfigData.Column3 = strSubFamily;
                        tempGridDataPara.Add(subFamilyConfigData);
                    }

                    RemovePlotWizardGallery();
                }
                else
                {
                    this.ShowPurePropParameter(SinglePurePropName, tempGridDataPara);

                    int iRecordNum, iExptRecordNum, iPredRecordNum;
                    bool experimentalDataAvalilable = TDEDialogHelp.
                        CheckPureTabAvalilable(SinglePurePropName, (int)TDEResultsTabType.ExperimentalDataTab, out iExptRecordNum);
                    // Each Show call refreshes the property's cached entry in myPropSortedList,
                    // and the plot code below reads its value lists from that entry, so these
                    // calls must come first.
                    if (experimentalDataAvalilable)
                    {
                        ShowPurePropExpData(SinglePurePropName, false);
                    }

                    bool predictedValueAvailable = TDEDialogHelp.
                        CheckPureTabAvalilable(SinglePurePropName, (int)TDEResultsTabType.PredictedValuesTab, out iPredRecordNum);
                    if (predictedValueAvailable)
                    {
                        ShowPurePropExpData(SinglePurePropName, true);
                    }

                    bool evaluatedResultsAvailable = TDEDialogHelp.
                        CheckPureTabAvalilable(SinglePurePropName, (int)TDEResultsTabType.EvaluatedResultsTab, out iRecordNum);
                    if (evaluatedResultsAvailable)
                    {
                        ShowPurePropEvaluatedResults(SinglePurePropName);
                    }

                    // A plot is built when any of the experimental, predicted or evaluated tabs
                    // has more than one record.
                    if ((experimentalDataAvalilable || predictedValueAvailable || evaluatedResultsAvailable) && Math.Max(iRecordNum, Math.Max(iExptRecordNum, iPredRecordNum)) > 1)
                    {
                        // Data from an earlier plot is discarded before the new series are
                        // assembled.
                        _AllDataArray.Clear();
                        var screenSubject = ScreenSubject as TDEResultViewScreenSubject;
                        _myComponentName = screenSubject.TDEResultViewName1;
                        _myComponentName2 = "not for pure";

                        // The plot is built only if the property has a cache entry; without one,
                        // no ribbon is built even though the record-count test passed.
                        if (myPropSortedList.ContainsKey(SinglePurePropName))
                        {
                            NISTPurePropValue oneItem = (NISTPurePropValue)myPropSortedList[SinglePurePropName];
                            ArrayList plotOptions = new ArrayList();
                            ArrayList yDataSets = new ArrayList();
                            ArrayList xDataSets = new ArrayList();
                            ArrayList zDataSets = new ArrayList();
                            ArrayList acceptedValues = new ArrayList();
                            ArrayList rejectedValues = new ArrayList();
                            ArrayList acceptedValues1 = new ArrayList();
                            ArrayList rejectedValues1 = new ArrayList();
                            string strPropName = oneItem.PropName;
                            string strPropUnits = oneItem.PropUnits;
                            string strPlotTitle = oneItem.PropName;

                            // Experimental points are split by status: status 0 is accepted and
                            // any other value is rejected. ExptValues supplies the y values and
                            // ExptValues1 the matching x values, and both are added in the same
                            // branch so the accepted and rejected lists stay index-aligned.
                            if (experimentalDataAvalilable)
                            {
                                for (int i = 0; i < oneItem.ExptValues.Count; i++)
                                {
                                    if (Convert.ToInt32(oneItem.ExptStatus[i]) == 0)
                                    {
                                        acceptedValues.Add(oneItem.ExptValues[i]);
                                        acceptedValues1.Add(oneItem.ExptValues1[i]);
                                    }
                                    else
                                    {
                                        rejectedValues.Add(oneItem.ExptValues[i]);
                                        rejectedValues1.Add(oneItem.ExptValues1[i]);
                                    }
                                }
                            }
                            else
                            {
                                // Without experimental data the slots are set to null rather than
                                // dropped, which keeps every later series at its fixed position in
                                // the lists passed to the ribbon.
                                acceptedValues = null;
                                rejectedValues = null;
                                acceptedValues1 = null;
                                rejectedValues1 = null;
                            }

                            // The three lists run in parallel by position: slot 0 is accepted, 1
                            // rejected, 2 predicted and 3 calculated. The y values come from the
                            // main value lists, the x values from the lists suffixed 1, and no
                            // series has z data.
                            yDataSets.Add(acceptedValues);
                            yDataSets.Add(rejectedValues);
                            yDataSets.Add(oneItem.PredValues);
                            yDataSets.Add(oneItem.CalcValues);

                            xDataSets.Add(acceptedValues1);
                            xDataSets.Add(rejectedValues1);
                            xDataSets.Add(oneItem.PredValues1);
                            xDataSets.Add(oneItem.CalcValues1);

                            zDataSets.Add(null);
                            zDataSets.Add(null);
                            zDataSets.Add(null);
                            zDataSets.Add(null);

                            PlotTypeFlag = 0;
                            BuildPlottingRibbon(yDataSets, plotOptions, xDataSets, zDataSets, strPropName, strPropUnits, strPlotTitle);
                        }
                    }
                    else
                    {
                        RemovePlotWizardGallery();
                    }
                }
            }
            else
            {
                // Once several properties are selected, the "all" entry is dropped from the
                // selection. Only the first match is removed, after which the handler returns,
                // because the nested call below handles the reduced selection.
                for (int i = 0; i < PurePropList.SelectedItems.Count; i++)
                {
                    if (PurePropList.SelectedItems[i] != null && PurePropList.SelectedItems[i].ToString() == _StrAll)
                    {
                        PurePropList.SelectedItems.RemoveAt(i);
                        return;
                    }
                }

                // A multi-selection is collapsed the same way as the all key, and the plot gallery
                // is removed because a single-property plot does not apply.
                allKeyselected = true;
                for (int i = 0; i < _mySelectedPureProps.Count; i++)
                {
                    this.ShowPurePropParameter(_mySelectedPureProps[i].ToString(), tempGridDataPara);
                }

                RemovePlotWizardGallery();
            }

            GridDataPara = tempGridDataPara;

            // Collapsing runs after the assignment because it walks GridDataPara and toggles rows
            // by their index in SAPara.
            if (allKeyselected)
                CollapseAllPara();

            // These states override whatever the tab setter chose, whichever tab is currently
            // selected.
            btnRevPure.IsEnabled = false;
            btnSavePure.IsEnabled = true;

            // Field-level alignment makes the Value and Uncertainty columns right-aligned as a
            // whole; the deferred pass below then sets each cell from its content.
            if (SAPara != null && SAPara.DataGrid != null && SAPara.DataGrid.FieldLayouts != null && SAPara.DataGrid.FieldLayouts.Count > 0)
            {
                var valueField = SAPara.DataGrid.FieldLayouts[0].Fields.FirstOrDefault(p => p.Name == "Value");
                if (valueField != null)
                {
                    valueField.HorizontalContentAlignment = HorizontalAlignment.Right;
                }

                var uncertaintyField = SAPara.DataGrid.FieldLayouts[0].Fields.FirstOrDefault(p => p.Name == "Uncertainty");
                if (uncertaintyField != null)
                {
                    uncertaintyField.HorizontalContentAlignment = HorizontalAlignment.Right;
                }
            }

            UpdateGridCellHorizontalContentAlignment(SAPara, new List<string> { "Value", "Uncertainty" }, System.Windows.Threading.DispatcherPriority.Render);
        }

        /// <summary>
        /// Queues a per-cell pass on the dispatcher at the given priority and returns immediately.
        /// In each data record, a cell whose field name is in fieldNames is right-aligned if its
        /// value parses as a double and left-aligned otherwise. The alignment is set on the cell
        /// presenter and on any text editor inside it. Records that are not data records, and cells
        /// that have no presenter or value when the pass runs, are skipped.
        /// </summary>
        private void UpdateGridCellHorizontalContentAlignment(MMScrollArea grid, List<string> fieldNames,
            System.Windows.Threading.DispatcherPriority priority)
        {
            this.Dispatcher.BeginInvoke(priority,
                new Action(() =>
                {
                    if (grid == null || grid.DataGrid == null || grid.DataGrid.Records == null || fieldNames == null || fieldNames.Count == 0)
                    {
                        return;
                    }


                    foreach (var record in grid.DataGrid.Records)
                    {
                        var dataRecord = record as Infragistics.Windows.DataPresenter.DataRecord;
                        if (dataRecord == null || dataRecord.Cells == null)
                        {
                            continue;
                        }

                        var cells = dataRecord.Cells.Where(p => p.Field != null && fieldNames.Contains(p.Field.Name));
                        if (cells == null)
                        {
                            continue;
                        }

                        foreach (var cell in cells)
                        {
                            var cellValuePresenter = Infragistics.Windows.DataPresenter.CellValuePresenter.FromCell(cell);
                            if (cellValuePresenter == null || cellValuePresenter.Value == null)
                            {
                                continue;
                            }

                            // TryParse uses the current culture. For example, "1.5" parses and is
                            // right-aligned, while "-", "Accept" or an empty string are
                            // left-aligned.
                            bool valueIsNumber = double.TryParse(cellValuePresenter.Value.ToString(), out var result);

                            var txtEditor = Infragistics.Windows.Utilities.GetDescendantFromType(
                                cellValuePresenter, typeof(Infragistics.Windows.Editors.XamTextEditor), false) as Infragistics.Windows.Editors.XamTextEditor;
                            if (txtEditor != null)
                            {
                                txtEditor.HorizontalContentAlignment = valueIsNumber ? HorizontalAlignment.Right : HorizontalAlignment.Left;
                            }

                            cellValuePresenter.HorizontalContentAlignment = valueIsNumber ? HorizontalAlignment.Right : HorizontalAlignment.Left;
                        }
                    }
                }));

        }
        /// <summary>
        /// Returns a new collection sorted with the default string comparer, with every element
        /// equal to allKey moved to the front; duplicates are kept. For example, ["b", allKey, "a"]
        /// gives [allKey, "a", "b"]. The input collection itself is not modified.
        /// </summary>
        private ObservableCollection<string> SortPropList(ObservableCollection<string> collection,
            string allKey)
        {
            IOrderedEnumerable<string> keyValues = collection.OrderBy(item => item);
            ObservableCollection<string> result = new ObservableCollection<string>();
            foreach (var key in keyValues)
            {
                if (key == allKey)
                {
                    result.Insert(0, key);
                }
                else
                {
                    result.Add(key);
                }
            }

            return result;
        }

        /// <summary>
        /// The comparison is by reference, so assigning a newly built collection always notifies,
        /// even when its rows are identical.
        /// </summary>
        public ObservableCollection<TdeConfigItemData> GridDataPara
        {
            get => _GridDataPara;

            set
            {
                if (value != _GridDataPara)
                {
                    _GridDataPara = value;
                    OnPropertyChanged("GridDataPara");
                }
            }
        }

        /// <summary>
        /// Same by-reference change check as GridDataPara, applied to the experimental data grid
        /// that DisplayPurePropExpData replaces.
        /// </summary>
        public ObservableCollection<TdeConfigItemData> GridDataExpData
        {
            get => _GridDataExpData;

            set
            {
                if (value != _GridDataExpData)
                {
                    _GridDataExpData = value;
                    OnPropertyChanged("GridDataExpData");
                }
            }
        }

        /// <summary>
        /// Only a left-button press on a cell whose value is "+" or "-" toggles the child rows of
        /// that header row. The alignment pass is queued again so the cells of rows that become
        /// visible are realigned.
        /// </summary>
        private void SAPara_CellMouseDown(object sender, CellMouseEventArgs e)
        {
            var rowdata = e.DataItem as TdeConfigItemData;
            if (e.CellValue == null || rowdata == null || e.EventArg.ChangedButton != MouseButton.Left)
            {
                return;
            }

            if (e.CellValue == "+" || e.CellValue == "-")
            {
                SetRecordsVisibility(rowdata, GridDataPara, SAPara);
                UpdateGridCellHorizontalContentAlignment(SAPara, new List<string> { "Value", "Uncertainty" }, System.Windows.Threading.DispatcherPriority.Render);
            }
        }

        /// <summary>
        /// Collapses every header currently marked "-" (expanded) by toggling it. Headers already
        /// at "+" and rows with a plain value in Column3 are left alone.
        /// </summary>
        private void CollapseAllPara()
        {
            foreach (var record in GridDataPara)
            {
                if (record.Column3 == "-")
                    SetRecordsVisibility(record, GridDataPara, SAPara);
            }
            UpdateGridCellHorizontalContentAlignment(SAPara, new List<string> { "Value", "Uncertainty" }, System.Windows.Threading.DispatcherPriority.Render);
        }

        /// <summary>
        /// Toggles one header row: "+" becomes "-" and shows its child rows; anything else becomes
        /// "+" and hides them. Child rows are the consecutive rows after the header whose Column1
        /// and Column2 are both empty, which matches the rows built by ShowPurePropParameter. The
        /// walk stops at the first row with either column set, or at the end. For example, with
        /// rows [H, c, c, H2], toggling H changes rows 1 and 2 only.
        /// </summary>
        private void SetRecordsVisibility(TdeConfigItemData record,
                                ObservableCollection<TdeConfigItemData> datasource,
                                MMScrollArea sa)
        {
            bool isEnd = false;
            Visibility visibility = Visibility.Visible;

            if (record.Column3 == "+")
            {
                record.Column3 = "-";
                visibility = Visibility.Visible;
            }
            else
            {
                record.Column3 = "+";
                visibility = Visibility.Collapsed;
            }

            int index = datasource.IndexOf(record) + 1;
            while (!isEnd && index < datasource.Count)
            {
                TdeConfigItemData next = datasource[index];
                if (string.IsNullOrEmpty(next.Column1) && string.IsNullOrEmpty(next.Column2))
                {
                    sa.SetRecordVisibility(visibility, index);
                    index += 1;
                }
                else
                {
                    isEnd = true;
                }
            }
        }

        /// <summary>
        /// Adds one header row for a property plus one child row for each design-parameter
        /// description. Nothing is added for the all key or when retrieval fails. designParaValue
        /// provides 20 slots for the retrieval call to fill.
        /// </summary>
        private void ShowPurePropParameter(string SinglePurePropName, ObservableCollection<TdeConfigItemData> tempGrid)
        {
            if (SinglePurePropName == _StrAll)
                return;

            string strPureProp, strDescription, strUnit;
            double nominalValue;
            int iVariables;
            ObservableCollection<string> designParaDes = new ObservableCollection<string>();
            double[] designParaValue = new double[20];

            if (TDEDialogHelp.RetrieveSinglePureProp(SinglePurePropName, out strPureProp, out strDescription, out strUnit, out nominalValue, out iVariables, designParaValue, designParaDes))
            {
                TdeConfigItemData tempConfigData = new TdeConfigItemData();
                tempConfigData.Column1 = strPureProp;
                tempConfigData.Column2 = strDescription;
                // A single-variable property shows its first design value, unit and nominal value
                // inline, so its Column3 is not a toggle marker. Otherwise Column3 holds "-",
                // making the row an expanded header whose child rows follow.
                if (iVariables == 1)
                {
                    tempConfigData.Column3 = designParaValue[0].ToString();
                    tempConfigData.Column4 = strUnit;
                    tempConfigData.Column5 = nominalValue.ToString();
                }
                else
                {
                    tempConfigData.Column3 = "-";
                    tempConfigData.Column4 = strUnit;
                }
                tempGrid.Add(tempConfigData);

                for (int i = 0; i < designParaDes.Count; i++)
                {
                    // Child rows leave Column1 and Column2 empty, which is how
                    // SetRecordsVisibility recognises them as belonging to the header above.
                    TdeConfigItemData sametempConfigData = new TdeConfigItemData();
                    sametempConfigData.Column3 = designParaValue[i].ToString();
                    sametempConfigData.Column4 = designParaDes[i].ToString();
                    tempGrid.Add(sametempConfigData);
                }
            }
        }

        /// <summary>
        /// Loads one property's data for one tab, experimental or predicted. It first gets the
        /// record and variable counts, then detail arrays sized to that record count. The values
        /// are copied into ArrayLists, stored in the Pred or Expt fields of the property's cached
        /// entry, written back to myPropSortedList and then displayed. If the info call fails
        /// nothing changes. If the property has no cache entry, the data is fetched but neither
        /// stored nor shown.
        /// </summary>
        private void ShowPurePropExpData(string SinglePurePropName, bool IsPredictedValueTab)
        {
            string strDesProp, strDescription, strUnit;
            int iRecordNum, iVariables;
            if (!TDEDialogHelp.RetrieveSinglePurePropDataInfo(SinglePurePropName, IsPredictedValueTab, out strDesProp,
                out strUnit, out iRecordNum, out iVariables))
                return;

            double[] fExptValues = new double[iRecordNum];
            double[] fExptValues1 = new double[iRecordNum];
            double[] fExptValues2 = new double[iRecordNum];
            double[] fExptUncertainty = new double[iRecordNum];
            int[] iExptStatus = new int[iRecordNum];
            ObservableCollection<string> strExptCitation = new ObservableCollection<string>();
            TDEDialogHelp.RetrieveSinglePurePropDataDetail(SinglePurePropName, IsPredictedValueTab, fExptValues,
                fExptValues1, fExptValues2, fExptUncertainty, iExptStatus, strExptCitation);

            ArrayList PredictedValues = new ArrayList();
            ArrayList PredictedValues1 = new ArrayList();
            ArrayList PredictedValues2 = new ArrayList();
            ArrayList PredictedStatus = new ArrayList();
            ArrayList PredictedUncertainty = new ArrayList();
            ArrayList PredictedCitation = new ArrayList();
            int PredictedNum = iRecordNum;
            for (int i = 0; i < iRecordNum; i++)
            {
                PredictedValues.Add(fExptValues[i]);
                PredictedValues1.Add(fExptValues1[i]);
                PredictedValues2.Add(fExptValues2[i]);
                PredictedStatus.Add(iExptStatus[i]);
                PredictedUncertainty.Add(fExptUncertainty[i]);
                PredictedCitation.Add(strExptCitation[i]);
            }

            NISTPurePropValue oneItem = (NISTPurePropValue)myPropSortedList[SinglePurePropName];
            if (oneItem == null)
            {
                return;
            }

            if (IsPredictedValueTab)
            {
                oneItem.PredNum = PredictedNum;
                oneItem.PredValues = PredictedValues;
                oneItem.PredValues1 = PredictedValues1;
                oneItem.PredValues2 = PredictedValues2;
                oneItem.PredStatus = PredictedStatus;
                oneItem.PredUncertainty = PredictedUncertainty;
                oneItem.PredCitation = PredictedCitation;
            }
            else
            {
                oneItem.ExptNum = PredictedNum;
                oneItem.ExptValues = PredictedValues;
                oneItem.ExptValues1 = PredictedValues1;
                oneItem.ExptValues2 = PredictedValues2;
                oneItem.ExptStatus = PredictedStatus;
                oneItem.ExptUncertainty = PredictedUncertainty;
                oneItem.ExptCitation = PredictedCitation;
            }

            // The variable count, descriptive name and units are shared by both tabs, so loading
            // either tab overwrites them on the entry.
            oneItem.PropVariables = iVariables;
            oneItem.DesProp = strDesProp;
            oneItem.PropUnits = strUnit;

            // The entry is written back by index, so it keeps its key and its sort position.
            int index = myPropSortedList.IndexOfKey(SinglePurePropName);
            myPropSortedList.SetByIndex(index, oneItem);

            DisplayPurePropExpData(SinglePurePropName, IsPredictedValueTab);
        }

        public string CitationExpData
        {
            get => _CitationExpData;

            set
            {
                if (value != _CitationExpData)
                {
                    _CitationExpData = value;
                    OnPropertyChanged("CitationExpData");
                }
            }
        }
        #region For pure experimental data and predicted values
        /// <summary>
        /// Builds the grid rows for one property from its cached entry, reading the Pred lists for
        /// the predicted tab and the Expt lists otherwise. It then replaces the matching grid,
        /// field layout, group header and citation texts. Rows are numbered from 1 in RowIndex.
        /// </summary>
        private void DisplayPurePropExpData(string SinglePurePropName, bool IsPredictedValueTab)
        {
            // start to display the experimental data
            NISTPurePropValue oneItem = (NISTPurePropValue)myPropSortedList[SinglePurePropName];
            ArrayList fExptValues = oneItem.ExptValues;
            ArrayList fExptValues1 = oneItem.ExptValues1;
            ArrayList fExptValues2 = oneItem.ExptValues2;
            ArrayList iExptStatus = oneItem.ExptStatus;
            ArrayList fExptUncertainty = oneItem.ExptUncertainty;
            ArrayList strExptCitation = oneItem.ExptCitation;
            int iExptNum = oneItem.ExptNum;

            // predicted value
            if (IsPredictedValueTab)
            {
                iExptNum = oneItem.PredNum;
                fExptValues = oneItem.PredValues;
                fExptValues1 = oneItem.PredValues1;
                fExptValues2 = oneItem.PredValues2;
                iExptStatus = oneItem.PredStatus;
                fExptUncertainty = oneItem.PredUncertainty;
                strExptCitation = oneItem.PredCitation;
            }

            string strPropName = oneItem.DesProp;
            string strPropUnits = oneItem.PropUnits;

            int iPropVariables = oneItem.PropVariables;


            ObservableCollection<TdeConfigItemData> configGridData = new ObservableCollection<TdeConfigItemData>();
            string strTemp = "";
            string strStat;
            for (int i = 0; i < iExptNum; i++)
            {
                string strTempCitaion = string.Empty;
                TdeConfigItemData configData = new TdeConfigItemData();
                configData.RowIndex = (i + 1).ToString();

                // Uncertainty is shown only for experimental data. strTemp starts empty and is
                // never set on the predicted tab, so that column stays blank there.
                if (!IsPredictedValueTab)
                {
                    strTemp = fExptUncertainty[i].ToString();
                }

                // Status 0 is shown as Accept and any other value as Reject, the same split the
                // plotting code uses.
                if (Convert.ToInt32(iExptStatus[i]) == 0)
                {
                    strStat = "Accept";
                }
                else
                {
                    strStat = "Reject";
                }

                // When a row has non-empty citation text, the visible citation column gets only
                // the _strCitation marker, and the full text is kept in Column7.
                if (strExptCitation != null && strExptCitation.Count > 0 && strExptCitation[i] != null && !string.IsNullOrEmpty(strExptCitation[i].ToString()))
                {
                    strTempCitaion = _strCitation;
                }

                // The column layout follows the variable count. With 1 variable the value comes
                // first; with 2 the Values1 coordinate comes before it; with 3 the Values1 and
                // Values2 coordinates come before it. Uncertainty, status and citation marker
                // follow in each layout. Any other count leaves only RowIndex and possibly Column7
                // set.
                switch (iPropVariables)
                {
                    case 1:
                        configData.Column1 = fExptValues[i].ToString();
                        configData.Column2 = strTemp;
                        configData.Column3 = strStat;
                        configData.Column4 = strTempCitaion;
                        break;

                    case 2:
                        configData.Column1 = fExptValues1[i].ToString();
                        configData.Column2 = fExptValues[i].ToString();
                        configData.Column3 = strTemp;
                        configData.Column4 = strStat;
                        configData.Column5 = strTempCitaion;
                        break;

                    case 3:
                        configData.Column1 = fExptValues1[i].ToString();
                        configData.Column2 = fExptValues2[i].ToString();
                        configData.Column3 = fExptValues[i].ToString();
                        configData.Column4 = strTemp;
                        configData.Column5 = strStat;
                        configData.Column6 = strTempCitaion;
                        break;
                }

                if (strTempCitaion == _strCitation)
                {
                    configData.Column7 = strExptCitation[i].ToString();
                }

                configGridData.Add(configData);
            }

            // The field header joins the property name and its units; for example, name "A" with
            // units "K" gives "A (K)".
            var expName = SinglePurePropName + " (" + strPropUnits.ToString() + ")";
            if (IsPredictedValueTab)
            {
                GridDataPreValue = configGridData;
                this.BuildFieldsForPurePropPredictedValue(iPropVariables, expName);
                PredictedValueGridHeader = ApwDlgRes.TDEResultView_GroupBoxHeader_PredictedValues;
                //citation
                textboxCitationPreValue.Text = "";
                PredictedValueCitationHeader = "Citation";
            }
            else
            {
                GridDataExpData = configGridData;
                this.BuildFieldsForPurePropExptData(iPropVariables, expName);
                ExpDataGridHeader = ApwDlgRes.TDEResultView_GroupBoxHeader_ExperimentalData;
                //citation
                textboxCitationExpData.Text = "";
                ExpDataCitationHeader = "Citation";
            }
        }
        #endregion
    }

}
