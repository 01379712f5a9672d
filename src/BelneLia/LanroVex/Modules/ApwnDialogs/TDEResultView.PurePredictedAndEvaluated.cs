/*
 * Fills in and lays out the read-only grids that show one pure-compound property's results.
 * ShowPurePropEvaluatedResults looks up the property's entry in myPropSortedList. When the entry
 * is not yet re-evaluated, it fetches point data from TDEDialogHelp and stores it back on that
 * entry. DisplayPurePropEvaluatedResults then turns the stored lists into rows, publishes them
 * through GridDataEvaResult, defines the SAResult columns and sets the group header. The
 * PropVariables count (1 to 3) is shared by both grids and decides whether temperature and
 * pressure columns come before the property value; BuildFieldsForPurePropPredictedValue applies it
 * to the SAValue grid.
 */
using System.Collections;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.ComponentModel;
using System.Collections.Concurrent;
using System.Windows;
using System.Windows.Media;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.UnmanagedWrapper;
using BelneLia.LanroVex.Localization;
using BelneLia.LanroVex.MMControls;

namespace BelneLia.LanroVex.Modules.ApwnDialogs
{
    /// <summary>
    /// Interaction logic for TDEResultView.xaml
    /// </summary>
    public partial class TDEResultView : ApwnDocumentControl, INotifyPropertyChanged, IRibbonEmbeddable
    {
        #region property
        /// <summary>
        /// The setter raises PropertyChanged on every assignment, even when the new text equals the
        /// old one.
        /// </summary>
        public string PredictedValueCitationHeader
        {
            get { return _PredictedValueCitationHeader; }
            set
            {
                _PredictedValueCitationHeader = value;
                OnPropertyChanged("PredictedValueCitationHeader");
            }
        }

        public string PredictedValueGridHeader
        {
            get { return _PredictedValueGridHeader; }
            set
            {
                _PredictedValueGridHeader = value;
                OnPropertyChanged("PredictedValueGridHeader");
            }
        }

        /// <summary>
        /// Assigned at the end of DisplayPurePropEvaluatedResults, so the evaluated-results header
        /// only gets its text once a grid has been filled.
        /// </summary>
        public string EvaluatedResultGridHeader
        {
            get { return _EvaluatedResultGridHeader; }
            set
            {
                _EvaluatedResultGridHeader = value;
                OnPropertyChanged("EvaluatedResultGridHeader");
            }
        }

        /// <summary>
        /// Notification fires only when a different collection reference is assigned. Changes made
        /// inside the current collection do not raise this event. DisplayPurePropEvaluatedResults
        /// always builds a new collection, so each display does raise it.
        /// </summary>
        public ObservableCollection<TdeConfigItemData> GridDataEvaResult
        {
            get { return _GridDataEvaResult; }
            set
            {
                if (value != this._GridDataEvaResult)
                {
                    _GridDataEvaResult = value;
                    OnPropertyChanged("GridDataEvaResult");
                }
            }
        }

        #endregion

        #region method

