/*
 * Drives the Axis Scale and Display tabs of the plot-format ribbon against the plot control held
 * in _plot. The axis-scale edit boxes show the selected axis's minimum, maximum and grid interval
 * multiplied by 10 to that axis's multiplier, together with the multiplier itself. Pressing Return
 * checks the text, shows a warning on bad input, and writes values back divided by the same power
 * of ten. Lost-focus handlers commit without any message. The fields mdAxisMin, mdAxisMax,
 * mdGridInterval and miScaleExponent hold the displayed values, and bSelectedAxisRangeModified
 * marks a pending edit. Each event handler returns at once while bIsCreated is false; the display
 * handlers toggle plot elements and per-variable line visibility.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Forms.Integration;
using Infragistics.Windows.Ribbon;
using Microsoft.Scripting;
using Microsoft.Scripting.Hosting;
using IronPython;
using IronPython.Hosting;
using BelneLia.LanroVex.Localization;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Localization.WpfPlotWizards;

namespace BelneLia.LanroVex.Modules.ApwnApplication

{
    ///<summary>
    /// Interaction logic for PlotFormatRibbon.xaml
    ///</summary>
    public partial class PlotFormatRibbon : RibbonTabItem
    {
        #region Private Helper Constructs
        /// <summary>
        /// Walks the Y axes by index from 1 up to GetNYaxes inclusive and gives each one the first
        /// pair (xMin, xMax) reported by GetAxisHighLows, with 0 as the last argument. If GetNYaxes
        /// returns 0 the loop does nothing, but UpdateAxis is still called.
        /// </summary>
        private void ReseAllYtAxis()
        {
            double xMin = 0, xMax = 0, yMin = 0, yMax = 0, xLowVal = 0, xHighVal = 0;
            short axindex = 0;
            short nYaxes = _plot.GetNYaxes();
            for (int i = 1; i <= nYaxes; i++)
            {
                axindex = (short)i;
                // Resets the out values on each pass, so an axis whose call leaves a ref untouched
                // gets zeros rather than the previous axis's numbers.
                xMin = 0; xMax = 0; yMin = 0; yMax = 0; xLowVal = 0; xHighVal = 0;
                _plot.GetAxisHighLows(axindex, ref xMin, ref xMax, ref yMin, ref yMax, ref xLowVal, ref xHighVal);
                _plot.SetAxisRangeR(axindex, xMin, xMax, 0);
            }
            // Calls UpdateAxis once, after every axis has its new range, rather than once per
            // axis.
            _plot.UpdateAxis();
        }

        #endregion
        #region User Interface Event handling methods
        /// <summary>
        /// Sends 1 when the box is checked and 0 otherwise, so an indeterminate (null) IsChecked
        /// counts as unchecked; focus then returns to the plot.
        /// </summary>
        private void AxisScaleVarDescendsCheckBox_Click(object sender, RoutedEventArgs e)
        {
            if (!bIsCreated)  {return;}
            if (AxisScaleVarDescendsCheckBox.IsChecked == true)
            {
                _plot.SetSelAxisScaleReverse(1);
            }
            else
            {
                _plot.SetSelAxisScaleReverse(0);
            }
            _plot.Focus();
        }
        /// <summary>
        /// Uses the same 1/0 mapping as the reverse box, this time for the selected axis's grid
        /// lock.
        /// </summary>
        private void AxisScaleLockCheckBox_Click(object sender, RoutedEventArgs e)
        {
            if (!bIsCreated) { return; }
            if (AxisScaleLockCheckBox.IsChecked == true)
            {
                _plot.SetSelAxisScaleLockGrid(1);
            }
            else
            {
                _plot.SetSelAxisScaleLockGrid(0);
            }
            _plot.Focus();
        }
        #region User Interface event handling for Axis Scale tab
        /// <summary>
        /// Loads all four axis-scale boxes from the axis selected in the plot, without checking
        /// bIsCreated. Stored values are scaled for display, so raw 0.002..0.005 with multiplier 3
        /// shows 2 and 5. The DLimit fields keep the full double, while the box text goes through
        /// float and can show fewer digits.
        /// </summary>
        private void SetEditFildsForAxisScaleTab() 
        {
           
            short indX=0;
            _plot.GetIndexSelAxisScaleRgn(ref indX);

            // Clears the pending-edit flag before the Focus calls below, so the lost-focus
            // handlers they trigger return early instead of writing these freshly loaded values
            // back.
            bSelectedAxisRangeModified = false;
            double xaxis_min = 0, xaxis_max = 0;
            _plot.GetAxisRange(indX, ref xaxis_min, ref xaxis_max);
            short multiplier = _plot.GetMultiplier(indX);
            mdAxisMin = xaxis_min * Math.Pow(10, multiplier);
            mdAxisMax = xaxis_max * Math.Pow(10, multiplier);
            mDAxisMinLimit.DLimit = mdAxisMin ;
            float val = (float)(mdAxisMin);
           
            AxisScaleMinTextEditBox.Text = "" + val;
            mDAxisMaxLimit.DLimit = mdAxisMax;
            val = (float)(mdAxisMax);
            AxisScaleMaxTextEditBox.Text = "" + val;

            // Moving focus from the min box to the max box fires the min box's LostFocus; because
            // the flag is false, nothing is committed.
            AxisScaleMinTextEditBox.Focus();
            AxisScaleMaxTextEditBox.Focus();

            double interval = _plot.GetSelAxisScaleInterval();
            mdGridInterval = interval * System.Math.Pow(10, multiplier);
            mDGridInterval.DLimit = mdGridInterval;
            val = (float)(mdGridInterval);
            GridIntervalTextEditBoxAS.Text = "" + val;
            GridIntervalTextEditBoxAS.Focus();
            // Reads the selected index and multiplier a second time to fill the exponent box; the
            // result matches the earlier multiplier unless the plot's selection changed in
            // between.
            _plot.GetIndexSelAxisScaleRgn(ref indX);
            miScaleExponent = _plot.GetMultiplier(indX);
            mDScaleExponent.DLimit = miScaleExponent;
            AxisScaleExponentTextEditBox.Text = "" + miScaleExponent;
           
            AxisScaleExponentTextEditBox.Focus();

        }


        /// <summary>
        /// Refreshes only the min and max boxes, using the same scaling as the full tab load. It
        /// does nothing until both the ribbon and the axis-scale tab are initialised, and it ends
        /// with focus on the plot.
        /// </summary>
        private void SetEditFildsForAxisScaleMinMax()
        {
            
            if (!bIsCreated) { return; }
            if (!isAxisScaleTabInit) { return; }

            short indX = 0;
            _plot.GetIndexSelAxisScaleRgn(ref indX);
            bSelectedAxisRangeModified = false;
            double xaxis_min = 0, xaxis_max = 0;
            _plot.GetAxisRange(indX, ref xaxis_min, ref xaxis_max);
            short multiplier = _plot.GetMultiplier(indX);
            mdAxisMin = xaxis_min * Math.Pow(10, multiplier);
            mdAxisMax = xaxis_max * Math.Pow(10, multiplier);
            mDAxisMinLimit.DLimit = mdAxisMin;
            float val = (float)(mdAxisMin);
            AxisScaleMinTextEditBox.Text = "" + val;
            mDAxisMaxLimit.DLimit = mdAxisMax;
            val = (float)(mdAxisMax);
            AxisScaleMaxTextEditBox.Text = "" + val;

            AxisScaleMinTextEditBox.Focus();
            AxisScaleMaxTextEditBox.Focus();
            _plot.Focus();

        }
      

        private void AxisScaleMinTextEditBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            
            if (!bIsCreated) { return; }
            if (!isAxisScaleTabInit) { return; }

            // Any key marks the range as edited, not only Return. If the user types and then
            // leaves the box, its LostFocus handler commits the text.
            bSelectedAxisRangeModified = true;

            if (e.Key == Key.Return)
            {
                string strTxtBoxInput = AxisScaleMinTextEditBox.DisplayText;
                try
            {
                // Marks Return as handled before parsing, so the key never reaches the box, even
                // when parsing fails.
                e.Handled = true;
                double newDisplayedMin = Convert.ToDouble(strTxtBoxInput);
                // Accepts only a strictly smaller minimum; a value equal to mdAxisMax takes the
                // warning branch, and the flag stays set.
                if(newDisplayedMin < mdAxisMax)
                {
                    mdAxisMin = newDisplayedMin;
                    short indX=0;
                    _plot.GetIndexSelAxisScaleRgn(ref indX);
                    short multiplier = _plot.GetMultiplier(indX);
                    // Converts back to stored units by dividing by 10^multiplier; typing 2 with
                    // multiplier 3 sends 0.002, and the current max goes along unchanged.
                    _plot.SetAxisRangeR(indX, mdAxisMin / Math.Pow(10, multiplier), mdAxisMax / Math.Pow(10, multiplier), 2);
                    mDAxisMinLimit.DLimit = mdAxisMin;
                    float val = (float)(mdAxisMin);
                    AxisScaleMinTextEditBox.Text = "" + val;
                    // Clears the flag after a successful write, so the next LostFocus does not
                    // commit the same value again.
                    bSelectedAxisRangeModified = false;
                }
                else
                {
                    _plot.Focus();
                    MMMessageBox.Show(ApwnResources.AxisMinValueError, ApwnResources.EntryError, MMMessageBoxButton.OK, MMMessageBoxImage.Warning, false, 1, "apwn.chm", -1);
                }
            }
            catch (FormatException exp1)
            {
                _plot.Focus();
                MMMessageBox.Show(ApwnResources.AxisMinValueValid, ApwnResources.EntryError, MMMessageBoxButton.OK, MMMessageBoxImage.Warning, false, 1, "apwn.chm", -1);
            }
            catch (OverflowException exp2)
            {
                _plot.Focus();
                MMMessageBox.Show(ApwnResources.AxisMinValueOutofRange, ApwnResources.EntryError, MMMessageBoxButton.OK, MMMessageBoxImage.Warning, false, 1, "apwn.chm", -1);
            }
           
            // Whatever the outcome, focus passes through the plot and returns to the box, leaving
            // the user in the field they were editing.
            _plot.Focus();
            AxisScaleMinTextEditBox.Focus();
            
            }
        }
        
        /// <summary>
        /// Mirrors the minimum handler: a new maximum must be strictly greater than mdAxisMin, and
        /// it is written with the current minimum after the same division by 10^multiplier.
        /// </summary>
        private void AxisScaleMaxTextEditBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            
            if (!bIsCreated) { return; }
            if (!isAxisScaleTabInit) { return; }

            bSelectedAxisRangeModified = true;

            if (e.Key == Key.Return)
            {
                string strTxtBoxInput = AxisScaleMaxTextEditBox.DisplayText;
                try
            {
                e.Handled = true;
                double newDisplayedMax = Convert.ToDouble(strTxtBoxInput);
                if (newDisplayedMax > mdAxisMin)
                {
                    mdAxisMax = newDisplayedMax;
                    short indX = 0;
                    _plot.GetIndexSelAxisScaleRgn(ref indX);
                    short multiplier = _plot.GetMultiplier(indX);
                    _plot.SetAxisRangeR(indX, mdAxisMin / Math.Pow(10, multiplier), mdAxisMax / Math.Pow(10, multiplier), 2);
                    mDAxisMaxLimit.DLimit = mdAxisMax;
                    float val = (float)(mdAxisMax);
                    AxisScaleMaxTextEditBox.Text = "" + val;
                    bSelectedAxisRangeModified = false;
                }
                else
                {
                    _plot.Focus();
                    MMMessageBox.Show(ApwnResources.AxisMaxValueError, ApwnResources.EntryError, MMMessageBoxButton.OK, MMMessageBoxImage.Warning, false, 1, "apwn.chm", -1);
                }
            }
                catch (FormatException exp1)
            {
                _plot.Focus();
                MMMessageBox.Show(ApwnResources.AxisMaxValueValid, ApwnResources.EntryError, MMMessageBoxButton.OK, MMMessageBoxImage.Warning, false, 1, "apwn.chm", -1);
            }
            catch (OverflowException exp2)
            {
                _plot.Focus();
                MMMessageBox.Show(ApwnResources.AxisMaxValueOutofRange, ApwnResources.EntryError, MMMessageBoxButton.OK, MMMessageBoxImage.Warning, false, 1, "apwn.chm", -1);
            }

            _plot.Focus();
            AxisScaleMaxTextEditBox.Focus();

            }
        }

        /// <summary>
        /// Accepts an interval above zero and no wider than the displayed span |mdAxisMax -
        /// mdAxisMin|. With a range of 0..10, the value 10 is accepted, 12 gets the out-of-range
        /// warning, and 0 or -1 gets the not-positive warning. Unlike the range boxes, this handler
        /// never sets the pending-edit flag.
        /// </summary>
        private void GridIntervalTextEditBoxAS_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (!bIsCreated) { return; }
            if (!isAxisScaleTabInit) { return; }

            if (e.Key == Key.Return)
            {
                string strTxtBoxInput = GridIntervalTextEditBoxAS.DisplayText;
                try
                {
                    e.Handled = true;
                    double newDisplayedInterval = Convert.ToDouble(strTxtBoxInput);
                    if (newDisplayedInterval > 0 && newDisplayedInterval <= Math.Abs(mdAxisMax - mdAxisMin))
                    {                    
                        short multiplier = 0;
                        short indX = 0;
                        _plot.GetIndexSelAxisScaleRgn(ref indX);
                        multiplier = _plot.GetMultiplier(indX);
                        mdGridInterval = newDisplayedInterval;
                        // Stores the interval in raw units and calls Redraw, so the new grid
                        // spacing appears at once.
                        _plot.SetSelAxisScaleInterval(mdGridInterval / Math.Pow(10, multiplier));
                        _plot.Redraw();
                        mDGridInterval.DLimit = mdGridInterval;
                        float val = (float)(mdGridInterval);
                        GridIntervalTextEditBoxAS.Text = "" + val;
                    }
                    else
                    {
                        _plot.Focus();
                        // Picks the warning by failure: not above zero first, and otherwise larger
                        // than the span.
                        if (!(newDisplayedInterval > 0))
                        {
                            MMMessageBox.Show(ApwnResources.GridIntValueError, ApwnResources.EntryError, MMMessageBoxButton.OK, MMMessageBoxImage.Warning, false, 1, "apwn.chm", -1);
                        }
                        else
                        {
                            MMMessageBox.Show(ApwnResources.GridIntValueOutOfRange, ApwnResources.EntryError, MMMessageBoxButton.OK, MMMessageBoxImage.Warning, false, 1, "apwn.chm", -1);
                        }
                    }

                }
                catch (FormatException exp1)
                {
                    _plot.Focus();
                    MMMessageBox.Show(ApwnResources.GridIntValueValid, ApwnResources.EntryError, MMMessageBoxButton.OK, MMMessageBoxImage.Warning, false, 1, "apwn.chm", -1);
                }
                catch (OverflowException exp2)
                {
                    _plot.Focus();
                    MMMessageBox.Show(ApwnResources.GridIntOutOfDouRange, ApwnResources.EntryError, MMMessageBoxButton.OK, MMMessageBoxImage.Warning, false, 1, "apwn.chm", -1);
                }
               
                _plot.Focus();
                GridIntervalTextEditBoxAS.Focus();

            }
           
 
        }

        /// <summary>
        /// Accepts a whole-number exponent from -20 to 20. Text beyond the Int16 range throws
        /// OverflowException, which shows the same out-of-range message as the explicit bound
        /// check. After SetMultiplier, the range and interval boxes are recomputed with the new
        /// exponent.
        /// </summary>
        private void AxisScaleExponentTextEditBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (!bIsCreated) { return; }
            if (!isAxisScaleTabInit) { return; }

            bSelectedAxisRangeModified = true;

            if (e.Key == Key.Return)
            {
                string strTxtBoxInput = AxisScaleExponentTextEditBox.DisplayText;
                try
                {
                    e.Handled = true;
                    Int16 newDisplayedExponent = Convert.ToInt16(strTxtBoxInput);

                    if (newDisplayedExponent >= -20 && newDisplayedExponent <= 20)
                    {
                        miScaleExponent = newDisplayedExponent;
                        mDScaleExponent.DLimit = miScaleExponent;
                        short indX = 0;
                        _plot.GetIndexSelAxisScaleRgn(ref indX);
                        _plot.SetMultiplier(indX, miScaleExponent);
                        // Clears the flag right after SetMultiplier, so the Focus calls further
                        // down let the min and max boxes lose focus without committing their old
                        // text.
                        bSelectedAxisRangeModified = false;
                        double impvar_min = 0;
                        double impvar_max = 0;
                        double expvar_min = 0;
                        double expvar_max = 0;
                        // indexX is axis 1 when the plot is flipped and 0 otherwise; indexY
                        // further down is the other axis.
                        short indexX = _plot.Flipped ? (short)1 : (short)0;
                        short explicitVarMultiplier = _plot.GetMultiplier(indexX);
                        _plot.GetAxisRange(indexX, ref impvar_min, ref impvar_max);
                        short indexY = _plot.Flipped ? (short)0 : (short)1;
                        short implicVarMultiplier = _plot.GetMultiplier(indexY);
                        _plot.GetAxisRange(indexY, ref expvar_min, ref expvar_max);
                        short nVars = _plot.nvariables;
                        bool bPlotFlipped = _plot.Flipped;
                        // In a flipped plot with at most one variable, the range for selected axis
                        // 0 comes from indexY (axis 0 when flipped), and the range for any other
                        // axis comes from indexX (axis 1).
                        if ((nVars <= 1) && (bPlotFlipped != false)) //single variable vs X plot flipped...impl min/max range registers with YAxisRange
                        {
                            double newImplMin = 0;
                            double newImplMax = 0;
                            if (indX == 0)
                            {
                                newImplMin = expvar_min;
                                newImplMax = expvar_max;
                            }
                            else
                            {
                                newImplMin = impvar_min;
                                newImplMax = impvar_max;
                            }
                            // Scales by the new exponent; a raw range of 0.002..0.005 with
                            // exponent 2 becomes 0.2 and 0.5 in the boxes.
                            mdAxisMin = newImplMin * Math.Pow(10, miScaleExponent);
                            mdAxisMax = newImplMax * Math.Pow(10, miScaleExponent);
                            mDAxisMinLimit.DLimit = mdAxisMin;
                            float val = (float)(mdAxisMin);
                            AxisScaleMinTextEditBox.Text = "" + val;
                            mDAxisMaxLimit.DLimit = mdAxisMax;
                            val = (float)(mdAxisMax);
                            AxisScaleMaxTextEditBox.Text = "" + val;

                            AxisScaleMinTextEditBox.Focus();
                            AxisScaleMaxTextEditBox.Focus();

                            double interval = _plot.GetSelAxisScaleInterval();
                            mdGridInterval = interval * System.Math.Pow(10, miScaleExponent);
                            mDGridInterval.DLimit = mdGridInterval;
                            val = (float)(mdGridInterval);
                            GridIntervalTextEditBoxAS.Text = "" + val;
                            GridIntervalTextEditBoxAS.Focus();
                        }
                        else
                        {
                            // Otherwise the selected axis's own range is read and scaled the same
                            // way.
                            _plot.GetAxisRange(indX, ref impvar_min, ref impvar_max);
                            mdAxisMin = impvar_min * Math.Pow(10, miScaleExponent);
                            mdAxisMax = impvar_max * Math.Pow(10, miScaleExponent);
                            mDAxisMinLimit.DLimit = mdAxisMin;
                            float val = (float)(mdAxisMin);
                            AxisScaleMinTextEditBox.Text = "" + val;
                            mDAxisMaxLimit.DLimit = mdAxisMax;
                            val = (float)(mdAxisMax);
                            AxisScaleMaxTextEditBox.Text = "" + val;
                            AxisScaleMinTextEditBox.Focus();
                            AxisScaleMaxTextEditBox.Focus();
                            double interval = _plot.GetSelAxisScaleInterval();
                            mdGridInterval = interval * System.Math.Pow(10, miScaleExponent);
                            mDGridInterval.DLimit = mdGridInterval;
                            val = (float)(mdGridInterval);
                            GridIntervalTextEditBoxAS.Text = "" + val;
                            GridIntervalTextEditBoxAS.Focus();
                        }

                    }
                    else
                    {
                        _plot.Focus();
                        MMMessageBox.Show(ApwnResources.PlotScaleExponentOutOfRange, ApwnResources.EntryError, MMMessageBoxButton.OK, MMMessageBoxImage.Warning, false, 1, "apwn.chm", -1);
                    }

                }
                catch (FormatException exp1)
                {
                    _plot.Focus();
                    MMMessageBox.Show(ApwnResources.PlotScaleExponentInvalid, ApwnResources.EntryError, MMMessageBoxButton.OK, MMMessageBoxImage.Warning, false, 1, "apwn.chm", -1);
                }
                catch (OverflowException exp2)
                {
                    _plot.Focus();
                    MMMessageBox.Show(ApwnResources.PlotScaleExponentOutOfRange, ApwnResources.EntryError, MMMessageBoxButton.OK, MMMessageBoxImage.Warning, false, 1, "apwn.chm", -1);
                }

                _plot.Focus();
                AxisScaleExponentTextEditBox.Focus();

            }
           
        }
        #endregion 
        #region User Interface event handling for Lost focus events
        /// <summary>
        /// Commits the min box only while an edit is pending. Text that cannot be parsed, or a
        /// value not below mdAxisMax, leaves mdAxisMin unchanged. The current pair is still written
        /// with last argument 0 and the box is rewritten, so rejected text is replaced by the last
        /// accepted value.
        /// </summary>
        private void AxisScaleMinTextEditBox_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!bIsCreated) { return; }
            if (!isAxisScaleTabInit) { return; }
            if (!bSelectedAxisRangeModified) { return; } 
            
            string strTxtBoxInput = AxisScaleMinTextEditBox.DisplayText;
            try
            {
                double newDisplayedMin = Convert.ToDouble(strTxtBoxInput);
                if (newDisplayedMin < mdAxisMax)
                {
                    mdAxisMin = newDisplayedMin;
                }
            }catch (FormatException exp1)
            {
            }
            catch (OverflowException exp2)
            {
            }
            // Any exception from the plot calls is swallowed; the flag is not cleared here.
            short indX=0;
            try
            {
                _plot.GetIndexSelAxisScaleRgn(ref indX);
                short multiplier = _plot.GetMultiplier(indX);
                _plot.SetAxisRangeR(indX, mdAxisMin / Math.Pow(10, multiplier), mdAxisMax / Math.Pow(10, multiplier), 0);
                mDAxisMinLimit.DLimit = mdAxisMin;
                float val = (float)(mdAxisMin);
                AxisScaleMinTextEditBox.Text = "" + val;
            }
            catch
            {
            }


        }

        /// <summary>
        /// Mirrors the min handler: a parsed value is kept only when it is above mdAxisMin, and
        /// then the pair is written back and the box text restored.
        /// </summary>
        private void AxisScaleMaxTextEditBox_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!bIsCreated) { return; }
            if (!isAxisScaleTabInit) { return; }
            if (!bSelectedAxisRangeModified) { return; } 
            
            string strTxtBoxInput = AxisScaleMaxTextEditBox.DisplayText;
            try
            {
                double newDisplayedMax = Convert.ToDouble(strTxtBoxInput);
                if (newDisplayedMax > mdAxisMin)
                {
                    mdAxisMax = newDisplayedMax;
                }
            }
            catch (FormatException exp1)
            {
            }
            catch (OverflowException exp2)
            {
            }
            short indX = 0;
            try
            {
                _plot.GetIndexSelAxisScaleRgn(ref indX);
                short multiplier = _plot.GetMultiplier(indX);
                _plot.SetAxisRangeR(indX, mdAxisMin / Math.Pow(10, multiplier), mdAxisMax / Math.Pow(10, multiplier), 0);
                mDAxisMaxLimit.DLimit = mdAxisMax;
                float val = (float)(mdAxisMax);
                AxisScaleMaxTextEditBox.Text = "" + val;
            }
            catch
            {
            }

        }

        /// <summary>
        /// An exponent that is unparsable or outside -20..20 keeps the previous miScaleExponent,
        /// which is still sent to SetMultiplier. Unlike the Return path, the min, max and interval
        /// boxes are not recomputed here.
        /// </summary>
        private void AxisScaleExponentTextEditBox_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!bIsCreated) { return; }
            if (!isAxisScaleTabInit) { return; }
            if (!bSelectedAxisRangeModified) { return; }
            
            string strTxtBoxInput = AxisScaleExponentTextEditBox.DisplayText;
            try
            {
                Int16 newDisplayedExponent = Convert.ToInt16(strTxtBoxInput);
                if (newDisplayedExponent >= -20 && newDisplayedExponent <= 20)
                {
                    miScaleExponent = newDisplayedExponent;
                }
            }
            catch (FormatException exp1)
            {
            }
            catch (OverflowException exp2)
            {
            }
            short indX = 0;
            try
            {
                _plot.GetIndexSelAxisScaleRgn(ref indX);
                _plot.SetMultiplier(indX, miScaleExponent);
                mDScaleExponent.DLimit = miScaleExponent;
                AxisScaleExponentTextEditBox.Text = "" + miScaleExponent;
            }
            catch
            {
            }


        }

        /// <summary>
        /// Has no pending-edit check, so every focus loss writes the interval back, even when
        /// nothing changed. An invalid entry falls back to the last accepted mdGridInterval, and no
        /// Redraw is issued.
        /// </summary>
        private void GridIntervalTextEditBoxAS_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!bIsCreated) { return; }
            if (!isAxisScaleTabInit) { return; }
            
            string strTxtBoxInput = GridIntervalTextEditBoxAS.DisplayText;
            try
            {
                double newDisplayedInterval = Convert.ToDouble(strTxtBoxInput);
                if (newDisplayedInterval > 0 && newDisplayedInterval <= Math.Abs(mdAxisMax - mdAxisMin))
                {
                    mdGridInterval = newDisplayedInterval;
                }
            }
            catch (FormatException exp1)
            {
            }
            catch (OverflowException exp2)
            {
            }
            try
            {
                short multiplier = 0;
                short indX = 0;
                _plot.GetIndexSelAxisScaleRgn(ref indX);
                multiplier = _plot.GetMultiplier(indX);
                _plot.SetSelAxisScaleInterval(mdGridInterval / Math.Pow(10, multiplier));
                mDGridInterval.DLimit = mdGridInterval;
                float val = (float)(mdGridInterval);
                GridIntervalTextEditBoxAS.Text = "" + val;

            }
            catch
            {
            }
        }
        #endregion
        #region User Interface event handling for Display tab
        /// <summary>
        /// Makes the X-label item match the plot's flag and rebuilds the Y-axis label submenu, all
        /// inside BeginInit/EndInit on the parent menu.
        /// </summary>
        private void DisplayMenuInit()
        {
            AxisLabelsMenu.BeginInit();
            if (_plot.ShowXaxisLabel)
            {
                DispXaxisLabel.IsChecked = true;
            }
            else 
            {
                DispXaxisLabel.IsChecked = false;
            }
            CreateYaxisLabelsSubMenu();
            AxisLabelsMenu.EndInit();
        }
        /// <summary>
        /// Rebuilds the variable-lines menu between BeginInit and EndInit.
        /// </summary>
        private void VarLinesMenuInit()
        {
            VarLinesMenu.BeginInit();
            CreateVarLinesMenu();
            VarLinesMenu.EndInit();

        }
        /// <summary>
        /// Toggles using the plot's own ShowTitle rather than the checkbox, then sets the checkbox
        /// to match. The plot gets focus before the bIsCreated guard, so it gets focus even when
        /// the toggle is skipped.
        /// </summary>
        private void DispTitle_Click(object sender, RoutedEventArgs e)
        {
            _plot.Focus();
            if (!bIsCreated) { return; }
            if (_plot.ShowTitle)
            {
                _plot.ShowTitle = false;
                DispTitle.IsChecked = false;
            }
            else
            {
                _plot.ShowTitle = true;
                DispTitle.IsChecked = true;
            }
            _plot.Focus();
        }

        /// <summary>
        /// Same toggle pattern as the title, for the legend.
        /// </summary>
        private void DispLegend_Click(object sender, RoutedEventArgs e)
        {
            _plot.Focus();
            if (!bIsCreated) { return; }
            if (_plot.ShowLegend)
            {
                _plot.ShowLegend = false;
                DispLegend.IsChecked = false;
            }
            else
            {
                _plot.ShowLegend = true;
                DispLegend.IsChecked = true;
            }
            _plot.Focus();
        }

        /// <summary>
        /// Same toggle pattern as the title, for the tracker.
        /// </summary>
        private void DispTracker_Click(object sender, RoutedEventArgs e)
        {
            _plot.Focus();
            if (!bIsCreated) { return; }
            if (_plot.ShowTracker)
            {
                _plot.ShowTracker = false;
                DispTracker.IsChecked = false;
            }
            else
            {
                _plot.ShowTracker = true;
                DispTracker.IsChecked = true;
            }
            _plot.Focus();
        }

        /// <summary>
        /// Same toggle pattern as the title, for the X-axis label; DisplayMenuInit reads the same
        /// flag.
        /// </summary>
        private void DispXaxisLabel_Click(object sender, RoutedEventArgs e)
        {
            _plot.Focus();
            if (!bIsCreated) { return; }
            if (_plot.ShowXaxisLabel)
            {
                _plot.ShowXaxisLabel = false;
                DispXaxisLabel.IsChecked = false;
            }
            else
            {
                _plot.ShowXaxisLabel = true;
                DispXaxisLabel.IsChecked = true;
            }
            _plot.Focus();
        }
        /// <summary>
        /// The Tag carries the variable index that CreateVarLinesMenu stored as a string. IsChecked
        /// already holds the state after the click: checked sends 0 to HideShowVariable, and
        /// unchecked sends 1.
        /// </summary>
        void OnClickVarLinesMenuItem(object sender, RoutedEventArgs e)
        {
            if (!bIsCreated) return;

            ToolMenuItem toolMenuItem = (ToolMenuItem)sender;
            short iVar = Convert.ToInt16(toolMenuItem.Tag);

            if ((bool)toolMenuItem.IsChecked)
            {
                _plot.HideShowVariable(iVar, 0);
                
            }
            else
            {
                _plot.HideShowVariable(iVar, 1); 
            }
            // When the title equals the EstvsExp resource, both axes get the same limits from
            // mDXMinLimitU and mDXMaxLimitU. Because flipping only swaps which index is explicit
            // and which is implicit, both axes end up on one scale either way.
            if (_plot.Title.Equals(WpfPLRegressionResources.EstvsExp))
            {
                //Explicit variable
                short indexX = _plot.Flipped ? (short)1 : (short)0;
                _plot.SetAxisRange(indexX, mDXMinLimitU.DLimit, mDXMaxLimitU.DLimit);
                //Implicit variable
                short indexY = _plot.Flipped ? (short)0 : (short)1;
                _plot.SetAxisRange(indexY, mDXMinLimitU.DLimit, mDXMaxLimitU.DLimit);
            }

        }
        /// <summary>
        /// Clears the menu and adds one checkable item per variable, from index 0 up to nvariables
        /// - 1, so an old item and its handler never survive a rebuild. Line breaks are removed
        /// from each header, and clicks keep the menu open only when there is more than one
        /// variable.
        /// </summary>
        private void CreateVarLinesMenu()
        {
           
            VarLinesMenu.Items.Clear();
            short nVar = _plot.nvariables;
            int iVar;
            short iHidden=0;
            for (iVar = 0; iVar < nVar; iVar++)
            {
                string variableDescription = _plot.GetVariableLineState((short)iVar, ref iHidden);
                ToolMenuItem toolMenuItem = new ToolMenuItem()
                {
                    Header = variableDescription.Replace("\r", string.Empty).Replace("\n", string.Empty),
                    IsCheckable = true,
                    StaysOpenOnClick = nVar > 1,
                    Tag = iVar.ToString()
                };

                // An item starts checked when GetVariableLineState reports iHidden as 1, and
                // unchecked for any other value.
                if (iHidden == 1)
                {
                    toolMenuItem.IsChecked = true;
                }
                else
                {
                    toolMenuItem.IsChecked = false;
                }

                // The handler reads the Tag set above to recover the variable index.
                toolMenuItem.Click += OnClickVarLinesMenuItem;
                VarLinesMenu.Items.Add(toolMenuItem);
            }
        }
        #endregion

        #endregion



    }
}
