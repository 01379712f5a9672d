using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using BelneLia.LanroVex.Infrastructure;
using Infragistics.Windows.Ribbon;
using Infragistics.Windows.Ribbon.Events;

namespace BelneLia.LanroVex.Modules.ApwnApplication
{
    /// <summary>
    /// TimePlotFormatRibbon.xaml 的交互逻辑
    /// </summary>
    public partial class TimePlotFormatRibbon : RibbonTabItem
    {
        public void SetAxisLabelColorPicker()
        {
            if (AxisLabelColorItems == null)
            {
                // initialize the collection of items for the color picker and
                // set the color picker as an item in the first position.
                AxisLabelColorItems = new ObservableCollection<UIElement>();
                // The collection holds a single item that wraps the whole colour picker. The combo
                // editor acts only as the drop-down host for the picker.
                var item1 = new ComboBoxItem { Content = mPlotAxisLabelColorPicker };
                AxisLabelColorItems.Add(item1);

                CmbPlotAxisLabelColorPicker.ItemsSource = AxisLabelColorItems;
                CmbPlotAxisLabelColorPicker.DropDownResizeMode = Infragistics.Windows.Controls.PopupResizeMode.None;
                CmbPlotAxisLabelColorPicker.SelectedItemChanged += CmbPlotAxisLabelColorPicker_SelectedItemChanged;
                CmbPlotAxisLabelColorPicker.VerticalContentAlignment = VerticalAlignment.Top;

                //use old value
                mPlotAxisLabelColorPicker.ColorSelect = MapFromPlotToColorPicker(miAxisLabelColor);
                lblAxisLabelColorP.Background = mPlotAxisLabelColorPicker.SelectedColor;
            }
            else
            {
                //use old value
                mPlotAxisLabelColorPicker.ColorSelect = MapFromPlotToColorPicker(miAxisLabelColor);
                lblAxisLabelColorP.Background = mPlotAxisLabelColorPicker.SelectedColor;
            }
        }

        // event handler for when the combo editor is loaded
        private void CmbPlotAxisLabelColorPicker_Loaded(object sender, RoutedEventArgs e)
        {
            // The template tweaks are skipped until the ribbon is created, this tab is initialised
            // and the items have been set.
            if (false == bIsCreated)
            {
                return;
            }

            if (isdAxisLabelTabInit == false)
            {
                return;
            }

            if (AxisLabelColorItems == null)
            {
                return;
            }

            var tool = sender as ComboEditorTool;
            if (tool != null)
            {
                // The template parts are looked up by name. If a part is missing, nothing happens.
                var textBlockGrid = Infragistics.Windows.Utilities.GetDescendantFromName(tool, "TextBlockGrid") as Grid;
                if (textBlockGrid != null)
                {
                    textBlockGrid.Background = Brushes.Transparent;
                }

                var popup = Infragistics.Windows.Utilities.GetDescendantFromName(tool, "PART_Popup") as System.Windows.Controls.Primitives.Popup;
                if (popup != null)
                {
                    popup.MinHeight = 44;
                }
            }
        }

        // event handler for when the items in the combo editor need to be displayed
        private void CmbPlotAxisLabelColorPicker_DropDownOpened(object sender, RoutedEventArgs e)
        {
            if (mPlotAxisLabelColorPicker != null)
            {
                // before the items of the drop down are displayed, set the
                // selected color of the picker to the current axis label color
                mPlotAxisLabelColorPicker.ColorSelect = MapFromPlotToColorPicker(miAxisLabelColor);
            }
        }

        // event handler for when the ribbon combo drop down has been closed to hide the items
        private void CmbPlotAxisLabelColorPicker_DropDownClosed(object sender, RoutedEventArgs e)
        {
            //do not close dropdown -- Bug 145510
            e.Handled = true;
        }

        // event handler for when the user selects one of the items in the combo editor drop
        // down portion
        private void CmbPlotAxisLabelColorPicker_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // The selected item is cleared every time, so picking the same entry again still
            // raises SelectedItemChanged. The actual colour is read from the picker, not from the
            // combo item.
            CmbPlotAxisLabelColorPicker.SelectedItem = null;

