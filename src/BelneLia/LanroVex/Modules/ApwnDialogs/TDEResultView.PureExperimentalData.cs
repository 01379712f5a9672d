/*
 * Builds the column layout of a read-only grid for pure-property experimental data, and turns
 * clicks on citation cells in two grids into a citation header and citation text.
 * BuildFieldsForPurePropExptData picks one of three layouts by variable count: property only,
 * temperature plus property, or temperature, pressure and property. The row layout it binds is the
 * one the click handlers rely on, since they read Column1 as temperature in kelvin, Column2 as
 * pressure in pascals and the unbound Column7 as the citation key. Each handler shares
 * _strCitation and PureSelectedProperty and reports results through properties that raise change
 * notifications.
 */
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Localization;
using BelneLia.LanroVex.MMControls;
using BelneLia.LanroVex.UnmanagedWrapper;

namespace BelneLia.LanroVex.Modules.ApwnDialogs
{
    public partial class TDEResultView
    {
        #region Build Fields for grids

        /// <summary>
        /// PropVariables picks the layout, and the property column always lands at
        /// Column{PropVariables}, with uncertainty, accept/reject and citation after it. For
        /// example, PropVariables = 2 yields six fields bound to RowIndex, Column1 (temperature),
        /// Column2 (property), Column3, Column4 and Column5. Any value other than 1, 2 or 3 leaves
        /// the grid with no fields, because the list is cleared before the switch.
        /// </summary>
        private void BuildFieldsForPurePropExptData(int PropVariables, string PropNameUnit)
        {
            SAData.doNotMoveCell = true;
            // Clearing first means repeated calls, such as after a property change, replace the
            // columns instead of appending a second set.
            SAData.MMFields.Clear();

            switch (PropVariables)
            {
                // One variable: the property value has no temperature or pressure, so it goes
                // straight into Column1.
                case 1:
                    {
                        // The row-number column has a fixed Width of 50 and no Stretch mode,
                        // unlike every other column in each layout.
                        SAData.MMFields.Add(
                        new MMScrollAreaReadOnlyField
                        {
                            HorizontalContentAlignment = HorizontalAlignment.Right,
                            FieldName = "Number",
                            Label = ApwDlgRes.TDEResultView_MMScrollAreaReadOnlyField_No,
                            PropertyPath = "RowIndex",
                            IsFieldFixed = true,
                            Width = 50
                        });
                        // The header text is the caller's PropNameUnit string as passed, so any
                        // unit must already be part of it.
                        SAData.MMFields.Add(
                        new MMScrollAreaReadOnlyField
                        {
                            HorizontalContentAlignment = HorizontalAlignment.Right,
                            FieldName = "PropNameUnit",
                            Label = PropNameUnit,
                            PropertyPath = "Column1",
                            IsFieldFixed = true,
                            WidthMode = FieldSizeMode.Stretch,
                            Width = 1
                        });
                        SAData.MMFields.Add(
                        new MMScrollAreaReadOnlyField
                        {
                            HorizontalContentAlignment = HorizontalAlignment.Right,
                            FieldName = "Uncertainty",
                            Label = ApwDlgRes.TDEResultView_MMScrollAreaReadOnlyField_Uncertainty,
                            PropertyPath = "Column2",
                            IsFieldFixed = true,
                            WidthMode = FieldSizeMode.Stretch,
                            Width = 1
                        });
                        // The Accept/Reject and Citation fields set no FieldName or alignment,
                        // unlike the numeric columns above them.
                        SAData.MMFields.Add(
                        new MMScrollAreaReadOnlyField
                        {

                            Label = ApwDlgRes.TDEResultView_MMScrollAreaReadOnlyField_Accept_Reject,
                            PropertyPath = "Column3",
                            IsFieldFixed = true,
                            WidthMode = FieldSizeMode.Stretch,
                            Width = 1
                        });
                        SAData.MMFields.Add(
                         new MMScrollAreaReadOnlyField
                         {

                             Label = ApwDlgRes.TDEResultView_MMScrollAreaReadOnlyField_Citation,
                             PropertyPath = "Column4",
                             IsFieldFixed = true,
                             WidthMode = FieldSizeMode.Stretch,
                             Width = 1
                         });
                        break;
                    }
                // Two variables: temperature takes Column1, which shifts the property,
                // uncertainty, accept/reject and citation columns one place right.
                case 2:
                    {
                        SAData.MMFields.Add(
                        new MMScrollAreaReadOnlyField
                        {                            
                            HorizontalContentAlignment = HorizontalAlignment.Right,
                            FieldName = "Number",
                            Label = ApwDlgRes.TDEResultView_MMScrollAreaReadOnlyField_No,                            
                            PropertyPath = "RowIndex",
                            IsFieldFixed = true,
                            Width = 50
                        });
                        // The " (K)" unit is appended in code rather than taken from the resource.
                        // The citation handlers append the same unit when they read Column1 for
                        // the header.
                        SAData.MMFields.Add(
                        new MMScrollAreaReadOnlyField
                        {
                            HorizontalContentAlignment = HorizontalAlignment.Right,
                            FieldName = "Temperature",
                            Label = ApwDlgRes.TDEResultView_MMScrollAreaReadOnlyField_Temprature + " (K)",
                            PropertyPath = "Column1",
                            IsFieldFixed = true,
                            WidthMode = FieldSizeMode.Stretch,
                            Width = 1
                        });
                        SAData.MMFields.Add(
                        new MMScrollAreaReadOnlyField
                        {
                            HorizontalContentAlignment = HorizontalAlignment.Right,
                            FieldName = "PropNameUnit",                            
                            Label = PropNameUnit,
                            PropertyPath = "Column2",
                            IsFieldFixed = true,
                            WidthMode = FieldSizeMode.Stretch,
                            Width = 1
                        });
                        SAData.MMFields.Add(
                        new MMScrollAreaReadOnlyField
                        {
                            HorizontalContentAlignment = HorizontalAlignment.Right,
                            FieldName = "Uncertainty",
                            Label = ApwDlgRes.TDEResultView_MMScrollAreaReadOnlyField_Uncertainty,
                            PropertyPath = "Column3",
                            IsFieldFixed = true,
                            WidthMode = FieldSizeMode.Stretch,
                            Width = 1
                        });
                        SAData.MMFields.Add(
                        new MMScrollAreaReadOnlyField
                        {

                            Label = ApwDlgRes.TDEResultView_MMScrollAreaReadOnlyField_Accept_Reject,
                            PropertyPath = "Column4",
                            IsFieldFixed = true,
                            WidthMode = FieldSizeMode.Stretch,
                            Width = 1
                        });
                        SAData.MMFields.Add(
                         new MMScrollAreaReadOnlyField
                         {

                             Label = ApwDlgRes.TDEResultView_MMScrollAreaReadOnlyField_Citation,
                             PropertyPath = "Column5",
                             IsFieldFixed = true,
                             WidthMode = FieldSizeMode.Stretch,
                             Width = 1
                         });
                        break;
                    }
                // Three variables: temperature in Column1, pressure in Column2, and the rest
                // shifted two places right to Column3 through Column6.
                case 3:
                    {
                        SAData.MMFields.Add(
                        new MMScrollAreaReadOnlyField
                        {
                            HorizontalContentAlignment = HorizontalAlignment.Right,
                            FieldName = "Number",
                            Label = ApwDlgRes.TDEResultView_MMScrollAreaReadOnlyField_No,
                            PropertyPath = "RowIndex",
                            IsFieldFixed = true,
                            Width = 50
                        });
                        SAData.MMFields.Add(
                        new MMScrollAreaReadOnlyField
                        {
                            HorizontalContentAlignment = HorizontalAlignment.Right,
                            FieldName = "Temperature",
                            Label = ApwDlgRes.TDEResultView_MMScrollAreaReadOnlyField_Temprature + " (K)",
                            PropertyPath = "Column1",
                            IsFieldFixed = true,
                            WidthMode = FieldSizeMode.Stretch,
                            Width = 1
                        });
                        // Column2 holding pressure in pascals is what the PairType 3 branch of the
                        // click handlers expects when it builds "at … (Pa)".
                        SAData.MMFields.Add(
                        new MMScrollAreaReadOnlyField
                        {
                            HorizontalContentAlignment = HorizontalAlignment.Right,
                            FieldName = "Pressure",
                            Label = ApwDlgRes.TDEResultView_MMScrollAreaReadOnlyField_Pressure + " (Pa)",
                            PropertyPath = "Column2",
                            IsFieldFixed = true,
                            WidthMode = FieldSizeMode.Stretch,
                            Width = 1
                        });
                        SAData.MMFields.Add(
                        new MMScrollAreaReadOnlyField
                        {
                            HorizontalContentAlignment = HorizontalAlignment.Right,
                            FieldName = "PropNameUnit",                            
                            Label = PropNameUnit,
                            PropertyPath = "Column3",
                            IsFieldFixed = true,
                            WidthMode = FieldSizeMode.Stretch,
                            Width = 1
                        });
                        SAData.MMFields.Add(
                        new MMScrollAreaReadOnlyField
                        {
                            HorizontalContentAlignment = HorizontalAlignment.Right,
                            FieldName = "Uncertainty",
                            Label = ApwDlgRes.TDEResultView_MMScrollAreaReadOnlyField_Uncertainty,
                            PropertyPath = "Column4",
                            IsFieldFixed = true,
                            WidthMode = FieldSizeMode.Stretch,
                            Width = 1
                        });
                        SAData.MMFields.Add(
                        new MMScrollAreaReadOnlyField
                        {

                            Label = ApwDlgRes.TDEResultView_MMScrollAreaReadOnlyField_Accept_Reject,
                            PropertyPath = "Column5",
                            IsFieldFixed = true,
                            WidthMode = FieldSizeMode.Stretch,
                            Width = 1
                        });
                        SAData.MMFields.Add(
                         new MMScrollAreaReadOnlyField
                         {

                             Label = ApwDlgRes.TDEResultView_MMScrollAreaReadOnlyField_Citation,
                             PropertyPath = "Column6",
                             IsFieldFixed = true,
                             WidthMode = FieldSizeMode.Stretch,
                             Width = 1
                         });
                        break;
                    }
                // No layout for other counts, so the grid stays empty after the Clear above.
                default:
                    break;
            }
        }
        #endregion

