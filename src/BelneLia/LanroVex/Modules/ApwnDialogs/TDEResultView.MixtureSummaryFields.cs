/*
 * Sets up the columns of the SAMixture read-only scroll area for the mixture summary. It has a
 * row-number column bound to RowIndex and five columns bound to the properties Column1 to Column5
 * of each row. The existing field list is cleared first, so calling this again rebuilds the same
 * six columns.
 */
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.MMControls;
using System.Windows.Controls;

namespace BelneLia.LanroVex.Modules.ApwnDialogs
{
    /// <summary>
    /// The class used to generate the results view of Total Duty
    /// </summary>
    public partial class TDEResultView : ApwnDocumentControl
    {
        /// <summary>
        /// Fields are appended to SAMixture.MMFields in the order written here, so their list
        /// positions run from Column0 to Column5.
        /// </summary>
        private void BuildFieldsForMixtureSummary()
        {
           
            SAMixture.doNotMoveCell = true;
            // Clearing first means a second call leaves six fields instead of appending another
            // six.
            SAMixture.MMFields.Clear();
            // This field's FieldName is Column0 but it binds to RowIndex. It sets only a Width of
            // 50 and no WidthMode, unlike every later field, which uses Mixed mode with Width 1.
            SAMixture.MMFields.Add(new MMScrollAreaReadOnlyField()
            {
                HorizontalContentAlignment = System.Windows.HorizontalAlignment.Right,
                FieldName = "Column0",
                Label = BelneLia.LanroVex.Localization.ApwDlgRes.TDEResultView_MMScrollAreaReadOnlyField_No,
                PropertyPath = "RowIndex",
                IsFieldFixed = true,
                Width = 50,
            });
            // This is the only field that sets no HorizontalContentAlignment, so the name text
            // keeps the control's default alignment while the other five are right-aligned.
            SAMixture.MMFields.Add(new MMScrollAreaReadOnlyField()
            {
                FieldName = "Column1",
                Label = BelneLia.LanroVex.Localization.ApwDlgRes.TDEResultView_MMScrollAreaReadOnlyField_Name,
                PropertyPath = "Column1",
                IsFieldFixed = true,
                WidthMode = FieldSizeMode.Mixed,
                Width = 1
            });
            // From here to the end, each field sets FieldName and PropertyPath to the same ColumnN
            // string, so a new column must change both together.
            SAMixture.MMFields.Add(new MMScrollAreaReadOnlyField()
            {
                HorizontalContentAlignment = System.Windows.HorizontalAlignment.Right,
                FieldName = "Column2",
                Label = BelneLia.LanroVex.Localization.ApwDlgRes.TDEResultView_MMScrollAreaReadOnlyField_Points,
                PropertyPath = "Column2",
                IsFieldFixed = true,
                WidthMode = FieldSizeMode.Mixed,
                Width = 1
            });
            SAMixture.MMFields.Add(new MMScrollAreaReadOnlyField()
            {
                HorizontalContentAlignment = System.Windows.HorizontalAlignment.Right,
                FieldName = "Column3",
                Label = BelneLia.LanroVex.Localization.ApwDlgRes.TDEResultView_MMScrollAreaReadOnlyField_Year,
                PropertyPath = "Column3",
                IsFieldFixed = true,
                WidthMode = FieldSizeMode.Mixed,
                Width = 1
            });
            SAMixture.MMFields.Add(new MMScrollAreaReadOnlyField()
            {
                HorizontalContentAlignment = System.Windows.HorizontalAlignment.Right,
                FieldName = "Column4",
                Label = BelneLia.LanroVex.Localization.ApwDlgRes.TDEResultView_MMScrollAreaReadOnlyField_TempRangesK,
                PropertyPath = "Column4",
                IsFieldFixed = true,
                WidthMode = FieldSizeMode.Mixed,
                Width = 1
            });
            SAMixture.MMFields.Add(new MMScrollAreaReadOnlyField()
            {
                HorizontalContentAlignment = System.Windows.HorizontalAlignment.Right,
                FieldName = "Column5",
                Label = BelneLia.LanroVex.Localization.ApwDlgRes.TDEResultView_MMScrollAreaReadOnlyField_PressRangesN,
                PropertyPath = "Column5",
                IsFieldFixed = true,
                WidthMode = FieldSizeMode.Mixed,
                Width = 1
            });
        }
    }
}
