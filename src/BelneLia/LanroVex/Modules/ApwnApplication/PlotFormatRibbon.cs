/*
 * Drives a ribbon tab that formats the plot control held in _plot: it reads the plot's current
 * settings into ribbon controls and decides which ribbon groups are shown. Selection events arrive
 * in plot_OnSelectedObj, which maps the clicked object's ID to a format-tab state and passes it to
 * FormatGroupVisualization; that method collapses the other groups, shows the one for the state
 * and calls that state's initializer. The unselected state goes through
 * InitializeFontUnselectedGroup, which ends by calling SetEditFildsU to refill the axis-range
 * boxes. Zoom, scroll and draw handlers set bfOrgnlAxisValues and call SetEditFildsU directly.
 * Fields such as iSelection, iPlotType and the range flags carry state between these calls;
 * iPlotType, set in InitialFormatGroupsVisualization, steers the ternary layout in every later
 * call.
 */
using Infragistics.Windows.Editors;
using System;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Windows.Ribbon;
using System.Windows.Forms;
using Infragistics.Windows.Controls;
using System.Drawing.Drawing2D;
using BelneLia.WpfControls.Engineering;
using Localization = BelneLia.LanroVex.Localization;

namespace BelneLia.LanroVex.Modules.ApwnApplication
{
	/// <summary>
	/// Interaction logic for PlotFormatRibbon.xaml
	/// </summary>
	public partial class PlotFormatRibbon : RibbonTabItem
	{
        /// <summary>
        /// Resets the selection and plot type, syncs the live-update checkbox, rewrites each
        /// variable's display style on the plot and then shows the unselected layout with every
        /// per-object font group collapsed. iPlotType is assigned only here and is read later by
        /// FormatGroupVisualization and InitializeFontUnselectedGroup, so this has to run before
        /// those calls can pick the ternary layout.
        /// </summary>
        void InitialFormatGroupsVisualization()
        {
            iSelection = 0;
            iPlotType = 0;
            // iPlotType stays 0 for an XY plot and otherwise takes the plot's own type code; the
            // later checks of iPlotType > 0 use it to choose the ternary layout.
            if ( !(_plot.PlotType == (short)AxPFSPlotLib.EplotType.plotXY) )
            {
                iPlotType = _plot.PlotType;
                // Only the triangular ternary type checks the triangular button; any other non-XY
                // type checks the Cartesian button.
                if ( _plot.PlotType == (short)AxPFSPlotLib.EplotType.plotTernary )
                    nTernaryBtn1Triangular.IsChecked = true;
                else
                    nTernaryBtn2Cartesian.IsChecked = true;
            }

            // Live update can be on only if the plot supports it. When it does not, both the
            // checkbox and the plot's own live flag are forced off so the two agree.
            AutoUpdateU.IsEnabled = _plot.CanLivePlot;
            AutoUpdateU.IsChecked = _plot.GetPlotIsLive();
            if (!AutoUpdateU.IsEnabled)
            {
                AutoUpdateU.IsChecked = false;
                _plot.SetPlotIsLive(false);
            }

            short iDispType = _plot.DisplayType;
            short nvars = _plot.nvariables;
            short var;
            // For each variable, the display style is derived from its line attributes. A color
            // above 0 with no left symbol gives a scaled line, and no color with a left symbol
            // gives a scaled symbol. When both or neither are set, the plot-wide DisplayType is
            // kept. Example: iColor 3 and leftSymbol 0 give varDisplayTscaledLine. The chosen
            // style is written back with SetVarLocalAttribute.
            for (var = 0; var < nvars; var++)
            {
                short iOrder = 0, iColor = 0;
                short line_style = -1, line_width = 0, leftSymbol = 0, rightSymbol = 0;
                short var_disp_style = iDispType;

                _plot.GetVarLineAttributes(var, ref iOrder, ref iColor, ref line_style,
                                           ref line_width, ref leftSymbol, ref rightSymbol);

                if (iColor > 0 && leftSymbol <= 0)
                {
                    var_disp_style = (short)AxPFSPlotLib.EvarDispStyle.varDisplayTscaledLine;
                }
                else if (iColor <= 0 && leftSymbol > 0)
                {
                    var_disp_style = (short)AxPFSPlotLib.EvarDispStyle.varDisplayTscaledSymbol;
                }

                _plot.SetVarLocalAttribute(var, var_disp_style);
            }

            // Shows the six groups of the unselected layout and keeps the ternary group collapsed
            // until the plot type has been checked.
            FontUGroup.Visibility = System.Windows.Visibility.Visible;
            AxisUGroup.Visibility = System.Windows.Visibility.Visible;
            GridUGroup.Visibility = System.Windows.Visibility.Visible;
            MarkerUGroup.Visibility = System.Windows.Visibility.Visible;
            DisplayUGroup.Visibility = System.Windows.Visibility.Visible;
            PlotUGroup.Visibility = System.Windows.Visibility.Visible;
            TernaryUGroup.Visibility = System.Windows.Visibility.Collapsed;

            // The ternary layout hides the XY-only controls and applies the triangle widths to the
            // axis-scale column, grid and group. Hidden keeps a control's space in the layout,
            // while Collapsed gives that space up.
            if (iPlotType > 0)
            {
                TernaryUGroup.Visibility = System.Windows.Visibility.Visible;
                FlipCoordinatesU.Visibility = System.Windows.Visibility.Hidden;
                btnYAxisMapU.Visibility = System.Windows.Visibility.Hidden;
                TypeListComboU.Visibility = System.Windows.Visibility.Hidden;
                TypeListComboUT.Visibility = System.Windows.Visibility.Visible;
                ResetAxisScaleBtn.Visibility = System.Windows.Visibility.Hidden;
                AxisScaleVarDescendsCheckBox.Visibility = System.Windows.Visibility.Hidden;
                SquarePlotU.Visibility = System.Windows.Visibility.Collapsed;
                ZeroLineU.Visibility = System.Windows.Visibility.Collapsed;
                DiagonalLineU.Visibility = System.Windows.Visibility.Collapsed;
                lblScaleXYU.Visibility = System.Windows.Visibility.Collapsed;
                XScaleListComboU.Visibility = System.Windows.Visibility.Collapsed;
                lblAxisScaleAS.Visibility = System.Windows.Visibility.Collapsed;
                AxisScaleCombo.Visibility = System.Windows.Visibility.Collapsed;
                AxisScaleCol5.Width = glTriangleAxisScaleCol5;
                AxisScaleGrid1.Width = dTriangleAxisScaleGrid1Width;
                FontAxisScaleGroup.Width = dTriangleFontAxisScaleGroupWidth;

                AxisScaleCol5.Width = glTriangleAxisScaleCol5;
            }
            else 
            {
                TypeListComboU.Visibility = System.Windows.Visibility.Visible;
                TypeListComboUT.Visibility = System.Windows.Visibility.Hidden;
            }

            // Every per-object font group starts collapsed; FormatGroupVisualization later opens
            // one of them at a time.
            FontTitleGroup.Visibility = System.Windows.Visibility.Collapsed;
            FontAxisLabelGroup.Visibility = System.Windows.Visibility.Collapsed;
            FontAxisScaleGroup.Visibility = System.Windows.Visibility.Collapsed;
            FontLegendGroup.Visibility = System.Windows.Visibility.Collapsed;
            FontVarLineGroup.Visibility = System.Windows.Visibility.Collapsed;
            FontAnnoTextGroup.Visibility = System.Windows.Visibility.Collapsed;
        }