            // retrieve the selected color from the drop down
            var colorIndex = mPlotAxisLabelColorPicker.ColorSelect;
            var colorSelect = MapFromColorPickerToPlot(colorIndex);
            // The axis label is updated and re-applied only when the mapped colour really differs
            // from the current one.
            if (miAxisLabelColor != colorSelect)
            {
                miAxisLabelColor = (short)colorSelect;
                lblAxisLabelColorP.Background = mPlotAxisLabelColorPicker.SelectedColor;

                SetChangesForAxisLabel();
            }
        }

        public ObservableCollection<UIElement> AxisScaleColorItems { get { return (ObservableCollection<UIElement>) GetValue(PlotAxisScaleColorItemsProperty); } set { SetValue(PlotAxisScaleColorItemsProperty, value); } }

        public void SetAxisScaleColorPicker()
        {
            if (AxisScaleColorItems == null)
            {
                // initialize the collection of items for the color picker and
                // set the color picker as an item in the first position.
                AxisScaleColorItems = new ObservableCollection<UIElement>();
                // The collection holds a single item that wraps the whole colour picker, the same
                // as for the axis label.
                var item1 = new ComboBoxItem { Content = mPlotAxisScaleColorPicker };
                AxisScaleColorItems.Add(item1);

                CmbPlotAxisScaleColorPicker.ItemsSource = AxisScaleColorItems;
                CmbPlotAxisScaleColorPicker.DropDownResizeMode = Infragistics.Windows.Controls.PopupResizeMode.None;
                CmbPlotAxisScaleColorPicker.SelectedItemChanged += CmbPlotAxisScaleColorPicker_SelectedItemChanged;
                CmbPlotAxisScaleColorPicker.VerticalContentAlignment = VerticalAlignment.Top;

                //use old value
                mPlotAxisScaleColorPicker.ColorSelect = MapFromPlotToColorPicker(miAxisScaleColor);
                lblAxisScaleColorP.Background = mPlotAxisScaleColorPicker.SelectedColor;
            }
            else
            {
                //use old value
                mPlotAxisScaleColorPicker.ColorSelect = MapFromPlotToColorPicker(miAxisScaleColor);
                lblAxisScaleColorP.Background = mPlotAxisScaleColorPicker.SelectedColor;
            }
        }

        // event handler for when the combo editor is loaded
        private void CmbPlotAxisScaleColorPicker_Loaded(object sender, RoutedEventArgs e)
        {
            if (false == bIsCreated)
            {
                return;
            }

            if (isAxisScaleTabInit == false)
            {
                return;
            }

            if (AxisScaleColorItems == null)
            {
                return;
            }

            var tool = sender as ComboEditorTool;
            if (tool != null)
            {
                var textBlockGrid = Infragistics.Windows.Utilities.GetDescendantFromName(tool, "TextBlockGrid") as Grid;
                if (textBlockGrid != null)
                {
                    textBlockGrid.Background = Brushes.Transparent;
                }

                var popup = Infragistics.Windows.Utilities.GetDescendantFromName(tool, "PART_Popup") as System.Windows.Controls.Primitives.Popup;
                if (popup != null)
                {
                    popup.MinHeight = 44;
                }
            }
        }

        // event handler for when the items in the combo editor need to be displayed
        private void CmbPlotAxisScaleColorPicker_DropDownOpened(object sender, RoutedEventArgs e)
        {
            if (mPlotAxisScaleColorPicker != null)
            {
                // before the items of the drop down are displayed, set the
                // selected color of the picker to the current axis scale color
                mPlotAxisScaleColorPicker.ColorSelect = MapFromPlotToColorPicker(miAxisScaleColor);
            }
        }

        // event handler for when the ribbon combo drop down has been closed to hide the items
        private void CmbPlotAxisScaleColorPicker_DropDownClosed(object sender, RoutedEventArgs e)
        {
            //do not close dropdown -- Bug 145510
            e.Handled = true;
        }