        #region Raise Event

        /// <summary>
        /// Reacts only when the clicked cell's text equals _strCitation, the marker shown in
        /// citation cells. Otherwise it falls through and sets CitationExpData to null.
        /// </summary>
        private void SAData_CellMouseDown(object sender, CellMouseEventArgs e)
        {
          if (e.CellValue != null && e.CellValue.ToString() == _strCitation)
        {
          // The 'as' cast yields null for any row object that is not a TdeConfigItemData, which
          // also ends at the null reset below.
          var TDEModelData = e.DataItem as TdeConfigItemData;
            if (TDEModelData != null)
            {                
                // Column7 carries the citation key but is bound to no field built above, so it
                // stays hidden in the grid.
                string CitationKeyValue = TDEModelData.Column7;
                var PurePropName = PureSelectedProperty;
                string CitationData = "";
                string PropertyName = "";
                int PairType;

                // The lookup returns a success flag and, through out parameters, the citation
                // text, the property's display name and a pair type that says which conditions
                // qualify the value.
                if (TDEDialogHelp.RetrieveSinglePurePropCitation(PureSelectedProperty, CitationKeyValue, out CitationData,
                        out PropertyName, out PairType))
                {
                    // The pair type picks the header. 1 is the bare property, 2 adds temperature
                    // from Column1, and 3 adds temperature and pressure. For example, PairType 3
                    // with PropertyName "Density", Column1 298.15 and Column2 101325 gives
                    // "Citation for Density at 298.15 (K) and 101325 (Pa)". Any other pair type
                    // leaves the previous header unchanged.
                    if (PairType == 1)
                    {
                        ExpDataCitationHeader = "Citation for " + PropertyName;
                    }
                    if (PairType == 2)
                    {
                        ExpDataCitationHeader = "Citation for " + PropertyName + " at "
                                                + TDEModelData.Column1.ToString() + " (K)";
                    }
                    if (PairType == 3)
                    {
                        ExpDataCitationHeader = "Citation for " + PropertyName + " at "
                                                + TDEModelData.Column1.ToString()
                                                + " (K) and " + TDEModelData.Column2.ToString() + " (Pa)";
                    }
                    // The header is set before the text, so both are current by the time the
                    // citation text changes.
                    CitationExpData = CitationData;
                }
                else
                {
                    // A failed lookup yields an empty string, which differs from the null set when
                    // the click is not on a usable citation cell.
                    CitationExpData = "";
                }
                // Returning here keeps the found or empty citation from being overwritten by the
                // null reset at the end.
                return;
            }
        }
        // Clicks on any other cell, or on rows of another type, clear the experimental-data
        // citation.
        CitationExpData = null;
        }