        /// <summary>
        /// iFormatTabState selects which group is shown. bY is passed to the axis-label and
        /// axis-scale initializers to choose the Y axis instead of X. The method ends by giving
        /// focus back to the plot.
        /// </summary>
        public void FormatGroupVisualization(int iFormatTabState, bool bY = false)
        {
            iSelection = iFormatTabState;
 
            // For a nonzero state, the seven groups of the unselected layout collapse first, so
            // only the group for that state remains visible after the switch below.
            if (iFormatTabState != 0)
            {
                isVarLineTabInit = false;

                FontUGroup.Visibility = System.Windows.Visibility.Collapsed;
                AxisUGroup.Visibility = System.Windows.Visibility.Collapsed;
                GridUGroup.Visibility = System.Windows.Visibility.Collapsed;
                MarkerUGroup.Visibility = System.Windows.Visibility.Collapsed;
                DisplayUGroup.Visibility = System.Windows.Visibility.Collapsed;
                PlotUGroup.Visibility = System.Windows.Visibility.Collapsed;
                TernaryUGroup.Visibility = System.Windows.Visibility.Collapsed;
            }   

            //remove other group visiblities        
            if (iFormatTabState != (int)FormatTabs.Title)
                FontTitleGroup.Visibility = System.Windows.Visibility.Collapsed;
            if (iFormatTabState != (int)FormatTabs.XYAxisLabel)
                FontAxisLabelGroup.Visibility = System.Windows.Visibility.Collapsed;
            if (iFormatTabState != (int)FormatTabs.Sclaes)
                FontAxisScaleGroup.Visibility = System.Windows.Visibility.Collapsed;
            if (iFormatTabState != (int)FormatTabs.Legend)
                FontLegendGroup.Visibility = System.Windows.Visibility.Collapsed;
            if (iFormatTabState != (int)FormatTabs.VariableStyles)
                FontVarLineGroup.Visibility = System.Windows.Visibility.Collapsed;
            if (iFormatTabState != (int)FormatTabs.AnnoText)
                FontAnnoTextGroup.Visibility = System.Windows.Visibility.Collapsed;

            // Each named case shows its own group and calls its initializer. The Unselected case
            // and the default case rebuild the unselected layout. Unlike the Unselected case, the
            // default case does not set DisplayUGroup visible, so after a nonzero unknown state it
            // keeps the Collapsed value set above.
            switch (iFormatTabState)
            {
                case (int)FormatTabs.Unselected:
                    //show Unselected format tab and Unselected format tab only
                    FontUGroup.Visibility = System.Windows.Visibility.Visible;
                    AxisUGroup.Visibility = System.Windows.Visibility.Visible;
                    GridUGroup.Visibility = System.Windows.Visibility.Visible;
                    MarkerUGroup.Visibility = System.Windows.Visibility.Visible;
                    DisplayUGroup.Visibility = System.Windows.Visibility.Visible;
                    PlotUGroup.Visibility = System.Windows.Visibility.Visible;
                    if (iPlotType > 0)
                    {
                        TernaryUGroup.Visibility = System.Windows.Visibility.Visible;
                        FlipCoordinatesU.Visibility = System.Windows.Visibility.Hidden;
                        btnYAxisMapU.Visibility = System.Windows.Visibility.Hidden;
                        TypeListComboU.Visibility = System.Windows.Visibility.Hidden;
                        TypeListComboUT.Visibility = System.Windows.Visibility.Visible;
                        ResetAxisScaleBtn.Visibility = System.Windows.Visibility.Hidden;
                        AxisScaleVarDescendsCheckBox.Visibility = System.Windows.Visibility.Hidden;
                        SquarePlotU.Visibility = System.Windows.Visibility.Collapsed;
                        ZeroLineU.Visibility = System.Windows.Visibility.Collapsed;
                        DiagonalLineU.Visibility = System.Windows.Visibility.Collapsed;
                        lblScaleXYU.Visibility = System.Windows.Visibility.Collapsed;
                        XScaleListComboU.Visibility = System.Windows.Visibility.Collapsed;
                    }
                    else
                    {
                        TypeListComboU.Visibility = System.Windows.Visibility.Visible;
                        TypeListComboUT.Visibility = System.Windows.Visibility.Hidden;
                    }

                    InitializeFontUnselectedGroup();
                    break;

                case (int)FormatTabs.Title:
                    //show Title tab and Title tab only
                    FontTitleGroup.Visibility = System.Windows.Visibility.Visible;
                    InitializedTitleTab();
                    break;

                case (int)FormatTabs.XYAxisLabel:
                    FontAxisLabelGroup.Visibility = System.Windows.Visibility.Visible;
                    InitializedAxisLabelTab(bY);
                    break;

                case (int)FormatTabs.Sclaes:
                    //show Sclaes tab and Sclaes tab only
                    FontAxisScaleGroup.Visibility = System.Windows.Visibility.Visible;
                    // On a ternary plot, the scales group hides the reset, descending, scale-type
                    // and exponent controls and switches to the triangle widths. On an XY plot,
                    // only the exponent label and box are made visible again.
                    if (iPlotType > 0)
                    {
                        ResetAxisScaleBtn.Visibility = System.Windows.Visibility.Hidden;
                        AxisScaleVarDescendsCheckBox.Visibility = System.Windows.Visibility.Hidden;
                        lblAxisScaleAS.Visibility = System.Windows.Visibility.Collapsed;
                        AxisScaleCombo.Visibility = System.Windows.Visibility.Collapsed;
                        AxisScaleCol5.Width = glTriangleAxisScaleCol5;
                        AxisScaleGrid1.Width = dTriangleAxisScaleGrid1Width;
                        FontAxisScaleGroup.Width = dTriangleFontAxisScaleGroupWidth;
                        lblAxisScaleExponent.Visibility = System.Windows.Visibility.Hidden;
                        AxisScaleExponentTextEditBox.Visibility = System.Windows.Visibility.Hidden;
                    }
                    else
                    {
                        lblAxisScaleExponent.Visibility = System.Windows.Visibility.Visible;
                        AxisScaleExponentTextEditBox.Visibility = System.Windows.Visibility.Visible;
                    }
                    InitializeAxisScaleTab(bY);
                    break;

                case (int)FormatTabs.Legend:
                    //show Legend tab and Legend tab only
                    FontLegendGroup.Visibility = System.Windows.Visibility.Visible;
                    InitializedLegendTab();
                    break;

                case (int)FormatTabs.VariableStyles:
                    //show VariableStyles tab and VariableStyles tab only
                    FontVarLineGroup.Visibility = System.Windows.Visibility.Visible;
                    InitializedVarLineTab();
                    break;

                case (int)FormatTabs.AnnoText:
                    //show AnnoText tab and AnnoText tab only
                    FontAnnoTextGroup.Visibility = System.Windows.Visibility.Visible;
                    InitializedAnnoTab();
                    break;
                //show Unselected format tab when click on the plot area
                default:
                    FontUGroup.Visibility = System.Windows.Visibility.Visible;
                    AxisUGroup.Visibility = System.Windows.Visibility.Visible;
                    GridUGroup.Visibility = System.Windows.Visibility.Visible;
                    MarkerUGroup.Visibility = System.Windows.Visibility.Visible;
                    PlotUGroup.Visibility = System.Windows.Visibility.Visible;
                    if (iPlotType > 0)
                    {
                        TernaryUGroup.Visibility = System.Windows.Visibility.Visible;
                        FlipCoordinatesU.Visibility = System.Windows.Visibility.Hidden;
                        btnYAxisMapU.Visibility = System.Windows.Visibility.Hidden;
                        TypeListComboU.Visibility = System.Windows.Visibility.Hidden;
                        TypeListComboUT.Visibility = System.Windows.Visibility.Visible;
                        ResetAxisScaleBtn.Visibility = System.Windows.Visibility.Hidden;
                        AxisScaleVarDescendsCheckBox.Visibility = System.Windows.Visibility.Hidden;
                        SquarePlotU.Visibility = System.Windows.Visibility.Collapsed;
                        ZeroLineU.Visibility = System.Windows.Visibility.Collapsed;
                        DiagonalLineU.Visibility = System.Windows.Visibility.Collapsed;
                        lblScaleXYU.Visibility = System.Windows.Visibility.Collapsed;
                        XScaleListComboU.Visibility = System.Windows.Visibility.Collapsed;
                    }
                    else
                    {
                        TypeListComboU.Visibility = System.Windows.Visibility.Visible;
                        TypeListComboUT.Visibility = System.Windows.Visibility.Hidden;
                    }
                    InitializeFontUnselectedGroup();
                    break;
            }
            // Focus returns to the plot after the ribbon has been rearranged.
            _plot.Focus();
        }
        //FSS_676629 Modifier-Estimate versus Experimental Data Plot
        void ExpEstPlotRestPlotRange(double maxValue, double minValue)
        {
            // Applies one min/max pair to both axes: first to the axis index chosen by Flipped,
            // then to the other index. Example: min -2 and max 10 set both axes to -2..10. The X
            // limit objects and X boxes then take the same values.
            Int16 flipped = (Int16)(_plot.Flipped ? 1 : 0);
            _plot.SetAxisRange(flipped, minValue, maxValue);
            flipped = (Int16)(_plot.Flipped ? 0 : 1);
            _plot.SetAxisRange(flipped, minValue, maxValue);
            mDXMinLimitU.DLimit = minValue;
            XAxisMinTextEditBoxU.Text = minValue.ToString();
            mDXMaxLimitU.DLimit = maxValue;
            XAxisMaxTextEditBoxU.Text = maxValue.ToString();
            XAxisMinTextEditBoxU.Focus();
            XAxisMaxTextEditBoxU.Focus();
        }
        //FSS_676629 End

