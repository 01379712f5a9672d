/*
 * Fills a consistency-test result view for one selected property: a six-row grid of test name,
 * outcome, score and criteria, an overall quality label, two detail text columns and a plotting
 * ribbon. ShowSingleMixPropertiesConsistencyTest drives it. It calls the six Retrieve…Result
 * methods, which turn TDEDialogHelp arrays into row strings, and then PrepareConsistencyTestPlots,
 * which gathers curve data for BuildPlottingRibbon. It stores the property in
 * _SingleDataSetConsistencyTestNodeName, which SATestDetail_RowDoubleClick later reads to fetch
 * the same arrays again and write per-test legends and values into the two text columns. In each
 * per-test array, element 0 decides the outcome and later elements hold the values shown, all
 * rounded to five decimals before use.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Practices.Unity;
using System.Windows.Forms;
using System.Collections;
using System.Collections.ObjectModel;
using System.Drawing;
using System.ComponentModel;
using BelneLia.LanroVex.UnmanagedWrapper;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Localization;
using BelneLia.LanroVex.MMControls;
using BelneLia.LanroVex.WpfSimdll;


namespace BelneLia.LanroVex.Modules.ApwnDialogs
{
    public partial class TDEResultView : ApwnDocumentControl, INotifyPropertyChanged, IRibbonEmbeddable
    {
        /// <summary>
        /// Rebuilds the whole result panel for propertyName, and it must run before any row
        /// double-click, because the handler reads the property stored here. Results count as
        /// present when the whole test run has finished or this property alone has results.
        /// Otherwise the grid gets six placeholder rows, the quality label shows N/A and no plots
        /// are built.
        /// </summary>
        private void ShowSingleMixPropertiesConsistencyTest(string propertyName)
        {
            double qScore = 0.0, ATest = 0.0, BTest = 0.0, DTest = 0.0, JTest = 0.0, STest = 0.0, validity = 0.0;
            int TestOption = 0;

            // Kept in a field so SATestDetail_RowDoubleClick can fetch detail arrays for the same
            // property later, since the grid rows themselves carry only display strings.
            _SingleDataSetConsistencyTestNodeName = propertyName;

            // Called before the grid and plots are rebuilt, so it runs on every path, including
            // the one where no results exist.
            RemovePlotWizardGallery();

            // Both detail columns are blanked so text from a row double-clicked earlier never
            // stays beside a new property's grid.
            txtTestDetailCol1.Text = "";
            txtTestDetailCol2.Text = "";

            // The same condition is tested three times in this method, and the branches must stay
            // in step, because the rows, the plots and the hint text all assume the same answer.
            if (IsConsistencyTestFinished || AvailableConsistencyResults.Contains(propertyName))
            {
                TDEDialogHelp.RetrieveConsistencyTestResult(propertyName, tdeResultType, out qScore, out ATest, out BTest,
                                                                            out DTest, out JTest, out STest, out validity, out TestOption);
                // Rounded to three places for display, so 0.87654 becomes "0.877"; ToString uses
                // the current culture's decimal separator.
                lblOverallQuality.Content = Math.Round(qScore,3).ToString();
            }
            else
            {
                lblOverallQuality.Content =  "N/A";
            }

            // Rows are gathered in a fresh collection and assigned to GridDataTestDetail once at
            // the end, so the property changes in a single assignment instead of growing row by
            // row.
            ObservableCollection<TdeConfigItemData> tmpGridDataTestDetail1 = new ObservableCollection<TdeConfigItemData>();
            if (IsConsistencyTestFinished || AvailableConsistencyResults.Contains(propertyName))
            {
                string TestName = "";
                string TestResult = "";
                string TestScore = "";
                string TestCriteria = "";
                // Each flag becomes true only when its test produced a usable outcome, and it
                // decides whether PrepareConsistencyTestPlots fills that test's plot slots or
                // leaves them null.
                bool CanPlotT1Herington = false;
                bool CanPlotT2VanNess = false;
                bool CanPlotT3Point = false;
                bool CanPlotT4Infinite = false;
                bool CanPlotT7EOS = false;
                bool CanPlotT6END = false;
                // Row order is fixed by j: Herington, Van Ness, Point, Infinite dilution, EOS,
                // Endpoint. The double-click handler matches rows by the name string in Column1,
                // not by their position.
                for (int j = 0; j < 6; j++)
                {
                    if (j == 0)
                    {
                        RetrieveT1HeringtonResult(propertyName, out TestName, out TestResult, out TestScore, out TestCriteria);
                        // Only a Passed or Failed outcome enables the plot, while NoValue (code 0)
                        // and NotAvailable (code -1) leave the flag false; the next four tests
                        // follow the same rule.
                        if (TestResult == Failed || TestResult == Passed)
                            CanPlotT1Herington = true;
                    }
                    else if (j == 1)
                    {
                        RetrieveT2VanNessResult(propertyName, out TestName, out TestResult, out TestScore, out TestCriteria);
                        if (TestResult == Failed || TestResult == Passed)
                            CanPlotT2VanNess = true;
                    }
                    else if (j == 2)
                    {
                        RetrieveT3PointResult(propertyName, out TestName, out TestResult, out TestScore, out TestCriteria);
                        if (TestResult == Failed || TestResult == Passed)
                            CanPlotT3Point = true;
                    }
                    else if (j == 3)
                    {
                        RetrieveT4InfiniteResult(propertyName, out TestName, out TestResult, out TestScore, out TestCriteria);
                        if (TestResult == Failed || TestResult == Passed)
                            CanPlotT4Infinite = true;
                    }
                    else if (j == 4)
                    {
                        RetrieveT7EOSResult(propertyName, out TestName, out TestResult, out TestScore, out TestCriteria);
                        if (TestResult == Failed || TestResult == Passed)
                            CanPlotT7EOS = true;
                    }
                    else if (j == 5)
                    {
                        RetrieveT6ENDResult(propertyName, out TestName, out TestResult, out TestScore, out TestCriteria);
                        // Endpoint rows carry the Fpure number as their result text instead of
                        // Passed or Failed, so any value that does not map to NoValue enables this
                        // plot.
                        if (TestResult != NoValue)
                            CanPlotT6END = true;
                    }

                    // A score built from array values is replaced by NoValue when there is no
                    // usable outcome, so leftover numbers are not shown beside a missing result.
                    if (TestResult == NoValue || TestResult == NotAvailable)
                        TestScore = NoValue;

                    TdeConfigItemData newitem = new TdeConfigItemData();
                    newitem.Column1 = TestName;
                    newitem.Column2 = TestResult;
                    newitem.Column3 = TestScore;
                    newitem.Column4 = TestCriteria;
                    tmpGridDataTestDetail1.Add(newitem);
                }
                // The TestOption returned by RetrieveConsistencyTestResult is passed as
                // NumExptData; PrepareConsistencyTestPlots sizes its per-point arrays with it and
                // returns at once when it is zero.
                PrepareConsistencyTestPlots(propertyName, TestOption, 
                    CanPlotT1Herington, CanPlotT2VanNess, 
                    CanPlotT3Point, CanPlotT4Infinite,
                    CanPlotT7EOS, CanPlotT6END);
            }
            else
            {
                // Six placeholder rows keep the same six-row shape as a filled grid, with every
                // column set to NoValue.
                for (int i = 0; i < 6; i++)
                {
                    TdeConfigItemData newitem = new TdeConfigItemData();
                    newitem.Column1 = NoValue;
                    newitem.Column2 = NoValue;
                    newitem.Column3 = NoValue;
                    newitem.Column4 = NoValue;
                    tmpGridDataTestDetail1.Add(newitem);
                }
            }
            // Assigned whether or not results exist, so the grid never keeps rows from the
            // previous property.
            GridDataTestDetail = tmpGridDataTestDetail1;

            // Hint text goes into the first column only when results exist; without them both
            // columns stay blank from the reset above.
            if (IsConsistencyTestFinished || AvailableConsistencyResults.Contains(propertyName))
            {
                txtTestDetailCol1.Text = ApwnResources.TdeMSG3;
                txtTestDetailCol2.Text = "";
            }
        }

        /// <summary>
        /// Shows formulas and values for the test in the double-clicked row, and ignores rows that
        /// are not TdeConfigItemData. The branch is chosen by comparing Column1 with the exact
        /// names set in the Retrieve…Result methods, so a renamed test there must be renamed here
        /// too, or its row will stop showing details.
        /// </summary>
        private void SATestDetail_RowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            TdeConfigItemData item = e.DataItem as TdeConfigItemData;
            if (item == null)
                return;

            // The property comes from the field set by ShowSingleMixPropertiesConsistencyTest, not
            // from the row, so the details follow the property whose grid was built last.
            string tmpPropertyName = _SingleDataSetConsistencyTestNodeName;
            string tmpTest = item.Column1.ToString();
            if (tmpTest == "Herington test")
            {
                // Column 1 holds the legend. Column 2 later gets the values, with one blank pad
                // line at the top so each value sits beside its legend line under the title.
                string txt1 = "Herington test details: \n\n";
                string txt2 = "A = Area above the zero line. \n\n";
                string txt3 = "B = Area below the zero line. \n\n";
                // The formulas are display text only. D and J are read from the result array, and
                // only R on the value side is computed in this handler.
                string txt7 = "D = 100*|(A-B)|/(A+B). \n\n";
                string txt8 = "J = 150*(Tmax-Tmin)/Tmin. \n\n";
                string txt9 = "R = |(D-J)|. \n\n";
                string txt10 = "A* = Net area multiplied by 100. \n\n";
                txtTestDetailCol1.Text = txt1 + txt2 + txt3 + txt7 + txt8 + txt9 + txt10;

                // Uses the same layout as RetrieveT1HeringtonResult: element 0 is the outcome
                // code, and elements 1 to 5 are A, B, D, J and A*.
                double[] result1 = new double[6];
                int TestOption;
                TDEDialogHelp.RetrieveConsistencyTestResultHerington(tmpPropertyName, tdeResultType, result1, out TestOption);
                for (int i = 0; i < 6; i++)
                {
                    result1[i] = Math.Round(result1[i], 5);
                }
                string txt11 = " \n\n";
                string txt4 = "A = " + result1[1].ToString() + "\n\n";
                string txt5 = "B = " + result1[2].ToString() + "\n\n";
                string txt12 = "D = " + result1[3].ToString() + "\n\n";
                string txt13 = "J = " + result1[4].ToString() + "\n\n";
                // R is recomputed from the rounded D and J. For example, D = 12.5 and J = 4.5 give
                // R = 8, the same value the grid score shows.
                string txt14 = "R = " + Math.Abs(result1[3] - result1[4]).ToString() + "\n\n";
                string txt15 = "A* = " + result1[5].ToString() + "\n\n";

                txtTestDetailCol2.Text = txt11 + txt4 + txt5 + txt12 + txt13 + txt14 + txt15;

                // An outcome code of 0 or -1, within 0.00001 after rounding, means no result, so
                // both columns are replaced by the error message fetched with test index 1. Each
                // branch below passes its own index: 2 for Van Ness, 3 for Point, 4 for Infinite
                // dilution, 7 for EOS and 6 for Endpoint.
                if (Math.Abs(result1[0] - 0.0) < 0.00001 || Math.Abs(result1[0] + 1.0) < 0.00001)
                {
                    string Msg = "";
                    TDEDialogHelp.RetrieveConsistencyTestErrorMessage(tmpPropertyName, tdeResultType, 1, out Msg);
                    txt1 = "Herington test result is not available for " + tmpPropertyName + ":\n\n";
                    txt2 = Msg;
                    txtTestDetailCol1.Text = txt1 + txt2;
                    txtTestDetailCol2.Text = "";
                }
            }
            else if (tmpTest == "Van Ness test")
            {
                string txt1 = "Van Ness test details: \n\n";
                string txt2 = "A12 = NRTL parameter 1. \n\n";
                string txt3 = "A21 = NRTL parameter 2. \n\n";
                string txt7 = "B12 = NRTL parameter 3. \n\n";
                string txt8 = "B21 = NRTL parameter 4. \n\n";
                string txt9 = "C12 = C21 = NRTL parameter 5. \n\n";
                string txt10 = "DP = Average absolute pressure deviation (100 * DP/P). \n\n";
                string txt11 = "DY = Average absolute vapor composition deviation.";
                txtTestDetailCol1.Text = txt1 + txt2 + txt3 + txt7 + txt8 + txt9 + txt10 + txt11;

                // Element 0 is the outcome, elements 1 to 5 are the five parameters, and elements
                // 6 and 7 are DP and DY, in the same order as the legend above.
                double[] result2 = new double[8];
                TDEDialogHelp.RetrieveConsistencyTestResultVanNess(tmpPropertyName, tdeResultType, result2);
                for (int i = 0; i < 8; i++)
                {
                    result2[i] = Math.Round(result2[i], 5);
                }
                string txt12 = " \n\n";
                string txt4 = "A12 = " + result2[1].ToString() + "\n\n";
                string txt5 = "A21 = " + result2[2].ToString() + "\n\n";
                string txt13 = "B12 = " + result2[3].ToString() + "\n\n";
                string txt14 = "B21 = " + result2[4].ToString() + "\n\n";
                string txt15 = "C12 = C21 = " + result2[5].ToString() + "\n\n";
                string txt16 = "DP = " + result2[6].ToString() + "\n\n";
                string txt17 = "DY = " + result2[7].ToString() + "\n\n";
                txtTestDetailCol2.Text = txt12 + txt4 + txt5 + txt13 + txt14 + txt15 + txt16 + txt17;

                if (Math.Abs(result2[0] - 0.0) < 0.00001 || Math.Abs(result2[0] + 1.0) < 0.00001)
                {
                    string Msg = "";
                    TDEDialogHelp.RetrieveConsistencyTestErrorMessage(tmpPropertyName, tdeResultType, 2, out Msg);
                    txt1 = "Van Ness test result is not available for " + tmpPropertyName + ":\n\n";
                    txt2 = Msg;
                    txtTestDetailCol1.Text = txt1 + txt2;
                    txtTestDetailCol2.Text = "";
                }
            }
            else if (tmpTest == "Point test")
            {
                string txt1 = "Point test details: \n\n";
                string txt2 = "d* = [d(GE/RT)/d(x1) - ln(gamma1/gamma2)]. \n\n";
                string txt3 = "d = 100 x (Sum of d* over the N experimental values)/N. \n\n";
                txtTestDetailCol1.Text = txt1 + txt2 + txt3;

                double[] result3 = new double[2];
                TDEDialogHelp.RetrieveConsistencyTestResultPoint(tmpPropertyName, tdeResultType, result3);
                for (int i = 0; i < 2; i++)
                {
                    result3[i] = Math.Round(result3[i], 5);
                }
                // Two blank pad lines are needed here because the legend has two lines, the title
                // and d*, before the d line that the single value belongs beside.
                string txt12 = " \n\n";
                string txt13 = " \n\n";
                string txt16 = "d = " + result3[1].ToString() + "\n\n";
                txtTestDetailCol2.Text = txt12 + txt13 + txt16;

                if (Math.Abs(result3[0] - 0.0) < 0.00001 || Math.Abs(result3[0] + 1.0) < 0.00001)
                {
                    string Msg = "";
                    TDEDialogHelp.RetrieveConsistencyTestErrorMessage(tmpPropertyName, tdeResultType, 3, out Msg);
                    txt1 = "Point test result is not available for " + tmpPropertyName + ":\n\n";
                    txt2 = Msg;
                    txtTestDetailCol1.Text = txt1 + txt2;
                    txtTestDetailCol2.Text = "";
                }
            }
            else if (tmpTest == "Infinite dilution test")
            {
                string txt1 = "Infinite dilution test details: \n\n";
                string txt2 = "Activity coefficient at infinite dilution for component… \n\n";
                string txt3 = "G1 = Component 1 from the Excess Gibbs Energy expression {GE/(x1.x2.RT)}. \n\n";
                string txt7 = "g1 = Component 1 from extrapolated experimental ln(gamma1) values. \n\n";
                string txt8 = "G2 = Component 2 from the Excess Gibbs Energy expression {GE/(x1.x2.RT)}. \n\n";
                string txt9 = "g2 = Component 2 from extrapolated experimental ln(gamma2) values. \n\n";
                string txt10 = "I1 = 100*ABS((G1 - g1)/g1). \n\n";
                string txt11 = "I2 = 100*ABS((G2 - g2)/g2).";                
                txtTestDetailCol1.Text = txt1 + txt2 + txt3 + txt7 + txt8 + txt9 + txt10 + txt11;
                
                // Elements 1 to 6 are G1, g1, G2, g2, I1 and I2, in legend order, after the
                // outcome code in element 0.
                double[] result4 = new double[7];
                TDEDialogHelp.RetrieveConsistencyTestResultInfinite(tmpPropertyName, tdeResultType, result4);
                for (int i = 0; i < 7; i++)
                {
                    result4[i] = Math.Round(result4[i], 5);
                }
                // The legend has the title and the "Activity coefficient" line before G1, hence
                // the two blank pad lines at the top of column 2.
                string txt12 = " \n\n";
                string txt13 = " \n\n";
                string txt4 = "G1 = " + result4[1].ToString() + "\n\n";
                string txt5 = "g1 = " + result4[2].ToString() + "\n\n";
                string txt14 = "G2 = " + result4[3].ToString() + "\n\n";
                string txt15 = "g2 = " + result4[4].ToString() + "\n\n";
                string txt16 = "I1 = " + result4[5].ToString() + "\n\n";
                string txt17 = "I2 = " + result4[6].ToString() + "\n\n";
                txtTestDetailCol2.Text = txt12 + txt13 + txt4 + txt5 + txt14 + txt15 + txt16 + txt17;

                if (Math.Abs(result4[0] - 0.0) < 0.00001 || Math.Abs(result4[0] + 1.0) < 0.00001)
                {
                    string Msg = "";
                    TDEDialogHelp.RetrieveConsistencyTestErrorMessage(tmpPropertyName, tdeResultType, 4, out Msg);
                    txt1 = "Infinite dilution test result is not available for " + tmpPropertyName + ":\n\n";
                    txt2 = Msg;
                    txtTestDetailCol1.Text = txt1 + txt2;
                    txtTestDetailCol2.Text = "";
                }
            }
            else if (tmpTest == "EOS test")
            {
                string txt1 = "EOS test details: \n\n";
                string txt2 = "A12 = UNIQUAC parameter 1. \n\n";
                string txt3 = "A21 = UNIQUAC parameter 2. \n\n";
                string txt7 = "K12 = Peng-Robinson EOS parameter. \n\n";
                string txt8 = "DP = Average absolute pressure deviation (100 * DP/P). \n\n";
                string txt9 = "DY = Average absolute vapor composition deviation.";
                txtTestDetailCol1.Text = txt1 + txt2 + txt3 + txt7 + txt8 + txt9;

                // Element 0 is the outcome, and elements 1 to 5 are A12, A21, K12, DP and DY; the
                // error message for this test is fetched with index 7.
                double[] result6 = new double[6];
                TDEDialogHelp.RetrieveConsistencyTestResultEOS(tmpPropertyName, tdeResultType, result6);
                for (int i = 0; i < 6; i++)
                {
                    result6[i] = Math.Round(result6[i], 5);
                }
                string txt12 = " \n\n";
                string txt4 = "A12 = " + result6[1].ToString() + "\n\n";
                string txt5 = "A21 = " + result6[2].ToString() + "\n\n";
                string txt13 = "K12 = " + result6[3].ToString() + "\n\n";
                string txt14 = "DP = " + result6[4].ToString() + "\n\n";
                string txt15 = "DY = " + result6[5].ToString() + "\n\n";
                txtTestDetailCol2.Text = txt12 + txt4 + txt5 + txt13 + txt14 + txt15;

                if (Math.Abs(result6[0] - 0.0) < 0.00001 || Math.Abs(result6[0] + 1.0) < 0.00001)
                {
                    string Msg = "";
                    TDEDialogHelp.RetrieveConsistencyTestErrorMessage(tmpPropertyName, tdeResultType, 7, out Msg);
                    txt1 = "EOS test result is not available for " + tmpPropertyName + ":\n\n";
                    txt2 = Msg;
                    txtTestDetailCol1.Text = txt1 + txt2;
                    txtTestDetailCol2.Text = "";
                }
            }
            else if (tmpTest == "Endpoint test")
            {
                // The legend is assembled only after the values are known, because which
                // components are listed depends on which vapor pressures are positive.
                string txt1 = "Endpoint test details: \n\n";
                string txt2 = "Pvap1 = Vapor pressure for component 1. \n\n";
                string txt3 = "Pend1 = End point for component 1. \n\n";
                string txt7 = "Pvap2 = Vapor pressure for component 2. \n\n";
                string txt8 = "Pend2 = End point for component 2. \n\n";
               
                // Elements 1 to 4 are Pvap1, Pend1, Pvap2 and Pend2 in kPa. Element 0 is the
                // outcome code, checked last below.
                double[] result7 = new double[5];
                TDEDialogHelp.RetrieveConsistencyTestResultEND(tmpPropertyName, tdeResultType, result7);
                for (int i = 0; i < 5; i++)
                {
                    result7[i] = Math.Round(result7[i], 5);
                }

                // Component 1 is listed when Pvap1 is positive, and component 2 as well when Pvap2
                // is positive too. If Pvap1 is not positive, only component 2 is listed, whatever
                // Pvap2 holds: Pvap1 = -1 and Pvap2 = 101.3 give only the Pvap2 and Pend2 lines.
                if (result7[1] > 0 && result7[3] > 0) {
                    txtTestDetailCol1.Text = txt1 + txt2 + txt3 + txt7 + txt8;
                }
                else if (result7[1] > 0) {
                    txtTestDetailCol1.Text = txt1 + txt2 + txt3;
                }
                else {
                    txtTestDetailCol1.Text = txt1 + txt7 + txt8; 
                }
                string txt12 = " \n\n";
                string txt4 = "Pvap1 = " + result7[1].ToString() + " kPa\n\n";
                string txt5 = "Pend1 = " + result7[2].ToString() + " kPa\n\n";
                string txt13 = "Pvap2 = " + result7[3].ToString() + " kPa\n\n";
                string txt14 = "Pend2 = " + result7[4].ToString() + " kPa\n\n";

                if (result7[1] > 0 && result7[3] > 0) {
                    txtTestDetailCol2.Text = txt12 + txt4 + txt5 + txt13 + txt14;
                }
                else if (result7[1] > 0) {
                    txtTestDetailCol2.Text = txt12 + txt4 + txt5;
                }
                else {
                    txtTestDetailCol2.Text = txt12 + txt13 + txt14; 
                }

                // When Pvap1 and Pend1 are both -1, the component lines are replaced by the
                // scattering note. This runs before the outcome check, so an outcome of 0 or -1
                // still overrides it with the error message.
                if (Math.Abs(result7[1] + 1.0) < 0.00001 && Math.Abs(result7[2] + 1.0) < 0.00001)
                {
                    txtTestDetailCol1.Text = txt1 + "Based on scattering assessment. \n\n";
                    txtTestDetailCol2.Text = "";
                }
                if (Math.Abs(result7[0] - 0.0) < 0.00001 || Math.Abs(result7[0] + 1.0) < 0.00001)
                {
                    string Msg = "";
                    TDEDialogHelp.RetrieveConsistencyTestErrorMessage(tmpPropertyName, tdeResultType, 6, out Msg);
                    txt1 = "Endpoint test result is not available for " + tmpPropertyName + ":\n\n";
                    txt2 = Msg;
                    txtTestDetailCol1.Text = txt1 + txt2;
                    txtTestDetailCol2.Text = "";
                }
            }
        }

        /// <summary>
        /// Turns the Herington array into grid strings. Element 0 selects the outcome: 0 gives
        /// NoValue, -1 gives NotAvailable, 1 gives Passed and any other value gives Failed, each
        /// compared within 0.00001 after rounding. For example, 0.999996 rounds to 1 and counts as
        /// Passed, while 0.5 counts as Failed. The Van Ness, Point, Infinite dilution and EOS
        /// methods use the same mapping.
        /// </summary>
        private void RetrieveT1HeringtonResult(string propertyName, out string TestName, out string TestResult, out string TestScore, out string TestCriteria)
        {
            TestName = "Herington test";
            double[] result1 = new double[6];
            int TestOption;
            TDEDialogHelp.RetrieveConsistencyTestResultHerington(propertyName, tdeResultType, result1, out TestOption);
            for (int i = 0; i < 6; i++)
            {
                result1[i] = Math.Round(result1[i], 5);
            }
            if (Math.Abs(result1[0] - 0.0) < 0.00001)
                TestResult = NoValue;
            else if (Math.Abs(result1[0] + 1.0) < 0.00001)
                TestResult = NotAvailable;
            else if (Math.Abs(result1[0] - 1.0) < 0.00001)
                TestResult = Passed;
            else TestResult = Failed;

            // TestOption, returned with the array, chooses which measures are shown. A value of 1
            // gives R = |D - J| with |A*|, 2 gives D with |A*|, and any other value gives |A*|
            // alone. The criteria text is display only, since the outcome comes solely from
            // element 0.
            if (TestOption == 1)
            {
                TestScore = "R = " + Math.Abs(result1[3] - result1[4]).ToString() + "; |A*| = " + Math.Abs(result1[5]).ToString();
                TestCriteria = "R < 10 or |A*| < 3";
            }
            else if (TestOption == 2)
            {
                TestScore = "D = " + result1[3].ToString() + "; |A*| = " + Math.Abs(result1[5]).ToString();
                TestCriteria = "D < 5 or |A*| < 3";
            }
            else
            {
                TestScore = "|A*| = " + Math.Abs(result1[5]).ToString();
                TestCriteria = "|A*| < 3";
            }
        }

        /// <summary>
        /// Elements 6 and 7 of the Van Ness array supply DP and DY for the score, and the criteria
        /// string is fixed text.
        /// </summary>
        private void RetrieveT2VanNessResult(string propertyName, out string TestName, out string TestResult, out string TestScore, out string TestCriteria)
        {
            TestName = "Van Ness test";
            double[] result2 = new double[8];
            TDEDialogHelp.RetrieveConsistencyTestResultVanNess(propertyName, tdeResultType, result2);
            for (int i = 0; i < 8; i++)
            {
                result2[i] = Math.Round(result2[i], 5);
            }
            if (Math.Abs(result2[0] - 0.0) < 0.00001)
                TestResult = NoValue;
            else if (Math.Abs(result2[0] + 1.0) < 0.00001)
                TestResult = NotAvailable;
            else if (Math.Abs(result2[0] - 1.0) < 0.00001)
                TestResult = Passed;
            else TestResult = Failed;

            // Score values appear as rounded by the loop above, so a DP of 0.123456 is shown as
            // 0.12346.
            TestScore = "DP = " + result2[6].ToString() + "; DY = " + result2[7].ToString();
            TestCriteria = "DP < 1 and DY < 0.01";
        }

        /// <summary>
        /// Reads only elements 0 and 1. Element 1 is the d value that appears both in the grid
        /// score and in the detail column.
        /// </summary>
        private void RetrieveT3PointResult(string propertyName, out string TestName, out string TestResult, out string TestScore, out string TestCriteria)
        {
            TestName = "Point test";
            double[] result3 = new double[2];
            TDEDialogHelp.RetrieveConsistencyTestResultPoint(propertyName, tdeResultType, result3);
            for (int i = 0; i < 2; i++)
            {
                result3[i] = Math.Round(result3[i], 5);
            }
            if (Math.Abs(result3[0] - 0.0) < 0.00001)
                TestResult = NoValue;
            else if (Math.Abs(result3[0] + 1.0) < 0.00001)
                TestResult = NotAvailable;
            else if (Math.Abs(result3[0] - 1.0) < 0.00001)
                TestResult = Passed;
            else TestResult = Failed;

            TestScore = "d = " + result3[1].ToString();
            TestCriteria = "d < 3";
        }

        /// <summary>
        /// I1 and I2 for the score come from elements 5 and 6 of the seven-element array.
        /// </summary>
        private void RetrieveT4InfiniteResult(string propertyName, out string TestName, out string TestResult, out string TestScore, out string TestCriteria)
        {
            TestName = "Infinite dilution test";
            double[] result4 = new double[7];
            TDEDialogHelp.RetrieveConsistencyTestResultInfinite(propertyName, tdeResultType, result4);
            for (int i = 0; i < 7; i++)
            {
                result4[i] = Math.Round(result4[i], 5);
            }
            if (Math.Abs(result4[0] - 0.0) < 0.00001)
                TestResult = NoValue;
            else if (Math.Abs(result4[0] + 1.0) < 0.00001)
                TestResult = NotAvailable;
            else if (Math.Abs(result4[0] - 1.0) < 0.00001)
                TestResult = Passed;
            else TestResult = Failed;

            TestScore = "I1 = " + result4[5].ToString() + "; I2 =" + result4[6].ToString();
            TestCriteria = "I1 < 30 and I2 < 30";
        }

        /// <summary>
        /// DP and DY come from elements 4 and 5. The criteria text sets a DP limit of 1.5, against
        /// 1 in the Van Ness row.
        /// </summary>
        private void RetrieveT7EOSResult(string propertyName, out string TestName, out string TestResult, out string TestScore, out string TestCriteria)
        {
            TestName = "EOS test";
            double[] result6 = new double[6];
            TDEDialogHelp.RetrieveConsistencyTestResultEOS(propertyName, tdeResultType, result6);
            for (int i = 0; i < 6; i++)
            {
                result6[i] = Math.Round(result6[i], 5);
            }
            if (Math.Abs(result6[0] - 0.0) < 0.00001)
                TestResult = NoValue;
            else if (Math.Abs(result6[0] + 1.0) < 0.00001)
                TestResult = NotAvailable;
            else if (Math.Abs(result6[0] - 1.0) < 0.00001)
                TestResult = Passed;
            else TestResult = Failed;

            TestScore = "DP = " + result6[4].ToString() + "; DY = " + result6[5].ToString();
            TestCriteria = "DP < 1.5 and DY < 0.01";
        }

        /// <summary>
        /// Unlike the other five methods, this one yields no Passed or Failed. Element 0 is shown
        /// as Fpure rounded to three places, so 0.45678 becomes "0.457", and only a value within
        /// 0.00001 of zero becomes NoValue.
        /// </summary>
        private void RetrieveT6ENDResult(string propertyName, out string TestName, out string TestResult, out string TestScore, out string TestCriteria)
        {
            TestName = "Endpoint test";
            double[] result7 = new double[6];
            TDEDialogHelp.RetrieveConsistencyTestResultEND(propertyName, tdeResultType, result7);
            for (int i = 0; i < 5; i++)
            {
                result7[i] = Math.Round(result7[i], 5);
            }
            if (Math.Abs(result7[0] - 0) < 0.00001)
                TestResult = NoValue;
            else TestResult = Math.Round(result7[0], 3).ToString();
            TestScore = "Fpure = " + Math.Round(result7[0], 3).ToString();
            TestCriteria = "0.1 <= Fpure <= 1.0";
        }

        /// <summary>
        /// Collects curve data for all six tests into one ArrayList of 26 fixed slots and passes it
        /// to BuildPlottingRibbon with the CalcPoints, ExptPoints2 and ExptPoints3 lists. The slots
        /// are 0-1 Herington, 2-6 Van Ness, 7-8 shared by Point and Infinite dilution, 9-11 Point,
        /// 12-14 Infinite dilution, 15-19 EOS, 20-21 Endpoint, 22-23 Van Ness curves and 24-25 EOS
        /// curves. A test that cannot be plotted gets nulls, so later slots never shift.
        /// </summary>
        private void PrepareConsistencyTestPlots(string propertyName, int NumExptData, 
            bool CanPlotT1Herington, bool CanPlotT2VanNess,
            bool CanPlotT3Point, bool CanPlotT4Infinite,
            bool CanPlotT7EOS, bool CanPlotT6END)
        {
            // A count of zero returns before anything is cleared, so _AllDataArray and the
            // component names keep their previous contents.
            if (NumExptData == 0)
                return;

            _AllDataArray.Clear();
            // ScreenSubject has to be a TDEResultViewScreenSubject here; otherwise the as-cast
            // yields null and the next line throws a NullReferenceException.
            TDEResultViewScreenSubject tmpScreenSubject = ScreenSubject as TDEResultViewScreenSubject;
            _myComponentName = tmpScreenSubject.TDEResultViewName1;
            _myComponentName2 = tmpScreenSubject.TDEResultViewName2;

            ArrayList CalcPoints_list = new ArrayList();
            ArrayList AllDataOverviewPlot = new ArrayList();
            ArrayList ExptPoints2_list = new ArrayList();
            ArrayList ExptPoints3_list = new ArrayList();

            double[] CalcPoints = new double[NumExptData];
            double[] ExptPoints = new double[NumExptData];
            double[] ExptPoints2 = new double[NumExptData];
            double[] ExptPoints3 = new double[NumExptData];
            double[] ExptPoints4 = new double[NumExptData];
            double[] HeringtonArea = new double[MAXCALCDATAPOINT + 1];
            double[] VanNessCalcs1 = new double[MAXEXPDATAPOINT + 1];
            double[] VanNessCalcs2 = new double[MAXEXPDATAPOINT + 1];
            double[] VanNessCalcs3 = new double[MAXEXPDATAPOINT + 1];
            double[] VanNessCalcs4 = new double[MAXEXPDATAPOINT + 1];
            double[] CalcPoints1 = new double[NumExptData];
            double[] CalcPoints2 = new double[NumExptData];
            // Any Van Ness entry still at -1 after retrieval falls outside [0, 1] and is dropped
            // by the filter further down, together with the matching entries of the other three
            // Van Ness arrays. ExptPoints7 is pre-filled the same way for the EOS group.
            for (int i = 0; i < MAXEXPDATAPOINT + 1; i++)
                VanNessCalcs3[i] = -1.0;

            double[] CalcPoints3 = new double[NumExptData];
            double[] CalcPoints4 = new double[NumExptData];
            double[] CalcPoints5 = new double[NumExptData];
            double[] CalcPoints6 = new double[NumExptData];
            double[] CalcPoints7 = new double[NumExptData];
            double[] InfiniteCalcs1 = new double[MAXCALCDATAPOINT + 1];
            double[] InfiniteCalcs2 = new double[MAXCALCDATAPOINT + 1];
            double[] InfiniteCalcs3 = new double[MAXCALCDATAPOINT + 1];
            double[] ExptPoints5 = new double[MAXEXPDATAPOINT + 1];
            double[] ExptPoints6 = new double[MAXEXPDATAPOINT + 1];
            double[] ExptPoints7 = new double[MAXEXPDATAPOINT + 1];
            double[] ExptPoints8 = new double[MAXEXPDATAPOINT + 1];
            double[] CalcPoints8 = new double[NumExptData];
            double[] CalcPoints9 = new double[NumExptData];
            for (int i = 0; i < MAXEXPDATAPOINT + 1; i++)
                ExptPoints7[i] = -1.0;

            double[] resultExpCoord = new double[4];
            int TestOption = 0;

            // Arrays are passed by position and read back after the call. Because most of them
            // share the type double[], a swapped argument still compiles and would silently move
            // data into the wrong plot slot. This TestOption is separate from the caller's value
            // and later sets PlotTypeFlag.
            TDEDialogHelp.RetrieveConsistencyTestPlotAllData(propertyName, tdeResultType,
                        CalcPoints, ExptPoints4, HeringtonArea, VanNessCalcs1, VanNessCalcs2, VanNessCalcs3, VanNessCalcs4,
                        CalcPoints1, CalcPoints2, CalcPoints3, CalcPoints4, CalcPoints5, CalcPoints6, CalcPoints7,
                        InfiniteCalcs1, InfiniteCalcs2, InfiniteCalcs3, ExptPoints, ExptPoints2, ExptPoints3,
                        ExptPoints5, ExptPoints6, ExptPoints7, ExptPoints8, CalcPoints8, CalcPoints9,
                        resultExpCoord, out TestOption);

            ArrayList ExptPoints4_list = new ArrayList();
            ArrayList HeringtonArea_list = new ArrayList();
            ArrayList ExptPoints_list = new ArrayList();
            ArrayList VanNessCalcs1_list = new ArrayList();
            ArrayList VanNessCalcs2_list = new ArrayList();
            ArrayList VanNessCalcs3_list = new ArrayList();
            ArrayList VanNessCalcs4_list = new ArrayList();
            ArrayList CalcPoints1_list = new ArrayList();
            ArrayList CalcPoints2_list = new ArrayList();
            ArrayList CalcPoints3_list = new ArrayList();
            ArrayList CalcPoints4_list = new ArrayList();
            ArrayList CalcPoints5_list = new ArrayList();
            ArrayList CalcPoints6_list = new ArrayList();
            ArrayList CalcPoints7_list = new ArrayList();
            ArrayList InfiniteCalcs1_list = new ArrayList();
            ArrayList InfiniteCalcs2_list = new ArrayList();
            ArrayList InfiniteCalcs3_list = new ArrayList();
            ArrayList ExptPoints5_list = new ArrayList();
            ArrayList ExptPoints6_list = new ArrayList();
            ArrayList ExptPoints7_list = new ArrayList();
            ArrayList ExptPoints8_list = new ArrayList();
            ArrayList EOSExptData = new ArrayList();
            ArrayList CalcPoints8_list = new ArrayList();
            ArrayList CalcPoints9_list = new ArrayList();
            ArrayList EndExptData1 = new ArrayList();
            ArrayList EndExptData2 = new ArrayList();

            // The per-point series are copied unfiltered for the first NumExptData entries.
            // ExptPoints is copied into three separate lists, for the Van Ness, EOS and Endpoint
            // slots, so each slot owns its own list.
            for (int i = 0; i < NumExptData; i++)
            {
                ExptPoints4_list.Add(ExptPoints4[i]);
                CalcPoints_list.Add(CalcPoints[i]);
                ExptPoints_list.Add(ExptPoints[i]);
                ExptPoints2_list.Add(ExptPoints2[i]);
                ExptPoints3_list.Add(ExptPoints3[i]);
                CalcPoints3_list.Add(CalcPoints3[i]);
                CalcPoints4_list.Add(CalcPoints4[i]);
                CalcPoints5_list.Add(CalcPoints5[i]);
                CalcPoints6_list.Add(CalcPoints6[i]);
                CalcPoints7_list.Add(CalcPoints7[i]);
                EOSExptData.Add(ExptPoints[i]);
                EndExptData1.Add(ExptPoints[i]);
                CalcPoints1_list.Add(CalcPoints1[i]);
                CalcPoints2_list.Add(CalcPoints2[i]);
                CalcPoints8_list.Add(CalcPoints8[i]);
                CalcPoints9_list.Add(CalcPoints9[i]);
            }
            for (int i = 0; i < MAXEXPDATAPOINT + 1; i++)
            {
                // The third array of each group acts as its filter: index i is kept in all four
                // lists only when that entry lies in [0, 1], so the four lists stay aligned and
                // equal in length. For example, entries 0 to 11 in range with the rest still at -1
                // give lists of 12.
                if (VanNessCalcs3[i] <= 1.0 && VanNessCalcs3[i] >= 0.0)
                {
                    VanNessCalcs1_list.Add(VanNessCalcs1[i]);
                    VanNessCalcs2_list.Add(VanNessCalcs2[i]);
                    VanNessCalcs3_list.Add(VanNessCalcs3[i]);
                    VanNessCalcs4_list.Add(VanNessCalcs4[i]);
                }
                if (ExptPoints7[i] <= 1.0 && ExptPoints7[i] >= 0.0)
                {
                    ExptPoints5_list.Add(ExptPoints5[i]);
                    ExptPoints6_list.Add(ExptPoints6[i]);
                    ExptPoints7_list.Add(ExptPoints7[i]);
                    ExptPoints8_list.Add(ExptPoints8[i]);
                }
            }
            // The Herington and Infinite dilution curves are copied in full, all MAXCALCDATAPOINT
            // + 1 entries, with no range filter.
            for (int i = 0; i < MAXCALCDATAPOINT + 1; i++)
            {
                HeringtonArea_list.Add(HeringtonArea[i]);
                InfiniteCalcs1_list.Add(InfiniteCalcs1[i]);
                InfiniteCalcs2_list.Add(InfiniteCalcs2[i]);
                InfiniteCalcs3_list.Add(InfiniteCalcs3[i]);
            }
            // The four resultExpCoord values form the second Endpoint series.
            for (int i = 0; i < 4; i++)
            {
                EndExptData2.Add(resultExpCoord[i]);
            }

            if (CanPlotT1Herington)
            {
                // The Herington slots get the ExptPoints4 series and the unfiltered area curve.
                AllDataOverviewPlot.Add(ExptPoints4_list);
                AllDataOverviewPlot.Add(HeringtonArea_list);
            }
            else
            {
                AllDataOverviewPlot.Add(null);
                AllDataOverviewPlot.Add(null);
            }
            
            if (CanPlotT2VanNess)
            {
                AllDataOverviewPlot.Add(VanNessCalcs1_list);
                AllDataOverviewPlot.Add(VanNessCalcs2_list);
                AllDataOverviewPlot.Add(VanNessCalcs3_list);
                AllDataOverviewPlot.Add(VanNessCalcs4_list);
                AllDataOverviewPlot.Add(ExptPoints_list);
            }
            else
            {
                AllDataOverviewPlot.Add(null);
                AllDataOverviewPlot.Add(null);
                AllDataOverviewPlot.Add(null);
                AllDataOverviewPlot.Add(null);
                AllDataOverviewPlot.Add(null);
            }

            // This pair is shared, so it is filled when either the Point or the Infinite dilution
            // test can be plotted; the non-short-circuit | gives the same result as || on two
            // bools.
            if (CanPlotT3Point | CanPlotT4Infinite)
            {
                AllDataOverviewPlot.Add(CalcPoints3_list);
                AllDataOverviewPlot.Add(CalcPoints4_list);
            }
            else
            {
                AllDataOverviewPlot.Add(null);
                AllDataOverviewPlot.Add(null);
            }

            if (CanPlotT3Point)
            {
                AllDataOverviewPlot.Add(CalcPoints5_list);
                AllDataOverviewPlot.Add(CalcPoints6_list);
                AllDataOverviewPlot.Add(CalcPoints7_list);
            }
            else
            {
                AllDataOverviewPlot.Add(null);
                AllDataOverviewPlot.Add(null);
                AllDataOverviewPlot.Add(null);
            }

            if (CanPlotT4Infinite)
            {
                AllDataOverviewPlot.Add(InfiniteCalcs1_list);
                AllDataOverviewPlot.Add(InfiniteCalcs2_list);
                AllDataOverviewPlot.Add(InfiniteCalcs3_list);
            }
            else
            {
                AllDataOverviewPlot.Add(null);
                AllDataOverviewPlot.Add(null);
                AllDataOverviewPlot.Add(null);
            }

            if (CanPlotT7EOS)
            {
                AllDataOverviewPlot.Add(ExptPoints5_list);
                AllDataOverviewPlot.Add(ExptPoints6_list);
                AllDataOverviewPlot.Add(ExptPoints7_list);
                AllDataOverviewPlot.Add(ExptPoints8_list);
                AllDataOverviewPlot.Add(EOSExptData);
            }
            else
            {
                AllDataOverviewPlot.Add(null);
                AllDataOverviewPlot.Add(null);
                AllDataOverviewPlot.Add(null);
                AllDataOverviewPlot.Add(null);
                AllDataOverviewPlot.Add(null);
            }

            if (CanPlotT6END)
            {
                AllDataOverviewPlot.Add(EndExptData1);
                AllDataOverviewPlot.Add(EndExptData2);
            }
            else
            {
                AllDataOverviewPlot.Add(null);
                AllDataOverviewPlot.Add(null);
            }

            // The Van Ness calculated curves are passed whenever the Van Ness test can be plotted.
            // The EOS curves use their own last slots.
            if (CanPlotT2VanNess)
            {
                AllDataOverviewPlot.Add(CalcPoints1_list);
                AllDataOverviewPlot.Add(CalcPoints2_list);
            }
            else
            {
                AllDataOverviewPlot.Add(null);
                AllDataOverviewPlot.Add(null);
            }

            if (CanPlotT7EOS)
            {
                AllDataOverviewPlot.Add(CalcPoints8_list);
                AllDataOverviewPlot.Add(CalcPoints9_list);
            }
            else
            {
                AllDataOverviewPlot.Add(null);
                AllDataOverviewPlot.Add(null);
            }

            // PlotTypeFlag is 3 when the plot retrieval reports TestOption 1 and 2 otherwise, and
            // it is set before BuildPlottingRibbon runs.
            PlotTypeFlag = 2;
            if (TestOption == 1)
                PlotTypeFlag = 3;
            BuildPlottingRibbon(AllDataOverviewPlot, CalcPoints_list, ExptPoints2_list, ExptPoints3_list, "", "", propertyName);
        }

        /// <summary>
        /// Searches a tree for child depth-first, selects the first container found and returns
        /// true on success. With isName true, each item is cast to MixTureTreeNodes, so an item of
        /// another type throws InvalidCastException, and it matches when its Name equals
        /// child.ToString(). With isName false, child is looked up as an item object. Only items
        /// whose containers have been generated can be found, because ContainerFromItem returns
        /// null for the others and the recursive call then returns false at once.
        /// </summary>
        private bool SelectTreeNode(ItemsControl parent, object child, bool isName)
        {
            if (parent == null || child == null) return false;

            TreeViewItem node = null;
            if (isName)
            {
                foreach (MixTureTreeNodes item in parent.Items)
                {
                    // A name match ends the loop. If that item's container has not been generated,
                    // node stays null and the method returns false without searching its siblings.
                    if (item.Name == child.ToString())
                    {
                        node = parent.ItemContainerGenerator.ContainerFromItem(item) as TreeViewItem;
                        break;
                    }
                    // A non-matching item is searched recursively before its later siblings, so a
                    // match deeper under an earlier item wins over a later sibling's match.
                    ItemsControl icParent = parent.ItemContainerGenerator.ContainerFromItem(item) as ItemsControl;
                    if (SelectTreeNode(icParent, child, isName))
                        return true;
                }
            }
            else
            {
                // Direct children are checked first, and the recursion into each item runs only
                // when no container is found for child at this level.
                node = parent.ItemContainerGenerator.ContainerFromItem(child) as TreeViewItem;
                if (node == null && parent.Items.Count > 0)
                {
                    foreach (object item in parent.Items)
                    {
                        ItemsControl icParent = parent.ItemContainerGenerator.ContainerFromItem(item) as ItemsControl;
                        if (SelectTreeNode(icParent, child, isName))
                            return true;
                    }
                }
            }

            if (node != null)
            {
                // Selection and focus happen only on the container where the match was found; the
                // callers higher in the recursion just pass true upward.
                node.BringIntoView();
                node.IsSelected = true;
                node.Focus();

                return true;
            }
            else
                return false;
        }
    }
}