        /// <summary>
        /// This setter raises PropertyChanged on every assignment, even when the value is
        /// unchanged. GridDataPreValue and CitationPreValue only notify when the value differs.
        /// </summary>
        public string ExpDataCitationHeader
        {
            get
            {
                return _ExpDataCitationHeader;
            }
            set
            {
                _ExpDataCitationHeader = value;
                OnPropertyChanged("ExpDataCitationHeader");
            }
        }

        /// <summary>
        /// Like ExpDataCitationHeader, this setter notifies on every set without comparing values
        /// first.
        /// </summary>
        public string ExpDataGridHeader
        {
            get
            {
                return _ExpDataGridHeader;
            }
            set
            {
                _ExpDataGridHeader = value;
                OnPropertyChanged("ExpDataGridHeader");
            }
        }

        /// <summary>
        /// The check compares collection references, so assigning the same instance raises nothing.
        /// Changes inside the collection are reported by the ObservableCollection itself, not by
        /// this property.
        /// </summary>
        public ObservableCollection<TdeConfigItemData> GridDataPreValue
        {
            get
            {
                return _GridDataPreValue;
            }
            set
            {
                // Skipping equal assignments avoids rebinding the grid when the same collection is
                // set again.
                if (value != _GridDataPreValue)
                {
                    _GridDataPreValue = value;
                    OnPropertyChanged("GridDataPreValue");
                }
            }
        }

