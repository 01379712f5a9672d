/*
 * Event handlers and setup routines for a ribbon tab that edits how the hosted `_plot` control
 * draws axis ranges, annotation text, the selected variable line, axis label fonts and axis
 * scales. Each sub-tab follows the same pattern. An Initialize routine clears that tab's init
 * flag, reads the current attributes from `_plot` into the ribbon controls, then sets the flag
 * again. Control events then call a SetChange routine, which reads every control back, writes the
 * combined attributes to `_plot`, and gives keyboard focus back to the plot. Nearly every handler
 * first returns when `bIsCreated` is false. The axis-range handlers also share the cached limit
 * fields `mdXaxisMinU`, `mdXaxisMaxU`, `mdYaxisMinU` and `mdYaxisMaxU`.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Forms;
using Infragistics.Windows.DataPresenter;
using Infragistics.Windows.Editors;
using Infragistics.Windows.Ribbon;
using Infragistics.Windows.Ribbon.Events;
using System.Runtime.InteropServices;




namespace BelneLia.LanroVex.Modules.ApwnApplication
{
    /// <summary>
    /// Interaction logic for PlotFormatRibbon.xaml
    /// </summary>
    public partial class PlotFormatRibbon : RibbonTabItem
    {
        #region Axis tab Events
        /// <summary>
        /// Commits the typed X minimum when the box loses focus. A value is accepted only if it is
        /// below the cached X maximum. Either way the cached range is pushed to the plot and
        /// written back into the box, so rejected or unparsable input reverts to the last accepted
        /// minimum.
        /// </summary>
        private void XAxisMinTextEditBoxU_LostFocus(object sender, RoutedEventArgs e)
        {

            // Nothing runs unless the ribbon is created or `bfOrgnlAxisValues` is set, and both
            // conditions must be false to bail out.
            if (!(bIsCreated || bfOrgnlAxisValues))
            {
                return;
            }

           
            // A focus loss with no range edit leaves the plot and the box untouched.
            if (!bXAxisRangeModified)
            {
                return;
            }
            string sMinRangeMax;
            sMinRangeMax = XAxisMinTextEditBoxU.DisplayText.ToString();

            try
            {
                double dLim;

                dLim = System.Convert.ToDouble(sMinRangeMax);

                // Strictly less than: entering a value equal to the current maximum is rejected,
                // which keeps min < max for the range sent to the plot.
                if (dLim < mdXaxisMaxU)
                {

                    mdXaxisMinU = dLim;
                }

            }

            catch (System.FormatException)
            {

            }
            catch (System.OverflowException)
            {

            }
            float fMin;
            try
            {
                // Plot events are suppressed while the range is written, so the plot's own change
                // notifications do not re-enter the ribbon.
                _plot.EnableFireEvent(false);

                short i, iMult;
                // `Flipped` converts to 0 when false and 1 when true, so the X axis is index 0
                // normally and index 1 when the plot is flipped. The Y handlers pick the opposite
                // index.
                i = Convert.ToInt16(_plot.Flipped);
                // The multiplier is a power-of-ten exponent. Displayed limits are divided by
                // 10^iMult before being sent; for example, iMult = 3 with a box value of 5000
                // sends 5.
                iMult = _plot.GetMultiplier(i);
                // Both ends are always re-sent, even when only the minimum changed or the input
                // was rejected.
                _plot.SetAxisRangeR(i, mdXaxisMinU / Math.Pow(10, iMult), mdXaxisMaxU / Math.Pow(10, iMult), 0);

                (_plot).EnableFireEvent(true);
            }
            catch (System.Runtime.InteropServices.InvalidComObjectException)
            {
                // If the COM object behind the plot is no longer valid, the method stops before
                // the limit control and the text box are refreshed.
                return;
            }

            //Update the ctrl fields

            mDXMinLimitU.DLimit = mdXaxisMinU;

            // Narrowing to float rounds the redisplayed text; for example, 0.1234567891 is shown
            // as 0.1234568 while the double field keeps full precision.
            fMin = (float)mdXaxisMinU;
            XAxisMinTextEditBoxU.Text = fMin.ToString();

        }

        /// <summary>
        /// Mirror of the X minimum handler for the maximum: a value is accepted only if it is
        /// strictly greater than the cached X minimum, and rejected input reverts to the previous
        /// maximum.
        /// </summary>
        private void XAxisMaxTextEditBoxU_LostFocus(object sender, RoutedEventArgs e)
        {

            // Same creation gate as the other range handlers.
            if (!(bIsCreated || bfOrgnlAxisValues))
            {
                return;
            }

            // Only acts when the X range was marked as edited.
            if (!bXAxisRangeModified)
            {
                return;
            }
            string sMaxRangeMax;
            sMaxRangeMax = XAxisMaxTextEditBoxU.DisplayText.ToString();

            try
            {
                double dLim;

                // Parse failures are swallowed, leaving `mdXaxisMaxU` as it was.
                dLim = System.Convert.ToDouble(sMaxRangeMax);

                // Strictly greater than the minimum, so an equal value is discarded.
                if (dLim > mdXaxisMinU)
                {

                    mdXaxisMaxU = dLim;
                }

            }

            catch (System.FormatException)
            {

            }
            catch (System.OverflowException)
            {

            }
            float fMax;
            try
            {
                _plot.EnableFireEvent(false);
                short i, iMult;
                // Same axis selection as for the X minimum: index 0 unless flipped.
                i = Convert.ToInt16(_plot.Flipped);
                iMult = _plot.GetMultiplier(i);
                // The cached min and max are scaled down by the same power of ten before being
                // sent to the plot.
                _plot.SetAxisRangeR(i, mdXaxisMinU / Math.Pow(10, iMult), mdXaxisMaxU / Math.Pow(10, iMult), 0);

                (_plot).EnableFireEvent(true);
            }
            catch (System.Runtime.InteropServices.InvalidComObjectException)
            {
                // An invalid COM object skips the refresh of the limit control and the box text.
                return;
            }

            //Update the ctrl fields

            mDXMaxLimitU.DLimit = mdXaxisMaxU;

            // Redisplays the accepted or retained maximum at float precision.
            fMax = (float)mdXaxisMaxU;
            XAxisMaxTextEditBoxU.Text = fMax.ToString();

        }

        /// <summary>
        /// Y-axis counterpart of the X minimum handler. Unlike the X version, the plot is only
        /// updated while `IsFocusFlag` is true. The limit control and the box are refreshed either
        /// way.
        /// </summary>
        private void YAxisMinTextEditBoxU_LostFocus(object sender, RoutedEventArgs e)
        {
            // Creation gate shared with the other range handlers.
            if (!(bIsCreated || bfOrgnlAxisValues))
            {
                return;
            }

            
            // Uses the Y edit flag rather than the X one.
            if (!bYAxisRangeModified)
            {
                return;
            }
            string sMinRangeMax;
            sMinRangeMax = YAxisMinTextEditBoxU.DisplayText.ToString();

            try
            {
                double dLim;

                // Parse errors are ignored and keep the previous minimum.
                dLim = System.Convert.ToDouble(sMinRangeMax);

                // A new minimum must stay strictly below the cached Y maximum.
                if (dLim < mdYaxisMaxU)
                {

                    mdYaxisMinU = dLim;
                }

            }

            catch (System.FormatException)
            {

            }
            catch (System.OverflowException)
            {

            }
            float fMin;
            try
            {
                // When `IsFocusFlag` is false, the cached value still changes and is shown in the
                // box, but the plot's axis is left untouched.
                if (IsFocusFlag == true)
                {
                    _plot.EnableFireEvent(false);
                    short i, iMult;

                    // The Y axis index is the inverse of `Flipped`: 1 normally, 0 when flipped.
                    if (!_plot.Flipped)
                        i = 1;
                    else
                        i = 0;

                    // The multiplier is looked up for the chosen Y axis index, not the X one.
                    iMult = _plot.GetMultiplier(i);

                    // Sends both Y ends divided by 10^iMult.
                    _plot.SetAxisRangeR(i, mdYaxisMinU / Math.Pow(10, iMult), mdYaxisMaxU / Math.Pow(10, iMult), 0);

                    (_plot).EnableFireEvent(true);

                }
            }
            catch (System.Runtime.InteropServices.InvalidComObjectException)
            {
                // An invalid COM object ends the handler before any display refresh.
                return;
            }

            //Update the ctrl fields
            mDYMinLimitU.DLimit = mdYaxisMinU;

            // Float narrowing only affects the text shown, not `mdYaxisMinU`.
            fMin = (float)mdYaxisMinU;
            YAxisMinTextEditBoxU.Text = fMin.ToString();

        }

        /// <summary>
        /// Y maximum counterpart: a value is accepted only if it exceeds the cached Y minimum. The
        /// plot is written only while `IsFocusFlag` is true. This handler then sets `IsFocusFlag`
        /// to true at its end.
        /// </summary>
        private void YAxisMaxTextEditBoxU_LostFocus(object sender, RoutedEventArgs e)
        {

            // Same creation gate as the other range handlers.
            if (!(bIsCreated || bfOrgnlAxisValues))
            {
                return;
            }



            // Only runs when the Y range was marked as edited.
            if (!bYAxisRangeModified)
            {
                return;
            }
            string sMaxRangeMax;
            sMaxRangeMax = YAxisMaxTextEditBoxU.DisplayText.ToString();

            try
            {
                double dLim;

                // Unparsable or overflowing text leaves the maximum unchanged.
                dLim = System.Convert.ToDouble(sMaxRangeMax);

                // Strictly greater than the minimum, so min < max holds for the values sent.
                if (dLim > mdYaxisMinU)
                {

                    mdYaxisMaxU = dLim;
                }

            }

            catch (System.FormatException)
            {

            }
            catch (System.OverflowException)
            {

            }
            float fMax;
            try
            {
                // The plot update is gated by the same flag that this method re-arms at its end.
                if (IsFocusFlag == true)
                {
                    _plot.EnableFireEvent(false);
                    short i, iMult;
                    // Y uses index 1 normally and 0 when the plot is flipped.
                    if (!_plot.Flipped)
                        i = 1;
                    else
                        i = 0;
                    // Scaling is by the Y axis's own multiplier.
                    iMult = _plot.GetMultiplier(i);
                    _plot.SetAxisRangeR(i, mdYaxisMinU / Math.Pow(10, iMult), mdYaxisMaxU / Math.Pow(10, iMult), 0);

                    (_plot).EnableFireEvent(true);
                }
            }
            catch (System.Runtime.InteropServices.InvalidComObjectException)
            {
                // Returning here also skips setting `IsFocusFlag` at the end of the method.
                return;
            }

            //Update the ctrl fields
            mDYMaxLimitU.DLimit = mdYaxisMaxU;
            // Redisplays the maximum at float precision.
            fMax = (float)mdYaxisMaxU;
            YAxisMaxTextEditBoxU.Text = fMax.ToString();
            // Reached only on the normal path, so later Y edits write to the plot again.
            IsFocusFlag = true;

        }

        // the event is called when the Y-Axis map button clicked.

        private void btnYAxisMapU_Click(object sender, RoutedEventArgs e)
        {
            // Ignores clicks before the ribbon is created.
            if (!bIsCreated)
                return;

            // Shows the plot's Y-axis map dialog, then calls `ReseAllYtAxis` once it returns.
            _plot.AddYAxisMapDialog();
            ReseAllYtAxis();
            // when the yaxishap dialog is open the main window's focus will lost.
            (_plot as System.Windows.Forms.Control).Focus();
        }
        #endregion

       

        #region "Annotation Tab Functions"

        /// <summary>
        /// Loads the selected annotation's font, size, style bits, colour, direction, alignment,
        /// attachment and arrow into the annotation tab. `isTextTabInit` is held false while
        /// controls are set, so their change events do not write half-loaded values back through
        /// `SetChangeForAnnoText`.
        /// </summary>
        void InitializedAnnoTab()
        {

            String sFont;
            short iHeight, iStyle, iColor, iDirxxx, iAlign, iAttach, iArrow;

            iHeight = iStyle = iColor = iDirxxx = iAlign = iAttach = iArrow = 0;
            sFont = "";
            // The attributes come back through the ref parameters, and the font name is the return
            // value.
            sFont = _plot.GetSelAnnoAttributes(ref iHeight, ref iStyle, ref iColor, ref iDirxxx, ref iAlign, ref iAttach, ref iArrow);

            // Colour and direction have no direct control here. They are kept in fields that
            // `SetChangeForAnnoText` reads.
            miTextFontColor = iColor;
            miTextDirection = iDirxxx;

            isTextTabInit = false;

            //the style bit is { bold, italic, underline } = { 2, 1, 4 } 
            short iT;


            // Example: a style of 6 has bits 2 and 4 set, so Bold and Underscore are checked and
            // Italic is not.
            iT = Convert.ToInt16(iStyle & 2);

            if (iT != 0)
            {
                BoldAnno.IsChecked = true;
            }
            else
            {
                BoldAnno.IsChecked = false;
            }

            iT = Convert.ToInt16(iStyle & 1);

            if (iT != 0)
            {

                ItalicAnno.IsChecked = true;
            }
            else
            {
                ItalicAnno.IsChecked = false;
            }

            iT = Convert.ToInt16(iStyle & 4);

            if (iT != 0)
            {
                UnderscoreAnno.IsChecked = true;
            }
            else
            {
                UnderscoreAnno.IsChecked = false;
            }

            // Clamps the size into the range the size combo supports. For example, a reported
            // height of 4 becomes `ifontSizeMin6`, and 40 becomes `ifontSizeMax30`.
            if (iHeight < ifontSizeMin6)
                iHeight = ifontSizeMin6;


            if (iHeight > ifontSizeMax30)
                iHeight = ifontSizeMax30;

            // `iAnnoFontSize` is the fallback size used when the size box is later empty or
            // unparsable.
            iAnnoFontSize = iHeight;

            // Only fonts present in `fontList` are shown as-is.
            if (fontList.IndexOf(sFont) >= 0)
            {
                TextFontListCombo.Text = sFont;
            }
            else
            {
                // An unknown font falls back to Tahoma. The plot is updated at once, together with
                // the clamped height, so the plot and the combo agree.
                String sDefault = "Tahoma";
                TextFontListCombo.Value = sDefault;
                _plot.SetSelAnnoAttributes(sDefault, iHeight, iStyle, iColor, iDirxxx, iAlign, iAttach, iArrow);
            }
            TextFontSizeCombo.Text = iHeight.ToString();
            AlignmentCombo.Value = iAlign;
            AttachmentCombo.Value = iAttach;
            ArrowCombo.Value = iArrow;
            // Attachment 0 hides the arrow label and combo. Any other attachment value shows them.
            // `AttachmentCombo_SelectedItemChanged` applies the same rule.
            if (iAttach == 0)
            {
                lblArrow.Visibility = System.Windows.Visibility.Hidden;
                ArrowCombo.Visibility = System.Windows.Visibility.Hidden;
            }
            else
            {
                lblArrow.Visibility = System.Windows.Visibility.Visible;
                ArrowCombo.Visibility = System.Windows.Visibility.Visible;
            }

            // Colour picker state is loaded last, then the flag re-enables change handling.
            SetTextColorPicker();
            isTextTabInit = true;
        }
       

       
        /// <summary>
        /// Rebuilds the full annotation attribute set from the tab's controls and cached fields,
        /// and sends it to the plot in one `SetSelAnnoAttributes` call. Every annotation control
        /// handler funnels into this method.
        /// </summary>
        void SetChangeForAnnoText()
        {
            String sFont;
            int iH;
            int iAttr = 0;
            short iCol, iDir, iAlign, iAttach, iArrow;
            sFont = TextFontListCombo.Value.ToString();
            String sH;
            sH = TextFontSizeCombo.DisplayText;
            // An empty size box is refilled with the last loaded size before parsing.
            if (sH == string.Empty)
            {
                TextFontSizeCombo.Text = iAnnoFontSize.ToString();
                sH = iAnnoFontSize.ToString();
            }

            try
            {
                // Invalid or overflowing text falls back to `iAnnoFontSize` rather than aborting.
                iH = System.Convert.ToInt32(sH);
            }
            catch (System.FormatException)
            {
                iH = iAnnoFontSize;
            }
            catch (System.OverflowException)
            {
                iH = iAnnoFontSize;
            }
            // Rebuilds the style mask with the same bit values `InitializedAnnoTab` decodes. For
            // example, Bold plus Italic gives 3.
            if (BoldAnno.IsChecked == true)
                iAttr = iAttr | 2;
            if (ItalicAnno.IsChecked == true)
                iAttr = iAttr | 1;
            if (UnderscoreAnno.IsChecked == true)
                iAttr = iAttr | 4;

            // Colour and direction come from fields, set by the picker and the direction buttons.
            iCol = miTextFontColor;
            iDir = miTextDirection;
            // The combo values are parsed through their string form into shorts.
            iAlign = System.Convert.ToInt16(AlignmentCombo.Value.ToString());
            iAttach = System.Convert.ToInt16(AttachmentCombo.Value.ToString());
            iArrow = System.Convert.ToInt16(ArrowCombo.Value.ToString());

            // The size and style are narrowed to short for the plot call.
            _plot.SetSelAnnoAttributes(sFont, (short)iH, (short)iAttr, (short)iCol, (short)iDir, (short)iAlign, (short)iAttach, (short)iArrow);

            (_plot as System.Windows.Forms.Control).Focus();


        }

        #region "Text attributes"
        /// <summary>
        /// Font choice change, applied only after the ribbon exists and the tab has finished
        /// loading.
        /// </summary>
        private void TextFontListCombo_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (!bIsCreated)
                return;

            if (isTextTabInit == true)
                SetChangeForAnnoText();
        }

        /// <summary>
        /// Size combo change, with the same creation and init guards.
        /// </summary>
        private void TextFontSizeCombo_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (!bIsCreated)
                return;

            if (isTextTabInit == true)
                SetChangeForAnnoText();
        }

        /// <summary>
        /// The toggle state is read back inside `SetChangeForAnnoText`, so every style button only
        /// triggers a full resend.
        /// </summary>
        private void BoldAnno_Click(object sender, RoutedEventArgs e)
        {
            if (!bIsCreated)
                return;

            if (isTextTabInit == true)
                SetChangeForAnnoText();
        }

        /// <summary>
        /// Italic toggle, with the same guards and full resend.
        /// </summary>
        private void ItalicAnno_Click(object sender, RoutedEventArgs e)
        {
            if (!bIsCreated)
                return;

            if (isTextTabInit == true)
                SetChangeForAnnoText();
        }

        /// <summary>
        /// Underscore toggle, with the same guards and full resend.
        /// </summary>
        private void UnderscoreAnno_Click(object sender, RoutedEventArgs e)
        {
            if (!bIsCreated)
                return;

            if (isTextTabInit == true)
                SetChangeForAnnoText();
        }

        #endregion

        #region "Alignment , Direction and attachment "
        /// <summary>
        /// Alignment change, routed through the common resend.
        /// </summary>
        private void AlignmentCombo_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (!bIsCreated)
                return;

            if (isTextTabInit == true)
                SetChangeForAnnoText();
        }

        /// <summary>
        /// The direction buttons store a fixed direction value in `miTextDirection`, then resend:
        /// left 180, right 0, up 90, down 270.
        /// </summary>
        private void DirArrowLeft_Click(object sender, RoutedEventArgs e)
        {
            if (!bIsCreated)
                return;

            if (isTextTabInit == true)
            {
                miTextDirection = 180;           
                SetChangeForAnnoText();
                
            }
        }
        /// <summary>
        /// Stores direction 0, then resends.
        /// </summary>
        private void DirArrowRight_Click(object sender, RoutedEventArgs e)
        {
            if (!bIsCreated)
                return;

            if (isTextTabInit == true)
            {
                miTextDirection = 0;               
                SetChangeForAnnoText();                
            }
        }
        /// <summary>
        /// Stores direction 90, then resends.
        /// </summary>
        private void DirArrowUp_Click(object sender, RoutedEventArgs e)
        {
            if (!bIsCreated)
                return;

            if (isTextTabInit == true)
            {
                miTextDirection = 90;               
                SetChangeForAnnoText();               
            }
        }
        /// <summary>
        /// Stores direction 270, then resends.
        /// </summary>
        private void DirArrowDown_Click(object sender, RoutedEventArgs e)
        {
            if (!bIsCreated)
                return;

            if (isTextTabInit == true)
            {
                miTextDirection = 270;                
                SetChangeForAnnoText();                
            }
        }
        /// <summary>
        /// Toggles the arrow controls with the same zero/non-zero attachment rule used at load
        /// time, then resends all attributes.
        /// </summary>
        private void AttachmentCombo_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (!bIsCreated)
                return;

            if (isTextTabInit == true)
            {
                if (Convert.ToInt16(AttachmentCombo.Value.ToString()) == 0)
                {
                    lblArrow.Visibility = System.Windows.Visibility.Hidden;
                    ArrowCombo.Visibility = System.Windows.Visibility.Hidden;
                }
                else
                {
                    lblArrow.Visibility = System.Windows.Visibility.Visible;
                    ArrowCombo.Visibility = System.Windows.Visibility.Visible;
                }
                SetChangeForAnnoText();
            }
        }
        /// <summary>
        /// Arrow style change, routed through the common resend.
        /// </summary>
        private void ArrowCombo_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {

            if (!bIsCreated)
                return;

            if (isTextTabInit == true)
                SetChangeForAnnoText();

        }


       

       
        #endregion

        #endregion

        #region "VariableLine Tab Functions"

        /// <summary>
        /// Loads the selected variable line's display mode, colour, width, style and marker
        /// settings into the variable line tab. The Hide checkbox is reset to unchecked.
        /// `isVarLineTabInit` blocks resends while the spin controls are being set.
        /// </summary>
        void InitializedVarLineTab()
        {
            isVarLineTabInit = false;

            // The plot-wide display type is the default.
            int iSel = _plot.DisplayType;

            nVarLineGrid1.Visibility = System.Windows.Visibility.Visible;
            VarLinePreview.Visibility = System.Windows.Visibility.Visible;
            HideVarLineCheckBox.Visibility = System.Windows.Visibility.Visible;
            HideVarLineCheckBox.IsChecked = false;

            short iLocalDisplay = -1;
            short iSelectedVar = -1;

            // A per-variable display setting overrides the default only when a variable is
            // selected (index >= 0) and that variable reports a local value >= 0.
            _plot.GetIndexSelVarLine(ref iSelectedVar);
            if (iSelectedVar >= 0)
                _plot.GetVarLocalAttribute(iSelectedVar, ref iLocalDisplay);
            if (iLocalDisplay >= 0)
                iSel = iLocalDisplay;
            DisplayListComboVarLine.Value = iSel;

            //initialize
            short iLineCol, iLineWdh, iLineStyle, iLineMarker, iSizeMarker, iIntervalMarker;
            iLineCol = iLineWdh = iLineStyle = iLineMarker = iSizeMarker = iIntervalMarker = 0;
            _plot.GetVarLineInfo(ref iLineCol, ref iLineWdh, ref iLineStyle, ref iLineMarker, ref iSizeMarker, ref iIntervalMarker);
            miLineColor = iLineCol;
            // A negative colour index is replaced by 0.
            if (miLineColor < 0)
                miLineColor = 0;
            miLineWidth = iLineWdh;
            miLineStyle = iLineStyle;

            // The marker is stored one lower than the plot reports, and `SetChangeForVarLine` adds
            // the 1 back. For example, plot marker 3 becomes field 2 and is sent back as 3.
            miLineMarker = (short)(iLineMarker - 1);
            SizeMarkerSpinL.Value = iSizeMarker;
            IntervalMarkerSpinL.Value = iIntervalMarker;

            // The picker, preview and marker enablement are refreshed from the fields just set.
            SetLineMarkerPicker();
            UpdateLinePreview();
            EnableDisableLineMarkerSettings();
            isVarLineTabInit = true;
        }

        /// <summary>
        /// Reads the marker size and interval spins, and sends the line settings to the plot only
        /// when both are positive. The preview is refreshed and focus is returned in every case.
        /// </summary>
        void SetChangeForVarLine()
        {
            if (isVarLineTabInit == false)
                return;

            //switch to textbox containing value
            string s = SizeMarkerSpinL.DisplayText;
            short iS = 0;
            try
            {
                // Any parse failure becomes 0. That blocks the send below, since both values must
                // be above 0.
                iS = System.Convert.ToInt16(s);
            }
            catch
            {
                iS = 0;
            }
            s = IntervalMarkerSpinL.DisplayText;

            short iI = 0;
            try
            {
                iI = System.Convert.ToInt16(s);
            }
            catch
            {
                iI = 0;
            }

            if ((iI > 0) && (iS > 0))
            {
                // Display mode 0 sends marker 0, and mode 1 sends width 0. Other modes send both
                // the stored marker and the stored width.
                int iSel = Convert.ToInt16(DisplayListComboVarLine.Value.ToString());
                short iMarker = (short)(miLineMarker + 1);
                short iWidth = miLineWidth;
                if (iSel == 0)
                    iMarker = 0;
                else if (iSel == 1)
                    iWidth = 0;

                _plot.SetVarLineInfo(miLineColor, iWidth, miLineStyle, iMarker, iS, iI);
            }
            // Runs even when the spins held invalid values and nothing was sent.
            UpdateLinePreview();
            //Return the focus so as display per Spec and also for the messages.
            (_plot as System.Windows.Forms.Control).Focus();
        }

        #region "Other events"

        /// <summary>
        /// Spin changes resend only once the ribbon exists. `SetChangeForVarLine` applies its own
        /// init guard.
        /// </summary>
        private void SizeMarkerSpinL_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (!bIsCreated)
                return;
            SetChangeForVarLine();
        }

        /// <summary>
        /// Same resend path as the size spin.
        /// </summary>
        private void IntervalMarkerSpinL_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (!bIsCreated)
                return;

            SetChangeForVarLine();
        }
        #endregion

        /// <summary>
        /// Hides the selected variable when checked (flag 1) and shows it when unchecked (flag 0).
        /// Only the hide path also calls `FormatGroupVisualization(0, false)` and refocuses the
        /// plot.
        /// </summary>
        private void HideVarLineCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            if (!bIsCreated)
                return;

            if (!isVarLineTabInit)
                return;

            short iSel = 0;
            _plot.GetIndexSelVarLine(ref iSel);

            if (HideVarLineCheckBox.IsChecked == true)
            {
                _plot.HideShowVariable(iSel, 1);
                FormatGroupVisualization(0, false);
                ((System.Windows.Forms.Control)_plot).Focus();
            }
            else
                _plot.HideShowVariable(iSel, 0);
        }
        #endregion

        #region "AxisLabels Tab Functions"
        /// <summary>
        /// Loads the axis label font into the label tab. Font slot 1 is used for labels and slot 2
        /// for axis scales. The Hide checkbox is reset to unchecked, and `isdAxisLabelTabInit`
        /// guards against resends during loading.
        /// </summary>
        void InitializedAxisLabelTab(bool bY)
        {

            isdAxisLabelTabInit = false;

            HideAxisLabelCheckBox.Visibility = System.Windows.Visibility.Visible;
            HideAxisLabelCheckBox.IsChecked =false;

            short iCurLabel, iHeight, iStyle, iColor;
            string sLabelFont;
            iCurLabel = 1;
            iHeight = iStyle = iColor = 0;
            sLabelFont = "";
            sLabelFont = _plot.GetFont(iCurLabel, ref iHeight, ref iStyle);

            short iT;
            // Decodes the style mask with the same bit layout as the annotation tab.
            iT = Convert.ToInt16(iStyle & 2);

            if (iT != 0)
            {
                AxisLabelBoldBtn.IsChecked = true;
            }
            else
            {
                AxisLabelBoldBtn.IsChecked = false;
            }

            iT = Convert.ToInt16(iStyle & 1);

            if (iT != 0)
            {

                AxisLabelItalicBtn.IsChecked = true;
            }
            else
            {
                AxisLabelItalicBtn.IsChecked = false;
            }

            iT = Convert.ToInt16(iStyle & 4);

            if (iT != 0)
            {
                AxisLabelUnderscoreBtn.IsChecked = true;
            }
            else
            {
                AxisLabelUnderscoreBtn.IsChecked = false;
            }
            // Clamps the label size into the min/max font size range before showing it.
            if (iHeight < ifontSizeMin6)
                iHeight = ifontSizeMin6;


            if (iHeight > ifontSizeMax30)
                iHeight = ifontSizeMax30;

            AxisLabelFontSizeCombo.Text = iHeight.ToString();

            if (fontList.IndexOf(sLabelFont) >= 0)
            {
                AxisLabelFontListCombo.Text = sLabelFont;
            }
            else
            {
                // An unknown font falls back to Tahoma, and slot 1 of the plot is rewritten with
                // the clamped size and original style.
                String sDefault = "Tahoma";
                AxisLabelFontListCombo.Text = sDefault;
                _plot.SetFont(iCurLabel, sDefault, iHeight, (short)iStyle);
            }

            // The label colour index is read from the plot and shown through the picker.
            miAxisLabelColor = _plot.GetLabelColorIndex();
            SetAxisLabelColorPicker();
            isdAxisLabelTabInit = true;

        }

        /// <summary>
        /// Sends the label tab's font, size, style and colour to the plot. A size that does not
        /// parse as an integer aborts the whole update, colour included.
        /// </summary>
        void SetChangesForAxisLabel()
        {

            if (isdAxisLabelTabInit == false)
                return;

            short iCurLabel = 1;
            // The font name is taken from the combo's display text, not its selected value.
            string sLabelFont = AxisLabelFontListCombo.DisplayText;
            int iLabelSize;
            try
            {
                iLabelSize = System.Convert.ToInt32(AxisLabelFontSizeCombo.DisplayText);
            }
            catch (System.FormatException)
            {
                return;
            }
            catch (System.OverflowException)
            {
                return;
            }
            int iLabelAttrib = 0;

            // Same style bits as the other tabs: bold 2, italic 1, underline 4.
            if (AxisLabelBoldBtn.IsChecked == true)
                iLabelAttrib = iLabelAttrib | 2;
            if (AxisLabelItalicBtn.IsChecked == true)
                iLabelAttrib = iLabelAttrib | 1;
            if (AxisLabelUnderscoreBtn.IsChecked == true)
                iLabelAttrib = iLabelAttrib | 4;

            // The font is applied to slot 1 before the label colour.
            _plot.SetFont(iCurLabel, sLabelFont, (short)iLabelSize, (short)iLabelAttrib);
            _plot.SetLabelColorIndex(miAxisLabelColor);
            (_plot as System.Windows.Forms.Control).Focus();
        }

        #region "X and Y Axis Label formatting"
        /// <summary>
        /// All label font controls call `SetChangesForAxisLabel`, which checks the init flag
        /// itself.
        /// </summary>
        private void AxisLabelFontListCombo_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (!bIsCreated)
                return;

            SetChangesForAxisLabel();
        }

        /// <summary>
        /// Size changes apply only if the display text is a valid integer.
        /// </summary>
        private void AxisLabelFontSizeCombo_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (!bIsCreated)
                return;

            SetChangesForAxisLabel();
        }

        /// <summary>
        /// Bold toggle resends the full label font.
        /// </summary>
        private void AxisLabelBoldBtn_Click(object sender, RoutedEventArgs e)
        {
            if (!bIsCreated)
                return;

            SetChangesForAxisLabel();
        }

        /// <summary>
        /// Italic toggle resends the full label font.
        /// </summary>
        private void AxisLabelItalicBtn_Click(object sender, RoutedEventArgs e)
        {
            if (!bIsCreated)
                return;

            SetChangesForAxisLabel();
        }

        /// <summary>
        /// Underscore toggle resends the full label font.
        /// </summary>
        private void AxisLabelUnderscoreBtn_Click(object sender, RoutedEventArgs e)
        {
            if (!bIsCreated)
                return;

            SetChangesForAxisLabel();
        }

        #endregion


        #region "Other events"

        /// <summary>
        /// Hides the selected label with flag 1 when checked, or shows it with flag 0 when
        /// unchecked. As with the variable line checkbox, only hiding also updates the group
        /// visualization and refocuses the plot.
        /// </summary>
        private void HideAxisLabelCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            if (!bIsCreated)
                return;

            if (!isdAxisLabelTabInit)
                return;

            short iSel = 0;
            _plot.GetIndexSelLabel(ref iSel);

            if (HideAxisLabelCheckBox.IsChecked == true)
            {
                _plot.HideShowLabel(iSel, 1);
                FormatGroupVisualization(0, false);
                ((System.Windows.Forms.Control)_plot).Focus();
            }
            else
                _plot.HideShowLabel(iSel, 0);
        }
        #endregion

        #endregion

        #region "AxisScale Tab Functions"
        /// <summary>
        /// Loads the axis scale font (slot 2), the selected axis's scale type, reverse flag and
        /// colour, and the edit fields. It also turns on grid locking. `isAxisScaleTabInit` stays
        /// false so that setting `AxisScaleCombo` here does not reach `SetAxisScale`.
        /// </summary>
        void InitializeAxisScaleTab(bool bY)
        {
            isAxisScaleTabInit = false;

            short iCurAxis, iHeight, iStyle, iColor;
            string sAxisFont;
            iCurAxis = 2;
            iHeight = iStyle = iColor = 0;
            sAxisFont = "";
            sAxisFont = _plot.GetFont(iCurAxis, ref iHeight, ref iStyle);

            short iT;
            iT = Convert.ToInt16(iStyle & 2);

            if (iT != 0)
            {
                AxisScaleBoldBtn.IsChecked = true;
            }
            else
            {
                AxisScaleBoldBtn.IsChecked = false;
            }

            iT = Convert.ToInt16(iStyle & 1);

            if (iT != 0)
            {

                AxisScaleItalicBtn.IsChecked = true;
            }
            else
            {
                AxisScaleItalicBtn.IsChecked = false;
            }

            iT = Convert.ToInt16(iStyle & 4);

            if (iT != 0)
            {
                AxisScaleIUnderscoreBtn.IsChecked = true;
            }
            else
            {
                AxisScaleIUnderscoreBtn.IsChecked = false;
            }

            if (iHeight < ifontSizeMin6)
                iHeight = ifontSizeMin6;


            if (iHeight > ifontSizeMax30)
                iHeight = ifontSizeMax30;

            AxisScaleFontSizeCombo.Text = iHeight.ToString();

            if (fontList.IndexOf(sAxisFont) >= 0)
            {
                AxisScaleFontListCombo.Text = sAxisFont;
            }
            else
            {
                String sDefault = "Tahoma";
                AxisScaleFontListCombo.Text = sDefault;
                // An unknown scale font falls back to Tahoma, written back to slot 2.
                _plot.SetFont(iCurAxis, sDefault, iHeight, (short)iStyle);
            }


            //Setting the Axis Scale details
            short i, iScale;
            i = 0;
            // The selected axis region decides which axis's scale and reset state are shown.
            _plot.GetIndexSelAxisScaleRgn(ref i);

            iScale = _plot.GetScale(i);
            AxisScaleCombo.Value = iScale;
            SetEnableGridInterval(iScale);
            SetEnableDisableResetAxisScaleBtn(i);

            // Scale type 4 locks the combo and shows the fixed text "RRSB" in place of a
            // selectable value.
            if (iScale == 4)
            {
                AxisScaleCombo.IsEnabled = false;
                AxisScaleCombo.Text = "RRSB";
            }
            else
                AxisScaleCombo.IsEnabled = true;


            //set checkbox of DescendVar
            if (_plot.GetSelAxisScaleReverse() != 0)
            {
                AxisScaleVarDescendsCheckBox.IsChecked = true;
            }
            else
            {
                AxisScaleVarDescendsCheckBox.IsChecked = false;
            }

            // Lock on Grid set
            AxisScaleLockCheckBox.IsChecked = true;
            // Every initialization checks Lock and sets grid locking on the plot to 1, whatever it
            // was before.
            _plot.SetSelAxisScaleLockGrid(1);

            miAxisScaleColor = _plot.GetAxisColorIndex();
            SetAxisScaleColorPicker();

            // Edit fields are filled last, just before the init flag is set.
            SetEditFildsForAxisScaleTab();

            isAxisScaleTabInit = true;
        }

        /// <summary>
        /// Sends the scale tab's colour and font to plot slot 2. As with labels, an invalid size
        /// aborts the update, including the colour.
        /// </summary>
        void SetChangesForAxisScale()
        {
            if (isAxisScaleTabInit == false)
                return;

            short iCurAxis = 2;
            string sAxisFont = AxisScaleFontListCombo.DisplayText;
            int iFontSize;
            try
            {
                iFontSize = System.Convert.ToInt32(AxisScaleFontSizeCombo.DisplayText);
            }
            catch (System.FormatException)
            {
                return;
            }
            catch (System.OverflowException)
            {
                return;
            }
            int iFontAttrib = 0;

            if (AxisScaleBoldBtn.IsChecked == true)
                iFontAttrib = iFontAttrib | 2;
            if (AxisScaleItalicBtn.IsChecked == true)
                iFontAttrib = iFontAttrib | 1;
            if (AxisScaleIUnderscoreBtn.IsChecked == true)
                iFontAttrib = iFontAttrib | 4;

            // The colour is applied before the font here, the reverse of the label tab.
            _plot.SetAxisColorIndex(miAxisScaleColor);
            _plot.SetFont(iCurAxis, sAxisFont, (short)iFontSize, (short)iFontAttrib);
            (_plot as System.Windows.Forms.Control).Focus();
        }

        #region "Events"
       

        #region X and Y axis edits boxes and ticks settings

        /// <summary>
        /// The font and style controls all route through `SetChangesForAxisScale`.
        /// </summary>
        private void AxisScaleFontListCombo_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (!bIsCreated)
                return;

            SetChangesForAxisScale();
        }

        /// <summary>
        /// Size changes apply only when the text parses as an integer.
        /// </summary>
        private void AxisScaleFontSizeCombo_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (!bIsCreated)
                return;

            SetChangesForAxisScale();
        }

        /// <summary>
        /// Bold toggle resends the full scale font.
        /// </summary>
        private void AxisScaleBoldBtn_Click(object sender, RoutedEventArgs e)
        {
            if (!bIsCreated)
                return;

            SetChangesForAxisScale();
        }

        /// <summary>
        /// Italic toggle resends the full scale font.
        /// </summary>
        private void AxisScaleItalicBtn_Click(object sender, RoutedEventArgs e)
        {
            if (!bIsCreated)
                return;

            SetChangesForAxisScale();
        }

        /// <summary>
        /// Underscore toggle resends the full scale font.
        /// </summary>
        private void AxisScaleIUnderscoreBtn_Click(object sender, RoutedEventArgs e)
        {
            if (!bIsCreated)
                return;

            SetChangesForAxisScale();
        }
        #endregion

        
        #region "Other events"

        /// <summary>
        /// Applies a new scale type to the selected axis region after updating which grid controls
        /// are visible. The init guard keeps the combo assignment in `InitializeAxisScaleTab` from
        /// re-applying the loaded scale.
        /// </summary>
        private void AxisScaleCombo_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (!bIsCreated)
                return;

            if (!isAxisScaleTabInit)
                return;

            short iScale = Convert.ToInt16(AxisScaleCombo.Value.ToString());
            short i = 0;

            _plot.GetIndexSelAxisScaleRgn(ref i);
            
            SetEnableGridInterval(iScale);

            _plot.SetAxisScale(i, iScale);

            (_plot as System.Windows.Forms.Control).Focus();
        }
      
        /// <summary>
        /// Only scale type 0 shows the grid interval box and its label. The lock checkbox is hidden
        /// in both branches.
        /// </summary>
        private void SetEnableGridInterval(short iScale)
        {
            if (iScale == 0)
            {
                // enable grid interval and hide lock checkbox
                GridIntervalTextEditBoxAS.Visibility = System.Windows.Visibility.Visible;
                AxisScaleLockCheckBox.Visibility = System.Windows.Visibility.Hidden;
                lblGridIntervalAS.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                GridIntervalTextEditBoxAS.Visibility = System.Windows.Visibility.Hidden;
                AxisScaleLockCheckBox.Visibility = System.Windows.Visibility.Hidden;
                lblGridIntervalAS.Visibility = System.Windows.Visibility.Hidden;
            }
        
        }


        

        /// <summary>
        /// Enables the reset button only when the plot reports high/low data for the axis and the
        /// current low range differs from the full min/max.
        /// </summary>
        void SetEnableDisableResetAxisScaleBtn(short iAxis)
        {
            double dLowMin, dLowMax, dHighMin, dHighMax, dMin, dMax;
            dLowMin = dLowMax = dHighMin = dHighMax = dMin = dMax = 0;
            bool bResult;

            bResult = _plot.GetAxisHighLows(iAxis, ref dLowMin, ref dLowMax, ref dHighMin, ref dHighMax, ref dMin, ref dMax);

            ResetAxisScaleBtn.IsEnabled = true;
            if (bResult)
            {
                // Compares at float precision, so tiny double differences count as equal. For
                // example, 0.1 and 0.10000000001 match and the button is disabled.
                if (((float)dLowMin == (float)dMin) && (float)dLowMax == (float)dMax)
                {
                    ResetAxisScaleBtn.IsEnabled = false;
                }
            }
            if (!bResult)
            {
                ResetAxisScaleBtn.IsEnabled = false;
            }

        }

        
        /// <summary>
        /// Asks the plot to refit the selected axis, reads back its high/low values, and applies
        /// the low min/max as the new range. Mode 2 is passed here, where the typed-range handlers
        /// pass 0.
        /// </summary>
        private void ResetAxisScaleBtn_Click(object sender, RoutedEventArgs e)
        {
            if (!bIsCreated)
                return;

            double dLowMin, dLowMax, dHighMin, dHighMax, dMin, dMax;
            dLowMin = dLowMax = dHighMin = dHighMax = dMin = dMax = 0;

            short i = 0;

            _plot.GetIndexSelAxisScaleRgn(ref i);
            _plot.GetSetAxisRefit(i);
            _plot.GetAxisHighLows(i, ref dLowMin, ref dLowMax, ref dHighMin, ref dHighMax, ref dMin, ref dMax);
            _plot.SetAxisRangeR(i, dLowMin, dLowMax, 2);
        }
        #endregion


        #endregion
        #endregion
    }
}
