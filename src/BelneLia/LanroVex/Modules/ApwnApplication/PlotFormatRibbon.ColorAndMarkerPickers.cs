/*
 * Builds and drives the plot-format ribbon's Y-axis label menu and its drop-down pickers for text
 * color, axis label color, axis scale color and line marker, keeping each picker in step with a
 * stored index field. Each Set...Picker method builds, on its first run, a one-item collection
 * whose single entry hosts a picker control inside a combo editor, and it attaches the combo's
 * selection event at that point. It then pushes the stored index into the picker and shows the
 * result on a preview label; the marker picker does this only when its index is not negative. The
 * text, marker and axis label selection handlers clear the combo selection, read the picker's
 * index, and store it and call their change routine only when it differs from the stored one. Line
 * markers are previewed by painting a 16×16 System.Drawing bitmap pixel by pixel and converting it
 * to a WPF image.
 */
using Infragistics.Windows.Ribbon;
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using BelneLia.LanroVex.Localization;
using Color = System.Windows.Media.Color;
using Brushes = System.Windows.Media.Brushes;
using PopupResizeMode = Infragistics.Windows.Controls.PopupResizeMode;

namespace BelneLia.LanroVex.Modules.ApwnApplication
{
    /// <summary>
    /// Provide methods that will customize the Infragistics Ribbon for a new plot
    /// that will also remember the current Ribbon settings alone or along with the 
    /// mother application. When a plot is created it will get whatever is left over
    /// from the previous usage. If this is the second time a plot is being viewed,
    /// The Ribbon controls will reset to the unique settings from the last time plot
    /// was viewed. So as not to lose this, that information will reside in a shared
    /// instance with the mother application or on private instance in the TriplePlot
    /// class. That class will determine what it needs to do from information set up 
    /// in the APH tree at plot creation.
    /// </summary>
    public partial class PlotFormatRibbon : RibbonTabItem
    {
        #region Private methods

        /// <summary>
        /// Create the subranu for the Y axis label viewing states
        /// </summary>
        private void CreateYaxisLabelsSubMenu()
        {
            // Clearing first rebuilds the menu from scratch on each call, so items from an earlier
            // axis count don't linger.
            YaxisLabelsSubMenu.Items.Clear();
            int numYaxes = _plot.GetNYaxes();
            // For plot types other than 0, a count of three or more is reduced by one, so
            // GetNYaxes returning 3 yields two menu entries. Counts of 1 or 2 pass unchanged, and
            // type 0 keeps the full count.
            if (_plot.PlotType != 0) //Not two Y axes
            {
                if (numYaxes >= 3)
                    --numYaxes;
            }
            // GetYaxisLabelsState fills state through ref. A value of 1 maps to a checked menu
            // entry and anything else to unchecked.
            short state = 0;
            String name;

            // With one axis the submenu header itself becomes the checkable toggle and no child
            // items are added. The returned name is not used in this branch.
            if (1 == numYaxes)   //For one Y axes, 'state' indicates State rather than Y axis number
            {
                YaxisLabelsSubMenu.Header = "Y axis label";
                YaxisLabelsSubMenu.IsCheckable = true;
                name = _plot.GetYaxisLabelsState(0, ref state);
                if (state == 1)
                {
                    YaxisLabelsSubMenu.IsChecked = true;
                }
                else
                {
                    YaxisLabelsSubMenu.IsChecked = false;
                }
                // The click handler parses Tag with Convert.ToInt16, so the zero-based axis index
                // is stored as a string; "0" becomes axis number 1 there.
                YaxisLabelsSubMenu.Tag = 0.ToString();
                YaxisLabelsSubMenu.Click += new RoutedEventHandler(OnClickYaxisLabelsSubMenuItem);
            }
            else
            {
                YaxisLabelsSubMenu.Header = ApwnResources.PlotFormatRibbon_YAxis_Label;
                YaxisLabelsSubMenu.IsCheckable = false;
                // With several axes the header only opens the child list, so its toggle handler is
                // detached and each child item gets its own.
                YaxisLabelsSubMenu.Click -= new RoutedEventHandler(OnClickYaxisLabelsSubMenuItem);

                // i is the zero-based axis index passed to GetYaxisLabelsState and later stored in
                // the item's Tag.
                for (short i = 0; i < numYaxes; i++)
                {
                    name = _plot.GetYaxisLabelsState(i, ref state);

                    // Axes with an empty label are skipped, so the menu may hold fewer items than
                    // numYaxes. Each item's Tag still carries its real axis index; if axis 1 is
                    // empty, the items carry Tags "0" and "2".
                    if (!name.Equals(string.Empty))
                    {
                        ToolMenuItem item = new ToolMenuItem();

                        // Carriage returns and line feeds are removed so a multi-line axis label
                        // shows as one header line.
                        name = name.Replace("\r", string.Empty);
                        name = name.Replace("\n", string.Empty);

                        item.Header = name;
                        item.IsCheckable = true;
                        // Inside this loop numYaxes is at least 1, so this is true and the menu
                        // stays open while several axes are toggled in a row.
                        item.StaysOpenOnClick = numYaxes > 0;
                        item.Tag = i.ToString();
                        if (state == 1)
                        {
                            item.IsChecked = true;
                        }
                        else
                        {
                            item.IsChecked = false;
                        }
                        item.Click += new RoutedEventHandler(OnClickYaxisLabelsSubMenuItem);
                        YaxisLabelsSubMenu.Items.Add(item);
                    }
                }

            }
        }