        /// <summary>
        /// Lays out the SAValue grid columns by number of independent variables. The property
        /// column is labelled with the caller's name-and-unit text; uncertainty, accept/reject and
        /// citation columns follow it.
        /// </summary>
        private void BuildFieldsForPurePropPredictedValue(int PropVariables, string PropNameUnit)
        {
            this.SAValue.doNotMoveCell = true;

            // Clearing first makes repeated calls replace the layout instead of appending to it. A
            // PropVariables value outside 1–3 matches no case and leaves the grid with no columns
            // at all, not even the row number.
            this.SAValue.MMFields.Clear();

            // Column counts: 1 gives five columns (RowIndex, Column1–Column4), 2 gives six (up to
            // Column5), 3 gives seven (up to Column6). The property value moves right by one bound
            // column for each extra variable.
            switch (PropVariables)
            {
                case 1:
                    // The row-number column has a fixed width of 50, while every other column
                    // stretches with Width 1, so they share the remaining width equally.
                    this.SAValue.MMFields.Add(new MMScrollAreaReadOnlyField()
                    {
                        HorizontalContentAlignment = HorizontalAlignment.Right,
                        FieldName = "Number",
                        Label = ApwDlgRes.TDEResultView_MMScrollAreaReadOnlyField_No,
                        PropertyPath = "RowIndex",
                        IsFieldFixed = true,
                        Width = 50
                    });
                    this.SAValue.MMFields.Add(new MMScrollAreaReadOnlyField()
                    {
                        Label = PropNameUnit,
                        PropertyPath = "Column1",
                        IsFieldFixed = true,
                        WidthMode = FieldSizeMode.Stretch,
                        Width = 1
                    });
                    this.SAValue.MMFields.Add(new MMScrollAreaReadOnlyField()
                    {
                        HorizontalContentAlignment = HorizontalAlignment.Right,
                        FieldName = "Uncertainty",
                        Label = ApwDlgRes.TDEResultView_MMScrollAreaReadOnlyField_Uncertainty,
                        PropertyPath = "Column2",
                        IsFieldFixed = true,
                        WidthMode = FieldSizeMode.Stretch,
                        Width = 1
                    });
                    this.SAValue.MMFields.Add(new MMScrollAreaReadOnlyField()
                    {
                        Label = ApwDlgRes.TDEResultView_MMScrollAreaReadOnlyField_Accept_Reject,
                        PropertyPath = "Column3",
                        IsFieldFixed = true,
                        WidthMode = FieldSizeMode.Stretch,
                        Width = 1
                    });
                    this.SAValue.MMFields.Add(new MMScrollAreaReadOnlyField()
                    {
                        Label = ApwDlgRes.TDEResultView_MMScrollAreaReadOnlyField_Citation,
                        PropertyPath = "Column4",
                        IsFieldFixed = true,
                        WidthMode = FieldSizeMode.Stretch,
                        Width = 1
                    });
                    break;
                // Temperature in kelvin takes Column1, pushing the property value to Column2.
                case 2:
                    this.SAValue.MMFields.Add(new MMScrollAreaReadOnlyField()
                    {
                        HorizontalContentAlignment = HorizontalAlignment.Right,
                        FieldName = "Number",
                        Label = ApwDlgRes.TDEResultView_MMScrollAreaReadOnlyField_No,
                        PropertyPath = "RowIndex",
                        IsFieldFixed = true,
                        Width = 50
                    });
                    this.SAValue.MMFields.Add(new MMScrollAreaReadOnlyField()
                    {
                        HorizontalContentAlignment = HorizontalAlignment.Right,
                        FieldName = "Temperature",
                        Label = ApwDlgRes.TDEResultView_MMScrollAreaReadOnlyField_Temprature + " (K)",
                        PropertyPath = "Column1",
                        IsFieldFixed = true,
                        WidthMode = FieldSizeMode.Stretch,
                        Width = 1
                    });
                    this.SAValue.MMFields.Add(new MMScrollAreaReadOnlyField()
                    {
                        Label = PropNameUnit,
                        PropertyPath = "Column2",
                        IsFieldFixed = true,
                        WidthMode = FieldSizeMode.Stretch,
                        Width = 1
                    });
                    this.SAValue.MMFields.Add(new MMScrollAreaReadOnlyField()
                    {
                        HorizontalContentAlignment = HorizontalAlignment.Right,
                        FieldName = "Uncertainty",
                        Label = ApwDlgRes.TDEResultView_MMScrollAreaReadOnlyField_Uncertainty,
                        PropertyPath = "Column3",
                        IsFieldFixed = true,
                        WidthMode = FieldSizeMode.Stretch,
                        Width = 1
                    });
                    this.SAValue.MMFields.Add(new MMScrollAreaReadOnlyField()
                    {
                        Label = ApwDlgRes.TDEResultView_MMScrollAreaReadOnlyField_Accept_Reject,
                        PropertyPath = "Column4",
                        IsFieldFixed = true,
                        WidthMode = FieldSizeMode.Stretch,
                        Width = 1
                    });
                    this.SAValue.MMFields.Add(new MMScrollAreaReadOnlyField()
                    {
                        Label = ApwDlgRes.TDEResultView_MMScrollAreaReadOnlyField_Citation,
                        PropertyPath = "Column5",
                        IsFieldFixed = true,
                        WidthMode = FieldSizeMode.Stretch,
                        Width = 1
                    });
                    break;
                // Temperature (Column1) and pressure in pascals (Column2) come first, so the
                // property value lands in Column3 and the citation in Column6.
                case 3:
                    this.SAValue.MMFields.Add(new MMScrollAreaReadOnlyField()
                    {
                        HorizontalContentAlignment = HorizontalAlignment.Right,
                        FieldName = "Number",
                        Label = ApwDlgRes.TDEResultView_MMScrollAreaReadOnlyField_No,
                        PropertyPath = "RowIndex",
                        IsFieldFixed = true,
                        Width = 50
                    });
                    this.SAValue.MMFields.Add(new MMScrollAreaReadOnlyField()
                    {
                        HorizontalContentAlignment = HorizontalAlignment.Right,
                        FieldName = "Temperature",
                        Label = ApwDlgRes.TDEResultView_MMScrollAreaReadOnlyField_Temprature + " (K)",
                        PropertyPath = "Column1",
                        IsFieldFixed = true,
                        WidthMode = FieldSizeMode.Stretch,
                        Width = 1
                    });
                    this.SAValue.MMFields.Add(new MMScrollAreaReadOnlyField()
                    {
                        HorizontalContentAlignment = HorizontalAlignment.Right,
                        FieldName = "Pressure",
                        Label = ApwDlgRes.TDEResultView_MMScrollAreaReadOnlyField_Pressure + " (Pa)",
                        PropertyPath = "Column2",
                        IsFieldFixed = true,
                        WidthMode = FieldSizeMode.Stretch,
                        Width = 1
                    });
                    this.SAValue.MMFields.Add(new MMScrollAreaReadOnlyField()
                    {
                        HorizontalContentAlignment = HorizontalAlignment.Right,
                        Label = PropNameUnit,
                        PropertyPath = "Column3",
                        IsFieldFixed = true,
                        WidthMode = FieldSizeMode.Stretch,
                        Width = 1
                    });
                    this.SAValue.MMFields.Add(new MMScrollAreaReadOnlyField()
                    {
                        HorizontalContentAlignment = HorizontalAlignment.Right,
                        FieldName = "Uncertainty",
                        Label = ApwDlgRes.TDEResultView_MMScrollAreaReadOnlyField_Uncertainty,
                        PropertyPath = "Column4",
                        IsFieldFixed = true,
                        WidthMode = FieldSizeMode.Stretch,
                        Width = 1
                    });
                    this.SAValue.MMFields.Add(new MMScrollAreaReadOnlyField()
                    {
                        Label = ApwDlgRes.TDEResultView_MMScrollAreaReadOnlyField_Accept_Reject,
                        PropertyPath = "Column5",
                        IsFieldFixed = true,
                        WidthMode = FieldSizeMode.Stretch,
                        Width = 1
                    });
                    this.SAValue.MMFields.Add(new MMScrollAreaReadOnlyField()
                    {
                        Label = ApwDlgRes.TDEResultView_MMScrollAreaReadOnlyField_Citation,
                        PropertyPath = "Column6",
                        IsFieldFixed = true,
                        WidthMode = FieldSizeMode.Stretch,
                        Width = 1
                    });
                    break;
            }
        }