        void SetEditFildsU()
        {
            // Reads both axes' ranges and exponent multipliers from the plot. If the range flags
            // allow it, the X boxes are refreshed, along with the Y boxes for a plot with at most
            // one variable, and the estimate-versus-experimental range reset is applied. The
            // method always finishes by re-evaluating whether the diagonal line can be used.
            short nvars = _plot.nvariables;
            double dXaxisMinU = 0.0, dXaxisMaxU = 0.0;
            double dYaxisMinU = 0.0, dYaxisMaxU = 0.0;
            float edfloat;

            // Flipped swaps which plot axis index is horizontal: index 1 when the plot is flipped
            // and 0 when it is not. The Y index is the opposite one.
            Int16 iaxisX = (Int16)(_plot.Flipped ? 1 : 0);
            Int16 imultiplierX = _plot.GetMultiplier(iaxisX);
            _plot.GetAxisRange(iaxisX, ref dXaxisMinU, ref dXaxisMaxU);
            Int16 iaxisY = (Int16)(_plot.Flipped ? 0 : 1);
            Int16 imultiplierY = _plot.GetMultiplier(iaxisY);
            _plot.GetAxisRange(iaxisY, ref dYaxisMinU, ref dYaxisMaxU);
            //FSS_676629 Modifier-Estimate versus Experimental Data Plot
            if (bfOrgnlAxisValues || (!bIsCreated && !bfOrgnlAxisValues))
            {
                // The block is entered when bfOrgnlAxisValues is set or the ribbon has not been
                // created yet. Entering it marks the values as original and clears both
                // range-modified flags.
                bfOrgnlAxisValues = true;
                bXAxisRangeModified = false;
                bYAxisRangeModified = false;
                //FSS_676629 End
                mdXaxisMinU = dXaxisMinU * System.Math.Pow(10, imultiplierX);
                // The plot returns ranges in units of 10^multiplier, so the boxes show the real
                // values. Example: an X minimum of 2.5 with multiplier 3 becomes 2500.
                mdXaxisMaxU = dXaxisMaxU * System.Math.Pow(10, imultiplierX);
                mDXMinLimitU.DLimit = mdXaxisMinU;
                // Each text box shows the value rounded to float, while the limit object keeps the
                // full double.
                edfloat = (float)mdXaxisMinU;
                XAxisMinTextEditBoxU.Text = edfloat.ToString();
                mDXMaxLimitU.DLimit = mdXaxisMaxU;
                edfloat = (float)mdXaxisMaxU;
                XAxisMaxTextEditBoxU.Text = edfloat.ToString();
                XScaleListComboU.Value = _plot.GetScale(iaxisX);
                XAxisMinTextEditBoxU.Focus();
                XAxisMaxTextEditBoxU.Focus();
                // Y range boxes are filled only for at most one variable;
                // InitializeFontUnselectedGroup hides them when there are more.
                if (nvars <= 1)
                {
                    mdYaxisMinU = dYaxisMinU * System.Math.Pow(10, imultiplierY);
                    mdYaxisMaxU = dYaxisMaxU * System.Math.Pow(10, imultiplierY);
                    mDYMinLimitU.DLimit = mdYaxisMinU;
                    edfloat = (float)mdYaxisMinU;
                    YAxisMinTextEditBoxU.Text = edfloat.ToString();
                    mDYMaxLimitU.DLimit = mdYaxisMaxU;
                    edfloat = (float)mdYaxisMaxU;
                    YAxisMaxTextEditBoxU.Text = edfloat.ToString();
                    // An RRSB Y scale overrides the combo's text with "RRSB".
                    if (_plot.GetScale(iaxisY) == (Int16)AxPFSPlotLib.EaxisScale3.axisRRSB)
                    {
                        YScaleListComboU.Text = "RRSB";
                    }
                    YAxisMinTextEditBoxU.Focus();
                    YAxisMaxTextEditBoxU.Focus();
                }
                //FSS_676629 Modifier-Estimate versus Experimental Data Plot
                if(_plot.Title.Equals(Localization.WpfPlotWizards.WpfPLRegressionResources.EstvsExp)
                    && (nvars > 1) && resetRangeForEstExpPlot)
                {
                    // The reset runs once per arming of resetRangeForEstExpPlot, which the zoom
                    // and draw handlers set. It uses the raw plot ranges without the multiplier
                    // and spans both axes. Example: X 0..8 and Y 1..12 set both axes to 0..12.
                    resetRangeForEstExpPlot = false;
                    double maxValue = dXaxisMaxU > dYaxisMaxU ? dXaxisMaxU : dYaxisMaxU;
                    double minValue = dXaxisMinU < dYaxisMinU ? dXaxisMinU : dYaxisMinU;
                    ExpEstPlotRestPlotRange(maxValue, minValue);
                }
                //FSS_676629
            }

            // The diagonal line is allowed only with a single Y axis, with plot axes 0 and 1 both
            // linear, and with overlapping X and Y ranges. Example: X 0..5 and Y 6..9 fail the
            // overlap test because X max 5 < Y min 6. The axes are checked by index without regard
            // to Flipped, and the raw ranges are compared.
            if (_plot.GetNYaxes() > 1)
                DiagonalLineU.IsEnabled = false;
            else if (_plot.GetScale((Int16)0) != (Int16)BelneLia.LanroVex.ApwnApplication.CDialogs.CDialogFormatPlot.XYaxisAutoScale.Linear)
                DiagonalLineU.IsEnabled = false;
            else if (_plot.GetScale((Int16)1) != (Int16)BelneLia.LanroVex.ApwnApplication.CDialogs.CDialogFormatPlot.XYaxisAutoScale.Linear)
                DiagonalLineU.IsEnabled = false;
            else if (dYaxisMaxU < dXaxisMinU)
                DiagonalLineU.IsEnabled = false;
            else if (dXaxisMaxU < dYaxisMinU)
                DiagonalLineU.IsEnabled = false;
            else
                DiagonalLineU.IsEnabled = true;

            // When the diagonal line is disallowed, it is also switched off on the plot and
            // unchecked, so the line is not left drawn while its button is disabled.
            if (!DiagonalLineU.IsEnabled)
            {
                if (_plot.DiagonalLine)
                    _plot.DiagonalLine = false;
                DiagonalLineU.IsChecked = false;
            }
        }