        private void OnClickYaxisLabelsSubMenuItem(Object sender, RoutedEventArgs e)
        {
            // Clicks that arrive before the ribbon is marked created are ignored, so building the
            // menu cannot change the plot.
            if (!this.bIsCreated)
                return;

            ToolMenuItem item = (ToolMenuItem)sender;
            // Tag holds the zero-based index, and adding one gives the axis number passed to
            // HideShowLabel; Tag "2" becomes axis 3.
            short axis = Convert.ToInt16(item.Tag);
            axis++;
            // A checked item sends 0 and an unchecked one sends 1 as HideShowLabel's second
            // argument.
            if (item.IsChecked)
            {
                _plot.HideShowLabel(axis, 0);
            }
            else
            {
                _plot.HideShowLabel(axis, 1);
            }
        }

        private void AxisLabels_Opened(Object sender, RoutedEventArgs e)
        {
            // Rebuilds the display menu each time it opens, so its entries reflect the plot's
            // current state.
            this.DisplayMenuInit();
        }


        private void AxisLabels_Closed(Object sender, RoutedEventArgs e)
        {
            // Returns keyboard focus to the plot and marks the event handled so it doesn't route
            // further up the element tree.
            _plot.Focus();
            e.Handled = true;
        }

        private void VarLines_Opened(Object sender, RoutedEventArgs e)
        {
            // Refreshes the variable-line menu contents on every opening.
            this.VarLinesMenuInit();
        }

        private void VarLines_Closed(Object sender, RoutedEventArgs e)
        {
            // As with the axis-labels menu, focus goes back to the plot and the routed event stops
            // here.
            _plot.Focus();
            e.Handled = true;
        }

        #endregion

        #region Text 

        /// <summary>
        /// Property for the assigning a custom Items collection. If one
        /// is set then it is used otherwise we fabricate one.
        /// </summary>
        public ObservableCollection<UIElement> TextColorItemsP
        {
            // Backed by a dependency property, so the value stays null until a collection is
            // assigned; SetTextColorPicker uses that null to detect its first run.
            get { return (ObservableCollection<UIElement>)GetValue(PlotTextColorItemsProperty); }
            set { SetValue(PlotTextColorItemsProperty, value); }
        }

        /// <summary>
        /// Method to set the current color in the combo editor
        /// </summary>
        public void SetTextColorPicker()
        {
            // The collection is created only once. Its single ComboBoxItem hosts the color picker
            // control itself, so opening the combo shows the picker rather than a list of entries.
            if (null == TextColorItemsP)
            {
                TextColorItemsP = new ObservableCollection<UIElement>();
                ComboBoxItem comboItem = new ComboBoxItem();
                comboItem.Content = mPlotPicker;
                TextColorItemsP.Add(comboItem);
                CmbPlotTextColorPicker.ItemsSource = TextColorItemsP;
                CmbPlotTextColorPicker.DropDownResizeMode = PopupResizeMode.None;
                // The selection handler is attached only inside this first-run branch, so later
                // calls don't add it again.
                CmbPlotTextColorPicker.SelectedItemChanged += new RoutedPropertyChangedEventHandler<Object>(CmbPlotTextColorPicker_SelectedItemChanged);
                CmbPlotTextColorPicker.VerticalContentAlignment = VerticalAlignment.Top;
                // Pushes the stored text color index into the picker and copies the picker's
                // resulting brush to the preview label; the else branch repeats just this sync.
                mPlotPicker.ColorSelect = this.MapFromPlotToColorPicker(miTextFontColor);
                lblTextColor.Background = mPlotPicker.SelectedColor;
            }
            else
            {
                mPlotPicker.ColorSelect = this.MapFromPlotToColorPicker(miTextFontColor);
                lblTextColor.Background = mPlotPicker.SelectedColor;
            }
        }