        /// <summary>
        /// Shows the evaluated points for the named property, fetching them only when the entry is
        /// not marked re-evaluated. If retrieval fails, nothing is stored or displayed and the grid
        /// keeps whatever it showed before.
        /// </summary>
        private void ShowPurePropEvaluatedResults(string SinglePurePropName)
        {
            NISTPurePropValue TestPropResultInfo = (NISTPurePropValue)myPropSortedList[SinglePurePropName];
            // With no usable entry there is nothing to store results on, so the method returns
            // without touching the grid.
            if (TestPropResultInfo == null)
            {
                return;
            }
            else if (TestPropResultInfo.IsReevaluated)
            {
                // A re-evaluated entry already carries its point lists, so it is shown directly
                // without calling into TDEDialogHelp. This method never sets IsReevaluated itself.
                DisplayPurePropEvaluatedResults(SinglePurePropName);
                return;
            }

            bool RetrieveSuccess;
            string citation;
            string Unit;
            int PointNum;
            int PropVariables;
            // The first call returns only the summary: citation, unit, point count and variable
            // count. PointNum then sizes the buffers for the detail call below.
            RetrieveSuccess = TDEDialogHelp.RetrieveSinglePurePropEvaluatedResultsInfo(SinglePurePropName, out citation, out Unit, out PointNum, out PropVariables);
            if (RetrieveSuccess)
            {
                // Three parallel buffers of PointNum doubles. Going by how
                // DisplayPurePropEvaluatedResults maps them, the first holds property values, the
                // second temperatures and the third pressures. For PropVariables below 3, the
                // unused buffers are still allocated and copied.
                double[] PureCalcResults = new double[PointNum];
                double[] PureCalcResults1 = new double[PointNum];
                double[] PureCalcResults2 = new double[PointNum];
                TDEDialogHelp.RetrieveSinglePurePropEvaluatedResultsDetail(SinglePurePropName, PureCalcResults, PureCalcResults1, PureCalcResults2);

                // The doubles are copied one by one into ArrayLists, as boxed values, because that
                // is the form the entry's CalcValues lists take. With PointNum 0 the loop does
                // nothing and all three lists stay empty.
                ArrayList CalcResultsList = new ArrayList();
                ArrayList CalcResultsList1 = new ArrayList();
                ArrayList CalcResultsList2 = new ArrayList();
                int i;
                for (i = 0; i < PointNum; i++)
                {
                    CalcResultsList.Add(PureCalcResults[i]);
                    CalcResultsList1.Add(PureCalcResults1[i]);
                    CalcResultsList2.Add(PureCalcResults2[i]);
                }

                // Everything DisplayPurePropEvaluatedResults later reads is stored on the entry,
                // so it can rebuild the rows without another TDEDialogHelp call.
                TestPropResultInfo.CalcNum = PointNum;
                TestPropResultInfo.CalcValues = CalcResultsList;
                TestPropResultInfo.CalcValues1 = CalcResultsList1;
                TestPropResultInfo.CalcValues2 = CalcResultsList2;
                TestPropResultInfo.DesProp = citation;
                TestPropResultInfo.PropUnits = Unit;
                TestPropResultInfo.PropVariables = PropVariables;
                // The updated entry is written back at the key's position in myPropSortedList.
                int SinglePurePropIndex = myPropSortedList.IndexOfKey(SinglePurePropName);
                myPropSortedList.SetByIndex(SinglePurePropIndex, TestPropResultInfo);

                // The display reads the entry back from the list, so it must run after the
                // write-back above.
                DisplayPurePropEvaluatedResults(SinglePurePropName);
            }
        }