        //FSS_578989 - Events are not fired when there are <n> number of plots in document

        public void InitPlotIvents()
        {            
            // Subscribes the four ribbon handlers to the plot's events. Each extra call adds
            // another subscription, so the handlers would then run more than once per event.
            _plot.Selected += new AxPFSPlotLib._DPfsplotEvents_SelectedEventHandler(plot_OnSelectedObj);
            _plot.PlotDrawn += new AxPFSPlotLib._DPfsplotEvents_PlotDrawnEventHandler(plot_OnPlotDrawn);
            _plot.Scrolled += new AxPFSPlotLib._DPfsplotEvents_ScrolledEventHandler(plot_OnPlotScrolled);
            _plot.Zoomed += new AxPFSPlotLib._DPfsplotEvents_ZoomedEventHandler(plot_OnPlotZoomed);
        }

        /// <summary>
        /// OnPlotZoomed
        /// </summary>
        public void plot_OnPlotZoomed(object sender, AxPFSPlotLib._DPfsplotEvents_ZoomedEvent e)
        {
            // After a zoom, the method marks the ranges as original and arms the
            // estimate-versus-experimental reset, then refreshes the boxes. The axis-scale tab's
            // fields are refreshed only if that tab has already been initialized.
            _plot.Focus();
            bfOrgnlAxisValues = true;
            //FSS_676629 Modifier - Estimate versus Experimental Data Plot
            resetRangeForEstExpPlot = true;
            //FSS_676629 End
            SetEditFildsU();
            if (isAxisScaleTabInit)
            {
                SetEditFildsForAxisScaleMinMax();
            }
        }