        private void CmbPlotTextColorPicker_Loaded(object sender, RoutedEventArgs e)
        {
            // Styling runs only after the ribbon is created, the text tab has been initialized and
            // the picker collection exists; otherwise the template is left as it is.
            if (!this.bIsCreated)
                return;

            if (!this.isTextTabInit)
                return;

            if (null == TextColorItemsP)
                return;

            if (sender is ComboEditorTool comboEditor)
            {
                // Template parts are looked up by name, and if a part is not found its step is
                // skipped without error.
                if (Infragistics.Windows.Utilities.GetDescendantFromName(comboEditor, "TextBlockGrid")
                   is Grid textBlockGrid)
                {
                    textBlockGrid.Background = Brushes.Transparent;
                }

                // this deals with the popup control to set up the size
                if (Infragistics.Windows.Utilities.GetDescendantFromName(comboEditor, "PART_Popup")
                   is System.Windows.Controls.Primitives.Popup popup)
                {
                    // Gives the popup a 44-pixel minimum height so the hosted picker has room even
                    // though drop-down resizing is turned off.
                    popup.MinHeight = 44;
                }
            }
        }

        private void CmbPlotTextColorPicker_DropDownOpened(Object sender, RoutedEventArgs e)
        {
            // Re-applies the stored index each time the list opens, so the picker shows a color
            // that was changed by another path since the last opening.
            if (null != mPlotPicker)
            {
                mPlotPicker.ColorSelect = this.MapFromPlotToColorPicker(miTextFontColor);
            }
        }

        private void CmbPlotTextColorPicker_DropDownClosed(Object sender, RoutedEventArgs e)
        {
            // Marking the close as handled keeps the routed event from reaching parent ribbon
            // elements.
            e.Handled = true;
        }

        private void CmbPlotTextColorPicker_SelectedItemChanged(Object sender, RoutedPropertyChangedEventArgs<Object> e)
        {
            // Clearing the selection keeps the combo from showing the hosting ComboBoxItem as a
            // chosen value; the actual choice is read from the picker below.
            CmbPlotTextColorPicker.SelectedItem = null;

            Int32 iIndex = mPlotPicker.ColorSelect; 
            Int32 iPlotIndex = this.MapFromColorPickerToPlot(iIndex);
            // The stored index changes and the annotation update runs only when the picked color
            // differs, so picking the current color again does nothing.
            if (miTextFontColor != iPlotIndex)
            {
                miTextFontColor = (Int16)iPlotIndex;
                lblTextColor.Background = mPlotPicker.SelectedColor;
                SetChangeForAnnoText();
            }
        }

        private Int32 MapFromPlotToColorPicker(Int32 iPlotIndex)
        {
            // Returns the index unchanged because plot and picker use the same color numbering:
            // index 4 on the plot is index 4 in the picker. The reverse mapping below is the same
            // identity.
            return iPlotIndex;
        }

        private Int32 MapFromColorPickerToPlot(Int32 iColorPickerIndex)
        {
            return iColorPickerIndex;
        }

        #endregion

        #region line color
        /// <summary>
        /// Property for the assigning a custom Items collection. If one
        /// is set then it is used otherwise we fabricate one.
        /// </summary>
        public ObservableCollection<UIElement> LineColorItems
        {
            // Dependency-property accessor like TextColorItemsP; it returns null until a
            // collection is assigned.
            get { return (ObservableCollection<UIElement>)GetValue(PlotLineColorItemsProperty); }
            set { SetValue(PlotLineColorItemsProperty, value); }
        }

        #endregion

        #region Line marker

        /// <summary>
        /// Property for the assigning a custom Items collection. If one
        /// is set then it is used otherwise we fabricate one.
        /// </summary>
        public ObservableCollection<UIElement> LineMarkerItems
        {
            // Null until SetLineMarkerPicker first runs; that null is what tells it to build the
            // combo contents.
            get { return (ObservableCollection<UIElement>)GetValue(PlotLineMarkerItemsProperty); }
            set { SetValue(PlotLineMarkerItemsProperty, value); }
        }

        /// <summary>
        /// Method to set the current marker in the combo editor
        /// </summary>
        public void SetLineMarkerPicker()
        {
            // Builds the one-item collection that hosts the marker picker, and attaches the
            // selection handler on first use only.
            if (null == LineMarkerItems)
            {
                LineMarkerItems = new ObservableCollection<UIElement>();
                ComboBoxItem comboItem = new ComboBoxItem();
                comboItem.Content = mPlotLineMarkerPicker;
                LineMarkerItems.Add(comboItem);
                CmbPlotLineMarkerPicker.ItemsSource = LineMarkerItems;
                CmbPlotLineMarkerPicker.DropDownResizeMode = PopupResizeMode.None;
                CmbPlotLineMarkerPicker.SelectedItemChanged += new RoutedPropertyChangedEventHandler<Object>(CmbPlotLineMarkerPicker_SelectedItemChanged);
                CmbPlotLineMarkerPicker.VerticalContentAlignment = VerticalAlignment.Top;
            }

            // A negative marker index leaves both the picker and the preview label as they were.
            if (miLineMarker >= 0)
            {
                mPlotLineMarkerPicker.MarkerSelect = miLineMarker;

                // The preview uses the current line color, so the label shows the marker as it
                // will look on the line.
                Color color = GetLineColorFromIndex(miLineColor);
                // The marker is drawn as a 16×16 GDI+ bitmap and converted to a WPF image so it
                // can fill an ImageBrush.
                BitmapImage bitmap = ToBitmapImage(CreateBitmap(miLineMarker, color));

                ImageBrush ib = new ImageBrush();
                ib.ImageSource = bitmap;

                lblLineMarkerP.Background = ib;
            }
        }