        /// <summary>
        /// Rebuilds the SAResult rows and columns purely from data cached on the named entry. It
        /// does no retrieval of its own, so it relies on ShowPurePropEvaluatedResults having filled
        /// the entry first.
        /// </summary>
        private void DisplayPurePropEvaluatedResults(string SinglePurePropName)
        {
            NISTPurePropValue TestPropResultInfo = (NISTPurePropValue)myPropSortedList[SinglePurePropName];
            if (TestPropResultInfo == null)
            {
                return;
            }

            ArrayList CalcResultsList = TestPropResultInfo.CalcValues;
            ArrayList CalcResultsList1 = TestPropResultInfo.CalcValues1;
            ArrayList CalcResultsList2 = TestPropResultInfo.CalcValues2;
            // CalcNum sets the row count. Each CalcValues list must hold at least that many items
            // for the variables in use, or the indexing below throws.
            int PointNum = TestPropResultInfo.CalcNum;
            // Unit must be non-null, since ToString is called on it when the column label is
            // built.
            string Unit = TestPropResultInfo.PropUnits;
            int PropVariables = TestPropResultInfo.PropVariables;

            ObservableCollection<TdeConfigItemData> lTdeConfigItemSAData = new ObservableCollection<TdeConfigItemData>();
            string strSinglePurePropWithUnit;
            // One row per point. For example, PointNum 3 yields rows numbered "1", "2", "3".
            for (int i = 0; i < PointNum; i++)
            {
                TdeConfigItemData lTdeConfigItemData = new TdeConfigItemData();
                lTdeConfigItemData.RowIndex = (i + 1).ToString();
                // Independent variables fill the lower column numbers and the property value goes
                // last. This matches the label order that BuildFieldsForPurePropEvaluatedResults
                // produces. Any other PropVariables value leaves rows with only a row number.
                switch (PropVariables)
                {
                    case 1:
                        // Each value is formatted with the boxed double's ToString, so the current
                        // culture decides the decimal separator.
                        lTdeConfigItemData.Column1 = CalcResultsList[i].ToString();
                        break;
                    case 2:
                        // CalcValues1 (temperature) goes in Column1 and the property value in
                        // Column2.
                        lTdeConfigItemData.Column1 = CalcResultsList1[i].ToString();
                        lTdeConfigItemData.Column2 = CalcResultsList[i].ToString();
                        break;
                    case 3:
                        // Temperature, pressure, then the property value. A point with T=300,
                        // p=101325 and value 0.5 becomes Column1 "300", Column2 "101325", Column3
                        // "0.5".
                        lTdeConfigItemData.Column1 = CalcResultsList1[i].ToString();
                        lTdeConfigItemData.Column2 = CalcResultsList2[i].ToString();
                        lTdeConfigItemData.Column3 = CalcResultsList[i].ToString();
                        break;
                }
                lTdeConfigItemSAData.Add(lTdeConfigItemData);
            }

            // Publishing a fresh collection changes the reference, so the property setter raises
            // its change notification.
            GridDataEvaResult = lTdeConfigItemSAData;

            // The property's column label joins name and unit, e.g. a name "Density" with unit
            // "kg/m3" gives "Density (kg/m3)".
            strSinglePurePropWithUnit = SinglePurePropName + " (" + Unit.ToString() + ")";
            BuildFieldsForPurePropEvaluatedResults(PropVariables, strSinglePurePropWithUnit);

            // The header is set last, after both rows and columns are in place.
            EvaluatedResultGridHeader = ApwDlgRes.TDEResultView_GroupBoxHeader_EvaluatedResults;
        }