        /// <summary>
        /// OnPlotScrolled
        /// </summary>
        public void plot_OnPlotScrolled(object sender, AxPFSPlotLib._DPfsplotEvents_ScrolledEvent e)
        {
            // Same as zoom except that the estimate-versus-experimental reset is not armed, so
            // scrolling leaves that plot's shared range alone.
            _plot.Focus();
            bfOrgnlAxisValues = true;
            SetEditFildsU();
            if (isAxisScaleTabInit)
            {
                SetEditFildsForAxisScaleMinMax();
            }
        }

        /// <summary>
        /// OnPolDrawn
        /// </summary>
        public void plot_OnPlotDrawn(object sender, AxPFSPlotLib._DPfsplotEvents_PlotDrawnEvent e)
        {
            // After a redraw, the ranges are refreshed and the reset is armed. Unlike zoom and
            // scroll, this handler neither takes focus nor touches the axis-scale tab.
            bfOrgnlAxisValues = true;
            //FSS_676629 Modifier - Estimate versus Experimental Data Plot
            resetRangeForEstExpPlot = true;
            //FSS_676629 End
            SetEditFildsU();
        }

        /// <summary>
        /// OnSelectedObj
        /// </summary>
        public void plot_OnSelectedObj(object sender, AxPFSPlotLib._DPfsplotEvents_SelectedEvent e)
        {
            // The plot's event firing is switched off around the re-layout, since the initializers
            // reached from here write settings back to the plot (for example SetFont and
            // DisplayType). Firing is switched on again at the end.
            if (_plot != null)
            {
                _plot.EnableFireEvent(false);
            }
            // Maps the selected object to a format state. The Y label and Y axis pass bY true, the
            // combined axes object opens the scales for X, a curve opens variable styles, and the
            // chart or any unlisted ID opens the unselected layout.
            short iobjID = e.objectID;
            switch (iobjID)
            {
                case (short)AxPFSPlotLib.EobjID.objectChart:
                    {
                        FormatGroupVisualization((int)FormatTabs.Unselected, false);
                        break;
                    }
                case (short)AxPFSPlotLib.EobjID.objectTitle:
                    {
                        FormatGroupVisualization((int)FormatTabs.Title, false);
                        break;
                    }
                case (short)AxPFSPlotLib.EobjID.objectXaxisLabel:
                    {
                        FormatGroupVisualization((int)FormatTabs.XYAxisLabel, false);
                        break;
                    }
                case (short)AxPFSPlotLib.EobjID.objectYaxisLabel:
                    {
                        FormatGroupVisualization((int)FormatTabs.XYAxisLabel, true);
                        break;
                    }
                case (short)AxPFSPlotLib.EobjID.objectXaxis:
                    {
                        FormatGroupVisualization((int)FormatTabs.Sclaes, false);
                        break;
                    }
                case (short)AxPFSPlotLib.EobjID.objectYaxis:
                    {
                        FormatGroupVisualization((int)FormatTabs.Sclaes, true);
                        break;
                    }
                case (short)AxPFSPlotLib.EobjID.objectAxes:
                    {
                        FormatGroupVisualization((int)FormatTabs.Sclaes, false);
                        break;
                    }
                case (short)AxPFSPlotLib.EobjID.objectLegend:
                    {
                        FormatGroupVisualization((int)FormatTabs.Legend, false);
                        break;
                    }
                case (short)AxPFSPlotLib.EobjID.objectAnnoText:
                    {
                        FormatGroupVisualization((int)FormatTabs.AnnoText, false);
                        break;
                    }
                case (short)AxPFSPlotLib.EobjID.objectCurve:
                    {
                        FormatGroupVisualization((int)FormatTabs.VariableStyles, false);
                        break;
                    }
                default:
                    FormatGroupVisualization((int)FormatTabs.Unselected, false);
                    break;
            }
            if (_plot != null)
            {
                _plot.EnableFireEvent(true);
            }
        }