        private void CmbPlotLineMarkerPicker_Loaded(object sender, RoutedEventArgs e)
        {
            if (!this.bIsCreated)
                return;

            // Same guards as the text color combo, keyed here on the variable-line tab having been
            // initialized.
            if (!this.isVarLineTabInit)
                return;

            if (null == LineMarkerItems)
                return;

            if (sender is ComboEditorTool comboEditor)
            {
                if (Infragistics.Windows.Utilities.GetDescendantFromName(comboEditor, "TextBlockGrid")
                   is Grid textBlockGrid)
                {
                    textBlockGrid.Background = Brushes.Transparent;
                }

                // this deals with the popup control to set up the size
                if (Infragistics.Windows.Utilities.GetDescendantFromName(comboEditor, "PART_Popup")
                   is System.Windows.Controls.Primitives.Popup popup)
                {
                    // Same 44-pixel popup floor as the color combos.
                    popup.MinHeight = 44;
                }
            }

        }

        private void CmbPlotLineMarkerPicker_DropDownOpened(Object sender, RoutedEventArgs e)
        {
            if (null != mPlotLineMarkerPicker)
            {
                // Resyncs the picker with the stored marker on each opening; unlike
                // SetLineMarkerPicker, this does not check for a negative index.
                mPlotLineMarkerPicker.MarkerSelect = miLineMarker;
            }
        }

        private void CmbPlotLineMarkerPicker_DropDownClosed(Object sender, RoutedEventArgs e)
        {
            // Stops the close event from routing to parent elements.
            e.Handled = true;
        }

        private void CmbPlotLineMarkerPicker_SelectedItemChanged(Object sender, RoutedPropertyChangedEventArgs<Object> e)
        {
            // As with the color combos, the selection is cleared and the choice is read from the
            // hosted picker.
            CmbPlotLineMarkerPicker.SelectedItem = null;

            int nCombboIndex = mPlotLineMarkerPicker.MarkerSelect;
            // Only a different marker index is stored, cast to short, and it triggers the preview
            // redraw and SetChangeForVarLine.
            if (miLineMarker != nCombboIndex)
            {
                miLineMarker = (short)nCombboIndex;

                Color color = GetLineColorFromIndex(miLineColor);
                // Redraws the preview with the new marker in the current line color.
                BitmapImage bitmap = ToBitmapImage(CreateBitmap(miLineMarker, color));

                ImageBrush ib = new ImageBrush();
                ib.ImageSource = bitmap;

                lblLineMarkerP.Background = ib;

                SetChangeForVarLine();
            }
        }

