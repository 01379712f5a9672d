/*
 * Handles the plot format ribbon's events for the axis scale color, the ternary plot type, the
 * diagonal line, the variable line settings and exporting plot info. Most handlers return early
 * until the tab is created, and some also wait until their settings tab is initialized. Color
 * indices are converted between the color picker's numbering and the plot's numbering through
 * MapFromPlotToColorPicker and MapFromColorPickerToPlot. The variable line handlers keep the
 * current color, width, style and marker in shared fields that the menus, the preview and the
 * enable rules all read. Changes are pushed back through SetChangesForAxisScale or
 * SetChangeForVarLine.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Localization;
using Infragistics.Windows.Editors;
using Infragistics.Windows.Ribbon;
using Infragistics.Windows.Ribbon.Events;

namespace BelneLia.LanroVex.Modules.ApwnApplication
{
    /// <summary>
    /// Interaction logic for PlotFormatRibbon.xaml
    /// </summary>
    public partial class PlotFormatRibbon : RibbonTabItem
    {
        #region Axis Scale

        /// <summary>
        /// Restyles the combo's template parts, but only once the tab is created, the axis scale
        /// tab is initialized and the color items exist; if any guard fails, the combo keeps its
        /// default look.
        /// </summary>
        private void CmbPlotAxisScaleColorPicker_Loaded(object sender, RoutedEventArgs e)
        {
            if (!this.bIsCreated)
            {
                return;
            }

            if (!this.isAxisScaleTabInit)
            {
                return;
            }

            if (this.AxisScaleColorItems == null)
            {
                return;
            }

            ComboEditorTool comboEditor = sender as ComboEditorTool;
            if (comboEditor != null)
            {
                // Template parts are looked up by name in the visual tree; each lookup can come
                // back null, so every part is checked before it is changed.
                Grid textBlockGrid = Infragistics.Windows.Utilities.GetDescendantFromName(comboEditor, "TextBlockGrid") as Grid;
                if (textBlockGrid != null)
                {
                    textBlockGrid.Background = Brushes.Transparent;
                }


                Popup popup = Infragistics.Windows.Utilities.GetDescendantFromName(comboEditor, "PART_Popup") as Popup;
                if (popup != null)
                {
                    // Gives the color popup a minimum height of 44 device-independent pixels.
                    popup.MinHeight = 44;
                }
            }
        }

        /// <summary>
        /// called when dropdown of the coloer picker is opened, selected should align with combo list
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CmbPlotAxisScaleColorPicker_DropDownOpened(object sender, RoutedEventArgs e)
        {
            if (this.mPlotAxisScaleColorPicker != null)
            {
                // Converts the stored plot color index into the picker's numbering, so the
                // highlighted swatch matches the current axis color every time the list opens.
                this.mPlotAxisScaleColorPicker.ColorSelect = MapFromPlotToColorPicker(this.miAxisScaleColor);
            }
        }

        /// <summary>
        /// do not know why panel will get this event if not set it to handle
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CmbPlotAxisScaleColorPicker_DropDownClosed(object sender, RoutedEventArgs e)
        {
            // Marking the routed event handled stops it from reaching ancestor elements.
            e.Handled = true;
        }

        /// <summary>
        /// Events for axis scale color setting changes
        /// </summary>
        private void CmbPlotAxisScaleColorPicker_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // The selected item is cleared here, and the new color is then read from the picker's
            // ColorSelect rather than from the combo item.
            CmbPlotAxisScaleColorPicker.SelectedItem = null;

            int colorPickerColor = this.mPlotAxisScaleColorPicker.ColorSelect;
            int plotColor = MapFromColorPickerToPlot(colorPickerColor);

            // Only a real change updates the stored index, the label swatch and the pending axis
            // scale changes; choosing the current color again does nothing.
            if (this.miAxisScaleColor != plotColor)
            {
                this.miAxisScaleColor = (short)plotColor;
                this.lblAxisScaleColorP.Background = this.mPlotAxisScaleColorPicker.SelectedColor;

                this.SetChangesForAxisScale();
            }
        }
        #endregion

        #region Plot Type

        /// <summary>
        /// Events for plot type setting changes
        /// </summary>
        private void RadioButtonTool_TernaryBtn1_Click(object sender, RoutedEventArgs e)
        {
            if (!this.bIsCreated)
            {
                return;
            }
            // The radio buttons act only while the plot's current PlotType is positive; with a
            // type of 0 or below, the click leaves the plot unchanged.
            if (this._plot.PlotType > 0)
            {
                this.iPlotType = 2;
                this._plot.PlotType = (short)this.iPlotType;
                this._plot.Invalidate();
                this._plot.Focus();
            }
        }

        private void RadioButtonTool_TernaryBtn2_Click(object sender, RoutedEventArgs e)
        {
            if (!this.bIsCreated)
            {
                return;
            }
            if (this._plot.PlotType > 0)
            {
                this.iPlotType = 3;
                // Calls the plot's non-public instance method RaiseOnModified through reflection,
                // passing this ribbon and empty EventArgs, before switching to type 3; the type 2
                // button does not make this call.
                System.Reflection.MethodInfo raiseMethod = this._plot.GetType().GetMethod("RaiseOnModified", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                System.EventArgs eu = new System.EventArgs();
                object[] args = new object[2];
                args[0] = this;
                args[1] = eu;
                raiseMethod.Invoke(this._plot, args);

                this._plot.PlotType = (short)this.iPlotType;
                this._plot.Invalidate();
                this._plot.Focus();
            }
        }
        #endregion

        #region Pure Component Plot Label Remove
        private void DiagonalLineU_Click(object sender, RoutedEventArgs e)
        {
            if (!this.bIsCreated)
            {
                return;
            }
            // Copies the check box state straight into the plot's DiagonalLine setting.
            this._plot.DiagonalLine = this.DiagonalLineU.IsChecked.Value;
        }

        #endregion

        #region For Variable Lines
        private void DisplayListComboVarLine_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (!this.bIsCreated)
            {
                return;
            }

            if (!this.isVarLineTabInit)
            {
                return;
            }

            // The combo value is read through its string form, so a value of "2" becomes display
            // type 2.
            short iNewDisplayType = System.Convert.ToInt16(this.DisplayListComboVarLine.Value.ToString());
            LineMarkerSettingsChanged(iNewDisplayType);
        }

        /// <summary>
        /// Helper function: called when line color/weight/style changed
        /// </summary>
        private void LineMarkerSettingsChanged(short iNewDisplayType)
        {
            // iVarIndex stays -1 when no variable line is selected; the per-variable attribute is
            // then skipped, but the line info below is still read, defaulted and written back.
            short iVarIndex = -1;
            _plot.GetIndexSelVarLine(ref iVarIndex);
            if (iVarIndex >= 0)
            {
                _plot.SetVarLocalAttribute(iVarIndex, iNewDisplayType);
            }

            short iColor = 0, iWeight = 0, iStyle = 0, iDisplayType = 0, iSize = 0, iInterval = 0;
            _plot.GetVarLineInfo(ref iColor, ref iWeight, ref iStyle, ref iDisplayType, ref iSize, ref iInterval);

            // Every display type other than MarkerOnly needs a visible line, so a weight of 0 or
            // below becomes 2 and a negative style becomes 0 (solid).
            if (iNewDisplayType != (short)GlobalPlotSetting.VariableLineDisplayEnum.MarkerOnly)
            {
                if (iWeight <= 0)
                {
                    iWeight = 2;
                }
                if (iStyle < 0)
                {
                    iStyle = 0;
                }
            }
            // Every display type other than LineOnly needs a marker, so a non-positive marker
            // type, size or interval becomes 1, 4 or 1. For example, switching from line only with
            // marker type 0 and size 0 gives marker type 1 and size 4.
            if (iNewDisplayType != (short)GlobalPlotSetting.VariableLineDisplayEnum.LineOnly)
            {
                if (iDisplayType <= 0)
                {
                    iDisplayType = 1;
                }
                if (iSize <= 0)
                {
                    iSize = 4;
                }
                if (iInterval <= 0)
                {
                    iInterval = 1;
                }
            }
            _plot.SetVarLineInfo(iColor, iWeight, iStyle, iDisplayType, iSize, iInterval);

            miLineColor = iColor;
            if (miLineColor < 0)
            {
                miLineColor = 0;
            }
            miLineWidth = iWeight;
            miLineStyle = iStyle;
            // The marker field is zero-based while the plot's display type is one-based: display
            // type 1 gives marker 0, and display type 0 gives -1, which the enable rules treat as
            // no marker.
            miLineMarker = (short)(iDisplayType - 1);
            SizeMarkerSpinL.Value = iSize;
            IntervalMarkerSpinL.Value = iInterval;

            SetLineMarkerPicker();
            EnableDisableLineMarkerSettings();
        }

        /// <summary>
        /// Check if all variable area display type
        /// for multiple lines display settings
        /// </summary>
        private void CheckResetDisplayType(ref short iPlotDisplayType, ref bool bEnabled)
        {
            // Reports through its ref parameters whether the display setting applies and which
            // common display type the variables share. With no variables, it only clears bEnabled.
            short iNumVar = _plot.nvariables;
            if (iNumVar <= 0)
            {
                bEnabled = false;
                return;
            }

            bEnabled = true;
            short iCurrentValue = -1;
            short iCheckedCount = 0;
            // Counts the variables that have a non-negative display type. The first such type
            // becomes the candidate, and any later difference sets it to -1 for good; for example,
            // types 1, 1, 2 give a candidate of -1 and a count of 3.
            for (short i = 0; i < iNumVar; ++i)
            {
                short iVarDisplayType = -1;
                _plot.GetVarLocalAttribute(i, ref iVarDisplayType);
                if (iVarDisplayType >= 0)
                {
                    if(iCurrentValue < 0 && iCheckedCount == 0)
                    {
                        iCurrentValue = iVarDisplayType;
                    }

                    if (iCheckedCount > 0 && iVarDisplayType != iCurrentValue)
                    {
                        iCurrentValue = -1;
                    }

                    iCheckedCount++;
                }
            }

            // Outcomes: if every variable shares one type, that type is returned. If some
            // variables have a type that disagrees with each other or with the caller's value, -1
            // is returned and the combo shows the mixed text. Otherwise the caller's value is left
            // unchanged; for example, types 2, 2, -1 with a caller value of 2.
            if (iCheckedCount == iNumVar && iCurrentValue >= 0)  // all var on area plot
            {
                iPlotDisplayType = iCurrentValue;
                return;
            }

            if (iCheckedCount > 0)
            {
                if (iCurrentValue < 0 || iCurrentValue != iPlotDisplayType)
                {
                    iPlotDisplayType = -1;
                    DisplayListComboU.Text = ApwnResources.MixedDisplayStyles;
                    return;
                }
            }

            return;
        }

        /// <summary>
        /// Enable disable the line color, weight, style, marker displaying and size settings 
        /// </summary>
        private void EnableDisableLineMarkerSettings()
        {
            // Width above 0 with no marker enables only the line menu; width 0 or below with a
            // marker enables only the marker controls. Every other combination, including no line
            // and no marker, enables everything.
            if (miLineWidth > 0 && miLineMarker < 0)     // line only
            {
                // Enable Disable the Line Destiny, Size, Interval Setting
                this.MTLine.IsEnabled = true;
                this.CmbPlotLineMarkerPicker.IsEnabled = false;
                this.SizeMarkerSpinL.IsEnabled = false;
                this.IntervalMarkerSpinL.IsEnabled = false;
            }
            else if (miLineWidth <= 0 && miLineMarker >= 0)   // picker only
            {
                // Enable Disable the Line Destiny, Size, Interval Setting
                this.MTLine.IsEnabled = false;
                this.CmbPlotLineMarkerPicker.IsEnabled = true;
                this.SizeMarkerSpinL.IsEnabled = true;
                this.IntervalMarkerSpinL.IsEnabled = true;
            }
            else
            {
                // Enable Disable the Line Destiny, Size, Interval Setting
                this.MTLine.IsEnabled = true;
                this.CmbPlotLineMarkerPicker.IsEnabled = true;
                this.SizeMarkerSpinL.IsEnabled = true;
                this.IntervalMarkerSpinL.IsEnabled = true;
            }
        }

        /// <summary>
        /// Opening event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MTLine_Opening(object sender, ToolOpeningEventArgs e)
        {
            // The first item of MTLine is taken as the color item; ApplyTemplate builds its
            // template so that FindName can locate LineColorPicker before the menu is shown.
            ToolMenuItem item = this.MTLine.Items[0] as ToolMenuItem;
            item.ApplyTemplate();
            PlotColorPicker significantColorPicker = item.Template.FindName("LineColorPicker", item) as PlotColorPicker;
            significantColorPicker.ColorSelect = miLineColor;
        }

        /// <summary>
        /// when color selected, set it here
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MTLineToolMenuItem_Click(object sender, RoutedEventArgs e)
        {
            ToolMenuItem item = sender as ToolMenuItem;
            // Only the item named TMIColorPicker is handled here; clicks on any other item are
            // ignored.
            if (item.Name == "TMIColorPicker")
            {
                PlotColorPicker significantColorPicker = item.Template.FindName("LineColorPicker", item) as PlotColorPicker;
                this.miLineColor = (short)significantColorPicker.ColorSelect;
                this.MTLine.Tag = new SolidColorBrush(GetLineColorFromIndex(this.miLineColor));
                SetChangeForVarLine();

                // set the line marker picker color
                Color color = GetLineColorFromIndex(this.miLineColor);
                // Redraws the current marker in the newly chosen color, so the marker label stays
                // in step with the line color.
                BitmapImage markerInPicker = ToBitmapImage(CreateBitmap(this.miLineMarker, color));
                ImageBrush selectedBackgroundBrush = new ImageBrush();
                selectedBackgroundBrush.ImageSource = markerInPicker;
                this.lblLineMarkerP.Background = selectedBackgroundBrush;
            }
        }

        /// <summary>
        /// opened of style menu
        /// </summary>
        private void MTStyle_Opened(object sender, RoutedEventArgs e)
        {
            MenuTool styleMenu = sender as MenuTool;
            // Clears the background of the first five items, then highlights the item whose
            // position equals miLineStyle, but only for styles 0 to 4.
            for (int i = 0; i < 5; ++i)
            {
                ToolMenuItem item = styleMenu.Items[i] as ToolMenuItem;
                item.Background = Brushes.Transparent;
            }

            if (this.miLineStyle >= 0 && this.miLineStyle <= 4)
            {
                ToolMenuItem item = styleMenu.Items[this.miLineStyle] as ToolMenuItem;
                item.Background = Brushes.White; 
            }
        }

        /// <summary>
        /// opened of width menu
        /// </summary>
        private void MTWeight_Opened(object sender, RoutedEventArgs e)
        {
            MenuTool widthMenu = sender as MenuTool;
            for (int i = 0; i < 5; ++i)
            {
                ToolMenuItem item = widthMenu.Items[i] as ToolMenuItem;
                item.Background = Brushes.Transparent;
            }

            // Width is one-based against the zero-based item list, so width 1 highlights item 0; a
            // width of 0 or below highlights nothing.
            if (this.miLineWidth > 0)
            {
                ToolMenuItem item = widthMenu.Items[this.miLineWidth - 1] as ToolMenuItem;
                item.Background = Brushes.White; 
            }

        }

        /// <summary>
        /// line width selected
        /// </summary>
        private void LineWeightToolMenuItem_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.MouseDevice.LeftButton == MouseButtonState.Pressed)
            {
                ToolMenuItem item = e.Source as ToolMenuItem;
                int iCount = 0;
                // The item's Tag holds its zero-based position; if parsing fails, iCount stays 0,
                // which gives a width of 1. The press is marked handled so that no further
                // handlers process it.
                int.TryParse(item.Tag.ToString(), out iCount);
                this.miLineWidth = (short)(iCount + 1);
                SetChangeForVarLine();
                e.Handled = true;
            }
        }

        /// <summary>
        /// line style selected
        /// </summary>
        private void LineStyleToolMenuItem_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.MouseDevice.LeftButton == MouseButtonState.Pressed)
            {
                ToolMenuItem item = e.Source as ToolMenuItem;
                int iCount = 0;
                // Style equals the Tag value directly; if parsing fails, the style becomes 0.
                int.TryParse(item.Tag.ToString(), out iCount);
                this.miLineStyle = (short)iCount;
                SetChangeForVarLine();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Update the line preview in the line setting
        /// </summary>
        private void UpdateLinePreview()
        {
            // The color is always applied, but thickness and dashes change only when width is
            // above 0 and style is 0 or more; otherwise the previous thickness and dash pattern
            // stay.
            Brush lineColor = new SolidColorBrush(GetLineColorFromIndex(this.miLineColor));
            VarLine.Stroke = lineColor;

            if (this.miLineWidth > 0 && this.miLineStyle >= 0)
            {
                VarLine.StrokeThickness = this.miLineWidth;

                DoubleCollection dashCollection = new DoubleCollection();
                // WPF dash lengths are multiples of StrokeThickness, so d = 5 / width keeps
                // segments near 5 units wide at any width. With width 2, d is 2.5: style 1 gives
                // [7.5, 2.5], which is 15 units of dash and 5 of gap.
                double d = 5.0 / this.miLineWidth;
                if (this.miLineStyle == 2)
                {
                    dashCollection.Add(d);
                    dashCollection.Add(d);
                }
                else
                {
                    dashCollection.Add(d * 3);
                    dashCollection.Add(d);
                }

                // Style 2 is short dash and gap pairs, style 3 adds one short pair after the long
                // dash, and style 4 adds two; style 0 clears the dash array to draw a solid line.
                if (this.miLineStyle >= 3)
                {
                    dashCollection.Add(d);
                    dashCollection.Add(d);
                }

                if (this.miLineStyle == 4)
                {
                    dashCollection.Add(d);
                    dashCollection.Add(d);
                }

                if (this.miLineStyle > 0)
                {
                    VarLine.StrokeDashArray = dashCollection;
                }
                else
                {
                    VarLine.StrokeDashArray = null;
                }
            }
        }
        #endregion

        #region Export plot info
        private void UpdateExportPlotInfoGroup()
        {
            // The export group is shown only when the ini key check for ExportPlotInfoEnabled
            // passes.
            if(SystemEnvironment.IsMmgIniKeyOpen("ExportPlotInfoEnabled"))
            {
                this.ExportPlotInfoGroup.Visibility = Visibility.Visible;
            }
            else
            {
                this.ExportPlotInfoGroup.Visibility = Visibility.Collapsed;
            }
        }

        private void ExportPlotInfoButtonTool_Click(object sender, RoutedEventArgs e)
        {
            // Takes the active screen of the hosting window; if that screen does not implement
            // IPlotInfoExportable, the click does nothing.
            IPlotInfoExportable plotOwner = (Window.GetWindow(ExportPlotInfoButtonTool) as ValvoTec.ValvoTecWindow).ActiveScreen as IPlotInfoExportable;
            if (plotOwner != null)
            {
                // Errors from exporting or from writing to the clipboard are caught and reported
                // in a message box instead of being thrown.
                try
                {
                    Clipboard.SetText(plotOwner.ExportPlotInfo());
                    BelneLia.LanroVex.Infrastructure.MMMessageBox.Show("Plot settings is exported into clipboard.");
                }
                catch(Exception exc)
                {
                    BelneLia.LanroVex.Infrastructure.MMMessageBox.Show("Exporting plot settings failed. Exception: " + exc.Message);
                }
            }
        }
        #endregion

        #region Variable Line Color Combo Text

        /// <summary>
        /// called when the dropdown is opened
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DisplayListComboU_DropDownOpened(object sender, RoutedEventArgs e)
        {
            // A selected index of -1 means no single entry matches, which is the mixed state set
            // by CheckResetDisplayType. The combo is made editable so it can show text that is not
            // in its list.
            if (DisplayListComboU.SelectedIndex == -1)
            {
                DisplayListComboU.IsEditable = true;
                DisplayListComboU.BeginInit();
                DisplayListComboU.Text = ApwnResources.MixedDisplayStyles;
                DisplayListComboU.EndInit();
            }
        }


        /// <summary>
        /// called when the dropdown is closed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DisplayListComboU_DropDownClosed(object sender, RoutedEventArgs e)
        {
            if (DisplayListComboU.SelectedIndex == -1)
            {
                // On close, the mixed text is written again in edit mode, then editing is turned
                // off, so the combo keeps showing that text while it is read-only.
                DisplayListComboU.IsInEditMode = true;
                DisplayListComboU.BeginInit();
                DisplayListComboU.Text = ApwnResources.MixedDisplayStyles;
                DisplayListComboU.EndInit();
                DisplayListComboU.IsInEditMode = false;

                DisplayListComboU.BeginInit();
                DisplayListComboU.IsEditable = false;
                DisplayListComboU.EndInit();
            }
        }

        #endregion
    }

}