        void InitializeFontUnselectedGroup()
        {
            // The legend edit button is enabled exactly when the plot shows its legend.
            if (_plot.ShowLegend)
            {
                EditLegendU.IsEnabled = true;
            }
            else
            {
                EditLegendU.IsEnabled = false;
            }
            short iobj = 0;
            // The object whose font is shown comes from ObjListComboU. The text of its value must
            // parse as a 16-bit integer for Convert.ToInt16 to succeed.
            iobj = Convert.ToInt16((ObjListComboU.Value).ToString());
            short isize = 0;
            short iStyle = 0;
            string strFont = _plot.GetFont(iobj, ref isize, ref iStyle);

            //set bold
            short bold = (short)(iStyle & (short)AxPFSPlotLib.EfontStyle.fontStyleBold);
            // iStyle holds bit flags. Each checkbox is checked when its bit is set, so a style
            // with both bold and italic bits checks both BoldU and ItalicU.
            if (bold != 0)
            {
                BoldU.IsChecked = true;
            }
            else
            {
                BoldU.IsChecked = false;
            }
            //set italic
            short italic = (short)(iStyle & (short)AxPFSPlotLib.EfontStyle.fontStyleItalic);
            if (italic != 0)
            {
                ItalicU.IsChecked = true;
            }
            else
            {
                ItalicU.IsChecked = false;
            }
            //set underscore
            short underscore = (short)(iStyle & (short)AxPFSPlotLib.EfontStyle.fontStyleUnderscore);
            if (underscore != 0)
            {
                UnderScoreU.IsChecked = true;
            }
            else
            {
                UnderScoreU.IsChecked = false;
            }
            // The size is clamped to the range ifontSizeMin6..ifontSizeMax30 for display. Example:
            // a size of 40 shows as 30. The plot keeps its own size unless the font fallback below
            // writes the clamped value back.
            if (isize < ifontSizeMin6)
            {
                isize = ifontSizeMin6;
            }
            if (isize > ifontSizeMax30)
            {
                isize = ifontSizeMax30;
            }
            FontSizeComboU.Value = isize.ToString();
            //set font
            if (fontList.IndexOf(strFont) >= 0)
            {
                FontListComboU.Value = strFont;
            }
            else
            {
                // A font that is not in fontList is replaced by Tahoma in the combo. It is also
                // written back to the plot with the clamped size and the original style.
                string def = "Tahoma";
                FontListComboU.Value = def;
                _plot.SetFont(iobj, def, isize, iStyle);
            }

            SizeSpinU.Value = _plot.MarkerSize;
            IntervalSpinU.Value = _plot.MarkerInterval;

            //FSS_707192 - In "Unselected" format context, the "Flipped" button will appear to be activated 
            //when a user clicks on a formerly selected object on the plot. 
            FlipCoordinatesU.IsChecked = _plot.Flipped;
            // The Y-axis map button is disabled while the plot is flipped.
            if (FlipCoordinatesU.IsChecked.Value)
            {
                btnYAxisMapU.IsEnabled = false;
            }
            else
            {
                btnYAxisMapU.IsEnabled = true;
            }
            //FSS_707192 - End

            SquarePlotU.IsChecked = _plot.SquarePlot;
            ZeroLineU.IsChecked = _plot.ZeroLine;
            DiagonalLineU.IsChecked = _plot.DiagonalLine; 
            //SCLOGGING-26: Show Title now checkbox is avaialble in 'Format' > 'Titles' > 'Show Title'.
            // and also 'Show legend' and 'show tracking'
            DispTitle.IsChecked = _plot.ShowTitle;
            DispLegend.IsChecked = _plot.ShowLegend;
            DispTracker.IsChecked = _plot.ShowTracker;

            // The grid-type combo that matches the plot type is shown: the T variant for ternary
            // plots.
            if (iPlotType > 0)
            {
                TypeListComboU.Visibility = System.Windows.Visibility.Hidden;
                TypeListComboUT.Visibility = System.Windows.Visibility.Visible;
            }
            else 
            { 
                TypeListComboU.Visibility = System.Windows.Visibility.Visible;
                TypeListComboUT.Visibility = System.Windows.Visibility.Hidden;
            }

            // Both grid-type combos get the same value, so whichever one is visible shows the
            // current grid.
            short itype = _plot.GridType;
            TypeListComboU.Value = itype;
            TypeListComboUT.Value = itype;

            //auto display type
            short idisplayType = _plot.DisplayType;
            // CheckResetDisplayType may change both the display type and bIsSingleVar. A negative
            // type means mixed styles, so the combo is cleared to show the mixed text; a
            // non-negative type is written back to the plot and selected.
            bool bIsSingleVar = true;
            CheckResetDisplayType(ref idisplayType, ref bIsSingleVar);

            if (idisplayType >= 0)
            {
                _plot.DisplayType = idisplayType;
                DisplayListComboU.Value = idisplayType.ToString();
            }
            else
            {
                DisplayListComboU.SelectedIndex = -1;
                DisplayListComboU.Text = BelneLia.LanroVex.Localization.ApwnResources.MixedDisplayStyles;
            }

            // When bIsSingleVar comes back false, the display combo is disabled and the marker
            // group collapses.
            if (bIsSingleVar)
            {
                DisplayListComboU.IsEnabled = true;
                MarkerUGroup.Visibility = System.Windows.Visibility.Visible;
                if (DisplayListComboU.SelectedIndex == -1)
                {
                    DisplayListComboU.Text = BelneLia.LanroVex.Localization.ApwnResources.MixedDisplayStyles;
                }
            }
            else
            {
                DisplayListComboU.IsEnabled = false;
                MarkerUGroup.Visibility = System.Windows.Visibility.Collapsed;
                if (DisplayListComboU.SelectedIndex == -1)
                {
                    DisplayListComboU.Text = BelneLia.LanroVex.Localization.ApwnResources.MixedDisplayStyles;
                }
            }
            Int16 nvars = _plot.nvariables;
            // A plot with at most one variable shows the Y range controls and hides the Y-axis map
            // button. With more variables, the Y range is hidden and the map button shows only on
            // an XY plot.
            if (nvars <= 1)
            {
                lblYAxisMinU.Visibility = System.Windows.Visibility.Visible;
                YAxisMinTextEditBoxU.Visibility = System.Windows.Visibility.Visible;
                YAxisMaxTextEditBoxU.Visibility = System.Windows.Visibility.Visible;
                YScaleListComboU.Visibility = System.Windows.Visibility.Visible;
                btnYAxisMapU.Visibility = System.Windows.Visibility.Hidden;
            }
            else
            {
                lblYAxisMinU.Visibility = System.Windows.Visibility.Hidden;
                YAxisMinTextEditBoxU.Visibility = System.Windows.Visibility.Hidden;
                YAxisMaxTextEditBoxU.Visibility = System.Windows.Visibility.Hidden;
                YScaleListComboU.Visibility = System.Windows.Visibility.Hidden;
                if (iPlotType > 0)
                {
                    btnYAxisMapU.Visibility = System.Windows.Visibility.Hidden;
                }
                else
                {
                    btnYAxisMapU.Visibility = System.Windows.Visibility.Visible;
                }
            }
            Int16 iaxisX = (Int16)(_plot.Flipped ? 1 : 0);
            XScaleListComboU.Value = _plot.GetScale(iaxisX);
            Int16 iaxisY = (Int16)(_plot.Flipped ? 0 : 1);
            Int16 iscaleY = _plot.GetScale(iaxisY);
            if (nvars <= 1)
            {
                YScaleListComboU.Value = iscaleY;
                // An RRSB Y scale locks the Y scale combo for a single variable. With several
                // variables, it makes the map button visible even on a ternary plot, overriding
                // the choice made above.
                if (iscaleY == (Int16)AxPFSPlotLib.EaxisScale3.axisRRSB)
                {
                    YScaleListComboU.IsEnabled = false;
                    YScaleListComboU.Text = "RRSB";
                }
            }
            else
            {
                if (iscaleY == (Int16)AxPFSPlotLib.EaxisScale3.axisRRSB)
                {
                    btnYAxisMapU.Visibility = System.Windows.Visibility.Visible;
                }
            }
            // Flipping is disabled whenever the plot has more than one Y axis.
            if (_plot.GetNYaxes() > 1)
            {
                FlipCoordinatesU.IsEnabled = false;
            }
            else
            {
                FlipCoordinatesU.IsEnabled = true;
            }
            // The range boxes are refreshed last, so they reflect the flip and scale state set
            // above.
            SetEditFildsU();
        }
    } // End PlotFormatRibbon class
}  // End workspace namespace Module
