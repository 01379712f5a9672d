/*
 * Connects the annotation, variable-line, axis-label and axis-scale ribbon tabs to the plot object
 * `_plot`, and also handles the typed Y-axis maximum. Each tab has an initializer that clears its
 * init flag, loads its controls from `_plot` getters and sets the flag again at the end. The edit
 * handlers return early while `bIsCreated` is false, and most of them also while their tab's flag
 * is false, so filling the controls does not send values back to the plot. Accepted edits go
 * through one apply method per tab, which rebuilds the whole attribute set from the controls and
 * cached fields, calls a `_plot` setter and returns focus to the plot. Font style is stored as bit
 * flags: 1 italic, 2 bold, 4 underline.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Infragistics.Windows.Editors;

namespace BelneLia.LanroVex.Modules.ApwnApplication
{
    public partial class TimePlotFormatRibbon

    {
        /// <summary>
        /// Commits the typed Y-axis maximum when the box loses focus. A value is accepted only if
        /// it parses and is greater than `mdYaxisMinU`. Otherwise the previous maximum stays and is
        /// written back into the box. For example, with a minimum of 0, typing "50" sets the
        /// maximum to 50, while typing "-5" or "abc" restores the old value.
        /// </summary>
        private void YAxisMaxTextEditBoxU_LostFocus(object sender, RoutedEventArgs e)
        {
            // Continues if either `bIsCreated` or `bfOrgnlAxisValues` is true; it stops only when
            // both are false.
            if (!bIsCreated && !bfOrgnlAxisValues)
                return;

            // Nothing is committed unless `bYAxisRangeModified` marks the range as edited.
            if (!bYAxisRangeModified)
                return;

            string str = ((TextEditorBase) YAxisMaxTextEditBoxU).DisplayText;
            double dTemp;
            try
            {
                // `FormatException` and `OverflowException` are swallowed below, so bad text
                // leaves `mdYaxisMaxU` unchanged, and the rest of the method still pushes and
                // shows that unchanged value.
                dTemp = System.Convert.ToDouble(str);
                if (dTemp > mdYaxisMinU)
                    mdYaxisMaxU = dTemp;
                
            }
            catch (FormatException)
            {
            }
            catch (OverflowException)
            {
            }

            try
            {
                // The range goes to the plot only when `IsFocusFlag` is set. The end of this
                // method sets that flag, so after the first completed pass every later call
                // pushes.
                if (IsFocusFlag)
                {
                    // Plot event firing is switched off while the range is applied and switched
                    // back on straight after.
                    _plot.EnableFireEvent(false);
                    // On a flipped plot the Y axis is index 0, otherwise 1. For example, `Flipped`
                    // true gives `SetAxisRangeR(0, min, max, 0)`.
                    short iAxisIndex = (short) (_plot.Flipped ? 0 : 1);
                    _plot.SetAxisRangeR(iAxisIndex, mdYaxisMinU, mdYaxisMaxU, 0);
                    _plot.EnableFireEvent(true);
                }
            }
            catch (System.Runtime.InteropServices.InvalidComObjectException)
            {
                // If the plot's COM object is no longer valid, the method exits before the limit,
                // the text and `IsFocusFlag` are updated.
                return;
            }
            // The limit holder and the box text are updated from `mdYaxisMaxU` even when the typed
            // text was rejected.
            mDYMaxLimitU.DLimit = mdYaxisMaxU;
            // The box shows the value at float precision. For example, 1234567.891 becomes 1234568
            // as a float and is shown as "1234568", while `mdYaxisMaxU` keeps the double.
            float f = (float) mdYaxisMaxU;
            ((ValueEditor) YAxisMaxTextEditBoxU).Text = f.ToString();
            IsFocusFlag = true;
        }
        
        
        /// <summary>
        /// Opens the plot's Y-axis map dialog and then gives keyboard focus back to the plot.
        /// </summary>
        private void btnYAxisMapU_Click(object sender, RoutedEventArgs e)
        {
            if (!bIsCreated)
                return;
            _plot.AddYAxisMapDialog();
            _plot.Focus();
        }
        
        /// <summary>
        /// Loads the selected annotation's attributes into the text tab. `isTextTabInit` stays
        /// false until the end, so the control changes made here are not applied back through
        /// `SetChangeForAnnoText`.
        /// </summary>
        private void InitializedAnnoTab()
        {
            string strFont = "";
            short siFontSize = 0;
            short siFontStyle = 0;
            short siColor = 0;
            short siTxtDir = 0;
            short siJust = 0;
            short siStickiness = 0;
            short siArrowStyle = 0;
            
            // `GetSelAnnoAttributes` returns the font name and fills the seven attributes through
            // the ref parameters. The zero starting values remain for any attribute it does not
            // fill.
            strFont = _plot.GetSelAnnoAttributes(ref siFontSize, ref siFontStyle, ref siColor, ref siTxtDir, ref siJust, 
                            ref siStickiness, ref siArrowStyle);

            // Color and direction have no control of their own on this tab. They are cached in
            // fields that `SetChangeForAnnoText` sends back and the direction buttons overwrite.
            miTextFontColor = siColor;
            miTextDirection = siTxtDir;
            isTextTabInit = false;

            // The three style bits are tested separately. For example, a style of 6 (2|4) checks
            // Bold and Underline and leaves Italic unchecked.
            short siIsBold = (short) (siFontStyle & 2);
            short siIsItalic = (short) (siFontStyle & 1);
            short siIsUnderline = (short) (siFontStyle & 4);
            
            if (siIsBold != 0)
                ((ToggleButton)BoldAnno).IsChecked = true;
            else
                ((ToggleButton)BoldAnno).IsChecked = false;
            
            if (siIsItalic != 0)
                ((ToggleButton)ItalicAnno).IsChecked = true;
            else
                ((ToggleButton)ItalicAnno).IsChecked = false;
            
            if (siIsUnderline != 0)
                ((ToggleButton)UnderscoreAnno).IsChecked = true;
            else
                ((ToggleButton)UnderscoreAnno).IsChecked = false;

            // The size is clamped to the range `ifontSizeMin6` to `ifontSizeMax30`. The clamped
            // size is shown and cached in `iAnnoFontSize`, but it reaches the plot only in the
            // font fallback branch below.
            if (siFontSize < ifontSizeMin6) siFontSize = ifontSizeMin6;
            if (siFontSize > ifontSizeMax30) siFontSize = ifontSizeMax30;

            iAnnoFontSize = siFontSize;

            // A font name found in `fontList` is shown as it is. Any other name is replaced.
            if (fontList.IndexOf(strFont) >= 0)
                ((ValueEditor)TextFontListCombo).Text = strFont;
            else
            {
                // The fallback font is written to the plot at once with the other attributes
                // unchanged, so the combo and the annotation agree.
                string fontname = "Tahoma";
                ((ValueEditor)TextFontListCombo).Value = fontname;
                _plot.SetSelAnnoAttributes(fontname, siFontSize, siFontStyle, siColor, siTxtDir, siJust, 
                    siStickiness, siArrowStyle);
            }

            ((ValueEditor)TextFontSizeCombo).Text = siFontSize.ToString();
            ((ValueEditor)AlignmentCombo).Value = siJust;
            ((ValueEditor)AttachmentCombo).Value = siStickiness;
            ((ValueEditor)ArrowCombo).Value = siArrowStyle;

            // Attachment 0 hides the arrow label and combo, and any other value shows them.
            // `AttachmentCombo_SelectedItemChanged` repeats this rule.
            if (siStickiness == 0)
            {
                lblArrow.Visibility = Visibility.Hidden;
                ArrowCombo.Visibility = Visibility.Hidden;
            }
            else
            {
                lblArrow.Visibility = Visibility.Visible;
                ArrowCombo.Visibility = Visibility.Visible;
            }

            SetTextColorPicker();
            
            // Re-enables applying changes only after every control has been set.
            isTextTabInit = true;
        }

        /// <summary>
        /// Collects every annotation setting from the controls and cached fields and applies them
        /// to the selected annotation in a single `SetSelAnnoAttributes` call. A change to one
        /// control therefore resends all of them.
        /// </summary>
        private void SetChangeForAnnoText()
        {
            string fontname = ((ValueEditor)TextFontListCombo).Value.ToString();

            // An emptied size box is refilled from the last size loaded by `InitializedAnnoTab`,
            // so an empty entry never reaches `Convert.ToInt32`.
            string fontSize = ((TextEditorBase)TextFontSizeCombo).DisplayText;
            if (fontSize == String.Empty)
            {
                ((ValueEditor)TextFontSizeCombo).Text = iAnnoFontSize.ToString();
                fontSize = iAnnoFontSize.ToString();
            }

            int fsize = Convert.ToInt32(fontSize);


            // Re-encodes the style with the same bits used when loading. For example, Bold plus
            // Italic gives 3.
            int istyle = 0;
            if (BoldAnno.IsChecked == true) istyle += 2;
            if (ItalicAnno.IsChecked == true) istyle += 1;
            if (UnderscoreAnno.IsChecked == true) istyle += 4;

            // Each combo's `Value` goes through its string form to a short, so it must be non-null
            // and numeric.
            short isAlignment = Convert.ToInt16(((ValueEditor)AlignmentCombo).Value.ToString());
            short isAttachment = Convert.ToInt16(((ValueEditor)AttachmentCombo).Value.ToString());
            short isArrow = Convert.ToInt16(((ValueEditor)ArrowCombo).Value.ToString());

            // Color and direction come from `miTextFontColor` and `miTextDirection` rather than
            // from controls.
            _plot.SetSelAnnoAttributes(fontname, (short)fsize, (short)istyle, miTextFontColor, (short)miTextDirection,
                isAlignment, isAttachment, isArrow);
            
            _plot.Focus();
        }


        /// <summary>
        /// This handler and the other annotation handlers up to `ArrowCombo_SelectedItemChanged`
        /// all apply only after creation and once the text tab has finished initializing.
        /// </summary>
        private void TextFontListCombo_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (!bIsCreated)
                return;

            if (isTextTabInit)
                SetChangeForAnnoText();
        }
        
        private void TextFontSizeCombo_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (!bIsCreated)
                return;

            if (isTextTabInit)
                SetChangeForAnnoText();
        }
        
        private void BoldAnno_Click(object sender, RoutedEventArgs e)
        {
            if (!bIsCreated)
                return;

            if (isTextTabInit)
                SetChangeForAnnoText();
        }
        private void ItalicAnno_Click(object sender, RoutedEventArgs e)
        {
            if (!bIsCreated)
                return;

            if (isTextTabInit)
                SetChangeForAnnoText();
        }
        private void UnderscoreAnno_Click(object sender, RoutedEventArgs e)
        {
            if (!bIsCreated)
                return;

            if (isTextTabInit)
                SetChangeForAnnoText();
        }

        private void AlignmentCombo_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (!bIsCreated)
                return;

            if (isTextTabInit)
                SetChangeForAnnoText();
        }

        /// <summary>
        /// The four direction buttons set `miTextDirection` to 180 (left), 0 (right), 90 (up) or
        /// 270 (down) and then apply it.
        /// </summary>
        private void DirArrowLeft_Click(object sender, RoutedEventArgs e)
        {
            if (!bIsCreated)
                return;

            if (isTextTabInit)
            {
                miTextDirection = 180;
                SetChangeForAnnoText();
            }
        }

        private void DirArrowRight_Click(object sender, RoutedEventArgs e)
        {
            if (!bIsCreated)
                return;

            if (isTextTabInit)
            {
                miTextDirection = 0;
                SetChangeForAnnoText();
            }
        }

        private void DirArrowUp_Click(object sender, RoutedEventArgs e)
        {
            if (!bIsCreated)
                return;

            if (isTextTabInit)
            {
                
                miTextDirection = 90;
                SetChangeForAnnoText();
            }
        }

        private void DirArrowDown_Click(object sender, RoutedEventArgs e)
        {
            if (!bIsCreated)
                return;

            if (isTextTabInit)
            {
                miTextDirection = 270;
                SetChangeForAnnoText();
            }
        }

        private void AttachmentCombo_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (!bIsCreated)
                return;

            if (isTextTabInit)
            {
                // Updates arrow visibility from the new attachment value before applying, using
                // the same rule as `InitializedAnnoTab`: 0 hides the arrow controls.
                if (Convert.ToInt16(((ValueEditor)AttachmentCombo).Value.ToString()) == 0)
                {
                    lblArrow.Visibility = Visibility.Hidden;
                    ArrowCombo.Visibility = Visibility.Hidden;
                }
                else
                {
                    lblArrow.Visibility = Visibility.Visible;
                    ArrowCombo.Visibility = Visibility.Visible;
                }

                SetChangeForAnnoText();
            }
        }

        private void ArrowCombo_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (!bIsCreated)
                return;

            if (isTextTabInit)
                SetChangeForAnnoText();
        }

        /// <summary>
        /// Loads the selected variable line's display type, color, width, style and marker settings
        /// into the tab, with `isVarLineTabInit` false for the duration.
        /// </summary>
        private void InitializedVarLineTab()
        {
            isVarLineTabInit = false;

            // The plot's overall display type is the default. It is replaced only when a variable
            // line is selected and that line reports a local type of 0 or more.
            int siValType = _plot.DisplayType;
            nVarLineGrid1.Visibility = Visibility.Visible;
            VarLinePreview.Visibility = Visibility.Visible;

            HideVarLineCheckBox.Visibility = Visibility.Visible;
            HideVarLineCheckBox.IsChecked = false;

            short siIndex = -1;
            short siType = -1;

            _plot.GetIndexSelVarLine(ref siIndex);

            // If the index stays negative, `siType` keeps -1 and the default display type is kept.
            if (siIndex >= 0)
                _plot.GetVarLocalAttribute(siIndex, ref siType);

            if (siType >= 0)
                siValType = siType;
            
            ((ValueEditor)DisplayListComboVarLine).Value = siValType;
            
            short siColor = 0, siWidth = 0, siStyle = 0, siMarker = 0, siSize = 0, siInterval = 0;

            _plot.GetVarLineInfo(ref siColor, ref siWidth, ref siStyle, ref siMarker, ref siSize, ref siInterval);
            
            miLineColor = siColor;
            // A negative color index read from the plot is cached as 0.
            if (miLineColor < 0)
                miLineColor = 0;
            miLineWidth = siWidth;
            miLineStyle = siStyle;
            // The marker is cached one lower than the plot's value, and `SetChangeForVarLine` adds
            // 1 back. For example, plot marker 3 is cached as 2 and sent again as 3.
            miLineMarker = (short) (siMarker - 1);

            ((ValueEditor)SizeMarkerSpinL).Value = siSize;
            ((ValueEditor)IntervalMarkerSpinL).Value = siInterval;

            SetLineMarkerPicker();
            UpdateLinePreview();
            EnableDisableLineMarkerSettings();

            isVarLineTabInit = true;
        }

        /// <summary>
        /// Sends the variable-line settings to the plot when both the marker size and the interval
        /// are positive. The preview is refreshed and focus returns to the plot whether or not
        /// anything was sent.
        /// </summary>
        private void SetChangeForVarLine()
        {
            if (!isVarLineTabInit) return;

            // The spin boxes are read from their display text. Text that does not convert to a
            // short counts as 0, which blocks the send below.
            string intervalstr = ((TextEditorBase)SizeMarkerSpinL).DisplayText;
            short iSize = 0;
            try {  iSize = Convert.ToInt16(intervalstr); }
            catch { iSize = 0; }

            intervalstr = ((TextEditorBase)IntervalMarkerSpinL).DisplayText;

            short iInterval = 0;
            try { iInterval = Convert.ToInt16(intervalstr); }
            catch { iInterval = 0; }
            
            
            // For example, size 4 with interval 0 sends nothing and only updates the preview.
            if (iInterval > 0 && iSize > 0)
            {

                int itype = Convert.ToInt16(((ValueEditor)DisplayListComboVarLine).Value.ToString());

                short iMarker = (short)(miLineMarker + 1);
                short iWidth = miLineWidth;
                // Display type 0 sends marker 0, and type 1 sends width 0. The cached width and
                // marker are not changed, so switching type later resends them. For example, type
                // 0 with `miLineMarker` 2 sends marker 0 and the cached width.
                if (itype == 0)
                    iMarker = 0;
                else if (itype == 1)
                    iWidth = 0;

                _plot.SetVarLineInfo(miLineColor, iWidth, miLineStyle, iMarker, iSize, iInterval);
            }

            UpdateLinePreview();
            
            _plot.Focus();
        }

        /// <summary>
        /// The size and interval spin handlers rely on `SetChangeForVarLine` for the init check.
        /// </summary>
        private void SizeMarkerSpinL_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (!bIsCreated)
                return;

            SetChangeForVarLine();
        }

        private void IntervalMarkerSpinL_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (!bIsCreated)
                return;

            SetChangeForVarLine();
        }


        /// <summary>
        /// Handles the hide checkbox for the selected variable line: 1 hides it and 0 shows it.
        /// </summary>
        private void HideVarLineCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            if (!bIsCreated)
                return;

            if (!isVarLineTabInit)
                return;

            // Starts at 0, so index 0 is used if `GetIndexSelVarLine` leaves it unchanged.
            short index = 0;
            _plot.GetIndexSelVarLine(ref index);

            // Only hiding also calls `FormatGroupVisualization(0, false)` and moves focus to the
            // plot. Showing just calls `HideShowVariable`.
            if ((bool)HideVarLineCheckBox.IsChecked)
            {
                _plot.HideShowVariable(index, 1);
                FormatGroupVisualization(0, false);
                _plot.Focus();
            }
            else
                _plot.HideShowVariable(index, 0);
        }

        /// <summary>
        /// Loads the axis label font, style and color into the label tab, using the same style
        /// decoding, size clamping and font fallback as the annotation tab.
        /// </summary>
        private void InitializedAxisLabelTab(bool bY)
        {
            isdAxisLabelTabInit = false;

            HideAxisLabelCheckBox.Visibility = Visibility.Visible;
            HideAxisLabelCheckBox.IsChecked = false;
            
            string sFont;
            short siFontSize = 0;
            short siFontStyle = 0;
            short iAxisIndex = 1;

            // Axis index 1 addresses the label font here, and `SetChangesForAxisLabel` uses the
            // same index.
            sFont = _plot.GetFont(iAxisIndex, ref siFontSize, ref siFontStyle);

            short siIsBold = (short)(siFontStyle & 2);
            short siIsItalic = (short)(siFontStyle & 1);
            short siIsUnderline = (short)(siFontStyle & 4);

            if (siIsBold != 0)
                ((ToggleButton)AxisLabelBoldBtn).IsChecked = true;
            else
                ((ToggleButton)AxisLabelBoldBtn).IsChecked = false;

            if (siIsItalic != 0)
                ((ToggleButton)AxisLabelItalicBtn).IsChecked = true;
            else
                ((ToggleButton)AxisLabelItalicBtn).IsChecked = false;

            if (siIsUnderline != 0)
                ((ToggleButton)AxisLabelUnderscoreBtn).IsChecked = true;
            else
                ((ToggleButton)AxisLabelUnderscoreBtn).IsChecked = false;

            if (siFontSize < ifontSizeMin6) siFontSize = ifontSizeMin6;
            if (siFontSize > ifontSizeMax30) siFontSize = ifontSizeMax30;
            
            ((ValueEditor)AxisLabelFontSizeCombo).Text = siFontSize.ToString();

            // An unknown font is replaced by "Tahoma" and written back to the plot with the
            // clamped size.
            if (fontList.IndexOf(sFont) >= 0)
                ((ValueEditor)AxisLabelFontListCombo).Text = sFont;
            else
            {
                string fontname = "Tahoma";
                ((ValueEditor)AxisLabelFontListCombo).Text = fontname;
                _plot.SetFont(iAxisIndex, fontname, siFontSize, siFontStyle);
            }

            miAxisLabelColor = _plot.GetLabelColorIndex();
            SetAxisLabelColorPicker();

            isdAxisLabelTabInit = true;
        }

        /// <summary>
        /// Applies the label font and color together. The font name is taken from the combo's
        /// display text, unlike the annotation tab, which reads `Value`.
        /// </summary>
        private void SetChangesForAxisLabel()
        {
            if (!isdAxisLabelTabInit)
                return;
            short iAxisIndex = 1;

            string sFontname = ((TextEditorBase)AxisLabelFontListCombo).DisplayText; 
            // The size text must be an integer for `Convert.ToInt32`. This tab has no empty-text
            // recovery.
            int fsize = Convert.ToInt32(((TextEditorBase)AxisLabelFontSizeCombo).DisplayText);
            int istyle = 0;
            if (AxisLabelBoldBtn.IsChecked == true) istyle += 2;
            if (AxisLabelItalicBtn.IsChecked == true) istyle += 1;
            if (AxisLabelUnderscoreBtn.IsChecked == true) istyle += 4;
            
            _plot.SetFont(iAxisIndex, sFontname, (short)fsize, (short)istyle);
            _plot.SetLabelColorIndex(miAxisLabelColor);
            
            _plot.Focus();
        }

        private void AxisLabelFontListCombo_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (!bIsCreated)
                return;
            SetChangesForAxisLabel();
        }

        private void AxisLabelFontSizeCombo_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (!bIsCreated)
                return;
            SetChangesForAxisLabel();
        }

        private void AxisLabelBoldBtn_Click(object sender, RoutedEventArgs e)
        {
            if (!bIsCreated)
                return;
            SetChangesForAxisLabel();
        }

        private void AxisLabelItalicBtn_Click(object sender, RoutedEventArgs e)
        {
            if (!bIsCreated)
                return;
            SetChangesForAxisLabel();
        }

        private void AxisLabelUnderscoreBtn_Click(object sender, RoutedEventArgs e)
        {
            if (!bIsCreated)
                return;
            SetChangesForAxisLabel();
        }
        
        
        /// <summary>
        /// Hides or shows the selected label in the same way as the variable-line checkbox, and
        /// only hiding also runs `FormatGroupVisualization(0, false)` and refocuses the plot.
        /// </summary>
        private void HideAxisLabelCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            if (!bIsCreated)
                return;

            if (!isdAxisLabelTabInit)
                return;

            short index = 0;
            _plot.GetIndexSelLabel(ref index);

            if ((bool)HideAxisLabelCheckBox.IsChecked)
            {
                _plot.HideShowLabel(index, 1);
                FormatGroupVisualization(0, false);
                _plot.Focus();
            }
            else
                _plot.HideShowLabel(index, 0);

        }

        
        
        /// <summary>
        /// Loads the axis scale tab: the scale font from index 2, then the scale type, reverse
        /// flag, grid lock, color and range fields for the axis region currently selected in the
        /// plot.
        /// </summary>
        private void InitializeAxisScaleTab(bool bY)
        {
            isAxisScaleTabInit = false;

            string sFont;
            short siFontSize = 0;
            short siFontStyle = 0;
            short iAxisIndex = 2;
            sFont = _plot.GetFont(iAxisIndex, ref siFontSize, ref siFontStyle);

            short siIsBold = (short)(siFontStyle & 2);
            short siIsItalic = (short)(siFontStyle & 1);
            short siIsUnderline = (short)(siFontStyle & 4);

            if (siIsBold != 0)
                ((ToggleButton)AxisScaleBoldBtn).IsChecked = true;
            else
                ((ToggleButton)AxisScaleBoldBtn).IsChecked = false;

            if (siIsItalic != 0)
                ((ToggleButton)AxisScaleItalicBtn).IsChecked = true;
            else
                ((ToggleButton)AxisScaleItalicBtn).IsChecked = false;

            if (siIsUnderline != 0)
                ((ToggleButton)AxisScaleIUnderscoreBtn).IsChecked = true;
            else
                ((ToggleButton)AxisScaleIUnderscoreBtn).IsChecked = false;

            if (siFontSize < ifontSizeMin6) siFontSize = ifontSizeMin6;
            if (siFontSize > ifontSizeMax30) siFontSize = ifontSizeMax30;

            ((ValueEditor)AxisScaleFontSizeCombo).Text = siFontSize.ToString();
            
            if (fontList.IndexOf(sFont) >= 0)
                ((ValueEditor)AxisScaleFontListCombo).Text = sFont;
            else
            {
                string fontname = "Tahoma";
                ((ValueEditor)AxisScaleFontListCombo).Text = fontname;
                _plot.SetFont(iAxisIndex, fontname, siFontSize, siFontStyle);
            }

            // The selected region decides which axis's scale type and reset-button state are
            // shown.
            short AxisRegion = 0;
            _plot.GetIndexSelAxisScaleRgn(ref AxisRegion);
            short siScale = _plot.GetScale(AxisRegion);

            ((ValueEditor)AxisScaleCombo).Value = siScale;
            SetEnableGridInterval(siScale);
            SetEnableDisableResetAxisScaleBtn(AxisRegion);
            // Scale 4 disables the combo and overwrites its text with "RRSB", so that scale cannot
            // be changed from here. Any other scale re-enables the combo.
            if (siScale == 4)
            {
                AxisScaleCombo.IsEnabled = false;
                ((ValueEditor)AxisScaleCombo).Text = "RRSB";
            }
            else
                AxisScaleCombo.IsEnabled = true;

            // Any nonzero reverse value checks the descending box.
            short siAxisEndValues = _plot.GetSelAxisScaleReverse() ;
            if (siAxisEndValues != 0)
                ((ToggleButton)AxisScaleVarDescendsCheckBox).IsChecked = true;
            else
                ((ToggleButton)AxisScaleVarDescendsCheckBox).IsChecked = false;

            ((ToggleButton)AxisScaleLockCheckBox).IsChecked = true;
            // Every initialization turns the grid lock on, both in the checkbox above and in the
            // plot, whatever the plot's earlier state was.
            _plot.SetSelAxisScaleLockGrid(1);
            
            miAxisScaleColor = _plot.GetAxisColorIndex();
            SetAxisScaleColorPicker();

            // Runs last so the range and grid interval boxes reflect the region read above.
            SetEditFildsForAxisScaleTab();

            isAxisScaleTabInit = true;
        }

        /// <summary>
        /// Applies the scale color and then the scale font. The scale type is applied separately by
        /// `AxisScaleCombo_SelectedItemChanged`.
        /// </summary>
        private void SetChangesForAxisScale()
        {
            if (!isAxisScaleTabInit)
                return;

            // Matches `iAxisIndex` 2 in `InitializeAxisScaleTab`, so font reads and writes address
            // the same axis text.
            const short siAxisRegion = 2;
            
            string sFontname = ((TextEditorBase)AxisScaleFontListCombo).DisplayText; 
            int fsize = Convert.ToInt32(((TextEditorBase)AxisScaleFontSizeCombo).DisplayText);
            int istyle = 0;
            if (AxisScaleBoldBtn.IsChecked == true) istyle += 2;
            if (AxisScaleItalicBtn.IsChecked == true) istyle += 1;
            if (AxisScaleIUnderscoreBtn.IsChecked == true) istyle += 4;
            
            _plot.SetAxisColorIndex(miAxisScaleColor);
            _plot.SetFont(siAxisRegion, sFontname, (short)fsize, (short)istyle);

            _plot.Focus();
        }

        private void AxisScaleFontListCombo_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (!bIsCreated)
                return;
            SetChangesForAxisScale();
        }

        private void AxisScaleFontSizeCombo_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (!bIsCreated)
                return;
            SetChangesForAxisScale();
        }

        private void AxisScaleBoldBtn_Click(object sender, RoutedEventArgs e)
        {
            if (!bIsCreated)
                return;
            SetChangesForAxisScale();
        }

        private void AxisScaleItalicBtn_Click(object sender, RoutedEventArgs e)
        {
            if (!bIsCreated)
                return;
            SetChangesForAxisScale();
        }

        private void AxisScaleIUnderscoreBtn_Click(object sender, RoutedEventArgs e)
        {
            if (!bIsCreated)
                return;
            SetChangesForAxisScale();
        }

        private void AxisScaleCombo_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (!bIsCreated)
                return;
            if (!isAxisScaleTabInit)
                return;

            // Converts the selected scale through its string form and applies it to the axis
            // region currently selected in the plot. The grid interval controls are updated first.
            short siScale = Convert.ToInt16(((ValueEditor)AxisScaleCombo).Value.ToString());

            short AxisRegion = 0;
            _plot.GetIndexSelAxisScaleRgn(ref AxisRegion);
            
            SetEnableGridInterval(siScale);
            _plot.SetAxisScale(AxisRegion, siScale);
            
            _plot.Focus();
        }

        // Shows or hides Grid Interval
        private void SetEnableGridInterval(short iScale)
        {
            // Only scale 0 shows the grid interval box and label. The lock checkbox is hidden in
            // both branches.
            if (iScale == 0)
            {
                GridIntervalTextEditBoxAS.Visibility = Visibility.Visible;
                AxisScaleLockCheckBox.Visibility = Visibility.Hidden;
                lblGridIntervalAS.Visibility = Visibility.Visible;
            }
            else
            {
                GridIntervalTextEditBoxAS.Visibility = Visibility.Hidden;
                AxisScaleLockCheckBox.Visibility = Visibility.Hidden;
                lblGridIntervalAS.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Enables Reset unless `GetAxisHighLows` fails or the current min and max already equal
        /// the last pair it returns.
        /// </summary>
        private void SetEnableDisableResetAxisScaleBtn(short iAxis)
        {
            double dMin = 0, dMax = 0, dMinSafe = 0, dMaxSafe = 0, dIntMin = 0, dIntMax = 0;
            bool bRetVal = _plot.GetAxisHighLows(iAxis, ref dMin, ref dMax, ref dMinSafe, ref dMaxSafe,
                                                 ref dIntMin, ref dIntMax);

            ResetAxisScaleBtn.IsEnabled = true;
            // The comparison is done as floats, so tiny double differences count as equal. For
            // example, 0.1 and 0.1000000001 both become the same float and Reset is disabled.
            if (bRetVal && ((float) dMin == (float) dIntMin) && ((float) dMax == (float) dIntMax))
                ResetAxisScaleBtn.IsEnabled = false;

            if (!bRetVal)
                ResetAxisScaleBtn.IsEnabled = false;
        }

        private void ResetAxisScaleBtn_Click(object sender, RoutedEventArgs e)
        {
            if (!bIsCreated)
                return;

            // Reset takes the initial pair returned by GetAxisHighLows and applies it with mode 2,
            // not the mode 0 used for typed Y ranges.
            double dVMin = 0, dVMax = 0, dDataMin = 0, dDataMax = 0, dIMin = 0, dIMax = 0;

            // Reset acts on the axis region selected in the plot, not on the tab's Y-axis fields.
            short iAxis = 0;
            _plot.GetIndexSelAxisScaleRgn(ref iAxis);

            _plot.GetAxisHighLows(iAxis, ref dVMin, ref dVMax, ref dDataMin, ref dDataMax,
                                  ref dIMin, ref dIMax);

            _plot.SetAxisRangeR(iAxis, dIMin, dIMax, 2);
        }

        /// <summary>
        /// Checked sends reverse 1 and unchecked sends 0. Unlike most handlers, this one and the
        /// lock handler do not check the tab's init flag.
        /// </summary>
        private void AxisScaleVarDescendsCheckBox_Click(object sender, RoutedEventArgs e)
        {
            if (!bIsCreated)
                return;

            if ((bool)AxisScaleVarDescendsCheckBox.IsChecked)
                _plot.SetSelAxisScaleReverse(1);
            else
                _plot.SetSelAxisScaleReverse(0);

            _plot.Focus();
        }

        /// <summary>
        /// Checked sends lock 1 and unchecked sends 0 for the selected axis scale.
        /// </summary>
        private void AxisScaleLockCheckBox_Click(object sender, RoutedEventArgs e)
        {
            if (!bIsCreated)
                return;

            if ((bool)AxisScaleLockCheckBox.IsChecked)
                _plot.SetSelAxisScaleLockGrid(1);
            else
                _plot.SetSelAxisScaleLockGrid(0);

            _plot.Focus();
        }
        
        /// <summary>
        /// Reloads the selected region's min, max and grid interval into the scale tab's boxes and
        /// limit holders, and clears `bSelectedAxisRangeModified` so the reload does not count as a
        /// user edit.
        /// </summary>
        private void SetEditFildsForAxisScaleTab()
        {
            short AxisRegion = 0;
            _plot.GetIndexSelAxisScaleRgn(ref AxisRegion);

            bSelectedAxisRangeModified = false;

            double dMin = 0, dMax = 0;
            // The doubles are kept in `mdAxisMin`, `mdAxisMax` and the limit holders, while the
            // boxes show float-rounded text, as in the Y-axis max handler.
            _plot.GetAxisRange(AxisRegion, ref dMin, ref dMax);

            mdAxisMin = dMin;
            mdAxisMax = dMax;

            mDAxisMinLimit.DLimit = mdAxisMin;
            float min = (float)mdAxisMin;
            ((ValueEditor)AxisScaleMinTextEditBox).Text = min.ToString();

            mDAxisMaxLimit.DLimit = mdAxisMax;
            float max = (float)mdAxisMax;
            ((ValueEditor)AxisScaleMaxTextEditBox).Text = max.ToString();

            // Focus is set on the min box and then the max box. After the grid interval box is
            // filled below, focus ends on that box.
            AxisScaleMinTextEditBox.Focus();
            AxisScaleMaxTextEditBox.Focus();

            // The grid interval is read for the selected scale and stored in the same double,
            // limit-holder and float-text form.
            double val = _plot.GetSelAxisScaleInterval();
            mdGridInterval = val;
            mDGridInterval.DLimit = mdGridInterval;
            float gridInterval = (float)mdGridInterval;

            ((ValueEditor)GridIntervalTextEditBoxAS).Text = gridInterval.ToString();

            GridIntervalTextEditBoxAS.Focus();
        }

        /// <summary>
        /// Does the same range refresh as `SetEditFildsForAxisScaleTab` but leaves the grid
        /// interval alone. It runs only after creation and once the scale tab is initialized.
        /// </summary>
        private void SetEditFildsForAxisScaleMinMax()
        {
            if (!bIsCreated)
                return;
            if (!isAxisScaleTabInit)
                return;

            short AxisRegion = 0;
            _plot.GetIndexSelAxisScaleRgn(ref AxisRegion);

            bSelectedAxisRangeModified = false;

            double dMin = 0, dMax = 0;
            _plot.GetAxisRange(AxisRegion, ref dMin, ref dMax);

            mdAxisMin = dMin;
            mdAxisMax = dMax;

            mDAxisMinLimit.DLimit = mdAxisMin;
            float min = (float)mdAxisMin;
            ((ValueEditor)AxisScaleMinTextEditBox).Text = min.ToString();

            mDAxisMaxLimit.DLimit = mdAxisMax;
            float max = (float)mdAxisMax;
            ((ValueEditor)AxisScaleMaxTextEditBox).Text = max.ToString();

            AxisScaleMinTextEditBox.Focus();
            AxisScaleMaxTextEditBox.Focus();

            // After the box focus changes, focus goes back to the plot.
            _plot.Focus();
        }
    }
}