        /// <summary>
        /// Draws marker iLineMarker in the given color on a 16×16 white bitmap, keeping shapes
        /// within pixels 2 to 13 so a two-pixel white margin remains. Indices 0 to 10 each draw one
        /// shape, and any other value returns a plain white square.
        /// </summary>
        public Bitmap CreateBitmap(Int32 iLineMarker, Color color)
        {
            Int32 i; Int32 j;
            Int32 row; Int32 col;

            // Specify a color alias to be used when creating the bitmap
            System.Drawing.Color drawcolor = System.Drawing.Color.FromArgb(color.A, color.R, color.G, color.B);

            //Create a [size] pixel sized bitmap
            Bitmap size = new Bitmap(16, 16);

            // Fill the bitmap with White
            for (i = 0; i < size.Height; i++)
            {
                for (j = 0; j < size.Width; j++)
                {
                    // Every pixel starts white, and the shape branches below paint over it.
                    size.SetPixel(i, j, System.Drawing.Color.White);
                }
            }
            row = 0; col = 0;

            // SetPixel takes x then y, so in these loops 'row' walks horizontally and 'col'
            // vertically. Marker 5 outlines the rounded shape that marker 0 fills, as a
            // two-pixel-thick ring spanning 2 to 13.
            if (iLineMarker == 5)  // circle
            {
                for (row = 2; row <= 13; row++)
                {
                    if ((row == 2) || (row == 13))
                        for (col = 6; col <= 9; col++)
                            size.SetPixel(row, col, drawcolor);
                    if ((row == 3) || (row == 12))
                        for (col = 4; col <= 11; col++)
                            size.SetPixel(row, col, drawcolor);
                    if ((row == 4) || (row == 11))
                        for (col = 3; col <= 5; col++)
                        {
                            size.SetPixel(row, col, drawcolor);
                            size.SetPixel(row, col + 7, drawcolor);
                        }
                    if ((row == 5) || (row == 10))
                        for (col = 3; col <= 4; col++)
                        {
                            size.SetPixel(row, col, drawcolor);
                            size.SetPixel(row, col + 8, drawcolor);
                        }
                    if ((row == 6) || (row == 7) || (row == 8) || (row == 9))
                        for (col = 2; col <= 3; col++)
                        {
                            size.SetPixel(row, col, drawcolor);
                            size.SetPixel(row, col + 10, drawcolor);
                        }
                }
            }

            // Marker 6 is a square frame. x 2, 3, 12 and 13 paint full lines from y 2 to 13, and
            // the x values between paint only y 2–3 and 12–13, leaving a white 8×8 centre.
            if (iLineMarker == 6)  // rectangl
            {
                for (row = 2; row <= 13; row++)
                {
                    if ((row == 2) || (row == 3) || (row == 12) || (row == 13))
                        for (col = 2; col <= 13; col++)
                            size.SetPixel(row, col, drawcolor);
                    else
                    {
                        for (col = 2; col <= 3; col++)
                            size.SetPixel(row, col, drawcolor);
                        for (col = 12; col <= 13; col++)
                            size.SetPixel(row, col, drawcolor);
                    }
                }
            }

            // Marker 7 outlines marker 2's shape, painting boundary pixels only; at x 7 and 8,
            // just y 2–3 and 12–13 are painted.
            if (iLineMarker == 7) // diamond
            {
                for (row = 2; row <= 13; row++)
                {
                    if ((row == 2) || (row == 13))
                        for (col = 6; col <= 9; col++)
                            size.SetPixel(row, col, drawcolor);
                    if ((row == 3) || (row == 12))
                        for (col = 5; col <= 10; col++)
                            size.SetPixel(row, col, drawcolor);
                    if ((row == 4) || (row == 11))
                        for (col = 4; col <= 6; col++)
                        {
                            size.SetPixel(row, col, drawcolor);
                            size.SetPixel(row, col + 5, drawcolor);
                        }
                    if ((row == 5) || (row == 10))
                        for (col = 3; col <= 5; col++)
                        {
                            size.SetPixel(row, col, drawcolor);
                            size.SetPixel(row, col + 7, drawcolor);
                        }
                    if ((row == 6) || (row == 9))
                        for (col = 2; col <= 4; col++)
                        {
                            size.SetPixel(row, col, drawcolor);
                            size.SetPixel(row, col + 9, drawcolor);
                        }
                    if ((row == 7) || (row == 8))
                        for (col = 2; col <= 3; col++)
                        {
                            size.SetPixel(row, col, drawcolor);
                            size.SetPixel(row, col + 10, drawcolor);
                        }
                }
            }

            // Marker 8 outlines marker 3's triangle. For each two-pixel band of y, the two slanted
            // edges are painted, and y 12–13 form a solid base from x 2 to 13.
            if (iLineMarker == 8)  // Inversed X
            {
                for (col = 2; col <= 13; col++)
                {
                    if ((col == 2) || (col == 3))
                        for (row = 7; row <= 8; row++)
                            size.SetPixel(row, col, drawcolor);
                    if ((col == 4) || (col == 5))
                        for (row = 6; row <= 9; row++)
                            size.SetPixel(row, col, drawcolor);
                    if ((col == 6) || (col == 7))
                        for (row = 5; row <= 6; row++)
                        {
                            size.SetPixel(row, col, drawcolor);
                            size.SetPixel(row + 4, col, drawcolor);
                        }
                    if ((col == 8) || (col == 9))
                        for (row = 4; row <= 5; row++)
                        {
                            size.SetPixel(row, col, drawcolor);
                            size.SetPixel(row + 6, col, drawcolor);
                        }
                    if ((col == 10) || (col == 11))
                        for (row = 3; row <= 4; row++)
                        {
                            size.SetPixel(row, col, drawcolor);
                            size.SetPixel(row + 8, col, drawcolor);
                        }
                    if ((col == 12) || (col == 13))
                        for (row = 2; row <= 13; row++)
                            size.SetPixel(row, col, drawcolor);
                }
            }

            // Marker 9 is marker 8 mirrored top to bottom, with its point at y 12–13 and its solid
            // base at y 2–3.
            if (iLineMarker == 9)  // X
            {
                for (col = 2; col <= 13; col++)
                {
                    if ((col == 12) || (col == 13))
                        for (row = 7; row <= 8; row++)
                            size.SetPixel(row, col, drawcolor);
                    if ((col == 10) || (col == 11))
                        for (row = 6; row <= 9; row++)
                            size.SetPixel(row, col, drawcolor);
                    if ((col == 8) || (col == 9))
                        for (row = 5; row <= 6; row++)
                        {
                            size.SetPixel(row, col, drawcolor);
                            size.SetPixel(row + 4, col, drawcolor);
                        }
                    if ((col == 6) || (col == 7))
                        for (row = 4; row <= 5; row++)
                        {
                            size.SetPixel(row, col, drawcolor);
                            size.SetPixel(row + 6, col, drawcolor);
                        }
                    if ((col == 4) || (col == 5))
                        for (row = 3; row <= 4; row++)
                        {
                            size.SetPixel(row, col, drawcolor);
                            size.SetPixel(row + 8, col, drawcolor);
                        }
                    if ((col == 2) || (col == 3))
                        for (row = 2; row <= 13; row++)
                            size.SetPixel(row, col, drawcolor);
                }
            }

            // Marker 0 is a filled disc whose lines widen from 4 pixels at the edges (x 2 and 13)
            // to the full 12 pixels in the middle (x 6 to 9).
            if (iLineMarker == 0)  // Circle
            {
                for (row = 2; row <= 13; row++)
                {
                    if ((row == 2) || (row == 13))
                        for (col = 6; col <= 9; col++)
                            size.SetPixel(row, col, drawcolor);
                    if ((row == 3) || (row == 12))
                        for (col = 4; col <= 11; col++)
                            size.SetPixel(row, col, drawcolor);
                    if ((row == 4) || (row == 11))
                        for (col = 3; col <= 12; col++)
                            size.SetPixel(row, col, drawcolor);
                    if ((row == 5) || (row == 10))
                        for (col = 3; col <= 12; col++)
                            size.SetPixel(row, col, drawcolor);
                    if ((row == 6) || (row == 7) || (row == 8) || (row == 9))
                        for (col = 2; col <= 13; col++)
                            size.SetPixel(row, col, drawcolor);
                }
            }

            // Marker 1 fills x and y from 2 up to Height−2 and Width−2 exclusive, which is 2 to
            // 13: a solid 12×12 square.
            if (iLineMarker == 1) // Dot
            {
                for (row = 2; row < size.Height - 2; row++)
                    for (col = 2; col < size.Width - 2; col++)
                        size.SetPixel(row, col, drawcolor);
            }

            // Marker 2 widens by one pixel per side per step, giving 4, 6, 8, 10 and then 12
            // pixels from the edge to the middle, a filled octagon-like shape.
            if (iLineMarker == 2) // Rectangle
            {
                for (row = 2; row <= 13; row++)
                {
                    if ((row == 2) || (row == 13))
                        for (col = 6; col <= 9; col++)
                            size.SetPixel(row, col, drawcolor);
                    if ((row == 3) || (row == 12))
                        for (col = 5; col <= 10; col++)
                            size.SetPixel(row, col, drawcolor);
                    if ((row == 4) || (row == 11))
                        for (col = 4; col <= 11; col++)
                            size.SetPixel(row, col, drawcolor);
                    if ((row == 5) || (row == 10))
                        for (col = 3; col <= 12; col++)
                            size.SetPixel(row, col, drawcolor);
                    if ((row == 6) || (row == 7) || (row == 8) || (row == 9))
                        for (col = 2; col <= 13; col++)
                            size.SetPixel(row, col, drawcolor);
                }
            }

            // Marker 3 is a filled triangle. At y 2–3 only x 7–8 are painted, each two-pixel band
            // of y widens by one pixel per side, and y 12–13 span x 2 to 13.
            if (iLineMarker == 3)  // X
            {
                for (col = 2; col <= 13; col++)
                {
                    if ((col == 2) || (col == 3))
                        for (row = 7; row <= 8; row++)
                            size.SetPixel(row, col, drawcolor);
                    if ((col == 4) || (col == 5))
                        for (row = 6; row <= 9; row++)
                            size.SetPixel(row, col, drawcolor);
                    if ((col == 6) || (col == 7))
                        for (row = 5; row <= 10; row++)
                            size.SetPixel(row, col, drawcolor);
                    if ((col == 8) || (col == 9))
                        for (row = 4; row <= 11; row++)
                            size.SetPixel(row, col, drawcolor);
                    if ((col == 10) || (col == 11))
                        for (row = 3; row <= 12; row++)
                            size.SetPixel(row, col, drawcolor);
                    if ((col == 12) || (col == 13))
                        for (row = 2; row <= 13; row++)
                            size.SetPixel(row, col, drawcolor);
                }
            }

            // Marker 4 is marker 3 flipped vertically, with its point at y 12–13 and its full
            // width at y 2–3.
            if (iLineMarker == 4)   // Inversed X
            {
                for (col = 2; col <= 13; col++)
                {
                    if ((col == 12) || (col == 13))
                        for (row = 7; row <= 8; row++)
                            size.SetPixel(row, col, drawcolor);
                    if ((col == 10) || (col == 11))
                        for (row = 6; row <= 9; row++)
                            size.SetPixel(row, col, drawcolor);
                    if ((col == 8) || (col == 9))
                        for (row = 5; row <= 10; row++)
                            size.SetPixel(row, col, drawcolor);
                    if ((col == 6) || (col == 7))
                        for (row = 4; row <= 11; row++)
                            size.SetPixel(row, col, drawcolor);
                    if ((col == 4) || (col == 5))
                        for (row = 3; row <= 12; row++)
                            size.SetPixel(row, col, drawcolor);
                    if ((col == 2) || (col == 3))
                        for (row = 2; row <= 13; row++)
                            size.SetPixel(row, col, drawcolor);
                }
            }

            // Marker 10 draws a plus sign: two bars, each two pixels wide, through pixels 7–8 and
            // spanning 2 to 13. The arguments are passed as (col, row) here, which gives the same
            // picture for this symmetric shape.
            if (iLineMarker == 10) // Missing
            {
                for (row = 7; row <= 8; row++)  // A horizontal bar
                {
                    for (col = 2; col <= 13; col++)
                    {
                        size.SetPixel(col, row, drawcolor);
                    }
                }
                for (col = 7; col <= 8; col++)  // A vertical bar
                {
                    for (row = 2; row <= 13; row++)
                    {
                        size.SetPixel(col, row, drawcolor);
                    }
                }
            }

            return size;
        }