        // event handler for when the user selects one of the items in the combo editor drop
        // down portion
        private void CmbPlotAxisScaleColorPicker_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            CmbPlotAxisScaleColorPicker.SelectedItem = null;

            // retrieve the selected color from the drop down
            var colorIndex = mPlotAxisScaleColorPicker.ColorSelect;
            var colorSelect = MapFromColorPickerToPlot(colorIndex);
            // The axis scale is updated and re-applied only when the mapped colour really differs
            // from the current one.
            if (miAxisScaleColor != colorSelect)
            {
                miAxisScaleColor = (short)colorSelect;
                lblAxisScaleColorP.Background = mPlotAxisScaleColorPicker.SelectedColor;

                SetChangesForAxisScale();
            }
        }

        private void RadioButtonTool_TernaryBtn1_Click(object sender, RoutedEventArgs e)
        {
            if (bIsCreated == false)
            {
                return;
            }

            // The plot type is switched only when the current plot type is positive. Otherwise the
            // button has no effect.
            if (this._plot.PlotType > 0)
            {
                iPlotType = 2;
                this._plot.PlotType = (short)this.iPlotType;
                this._plot.Invalidate();
                this._plot.Focus();
            }
        }

        private void RadioButtonTool_TernaryBtn2_Click(object sender, RoutedEventArgs e)
        {
            if (bIsCreated == false)
            {
                return;
            }

            if (this._plot.PlotType > 0)
            {
                iPlotType = 3;
                //25116 fix
                //call with reflection for the VB.net interface member function RaiseOnModified,
                //which is not supported in C# cross-assembly
                System.Reflection.MethodInfo methodModified = this._plot.GetType().GetMethod("RaiseOnModified", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                // RaiseOnModified is called through reflection because it is not public. If the
                // method is ever renamed, GetMethod returns null and Invoke throws. Here it runs
                // before PlotType is changed.
                methodModified.Invoke(this._plot, new object[] { this, new EventArgs() });
                this._plot.PlotType = (short)this.iPlotType;
                this._plot.Invalidate();
                this._plot.Focus();
            }
        }

        private void DiagonalLineU_Click(object sender, RoutedEventArgs e)
        {
            if (bIsCreated == false)
            {
                return;
            }

            // IsChecked.Value assumes the toggle is never left in the indeterminate state, which
            // is null.
            this._plot.DiagonalLine = DiagonalLineU.IsChecked.Value;
        }

        private void DisplayListComboVarLine_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (bIsCreated == false)
            {
                return;
            }

            if (isVarLineTabInit == false)
            {
                return;
            }

            // The combo value is parsed as text. A value that is not a short integer throws here.
            var iNewDisplayType = Convert.ToInt16(DisplayListComboVarLine.Value.ToString());
            LineMarkerSettingsChanged(iNewDisplayType);
        }

        /// <summary>
        /// Stores the new display type on the selected variable, then reads back its line and
        /// marker settings, fills in defaults only for the parts the type uses, and writes them
        /// back. In this code 0 uses the line only, 1 uses the marker only, and any other value
        /// uses both.
        /// </summary>
        private void LineMarkerSettingsChanged(short iNewDisplayType)
        {
            short iIndex = -1;
            //update local setting for display type
            this._plot.GetIndexSelVarLine(ref iIndex);
            if (iIndex >= 0)
            {
                this._plot.SetVarLocalAttribute(iIndex, iNewDisplayType);
            }

            //get existing parmeters
            short iLineColor = 0;
            short iLineWidth = 0;
            short iLineStyle = 0;
            short iMarkType = 0;
            short iSizeMarker = 0;
            short iIntervalMarker = 0;
            this._plot.GetVarLineInfo(ref iLineColor, ref iLineWidth, ref iLineStyle, ref iMarkType, ref iSizeMarker, ref iIntervalMarker);
            //set default setting if needed
            if (iNewDisplayType != 1)
            {
                if (iLineWidth <= 0)
                {
                    iLineWidth = 2;  //pfs
                }
                if (iLineStyle < 0)
                {
                    iLineStyle = 0;  //pfs
                }
            }
            // Every type except 0 draws markers. A marker type, size or interval of zero or less
            // becomes 1, 4 and 1, so the markers show up.
            if (iNewDisplayType != 0)
            {
                if (iMarkType <= 0)
                {
                    iMarkType = 1;  //pfs
                }
                if (iSizeMarker <= 0)
                {
                    iSizeMarker = 4;  //pfs
                }
                if (iIntervalMarker <= 0)
                {
                    iIntervalMarker = 1;  //pfs
                }
            }
            this._plot.SetVarLineInfo(iLineColor, iLineWidth, iLineStyle, iMarkType, iSizeMarker, iIntervalMarker);

            //update UI
            miLineColor = iLineColor;
            // A negative colour is stored here as 0, so the picker and GetLineColorFromIndex get a
            // valid index.
            if (miLineColor < 0)
                miLineColor = 0;
            miLineWidth = iLineWidth;
            miLineStyle = iLineStyle;
            // The plot counts marker types from 1 with 0 meaning none, while the picker counts
            // from 0. So plot type 3 maps to picker entry 2, and 0 maps to -1, which
            // EnableDisableLineMarkerSettings reads as no marker.
            miLineMarker = (short)(iMarkType - 1);
            SizeMarkerSpinL.Value = iSizeMarker;
            IntervalMarkerSpinL.Value = iIntervalMarker;
            SetLineMarkerPicker();
            EnableDisableLineMarkerSettings();
        }

        /// <summary>
        /// check whether all local variable display type is the same.
        /// if it is, that disply type will be used to set Display Type;
        /// otherwise Display Type will be set as Mixed.
        /// called from OnActiveScreenChanged and OnSelectedVarChanged
        /// </summary>
        /// <param name="iPlotDisplayType"></param>
        /// <param name="bEnabled"></param>
        private void CheckResetDisplayType(ref short iPlotDisplayType, ref bool bEnabled)
        {
            // Combines the per-variable display types into one value. If every variable has the
            // same non-negative type, iPlotDisplayType becomes that type. If only some have a type
            // and they differ from each other or from the incoming value, it becomes -1, meaning
            // mixed. With no variables at all, bEnabled is false and iPlotDisplayType is left as
            // it was.
            short pfsNVariables = this._plot.nvariables;  //pfs
            if (pfsNVariables <= 0)
            {//no variable
                bEnabled = false;
                return;
            }

            bEnabled = true;
            short pfsCount = 0;
            short firstLocalType = -1;
            for (short i = 0; i < pfsNVariables; i++)
            {
                short iLocalType = -1;
                this._plot.GetVarLocalAttribute(i, ref iLocalType);   //pfs
                if (iLocalType >= 0)
                {
                    // The first variable with a type sets the reference. Once a different type is
                    // seen, firstLocalType stays at -1. Both later tests then fail, so the result
                    // is mixed.
                    if ((firstLocalType < 0) && (pfsCount == 0))
                    {
                        firstLocalType = iLocalType;
                    }
                    else if ((pfsCount > 0) && (iLocalType != firstLocalType))
                    {//found different display type
                        firstLocalType = -1;
                    }
                    pfsCount++;
                }
            }

            // The value is uniform only when every variable reported a type and all of them
            // matched. With 3 variables of type 2, the result is 2. With 2 of 3 reporting type 2
            // and an incoming value of 2, the incoming 2 is kept.
            if ((pfsCount == pfsNVariables) && (firstLocalType >= 0))
            {
                //found the same display type
                iPlotDisplayType = firstLocalType;
                return;
            }

            if (pfsCount > 0)
            {
                //kind of found the same display type
                if ((firstLocalType < 0) || (firstLocalType != iPlotDisplayType))
                {
                    //different display type, must be mixed
                    iPlotDisplayType = -1;
                }
            }
        }

        /// <summary>
        /// When the display type is for line only, the marker type list, the marker size
        /// and the marker interval are disabled;
        /// when the display type is for marker only, the line settings menu is disabled;
        /// when the display type is for both, all of them are enabled.
        /// </summary>
        private void EnableDisableLineMarkerSettings()
        {
            // The rule is a positive width with no marker for line only, and no width with a
            // marker for marker only. Any other combination, including no width and no marker,
            // enables both groups.
            if ((this.miLineWidth > 0) && (this.miLineMarker < 0))
            {//line only
                this.MTLine.IsEnabled = true;

                this.CmbPlotLineMarkerPicker.IsEnabled = false;
                this.SizeMarkerSpinL.IsEnabled = false;
                this.IntervalMarkerSpinL.IsEnabled = false;
            }
            else if ((this.miLineWidth <= 0) && (this.miLineMarker >= 0))
            {//marker only
                this.MTLine.IsEnabled = false;

                this.CmbPlotLineMarkerPicker.IsEnabled = true;
                this.SizeMarkerSpinL.IsEnabled = true;
                this.IntervalMarkerSpinL.IsEnabled = true;
            }
            else
            {//both
                this.MTLine.IsEnabled = true;

                this.CmbPlotLineMarkerPicker.IsEnabled = true;
                this.SizeMarkerSpinL.IsEnabled = true;
                this.IntervalMarkerSpinL.IsEnabled = true;
            }
        }

        #region line marker
        /// <summary>
        /// set the current line color into the color picker of the line settings menu
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MTLine_Opening(object sender, ToolOpeningEventArgs e)
        {
            // ApplyTemplate must run before FindName, so the picker inside the first menu item's
            // template exists before its colour is set.
            var item = MTLine.Items[0] as ToolMenuItem;
            item.ApplyTemplate();
            var LineColorPicker = item.Template.FindName("LineColorPicker", item) as PlotColorPicker;
            LineColorPicker.ColorSelect = miLineColor;
        }

        /// <summary>
        /// event handler for any menu item inside the line settings
        /// only when seletion is real change (from the current value), 
        /// changes is applied (plot is refreshed/scale is recomputed)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MTLineToolMenuItem_Click(object sender, RoutedEventArgs e)
        {
            var item = sender as ToolMenuItem;
            // Only the colour picker item is handled here. Other menu items go through their own
            // PreviewMouseDown handlers.
            if (item.Name == "TMIColorPicker")
            {
                var LineColorPicker = item.Template.FindName("LineColorPicker", item) as PlotColorPicker;
                miLineColor = (short)LineColorPicker.ColorSelect;
                MTLine.Tag = new SolidColorBrush(GetLineColorFromIndex(miLineColor));
                SetChangeForVarLine();
            }
        }

        #region line settings
        //set the current value into the menu
        private void MTStyle_Opened(object sender, RoutedEventArgs e)
        {
            var t = sender as MenuTool;

            //clear the current settings
            for (int i = 0; i <= 4; i++)
            {
                ((ToolMenuItem)(t.Items[i])).Background = Brushes.Transparent;
            }
            //set the current value
            if ((this.miLineStyle >= 0) &&
                (this.miLineStyle <= 4))
            {
                ((ToolMenuItem)(t.Items[this.miLineStyle])).Background = Brushes.White;
            }
        }

        //set the current value into the menu
        private void MTWeight_Opened(object sender, RoutedEventArgs e)
        {
            var t = sender as MenuTool;

            //reset the current setting
            for (int i = 0; i <= 4; i++)
            {
                ((ToolMenuItem)(t.Items[i])).Background = Brushes.Transparent;
            }

            //set the current value
            if (this.miLineWidth > 0)
            {
                ((ToolMenuItem)(t.Items[this.miLineWidth - 1])).Background = Brushes.White;
            }
        }

        /// <summary>
        /// update the PlotLine value with the seclted value (by the sender)
        /// only when seletion is real change (from the current value), 
        /// changes is applied (plot is refreshed/scale is recomputed)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LineWeightToolMenuItem_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.MouseDevice.LeftButton == MouseButtonState.Pressed)
            {
                var selectedWeight = e.Source as ToolMenuItem ;
                int iLineWeight = 0;
                int.TryParse(selectedWeight.Tag.ToString(), out iLineWeight);
                // The weight items are tagged from 0 while line widths start at 1, so tag 0 gives
                // width 1. MTWeight_Opened reverses this with miLineWidth - 1. If the tag does not
                // parse, the width is 1.
                iLineWeight++;
                miLineWidth = (short)iLineWeight;
                SetChangeForVarLine();
                // Handling the preview event stops the click from reaching the menu item itself,
                // so only this handler applies the choice.
                e.Handled = true;
            }
        }

        private void LineStyleToolMenuItem_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.MouseDevice.LeftButton == MouseButtonState.Pressed)
            {
                var selectedStyle = e.Source as ToolMenuItem;
                int iLineStyle = 0;
                // The style tags are used as the style value directly. MTStyle_Opened highlights
                // only items 0 to 4, so tags should stay within that range.
                int.TryParse(selectedStyle.Tag.ToString(), out iLineStyle);
                miLineStyle = (short)iLineStyle;
                SetChangeForVarLine();
                e.Handled = true;
            }
        }
        #endregion line settings


        private void UpdateLinePreview()
        {
            Brush brush = new SolidColorBrush(GetLineColorFromIndex(miLineColor));
            this.VarLine.Stroke = brush;
            // With no width or a negative style, the preview keeps its previous thickness and
            // dashes. Only the colour is updated.
            if ((miLineWidth > 0) && (miLineStyle >= 0))
            {
                this.VarLine.StrokeThickness = miLineWidth;
                DoubleCollection dc = new DoubleCollection();
                // Dash lengths scale inversely with the width, because StrokeDashArray is measured
                // in multiples of StrokeThickness. This keeps the dashes about 5 pixels long at
                // any width. For example, width 2 gives 2.5 units, which is 5 pixels.
                double dashLen = 5.0 / miLineWidth;
                // Style 2 is short dashes. Every other style starts with a long dash three times
                // as long. Style 3 adds one short pair, and style 4 adds a second pair, giving
                // dash-dot and dash-dot-dot. Style 0 uses no dash array, which gives a solid line.
                if (miLineStyle == 2)
                {
                    dc.Add(dashLen);
                    dc.Add(dashLen);
                }
                else
                {
                    dc.Add(dashLen * 3);
                    dc.Add(dashLen);
                }
                if (miLineStyle >= 3)
                {
                    dc.Add(dashLen);
                    dc.Add(dashLen);
                }
                if (miLineStyle == 4)
                {
                    dc.Add(dashLen);
                    dc.Add(dashLen);
                }
                if (miLineStyle > 0)
                {
                    this.VarLine.StrokeDashArray = dc;
                }
                else
                {
                    this.VarLine.StrokeDashArray = null;
                }
            }
        }
        #endregion line marker

        /// <summary>
        /// Update the Export Plot Settings group depending on the INI key
        /// </summary>
        private void UpdateExportPlotInfoGroup()
        {
            if (SystemEnvironment.IsMmgIniKeyOpen("ExportPlotInfoEnabled"))
            {
                ExportPlotInfoGroup.Visibility = Visibility.Visible;
            }
            else
            {
                ExportPlotInfoGroup.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Event handler for the plot settings copy button click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ExportPlotInfoButtonTool_Click(object sender, RoutedEventArgs e)
        {
            Window parentWindow = Window.GetWindow(ExportPlotInfoButtonTool);
            // This assumes the ribbon sits in an ValvoTecWindow. If the active screen does not
            // implement IPlotInfoExportable, nothing happens.
            IPlotInfoExportable plotView = (parentWindow as ValvoTec.ValvoTecWindow).ActiveScreen as IPlotInfoExportable;
            
            if (plotView != null)
            {
                // Clipboard access can fail when another process holds the clipboard. The failure
                // is reported to the user instead of being thrown.
                try
                {
                    Clipboard.SetText(plotView.ExportPlotInfo());
                    MMMessageBox.Show("Plot settings is exported into clipboard.",
                        "", MMMessageBoxButton.OK, MMMessageBoxImage.Information);
                }
                catch (Exception ex)
                {
                    MMMessageBox.Show("Exporting plot settings failed. Exception: " + ex.Message,
                        "", MMMessageBoxButton.OK, MMMessageBoxImage.Information);
                }
            }
        }
    }
}
