/*
 * Lets the user edit the time plot's axis scale, axis labels, variable lines, text colour and line
 * marker from the ribbon, passing each edit to the `_plot` control and mirroring its state back
 * into the ribbon controls. The axis-minimum, axis-maximum and grid-interval boxes commit a value
 * on Enter, with a warning dialog for bad input. They also commit on LostFocus, where bad input is
 * silently dropped and the box falls back to the last good value. The Enter handler and the
 * LostFocus handler share `bSelectedAxisRangeModified` and the
 * `mdAxisMin`/`mdAxisMax`/`mdGridInterval` fields. The axis-label and variable-line menus are
 * rebuilt from the plot each time they open, and their items carry the plot index in `Tag`. The
 * colour and marker combo boxes each hold one item that hosts a picker control; its selection is
 * copied into `miTextFontColor` or `miLineMarker` and then cleared.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using AxPFSPlotLib;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Localization;
using Infragistics.Windows;
using Infragistics.Windows.Controls;
using Infragistics.Windows.Editors;
using Infragistics.Windows.Ribbon;
using WinFormsHost = System.Windows.Forms.Integration.WindowsFormsHost;

namespace BelneLia.LanroVex.Modules.ApwnApplication
{
    public partial class TimePlotFormatRibbon
    {
        #region ModelHierarchy Tab

        /// <summary>
        /// Commits a new axis minimum when Enter is pressed in the minimum box. Input is ignored
        /// until both the ribbon and the axis scale tab report that they are initialised.
        /// </summary>
        private void AxisScaleMinTextEditBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (bIsCreated == false)
            {
                return;
            }

            if (isAxisScaleTabInit == false)
            {
                return;
            }

            // Any key press marks the range as edited, so a value typed but never confirmed with
            // Enter is still committed later by AxisScaleMinTextEditBox_LostFocus.
            bSelectedAxisRangeModified = true;

            if (e.Key == Key.Enter || e.Key == Key.Return)
            {
                var sTemp = AxisScaleMinTextEditBox.DisplayText;
                try
                {
                    // The key is marked handled before parsing, so Enter is consumed even when the
                    // text turns out to be invalid and a warning is shown.
                    e.Handled = true;
                    var d = Convert.ToDouble(sTemp);
                    // The minimum must be strictly below the current maximum. With mdAxisMax =
                    // 100, entering 100 is rejected and 99.5 is accepted.
                    if(d < mdAxisMax)
                    {
                        mdAxisMin = d;

                        short iFlag = 0;
                        // The selected axis index is read from the plot on every commit, so the
                        // range goes to whichever axis is selected at that moment.
                        _plot.GetIndexSelAxisScaleRgn(ref iFlag);
                        _plot.SetAxisRangeR(iFlag, mdAxisMin, mdAxisMax, 2);
                        mDAxisMinLimit.DLimit = mdAxisMin;
                        // The box is rewritten from the value cast to float, so it shows a
                        // single-precision rendering, while mdAxisMin keeps the full double.
                        AxisScaleMinTextEditBox.Text = ((float)mdAxisMin).ToString();
                        // Clearing the flag after a successful commit makes the LostFocus handler
                        // return early instead of applying the same value a second time. After a
                        // rejected entry the flag stays set.
                        bSelectedAxisRangeModified = false;
                    }
                    else
                    {
                        // Focus moves to the plot before the modal warning is shown.
                        _plot.Focus();
                        MMMessageBox.Show(ApwnResources.AxisMinValueError, ApwnResources.EntryError, MMMessageBoxButton.OK, MMMessageBoxImage.Warning, false, 1, "apwn.chm", -1);
                    }
                }
                catch (System.FormatException)
                {
                    _plot.Focus();
                    MMMessageBox.Show(ApwnResources.AxisMinValueValid, ApwnResources.EntryError, MMMessageBoxButton.OK, MMMessageBoxImage.Warning, false, 1, "apwn.chm", -1);
                }
                catch (OverflowException)
                {
                    _plot.Focus();
                    MMMessageBox.Show(ApwnResources.AxisMinValueOutofRange, ApwnResources.EntryError, MMMessageBoxButton.OK, MMMessageBoxImage.Warning, false, 1, "apwn.chm", -1);
                }
                // Focus goes to the plot and then back to the box, so the user can keep editing
                // the same field after each Enter.
                _plot.Focus();
                AxisScaleMinTextEditBox.Focus();
            }
        }

        /// <summary>
        /// Mirrors the minimum handler for the axis maximum, using the same flag and the same
        /// message pattern.
        /// </summary>
        private void AxisScaleMaxTextEditBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (bIsCreated == false)
            {
                return;
            }

            if (isAxisScaleTabInit == false)
            {
                return;
            }

            bSelectedAxisRangeModified = true;

            if (e.Key == Key.Enter || e.Key == Key.Return)
            {
                var sTemp = AxisScaleMaxTextEditBox.DisplayText;
                try
                {
                    e.Handled = true;
                    var d = Convert.ToDouble(sTemp);
                    // The maximum must be strictly above the current minimum. With mdAxisMin = 0,
                    // entering 0 is rejected and 0.5 is accepted.
                    if (d > mdAxisMin)
                    {
                        mdAxisMax = d;

                        short iFlag = 0;
                        _plot.GetIndexSelAxisScaleRgn(ref iFlag);
                        _plot.SetAxisRangeR(iFlag, mdAxisMin, mdAxisMax, 2);
                        mDAxisMaxLimit.DLimit = mdAxisMax;
                        AxisScaleMaxTextEditBox.Text = ((float)mdAxisMax).ToString();
                        bSelectedAxisRangeModified = false;
                    }
                    else
                    {
                        _plot.Focus();
                        MMMessageBox.Show(ApwnResources.AxisMaxValueError, ApwnResources.EntryError, MMMessageBoxButton.OK, MMMessageBoxImage.Warning, false, 1, "apwn.chm", -1);
                    }
                }
                catch (System.FormatException)
                {
                    _plot.Focus();
                    MMMessageBox.Show(ApwnResources.AxisMaxValueValid, ApwnResources.EntryError, MMMessageBoxButton.OK, MMMessageBoxImage.Warning, false, 1, "apwn.chm", -1);
                }
                catch (OverflowException)
                {
                    _plot.Focus();
                    MMMessageBox.Show(ApwnResources.AxisMaxValueOutofRange, ApwnResources.EntryError, MMMessageBoxButton.OK, MMMessageBoxImage.Warning, false, 1, "apwn.chm", -1);
                }
                _plot.Focus();
                AxisScaleMaxTextEditBox.Focus();
            }
        }

        /// <summary>
        /// Commits the grid interval on Enter. Unlike the range boxes, this box does not use
        /// bSelectedAxisRangeModified.
        /// </summary>
        private void GridIntervalTextEditBoxAS_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (bIsCreated == false)
            {
                return;
            }

            if (isAxisScaleTabInit == false)
            {
                return;
            }

            if (e.Key == Key.Enter || e.Key == Key.Return)
            {
                var sTemp = GridIntervalTextEditBoxAS.DisplayText;
                try
                {
                    e.Handled = true;
                    var d = Convert.ToDouble(sTemp);
                    // The interval must be positive and no larger than the current axis span. With
                    // min 0 and max 50, the value 10 or 50 is accepted, 60 is rejected as out of
                    // range, and 0 or -5 is rejected as a value error.
                    if ((d > 0) && (d <= Math.Abs(mdAxisMax - mdAxisMin) ))
                    {
                        mdGridInterval = d;
                        _plot.SetSelAxisScaleInterval(mdGridInterval);
                        mDGridInterval.DLimit = mdGridInterval;
                        GridIntervalTextEditBoxAS.Text = ((float)mdGridInterval).ToString();
                    }
                    else
                    {
                        _plot.Focus();
                        // This branch separates a non-positive interval from one that is larger
                        // than the span, so the user sees the matching message.
                        if (d <= 0)
                        {
                            MMMessageBox.Show(ApwnResources.GridIntValueError, ApwnResources.EntryError, MMMessageBoxButton.OK, MMMessageBoxImage.Warning, false, 1, "apwn.chm", -1);
                        }
                        else
                        {
                            MMMessageBox.Show(ApwnResources.GridIntValueOutOfRange, ApwnResources.EntryError, MMMessageBoxButton.OK, MMMessageBoxImage.Warning, false, 1, "apwn.chm", -1);
                        }
                    }
                }
                catch (System.FormatException)
                {
                    _plot.Focus();
                    MMMessageBox.Show(ApwnResources.GridIntValueValid, ApwnResources.EntryError, MMMessageBoxButton.OK, MMMessageBoxImage.Warning, false, 1, "apwn.chm", -1);
                }
                catch (OverflowException)
                {
                    _plot.Focus();
                    MMMessageBox.Show(ApwnResources.GridIntOutOfDouRange, ApwnResources.EntryError, MMMessageBoxButton.OK, MMMessageBoxImage.Warning, false, 1, "apwn.chm", -1);
                }
                _plot.Focus();
                GridIntervalTextEditBoxAS.Focus();
            }
        }


        /// <summary>
        /// Commits the axis minimum when the box loses focus, but only if a key was pressed since
        /// the last successful Enter commit.
        /// </summary>
        private void AxisScaleMinTextEditBox_LostFocus(object sender, RoutedEventArgs e)
        {
            if (bIsCreated == false)
            {
                return;
            }

            if (isAxisScaleTabInit == false)
            {
                return;
            }

            if (bSelectedAxisRangeModified == false)
            {
                return;
            }

            var sTemp = AxisScaleMinTextEditBox.DisplayText;
            try
            {
                var d = System.Convert.ToDouble(sTemp);
                // Unparseable text, or a value not below the maximum, leaves mdAxisMin unchanged,
                // and no message is shown.
                if (d < mdAxisMax)
                {
                    mdAxisMin = d;
                }
            }
            catch (FormatException)
            {}
            catch (OverflowException)
            {}
            
            // The range is pushed to the plot and the box rewritten even when the typed value was
            // rejected. This restores the box to the last accepted minimum.
            var iFlag = (short) 0;
            try
            {
                _plot.GetIndexSelAxisScaleRgn(ref iFlag);
                // This path passes 0 as the last argument of SetAxisRangeR, where the Enter path
                // passes 2. The catch-all below discards any exception the plot raises.
                _plot.SetAxisRangeR(iFlag, mdAxisMin, mdAxisMax, 0);
                mDAxisMinLimit.DLimit = mdAxisMin;
                AxisScaleMinTextEditBox.Text = ((float)mdAxisMin).ToString();
            }
            catch
            {
            }
            
        }

        /// <summary>
        /// Mirrors the minimum LostFocus handler for the maximum. A rejected value leaves mdAxisMax
        /// unchanged, and the box is reset to it.
        /// </summary>
        private void AxisScaleMaxTextEditBox_LostFocus(object sender, RoutedEventArgs e)
        {
            if (bIsCreated == false)
            {
                return;
            }

            if (isAxisScaleTabInit == false)
            {
                return;
            }

            if (bSelectedAxisRangeModified == false)
            {
                return;
            }

            var sTemp = AxisScaleMaxTextEditBox.DisplayText;
            try
            {
                var d = System.Convert.ToDouble(sTemp);
                if (d > mdAxisMin)
                {
                    mdAxisMax = d;
                }
            }
            catch (FormatException)
            { }
            catch (OverflowException)
            {}

            var iFlag = (short)0;
            try
            {
                _plot.GetIndexSelAxisScaleRgn(ref iFlag);
                _plot.SetAxisRangeR(iFlag, mdAxisMin, mdAxisMax, 0);
                mDAxisMaxLimit.DLimit = mdAxisMax;
                AxisScaleMaxTextEditBox.Text = ((float)mdAxisMax).ToString();
            }
            catch
            {
            }
        }

        /// <summary>
        /// There is no modified-flag gate here, so the interval is re-sent to the plot and the box
        /// reformatted each time the box loses focus once the tab is initialised.
        /// </summary>
        private void GridIntervalTextEditBoxAS_LostFocus(object sender, RoutedEventArgs e)
        {
            if (bIsCreated == false)
            {
                return;
            }

            if (isAxisScaleTabInit == false)
            {
                return;
            }

            var sTemp = GridIntervalTextEditBoxAS.DisplayText;
            try
            {
                var d = System.Convert.ToDouble(sTemp);
                // This is the same range rule as the Enter handler. A value outside it keeps the
                // previous mdGridInterval, which is then written back into the box.
                if ((d > 0) && (d <= Math.Abs(mdAxisMax - mdAxisMin)))
                {
                    mdGridInterval = d;
                }
            }
            catch (FormatException)
            { }
            catch (OverflowException)
            {}

            try
            {
                _plot.SetSelAxisScaleInterval(mdGridInterval);
                mDGridInterval.DLimit = mdGridInterval;
                GridIntervalTextEditBoxAS.Text = ((float)mdGridInterval).ToString();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Syncs the axis labels menu with the plot before it is shown. BeginInit and EndInit
        /// bracket the updates to the X-axis check and the rebuilt Y-axis submenu.
        /// </summary>
        private void DisplayMenuInit()
        {
            AxisLabelsMenu.BeginInit();

            // The check mark is taken from the plot's current setting rather than from the menu,
            // so it reflects changes made elsewhere.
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
        /// Rebuilds the variable lines menu inside a BeginInit/EndInit pair. It is called from
        /// VarLines_Opened, so the list is fresh each time the menu opens.
        /// </summary>
        private void VarLinesMenuInit()
        {
            VarLinesMenu.BeginInit();
            CreateVarLinesMenu();
            VarLinesMenu.EndInit();
        }

        /// <summary>
        /// Flips the plot's title visibility and sets the menu check to match. The plot property is
        /// the source of truth, not the menu item's own toggled state.
        /// </summary>
        private void DispTitle_Click(object sender, RoutedEventArgs e)
        {
            _plot.Focus();
            if (bIsCreated == false)
            {
                return;
            }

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

        private void DispLegend_Click(object sender, RoutedEventArgs e)
        {
            _plot.Focus();
            if (bIsCreated == false)
            {
                return;
            }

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
        /// Works like DispTitle_Click, but for the tracker display.
        /// </summary>
        private void DispTracker_Click(object sender, RoutedEventArgs e)
        {
            _plot.Focus();
            if (bIsCreated == false)
            {
                return;
            }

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
        /// Works like DispTitle_Click, but for the X-axis label. DisplayMenuInit reads the same
        /// plot property to set the initial check.
        /// </summary>
        private void DispXaxisLabel_Click(object sender, RoutedEventArgs e)
        {
            _plot.Focus();
            if (bIsCreated == false)
            {
                return;
            }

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
        /// Passes a variable line check change to the plot. The line index comes back from the
        /// string stored in Tag by CreateVarLinesMenu.
        /// </summary>
        private void OnClickVarLinesMenuItem(object sender, RoutedEventArgs e)
        {
            if (bIsCreated == false)
            {
                return;
            }

            var objectSender = (ToolMenuItem)sender;
            var index = System.Convert.ToInt16(objectSender.Tag);
            // By this point the click has already toggled IsChecked. A checked item sends 0 to
            // HideShowVariable, and an unchecked item sends 1.
            if (objectSender.IsChecked)
            {
                _plot.HideShowVariable(index,0);
            }
            else
            {
                _plot.HideShowVariable(index,1);
            }
        }

        /// <summary>
        /// Replaces the menu items with one checkable item per plot variable, in index order.
        /// GetVariableLineState returns the header and sets ivarVisible, and a value of 1 shows as
        /// checked.
        /// </summary>
        private void CreateVarLinesMenu()
        {
            VarLinesMenu.Items.Clear();
            var nVarLineNum = _plot.nvariables;
            short ivarVisible = 0;
            for (short i = 0; i < nVarLineNum; i++)
            {
                var itemHeader = _plot.GetVariableLineState(i, ref ivarVisible);
                var itemToAdd = new ToolMenuItem();
                // Carriage returns and line feeds are removed so each header fits on a single menu
                // line.
                itemHeader = itemHeader.Replace("\r", string.Empty);
                itemHeader = itemHeader.Replace("\n", string.Empty);
                itemToAdd.Header = itemHeader;
                itemToAdd.IsCheckable = true;
                // The menu stays open after a click only when there are two or more variables, so
                // several lines can be toggled in one visit. With one variable it closes.
                itemToAdd.StaysOpenOnClick = nVarLineNum > 1;
                // The index is stored as a string and parsed back with Convert.ToInt16 in
                // OnClickVarLinesMenuItem.
                itemToAdd.Tag = i.ToString();
                if (ivarVisible == 1)
                {
                    itemToAdd.IsChecked = true;
                }
                else
                {
                    itemToAdd.IsChecked = false;
                }
                itemToAdd.Click += OnClickVarLinesMenuItem;
                VarLinesMenu.Items.Add(itemToAdd);

            }
        }

        /// <summary>
        /// Rebuilds the Y-axis labels submenu from the plot's Y-axis count. A single axis turns the
        /// submenu header into one check item, and more axes become child items.
        /// </summary>
        private void CreateYaxisLabelsSubMenu()
        {
            YaxisLabelsSubMenu.Items.Clear();
            var nAxes = _plot.GetNYaxes();
            // For a nonzero PlotType with three or more axes, the last axis is left out. For
            // example, PlotType 1 with 3 axes gives entries for axes 0 and 1 only.
            if (_plot.PlotType != 0 && nAxes >= 3)
            {
                nAxes = (short)(nAxes - 1);
            }
            var ivarVisible = (short) 0;

            //  If nAxes = 1 then create main menu item
            if (nAxes == 1)
            {
                // The submenu has just been cleared, so in the single-axis case the header itself
                // is the toggle, checked when the plot reports ivarVisible equal to 1.
                YaxisLabelsSubMenu.Header = ApwnResources.PlotFormatRibbon_YAxis_Label;
                YaxisLabelsSubMenu.IsCheckable = true;
                var itemHeader = _plot.GetYaxisLabelsState(0, ref ivarVisible);
                if (ivarVisible == 1)
                {
                    YaxisLabelsSubMenu.IsChecked = true;
                }
                else
                {
                    YaxisLabelsSubMenu.IsChecked = false;
                }
                // Tag "0" becomes index 1 when OnClickYaxisLabelsSubMenuItem adds one before
                // calling HideShowLabel.
                YaxisLabelsSubMenu.Tag = (0).ToString();
                YaxisLabelsSubMenu.Click += OnClickYaxisLabelsSubMenuItem;
            }
            else
            { 
                YaxisLabelsSubMenu.Header = ApwnResources.PlotFormatRibbon_YAxis_Label;
                YaxisLabelsSubMenu.IsCheckable = false;
                // The header handler is detached here, so that when the submenu holds children,
                // clicking the header does not toggle a label.
                YaxisLabelsSubMenu.Click -= OnClickYaxisLabelsSubMenuItem;
                for (short i = 0; i < nAxes; i++)
                {
                    var itemHeader = _plot.GetYaxisLabelsState(i, ref ivarVisible);
                    // Axes with an empty label get no item, but the loop index still goes into
                    // Tag, so each remaining item keeps its plot axis number. With zero axes the
                    // submenu is left empty.
                    if (!itemHeader.Equals(string.Empty))
                    {
                        var itemToAdd = new ToolMenuItem();
                        itemHeader = itemHeader.Replace("\r", string.Empty);
                        itemHeader = itemHeader.Replace("\n", string.Empty);
                        itemToAdd.Header = itemHeader;
                        itemToAdd.IsCheckable = true;
                        itemToAdd.StaysOpenOnClick = true;
                        itemToAdd.Tag = i.ToString();
                        if (ivarVisible == 1)
                        {
                            itemToAdd.IsChecked = true;
                        }
                        else
                        {
                            itemToAdd.IsChecked = false;
                        }
                        itemToAdd.Click += OnClickYaxisLabelsSubMenuItem;
                        YaxisLabelsSubMenu.Items.Add(itemToAdd);
                    }
                }
            }
        }

        /// <summary>
        /// Shows or hides a Y-axis label from either the submenu header or one of its child items,
        /// depending on which one the handler was attached to.
        /// </summary>
        private void OnClickYaxisLabelsSubMenuItem(object sender, RoutedEventArgs e)
        {
            if (bIsCreated == false)
            {
                return;
            }

            var objectSender = (ToolMenuItem)sender;
            var iIndex = System.Convert.ToInt16(objectSender.Tag);
            // Tag indices start at zero and the value sent to HideShowLabel is one higher. For
            // example, Tag "1" sends 2.
            iIndex = (short) ( iIndex + 1);
            if (objectSender.IsChecked)
            {
                _plot.HideShowLabel(iIndex,0);
            }
            else
            {
                _plot.HideShowLabel(iIndex, 1);
            }
        }

        /// <summary>
        /// Each opening re-reads the plot, so the check states match the plot even if it changed
        /// while the menu was closed.
        /// </summary>
        private void AxisLabels_Opened(object sender, RoutedEventArgs e)
        {
            DisplayMenuInit();
        }

        /// <summary>
        /// Gives focus back to the plot after the menu closes. Marking the event handled stops
        /// Closed from routing further up the tree.
        /// </summary>
        private void AxisLabels_Closed(object sender, RoutedEventArgs e)
        {
            _plot.Focus();
            e.Handled = true;
        }

        private void VarLines_Opened(object sender, RoutedEventArgs e)
        {
            VarLinesMenuInit();
        }

        private void VarLines_Closed(object sender, RoutedEventArgs e)
        {
            _plot.Focus();
            e.Handled = true;
        }

        #endregion

        #region Text tab 

        // CLR wrapper for  the dependency property "PlotTextColorItemsProperty" for Plot Color
        public ObservableCollection<UIElement> TextColorItemsP
        {
            get
            {
                return (ObservableCollection<UIElement>)GetValue(PlotTextColorItemsProperty);
            }
            set
            {
                SetValue(PlotTextColorItemsProperty, value);
            }
        }

        // Method to set Text Color ColorPicker
        public void SetTextColorPicker()
        {
            // Builds the text colour combo only on the first call, when the dependency property is
            // still null. Later calls only resync the picker and the swatch label.
            if (TextColorItemsP == null)
            {
                TextColorItemsP = new ObservableCollection<UIElement>();
                var item = new ComboBoxItem();
                // The combo has a single item whose content is the colour picker control, so
                // choosing a colour happens inside the picker rather than by choosing combo rows.
                item.Content = mPlotPicker;
                TextColorItemsP.Add(item);
                CmbPlotTextColorPicker.ItemsSource = TextColorItemsP;
                CmbPlotTextColorPicker.DropDownResizeMode = PopupResizeMode.None;
                // The selection handler is attached only inside this one-time branch, so repeated
                // calls do not add it more than once.
                CmbPlotTextColorPicker.SelectedItemChanged += CmbPlotTextColorPicker_SelectedItemChanged;
                CmbPlotTextColorPicker.VerticalContentAlignment = VerticalAlignment.Top;

                // The picker shows the plot's current text colour, and the label's background is
                // set to the picker's resulting brush.
                mPlotPicker.ColorSelect = MapFromPlotToColorPicker(miTextFontColor);
                lblTextColor.Background = mPlotPicker.SelectedColor;
                return;
            }

            mPlotPicker.ColorSelect = MapFromPlotToColorPicker(miTextFontColor);
            lblTextColor.Background = mPlotPicker.SelectedColor;
        }   

        /// <summary>
        /// Adjusts the combo's template parts once it has loaded. It makes the part named
        /// "TextBlockGrid" transparent and sets a minimum height of 44 on "PART_Popup". It does
        /// nothing before initialisation or before SetTextColorPicker has created the items.
        /// </summary>
        private void CmbPlotTextColorPicker_Loaded(object sender, RoutedEventArgs e)
        {
            if (bIsCreated == false)
            {
                return;
            }

            if (isTextTabInit == false)
            {
                return;
            }

            if (TextColorItemsP == null)
            {
                return;
            }

            var ate = sender as ComboEditorTool;

            if (ate != null)
            {
                var tatb = Utilities.GetDescendantFromName(ate, "TextBlockGrid") as Grid;
                if (tatb != null)
                {
                    tatb.Background = Brushes.Transparent;
                }
                var DescendantPopUp = Utilities.GetDescendantFromName(ate, "PART_Popup") as Popup;
                if (DescendantPopUp != null)
                {
                    DescendantPopUp.MinHeight = 44;
                }
            }
        }

        /// <summary>
        /// Resyncs the picker with miTextFontColor before the drop-down shows, so it reflects the
        /// current colour.
        /// </summary>
        private void CmbPlotTextColorPicker_DropDownOpened(object sender, RoutedEventArgs e)
        {
            var plotPicker = mPlotPicker;
            if (plotPicker != null)
            {
                plotPicker.ColorSelect = MapFromPlotToColorPicker(miTextFontColor);
            }
        }

        private void CmbPlotTextColorPicker_DropDownClosed(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Reads the colour chosen in the picker and applies it. It is raised when the combo's
        /// single item is selected.
        /// </summary>
        private void CmbPlotTextColorPicker_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // Clearing the selection lets the same single item raise the event again on the next
            // pick. If this clearing re-enters the handler, the picker value equals
            // miTextFontColor and nothing changes.
            CmbPlotTextColorPicker.SelectedItem = null;
            var iSelectIndex = mPlotPicker.ColorSelect;
            var iNewPlotTextColor = MapFromColorPickerToPlot(iSelectIndex);
            // Only a real colour change updates the field and the swatch and calls
            // SetChangeForAnnoText. Picking the current colour again does nothing.
            if (miTextFontColor != iNewPlotTextColor)
            {
                miTextFontColor = (short)iNewPlotTextColor;
                lblTextColor.Background = mPlotPicker.SelectedColor;
                SetChangeForAnnoText();
            }
        }

        // Map from Plot color palette index to Color Picker color palette index
        private int MapFromPlotToColorPicker(int iPlotIndex)
        {
            // this is a 1 to 1 mapping
            var iColorPickerIndex = iPlotIndex;

            // For example, plot colour index 5 becomes picker index 5. Both mapping methods give
            // one place to change if the two palettes ever differ.
            return iColorPickerIndex;
        }

        // Map from Color Picker color palette index to Plot color palette index
        private int MapFromColorPickerToPlot(int iColorPickerIndex)
        {
            // this is a 1 to 1 mapping
            var iPlotIndex = iColorPickerIndex;

            return iPlotIndex;
        }

        #endregion


        #region VarLines Tab

        // CLR wrapper for  the dependency property "PlotLineColorItemsProperty" for Line Color
        public ObservableCollection<UIElement> LineColorItems
        {
            get
            {
                return (ObservableCollection<UIElement>)GetValue(PlotLineColorItemsProperty);
            }
            set
            {
                SetValue(PlotLineColorItemsProperty, value);
            }
        }

        // CLR wrapper for  the dependency property "PlotLineMarkerItemsProperty" for Line Marker
        public ObservableCollection<UIElement> LineMarkerItems
        {
            get
            {
                return (ObservableCollection<UIElement>)GetValue(PlotLineMarkerItemsProperty);
            }
            set
            {
                SetValue(PlotLineMarkerItemsProperty, value);
            }
        }

        // Method to set Line Marker picker
        public void SetLineMarkerPicker()
        {
            // Creates the marker combo's single picker-hosting item and attaches its handler only
            // when the collection does not exist yet. Unlike SetTextColorPicker, both paths then
            // go on to the sync step.
            if (LineMarkerItems == null)
            {
                LineMarkerItems = new ObservableCollection<UIElement>();
                var item = new ComboBoxItem();
                item.Content = mPlotLineMarkerPicker;
                LineMarkerItems.Add(item);
                CmbPlotLineMarkerPicker.ItemsSource = LineMarkerItems;
                CmbPlotLineMarkerPicker.DropDownResizeMode = PopupResizeMode.None;
                CmbPlotLineMarkerPicker.SelectedItemChanged += CmbPlotLineMarkerPicker_SelectedItemChanged;
                CmbPlotLineMarkerPicker.VerticalContentAlignment = VerticalAlignment.Top;
            }

            // A negative miLineMarker skips the sync, so markerPickerList is indexed only with a
            // non-negative marker.
            if (miLineMarker >= 0)
            {
                mPlotLineMarkerPicker.MarkerSelect = miLineMarker;                
                lblLineMarkerP.Background = markerPickerList[miLineMarker];
            }
        }

        /// <summary>
        /// Applies the same template adjustments as CmbPlotTextColorPicker_Loaded, gated on the
        /// variable line tab being initialised.
        /// </summary>
        private void CmbPlotLineMarkerPicker_Loaded(object sender, RoutedEventArgs e)
        {
            if (bIsCreated == false)
            {
                return;
            }

            if (isVarLineTabInit == false)
            {
                return;
            }

            if (LineMarkerItems == null)
            {
                return;
            }

            var ate = sender as ComboEditorTool;
            if (ate != null)
            {
                var tatb = Utilities.GetDescendantFromName(ate, "TextBlockGrid") as Grid;
                if (tatb != null)
                {
                    tatb.Background = Brushes.Transparent;
                }
                var DescendantPopUp = Utilities.GetDescendantFromName(ate, "PART_Popup") as Popup;
                if (DescendantPopUp != null)
                {
                    DescendantPopUp.MinHeight = 44;
                }
            }
        }

        /// <summary>
        /// Points the marker picker at the current miLineMarker before the drop-down shows.
        /// </summary>
        private void CmbPlotLineMarkerPicker_DropDownOpened(object sender, RoutedEventArgs e)
        {
            var plotPicker = mPlotLineMarkerPicker;
            if (plotPicker != null)
            {
                plotPicker.MarkerSelect = miLineMarker;                
            }
        }

        private void CmbPlotLineMarkerPicker_DropDownClosed(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
        }

        private void CmbPlotLineMarkerPicker_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // As with the colour combo, the selection is cleared so that choosing the single
            // hosting item raises the event again next time.
            CmbPlotLineMarkerPicker.SelectedItem = null;
            
            var iNewLineMarker = mPlotLineMarkerPicker.MarkerSelect;                
            // A changed marker is stored as a short, the label background is set from
            // markerPickerList at the new index, and SetChangeForVarLine is called. An unchanged
            // marker does nothing.
            if (miLineMarker != iNewLineMarker)
            {
                miLineMarker = (short) iNewLineMarker;                
                lblLineMarkerP.Background = markerPickerList[miLineMarker];
                SetChangeForVarLine();
            }
        }

        // CLR wrapper for  the dependency property "PlotLineLineItemsProperty" for Line Color
        public ObservableCollection<UIElement> LineLineItems
        {
            get
            {
                return (ObservableCollection<UIElement>)GetValue(PlotLineLineItemsProperty);
            }
            set
            {
                SetValue(PlotLineLineItemsProperty, value);
            }
        }

        #endregion

        #region Axis Scale

        #region ColorProperty of Axis Title & Label & Title items
        // CLR wrapper for  the dependency property "PlotAxisLabelColorItemsProperty" for Line Color

        public ObservableCollection<UIElement> AxisLabelColorItems
        {
            get
            {
                return (ObservableCollection<UIElement>)GetValue(PlotAxisLabelColorItemsProperty);
            }
            set
            {
                SetValue(PlotAxisLabelColorItemsProperty, value);
            }
        }

        #endregion

        #endregion

    }
}