        /// <summary>
        /// Converts a GDI+ bitmap to a WPF BitmapImage by encoding it as BMP into memory and
        /// decoding it back.
        /// </summary>
        public static BitmapImage ToBitmapImage(Bitmap bitmap)
        {
            using (var memory = new MemoryStream())
            {
                bitmap.Save(memory, ImageFormat.Bmp);
                // Save leaves the stream positioned at its end, so it is rewound for the decoder
                // to read from the first byte.
                memory.Position = 0;

                var bitmapImage = new BitmapImage();
                bitmapImage.BeginInit();
                bitmapImage.StreamSource = memory;
                // OnLoad makes EndInit read the whole stream at once, so the returned image stays
                // valid after the using block disposes the memory stream.
                bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                bitmapImage.EndInit();

                return bitmapImage;
            }
        }
        #endregion

        #region Line style

        /// <summary>
        /// Property for the assigning a custom Items collection. If one
        /// is set then it is used otherwise we fabricate one.
        /// </summary>
        public ObservableCollection<UIElement> LineLineItems
        {
            // Dependency-property accessor that returns null until a collection is assigned.
            get { return (ObservableCollection<UIElement>)GetValue(PlotLineLineItemsProperty); }
            set { SetValue(PlotLineLineItemsProperty, value); }
        }