        /// <summary>
        /// Defines the grid columns for evaluated results, in the order DisplayPurePropEvaluatedResults
        /// fills them: the property value alone, or temperature then value, or temperature,
        /// pressure then value.
        /// </summary>
        private void BuildFieldsForPurePropEvaluatedResults(int PropVariables, string PropNameUnit)
        {
            // This mirrors the SAValue setup. Here, though, the row-number column is added before
            // the range check, so even an out-of-range PropVariables leaves one column.
            this.SAResult.doNotMoveCell = true;
            this.SAResult.MMFields.Clear();
            this.SAResult.MMFields.Add(new MMScrollAreaReadOnlyField()
            {
                HorizontalContentAlignment = HorizontalAlignment.Right,
                FieldName = "Number",
                Label = ApwDlgRes.TDEResultView_MMScrollAreaReadOnlyField_No,
                PropertyPath = "RowIndex",
                IsFieldFixed = true,
                Width = 50
            });
            // Outside 1–3 the grid keeps only the row-number column, which matches rows that carry
            // only RowIndex.
            if (PropVariables < 1 || PropVariables > 3)
                return;

            // Labels are collected in column order and include only the variables in use. For
            // PropVariables 2 the list is temperature, then the name-and-unit label.
            var labels = new System.Collections.Generic.List<string>();
            if (PropVariables > 1)
                labels.Add(ApwDlgRes.TDEResultView_MMScrollAreaReadOnlyField_Temprature + " (K)");
            if (PropVariables > 2)
                labels.Add(ApwDlgRes.TDEResultView_MMScrollAreaReadOnlyField_Pressure + " (Pa)");
            labels.Add(PropNameUnit);
            // Each label's position sets its binding: index 0 binds Column1, index 1 binds
            // Column2, and so on. For PropVariables 3 this produces Column1 through Column3.
            for (int i = 0; i < labels.Count; i++)
            {
                this.SAResult.MMFields.Add(new MMScrollAreaReadOnlyField()
                {
                    HorizontalContentAlignment = HorizontalAlignment.Right,
                    Label = labels[i],
                    PropertyPath = "Column" + (i + 1),
                    IsFieldFixed = true,
                    WidthMode = FieldSizeMode.Stretch,
                    Width = 1
                });
            }
        }
        #endregion
    }
}