        /// <summary>
        /// String inequality compares text, so setting an equal string does not notify. Null and ""
        /// count as different, which keeps the "no citation cell" and "lookup failed" states apart.
        /// </summary>
        public string CitationPreValue
        {
            get
            {
                return _CitationPreValue;
            }
            set
            {
                if (value != _CitationPreValue)
                {
                    _CitationPreValue = value;
                    OnPropertyChanged("CitationPreValue");
                }
            }
        }


        /// <summary>
        /// Does the same as SAData_CellMouseDown for the predicted-value grid. It writes
        /// PredictedValueCitationHeader and CitationPreValue instead of the experimental-data
        /// properties. It relies on the same row layout, with temperature in Column1, pressure in
        /// Column2 and the key in Column7.
        /// </summary>
        private void SAValue_CellMouseDown(object sender, CellMouseEventArgs e)
        {
            if (e.CellValue != null && e.CellValue.ToString() == _strCitation)
            {
                var TDEModelData = e.DataItem as TdeConfigItemData;
                if (TDEModelData != null)
                {
                    // The citation key is read from the hidden Column7, just as in the
                    // experimental-data handler.
                    string CitationKeyValue = TDEModelData.Column7;
                    var PurePropName = PureSelectedProperty;
                    string CitationData = "";
                    string PropertyName = "";
                    int PairType;

                    // Looks up the key against PureSelectedProperty, as the experimental handler
                    // does, so both grids resolve citations for the currently selected property.
                    if (TDEDialogHelp.RetrieveSinglePurePropCitation(PureSelectedProperty, CitationKeyValue, out CitationData,
                            out PropertyName, out PairType))
                    {
                        // The same pair-type rules apply. For example, PairType 2 with Column1 350
                        // gives "Citation for <name> at 350 (K)", and unknown pair types keep the
                        // old header.
                        if (PairType == 1)
                        {
                            PredictedValueCitationHeader = "Citation for " + PropertyName;
                        }
                        if (PairType == 2)
                        {
                            PredictedValueCitationHeader = "Citation for " + PropertyName + " at "
                                                    + TDEModelData.Column1.ToString() + " (K)";
                        }
                        if (PairType == 3)
                        {
                            PredictedValueCitationHeader = "Citation for " + PropertyName + " at "
                                                    + TDEModelData.Column1.ToString()
                                                    + " (K) and " + TDEModelData.Column2.ToString() + " (Pa)";
                        }
                        CitationPreValue = CitationData;
                    }
                    else
                    {
                        // An empty string marks a failed lookup, as opposed to null for a click
                        // that did not hit a citation cell.
                        CitationPreValue = "";
                    }
                    // Returning keeps the result from being replaced by the null reset that
                    // follows.
                    return;
                }
            }
            // Clicks on any other cell clear the predicted-value citation. Since CitationPreValue
            // only notifies on change, repeated clicks of this kind raise no further events.
            CitationPreValue = null;

        }
        #endregion
    }
}