        #endregion

        #region Axis label text color

        /// <summary>
        /// Property for the assigning a custom Items collection. If one
        /// is set then it is used otherwise we fabricate one.
        /// </summary>
        public ObservableCollection<UIElement> AxisLabelColorItems
        {
            // Null until SetAxisLabelColorPicker first runs; it uses that null to build the combo
            // contents once.
            get { return (ObservableCollection<UIElement>)GetValue(PlotAxisLabelColorItemsProperty); }
            set { SetValue(PlotAxisLabelColorItemsProperty, value); }
        }

        /// <summary>
        /// Method to set the current color in the combo editor
        /// </summary>
        public void SetAxisLabelColorPicker()
        {
            // Same one-time construction as the text color combo, hosting
            // mPlotAxisLabelColorPicker and attaching its selection handler.
            if (null == AxisLabelColorItems)
            {
                AxisLabelColorItems = new ObservableCollection<UIElement>();
                ComboBoxItem comboItem = new ComboBoxItem();
                comboItem.Content = mPlotAxisLabelColorPicker;
                AxisLabelColorItems.Add(comboItem);
                CmbPlotAxisLabelColorPicker.ItemsSource = AxisLabelColorItems;
                CmbPlotAxisLabelColorPicker.DropDownResizeMode = PopupResizeMode.None;
                CmbPlotAxisLabelColorPicker.SelectedItemChanged += new RoutedPropertyChangedEventHandler<Object>(CmbPlotAxisLabelColorPicker_SelectedItemChanged);
                CmbPlotAxisLabelColorPicker.VerticalContentAlignment = VerticalAlignment.Top;
                // Pushes the stored axis label color into the picker and mirrors its brush on the
                // preview label; the else branch repeats just this sync.
                mPlotAxisLabelColorPicker.ColorSelect = this.MapFromPlotToColorPicker(miAxisLabelColor);
                lblAxisLabelColorP.Background = mPlotAxisLabelColorPicker.SelectedColor;
            }
            else
            {
                mPlotAxisLabelColorPicker.ColorSelect = this.MapFromPlotToColorPicker(miAxisLabelColor);
                lblAxisLabelColorP.Background = mPlotAxisLabelColorPicker.SelectedColor;
            }
        }

        private void CmbPlotAxisLabelColorPicker_Loaded(object sender, RoutedEventArgs e)
        {
            if (!this.bIsCreated)
                return;

            // Same guards as the other combos, keyed on the axis-label tab having been
            // initialized.
            if (!this.isdAxisLabelTabInit)
                return;

            if (null == AxisLabelColorItems)
                return;

            if (sender is ComboEditorTool comboEditor)
            {
                if (Infragistics.Windows.Utilities.GetDescendantFromName(comboEditor, "TextBlockGrid")
                   is Grid textBlockGrid)
                {
                    textBlockGrid.Background = Brushes.Transparent;
                }

                // this deals with the popup control to set up the size
                if (Infragistics.Windows.Utilities.GetDescendantFromName(comboEditor, "PART_Popup")
                   is System.Windows.Controls.Primitives.Popup popup)
                {
                    // Same 44-pixel popup floor as the other pickers.
                    popup.MinHeight = 44;
                }
            }

        }

        private void CmbPlotAxisLabelColorPicker_DropDownOpened(Object sender, RoutedEventArgs e)
        {
            if (null != mPlotAxisLabelColorPicker)
            {
                // Resyncs the picker with the stored axis label color each time the list opens.
                mPlotAxisLabelColorPicker.ColorSelect = this.MapFromPlotToColorPicker(miAxisLabelColor);
            }
        }

        private void CmbPlotAxisLabelColorPicker_DropDownClosed(Object sender, RoutedEventArgs e)
        {
            // Stops the close event from routing further.
            e.Handled = true;
        }

        private void CmbPlotAxisLabelColorPicker_SelectedItemChanged(Object sender, RoutedPropertyChangedEventArgs<Object> e)
        {
            // Clears the combo selection and reads the choice from the hosted picker instead.
            CmbPlotAxisLabelColorPicker.SelectedItem = null;

            Int32 iIndex = mPlotAxisLabelColorPicker.ColorSelect;
            var plotIndex = this.MapFromColorPickerToPlot(iIndex);
            // Only a different index is stored, cast to Int16, and it updates the preview and
            // calls SetChangesForAxisLabel.
            if (miAxisLabelColor != plotIndex)
            {
                miAxisLabelColor = (Int16)plotIndex;
                lblAxisLabelColorP.Background = mPlotAxisLabelColorPicker.SelectedColor;
                SetChangesForAxisLabel();
            }
        }
        #endregion  
        
        #region Axis scale color

        /// <summary>
        /// Property for the assigning a custom Items collection. If one
        /// is set then it is used otherwise we fabricate one.
        /// </summary>
        public ObservableCollection<UIElement> AxisScaleColorItems
        {
            // Null until SetAxisScaleColorPicker first runs, which marks its one-time setup.
            get { return (ObservableCollection<UIElement>)GetValue(PlotAxisScaleColorItemsProperty); }
            set { SetValue(PlotAxisScaleColorItemsProperty, value); }
        }

        /// <summary>
        /// Method to set the current color in the combo editor
        /// </summary>
        public void SetAxisScaleColorPicker()
        {
            // Builds the collection hosting mPlotAxisScaleColorPicker once and attaches its
            // selection handler. Both branches then push miAxisScaleColor into the picker and
            // mirror its SelectedColor on lblAxisScaleColorP.
            if (null == AxisScaleColorItems)
            {
                AxisScaleColorItems = new ObservableCollection<UIElement>();
                ComboBoxItem comboItem = new ComboBoxItem();
                comboItem.Content = mPlotAxisScaleColorPicker;
                AxisScaleColorItems.Add(comboItem);
                CmbPlotAxisScaleColorPicker.ItemsSource = AxisScaleColorItems;
                CmbPlotAxisScaleColorPicker.DropDownResizeMode = PopupResizeMode.None;
                CmbPlotAxisScaleColorPicker.SelectedItemChanged += new RoutedPropertyChangedEventHandler<Object>(CmbPlotAxisScaleColorPicker_SelectedItemChanged);
                CmbPlotAxisScaleColorPicker.VerticalContentAlignment = VerticalAlignment.Top;
                mPlotAxisScaleColorPicker.ColorSelect = this.MapFromPlotToColorPicker(miAxisScaleColor);
                lblAxisScaleColorP.Background = mPlotAxisScaleColorPicker.SelectedColor;
            }
            else
            {
                mPlotAxisScaleColorPicker.ColorSelect = this.MapFromPlotToColorPicker(miAxisScaleColor);
                lblAxisScaleColorP.Background = mPlotAxisScaleColorPicker.SelectedColor;
            }
        }
        #endregion

    }
}
