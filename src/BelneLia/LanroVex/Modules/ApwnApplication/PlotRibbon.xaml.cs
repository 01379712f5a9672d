/*
 * Keeps this ribbon tab's format groups in step with an embedded plot control, and writes edits
 * made in the ribbon back to that control. When the plot reports a selected object,
 * plot_OnSelectedObj maps its id to a group index and calls FormatGroupVisualization. That method
 * collapses every other group, shows the requested one and runs the loader that fills it from the
 * plot. The general ("unselected") group is filled by InitializeFontUnselectedGroup and
 * SetEditFildsU, and its control handlers write back through SetChageForFontUnselectedGroup.
 * Shared fields such as iPlotType, iSelection, bIsCreated and bfOrgnlAxisValues carry state
 * between these calls, so InitialFormatGroupsVisualization must set iPlotType before the groups
 * are shown.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Shapes;
using Infragistics.Windows.Ribbon;
using Infragistics.Windows.Editors;
using Microsoft.Practices.Unity;
using System.Windows.Forms.Integration;
using System.Windows.Forms;
using Infragistics.Windows.Controls;
using Microsoft.Win32;
using Infragistics.Windows;

namespace BelneLia.LanroVex.Modules.ApwnApplication
{
    /// <summary>
    /// Interaction logic for PlotRibbon.xaml
    /// </summary>
    public partial class TimePlotFormatRibbon : RibbonTabItem
    {
        #region request or update visualization
        /// <summary>
        /// Sets the ribbon's first layout from the plot: group state 0, the plot type, the
        /// live-update check and a local display type for each variable. It then shows only the
        /// general groups, adding the ternary group and hiding Cartesian-only controls when the
        /// plot type is nonzero.
        /// </summary>
        private void InitialFormatGroupsVisualization()
        {
            //get plot.h to prepare type variables
            //By default at beginning, all plot types use UnselectedGroup 
            //switch to selected group when plot.cpp fire it.

            iSelection = 0;       //default
            // Zero stands for a non-ternary plot; every later iPlotType > 0 test relies on this
            // value.
            iPlotType = 0;
            if (_plot.PlotType != 0)
            {
                iPlotType = _plot.PlotType;
                // Type 2 checks the triangular button and any other nonzero type checks the
                // Cartesian one; type 0 leaves both buttons as they were.
                if (iPlotType == 2)
                {
                    nTernaryBtn1Triangular.IsChecked = true;
                }
                else
                {
                    nTernaryBtn2Cartesian.IsChecked = true;
                }
            }

            AutoUpdateU.IsEnabled = _plot.CanLivePlot;
            AutoUpdateU.IsChecked = _plot.GetPlotIsLive();
            // When the plot cannot be live, both the check box and the plot's live flag are forced
            // off, so the box never shows live on a disabled control.
            if (AutoUpdateU.IsEnabled == false)
            {
                AutoUpdateU.IsChecked = false;
                _plot.SetPlotIsLive(false);
            }

            //reset local attributes for all vars
            Int16 _dis_t = (short)_plot.DisplayType;
            short nvar = _plot.nvariables;
            short itemp, nloc, i, penlty, penlof;
            short varSymb, iptid;
            nloc = 0;
            Int16 _Dis_t = _dis_t;
            // Each variable gets a local display type taken from its own line attributes. Example
            // with DisplayType 2: nloc 3 and penlty 0 give 0; nloc 0 and penlty 1 give 1; both
            // positive, or neither, keep 2.
            for (i = 0; i < nvar; i++)
            {
                // Reset on every pass so an override chosen for one variable does not carry over
                // to the next.
                _Dis_t = _dis_t;
                // The ref outputs are cleared before each call so values from the previous
                // variable cannot stand if the call leaves one unset.
                itemp = 0;
                nloc = 0;
                iptid = -1;
                penlty = 0;
                varSymb = 0;
                penlof = 0;
                _plot.GetVarLineAttributes(i, ref itemp, ref nloc, ref iptid, ref penlty, ref varSymb, ref penlof);
                if ((nloc > 0) && (penlty <= 0))
                {
                    _Dis_t = 0;
                }
                else if ((nloc <= 0) && (penlty > 0))
                {
                    _Dis_t = 1;
                }

                // Runs for every index from 0 to nvariables - 1; with nvariables at 0 or below the
                // loop body never runs.
                _plot.SetVarLocalAttribute(i, _Dis_t);
            }

            //Load FontUnselect item group
            FontUGroup.Visibility = System.Windows.Visibility.Visible;
            AxisUGroup.Visibility = System.Windows.Visibility.Visible;
            GridUGroup.Visibility = System.Windows.Visibility.Visible;
            MarkerUGroup.Visibility = System.Windows.Visibility.Visible;
            DisplayUGroup.Visibility = System.Windows.Visibility.Visible;
            PlotUGroup.Visibility = System.Windows.Visibility.Visible;
            TernaryUGroup.Visibility = System.Windows.Visibility.Collapsed;

            // For ternary plots, controls set to Hidden keep their space in the ribbon layout
            // while Collapsed ones give it up, and the axis scale group is narrowed to its
            // triangle widths.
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
                // The Cartesian and ternary grid-type combos swap places; exactly one of them is
                // visible on either branch.
                TypeListComboU.Visibility = System.Windows.Visibility.Visible;
                TypeListComboUT.Visibility = System.Windows.Visibility.Hidden;
            }

            // All selected-object groups start collapsed, so only the general set is showing until
            // an object is selected.
            FontTitleGroup.Visibility = System.Windows.Visibility.Collapsed;
            FontAxisLabelGroup.Visibility = System.Windows.Visibility.Collapsed;
            FontAxisScaleGroup.Visibility = System.Windows.Visibility.Collapsed;
            FontLegendGroup.Visibility = System.Windows.Visibility.Collapsed;
            FontVarLineGroup.Visibility = System.Windows.Visibility.Collapsed;
            FontAnnoTextGroup.Visibility = System.Windows.Visibility.Collapsed;
        }
        //-------------------------------------------------------------
        //
        /// <summary>
        /// This function is to form mechnism of visualization group item.
        /// </summary>
        /// <param name="iFormatTabState">The select group field index</param>
        /// <param name="bY">for axisLabel used only</param>
        public void FormatGroupVisualization(int iFormatTabState, bool bY = false)
        {
            // Records the requested group in iSelection before any visibility changes.
            iSelection = iFormatTabState;
            //Control these group visualization
            if (iFormatTabState != 0)
            {
                // Any state other than 0 hides the whole general set and clears isVarLineTabInit.
                isVarLineTabInit = false;
                FontUGroup.Visibility = System.Windows.Visibility.Collapsed;
                AxisUGroup.Visibility = System.Windows.Visibility.Collapsed;
                GridUGroup.Visibility = System.Windows.Visibility.Collapsed;
                MarkerUGroup.Visibility = System.Windows.Visibility.Collapsed;
                DisplayUGroup.Visibility = System.Windows.Visibility.Collapsed;
                PlotUGroup.Visibility = System.Windows.Visibility.Collapsed;
                TernaryUGroup.Visibility = System.Windows.Visibility.Collapsed;
            }

            // Each selected-object group is collapsed unless it is the requested one, so at most
            // one of them is visible after the switch below.
            if (iFormatTabState != 1)
            {
                FontTitleGroup.Visibility = System.Windows.Visibility.Collapsed;
            }
            if (iFormatTabState != 2)
            {
                FontAxisLabelGroup.Visibility = System.Windows.Visibility.Collapsed;
            }
            if (iFormatTabState != 3)
            {
                FontAxisScaleGroup.Visibility = System.Windows.Visibility.Collapsed;
            }
            if (iFormatTabState != 4)
            {
                FontLegendGroup.Visibility = System.Windows.Visibility.Collapsed;
            }
            if (iFormatTabState != 5)
            {
                FontVarLineGroup.Visibility = System.Windows.Visibility.Collapsed;
            }
            if (iFormatTabState != 6)
            {
                FontAnnoTextGroup.Visibility = System.Windows.Visibility.Collapsed;
            }

            // Each case shows its group and then runs that group's loader, which reads the current
            // values from the plot. Example: state 3 shows FontAxisScaleGroup and calls
            // InitializeAxisScaleTab(bY).
            switch (iFormatTabState)
            {
                case 0://"PlotRibbonFontGroups"
                    FontUGroup.Visibility = System.Windows.Visibility.Visible;
                    AxisUGroup.Visibility = System.Windows.Visibility.Visible;
                    GridUGroup.Visibility = System.Windows.Visibility.Visible;
                    MarkerUGroup.Visibility = System.Windows.Visibility.Visible;
                    DisplayUGroup.Visibility = System.Windows.Visibility.Visible;
                    PlotUGroup.Visibility = System.Windows.Visibility.Visible;
                    // The ternary and Cartesian control swap is applied again here because the
                    // general groups are being shown anew.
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

                    // Reloads the font, marker, grid, display and axis fields from the plot for
                    // the current object.
                    InitializeFontUnselectedGroup();
                    break;

                case 1://"PlotRibbonTitleGroup":
                    FontTitleGroup.Visibility = System.Windows.Visibility.Visible;
                    InitializedTitleTab();
                    break;

                case 2://"PlotRibbonAxisLabelGroup":
                    FontAxisLabelGroup.Visibility = System.Windows.Visibility.Visible;
                    InitializedAxisLabelTab(bY);
                    break;

                case 3://"PlotRibbonAxisScaleGroup":
                    FontAxisScaleGroup.Visibility = System.Windows.Visibility.Visible;
                    // A ternary plot hides the reset, descending and scale-combo controls and
                    // applies the narrower triangle widths.
                    if (iPlotType > 0)
                    {
                        ResetAxisScaleBtn.Visibility = System.Windows.Visibility.Hidden;
                        AxisScaleVarDescendsCheckBox.Visibility = System.Windows.Visibility.Hidden;
                        lblAxisScaleAS.Visibility = System.Windows.Visibility.Collapsed;
                        AxisScaleCombo.Visibility = System.Windows.Visibility.Collapsed;
                        AxisScaleCol5.Width = glTriangleAxisScaleCol5;
                        AxisScaleGrid1.Width = dTriangleAxisScaleGrid1Width;
                        FontAxisScaleGroup.Width = dTriangleFontAxisScaleGroupWidth;
                    }
                    // bY picks the vertical axis; plot_OnSelectedObj passes true for the vertical
                    // axis object.
                    InitializeAxisScaleTab(bY);
                    break;

                case 4://"PlotRibbonLegendGroup":
                    FontLegendGroup.Visibility = System.Windows.Visibility.Visible;
                    InitializedLegendTab();
                    break;

                case 5://"PlotRibbonVarLineGroup":
                    FontVarLineGroup.Visibility = System.Windows.Visibility.Visible;
                    InitializedVarLineTab();
                    break;

                case 6://"PlotRibbonAnnotationGroup":
                    FontAnnoTextGroup.Visibility = System.Windows.Visibility.Visible;
                    InitializedAnnoTab();
                    break;

                // An out-of-range state reaches this branch after the first block collapsed the
                // general set. Unlike case 0, DisplayUGroup is not shown again here, so it stays
                // collapsed.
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
            ((System.Windows.Forms.Control)_plot).Focus();
        }//end FormatGroupVisualization

        //--------------------------------------------

        //
        //
        //
        private void SetEditFildsU()
        {
            // Reads both axis ranges into the X and Y edit boxes, then decides whether the
            // diagonal-line option can be used. With Flipped set, X reads direction 1 and Y reads
            // direction 0, so the boxes follow the axes as they are drawn.
            short nvar = _plot.nvariables;
            double Xmin = 0, Xmax = 0, Ymin = 0, Ymax = 0;
            short XDirsu = (short)(_plot.Flipped ? 1 : 0);
            double tempMIN = 0, tempMAX = 0;
            float temp;
            _plot.GetAxisRange(XDirsu, ref tempMIN, ref tempMAX);
            Xmin = tempMIN; Xmax = tempMAX;
            short YDirsu = (short)(_plot.Flipped ? 0 : 1);
            tempMIN = 0; tempMAX = 0;
            _plot.GetAxisRange(YDirsu, ref tempMIN, ref tempMAX);
            Ymin = tempMIN; Ymax = tempMAX;
            // When create the plot , this function will be called.
            // It needs to set default value to bfOrgnlAxisValues and bIsCreated
            if (bfOrgnlAxisValues || (!bIsCreated && !bfOrgnlAxisValues))
            {
                // The condition above reduces to bfOrgnlAxisValues or not yet created. In both
                // cases the stored ranges are taken from the plot and both modified flags are
                // cleared.
                bfOrgnlAxisValues = true;
                bXAxisRangeModified = false;
                bYAxisRangeModified = false;
                mdXaxisMinU = Xmin;
                mdXaxisMaxU = Xmax;
                mDXMinLimitU.DLimit = mdXaxisMinU;
                // The value is cast to float before ToString, so the box shows float precision.
                // Example: 0.1000000001 is shown as 0.1, while mdXaxisMinU keeps the full double.
                temp = (float)mdXaxisMinU;
                XAxisMinTextEditBoxU.Text = temp.ToString();
                mDXMaxLimitU.DLimit = mdXaxisMaxU;
                temp = (float)mdXaxisMaxU;
                XAxisMaxTextEditBoxU.Text = temp.ToString();
                XScaleListComboU.Value = _plot.GetScale(XDirsu);
                XAxisMinTextEditBoxU.Focus();
                XAxisMaxTextEditBoxU.Focus();

                // The Y range boxes are filled only for one variable or fewer; with more,
                // InitializeFontUnselectedGroup hides them.
                if (nvar <= 1)
                {
                    mdYaxisMinU = Ymin;
                    mdYaxisMaxU = Ymax;
                    mDYMinLimitU.DLimit = mdYaxisMinU;
                    temp = (float)mdYaxisMinU;
                    YAxisMinTextEditBoxU.Text = temp.ToString();
                    mDYMaxLimitU.DLimit = mdYaxisMaxU;
                    temp = (float)mdYaxisMaxU;
                    YAxisMaxTextEditBoxU.Text = temp.ToString();
                    //
                    if (_plot.GetScale(YDirsu) == 4)
                    {
                        //we just can't find the correct number for "RRSB"
                        YScaleListComboU.Text = "RRSB";
                    }
                    YAxisMinTextEditBoxU.Focus();
                    YAxisMaxTextEditBoxU.Focus();
                }
            }//if(bfOrgnlAxisValues ......

            // The diagonal line stays enabled only with a single Y axis, scale 0 on both axes and
            // overlapping ranges. Example: X 0..10 and Y 20..30 fail the Xmax < Ymin test and
            // disable it.
            if (_plot.GetNYaxes() > 1)
            {
                DiagonalLineU.IsEnabled = false;
            }
            else if (_plot.GetScale(1) != 0)
            { // nonlinear axis
                DiagonalLineU.IsEnabled = false;
            }
            else if (_plot.GetScale(0) != 0)
            {
                DiagonalLineU.IsEnabled = false;
            }
            else if (Xmax < Ymin)
            {
                DiagonalLineU.IsEnabled = false;
            }
            else if (Xmin > Ymax)
            {
                DiagonalLineU.IsEnabled = false;
            }
            else
            {
                DiagonalLineU.IsEnabled = true;
            }
            // Disabling also turns the plot's DiagonalLine off and unchecks the box, so the plot
            // never draws a line the ribbon cannot switch off.
            if (!DiagonalLineU.IsEnabled)
            {//false
                if ((bool)_plot.DiagonalLine == true)
                {
                    _plot.DiagonalLine = false;
                }

                DiagonalLineU.IsChecked = false;
            }
        }//end SetEditFildsU()

        #endregion //end request or update visualization
        //
        #region Plot setting events
        //
        /// <summary>
        /// This function connects the plot control events to their handlers.
        /// </summary>
        public void InitPlotIvents()
        {
            // Attaches the four plot event handlers; each call with += adds another subscription,
            // so calling this twice would run each handler twice.
            _plot.Selected += new AxPFSPlotLib._DPfsplotEvents_SelectedEventHandler(plot_OnSelectedObj);
            _plot.PlotDrawn += new AxPFSPlotLib._DPfsplotEvents_PlotDrawnEventHandler(plot_OnPlotDrawn);
            _plot.Scrolled += new AxPFSPlotLib._DPfsplotEvents_ScrolledEventHandler(plot_OnPlotScrolled);
            _plot.Zoomed += new AxPFSPlotLib._DPfsplotEvents_ZoomedEventHandler(plot_OnPlotZoomed);
        }
        //-------------------------------------
        /// <summary>
        /// This function is to connect control to plot control "f_CPfsplot.cs"
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void plot_OnPlotZoomed(Object sender, AxPFSPlotLib._DPfsplotEvents_ZoomedEvent e)
        {
            ((System.Windows.Forms.Control)_plot).Focus();
            // Setting bfOrgnlAxisValues makes SetEditFildsU overwrite the range boxes with the
            // zoomed ranges.
            bfOrgnlAxisValues = true;
            SetEditFildsU();
            // The axis scale tab's min and max fields are refreshed only after that tab has been
            // loaded once.
            if (isAxisScaleTabInit)
            {
                SetEditFildsForAxisScaleMinMax();
            }
        }//end

        /// <summary>
        /// This function is to connect control to plot control "f_CPfsplot.cs"
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void plot_OnPlotScrolled(Object sender, AxPFSPlotLib._DPfsplotEvents_ScrolledEvent e)
        {
            ((System.Windows.Forms.Control)_plot).Focus();
            // Same refresh as for a zoom: the scrolled ranges replace the boxes, and the axis
            // scale tab follows once it has been loaded.
            bfOrgnlAxisValues = true;
            SetEditFildsU();
            if (isAxisScaleTabInit)
            {
                SetEditFildsForAxisScaleMinMax();
            }
        }//end
        //-------------------------------------
        /// <summary>
        /// This function is to connect control to plot control "f_CPfsplot.cs"
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void plot_OnPlotDrawn(Object sender, AxPFSPlotLib._DPfsplotEvents_PlotDrawnEvent e)
        {
            // After a redraw only the general range boxes are refreshed; unlike zoom and scroll,
            // focus is not moved and the axis scale tab is left as is.
            bfOrgnlAxisValues = true;
            SetEditFildsU();
        }//end
        //-------------------------------------------------
        /// <summary>
        /// This function is to connect control to plot control "f_CPfsplot.cs"
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void plot_OnSelectedObj(Object sender, AxPFSPlotLib._DPfsplotEvents_SelectedEvent e)
        {
            //plot draw object must be ready
            if (_plot != null)
            {
                // The plot's event firing is off while the groups are reloaded, so the loaders'
                // writes to the plot run with it disabled; it is switched back on after the
                // switch.
                _plot.EnableFireEvent(false);//stop this event
            }

            //mechanism to dispatch selected field
            switch (e.objectID)
            {
                // Object ids map to group states: -222 and 2 open the axis scale group for X, and
                // 3 opens it for Y. 4 and 5 open the axis label group, 1 opens the title, 6 the
                // legend, 7 annotation text and 13 the variable line. -111, 0 and any unknown id
                // open the general group.
                case -222:
                    FormatGroupVisualization(3);
                    break;
                case -111: //OBJ_FRAME object from f_CWphys.cpp
                    FormatGroupVisualization(0);
                    break;
                case 0:
                    FormatGroupVisualization(0);
                    break;
                case 1:  //OBJ_TITLE
                    FormatGroupVisualization(1);
                    break;
                case 2:  //OBJ_HAXIS 
                    FormatGroupVisualization(3);
                    break;
                case 3:  //OBJ_VAXIS 
                    FormatGroupVisualization(3, true);
                    break;
                case 4:  //OBJ_HTITLE 
                    FormatGroupVisualization(2);
                    break;
                case 5:  //OBJ_VTITLE 
                    FormatGroupVisualization(2, true);//y axis
                    break;
                case 6://OBJ_LEGEND
                    FormatGroupVisualization(4);
                    break;
                case 7: //OBJ_ANNOTEXT
                    FormatGroupVisualization(6);
                    break;
                case 13://OBJ_VAR_LINE
                    FormatGroupVisualization(5);
                    break;
                default://default plot selected
                    FormatGroupVisualization(0);
                    break;
            }
            //enable again
            if (_plot != null)
            {
                _plot.EnableFireEvent(true);
            }
        }//end
         //------------------------------------------------
        /// <summary>
        /// This fucntion is to initialize unselect item group field
        /// the procedure is to get plot object attribute and set to
        /// the corresponding field
        /// </summary>
        private void InitializeFontUnselectedGroup()
        {
            // Legend editing is allowed only while the plot shows a legend.
            EditLegendU.IsEnabled = _plot.ShowLegend;

            short o = 0;
            // The object index comes from the combo value's text; Convert.ToInt16 throws on text
            // that is not a number or is outside the short range.
            o = Convert.ToInt16(ObjListComboU.Value.ToString());

            short size = 0;
            short style = 0;
            String fname = _plot.GetFont(o, ref size, ref style);
            // Style bits are 0x01 italic, 0x02 bold and 0x04 underscore. Example: style 6 checks
            // bold and underscore and clears italic.
            short bold = (Int16)(style & 0x02);
            short italic = (Int16)(style & 0x01);       //actually: 1 << 0;
            short underscore = (Int16)(style & 0x04);   //actually: 1 << 2;
            if (bold != 0)
            {
                BoldU.IsChecked = true;
            }
            else
            {
                BoldU.IsChecked = false;
            }
            if (italic != 0)
            {
                ItalicU.IsChecked = true;
            }
            else
            {
                ItalicU.IsChecked = false;
            }
            if (underscore != 0)
            {
                UnderScoreU.IsChecked = true;
            }
            else
            {
                UnderScoreU.IsChecked = false;
            }

            //clamp font size to the supported range
            if (size < 6) { size = 6; }
            // The size is clamped to 6 through ifontSizeMax30 before display. Example: 4 is shown
            // as 6.
            if (size > ifontSizeMax30) { size = ifontSizeMax30; }

            FontSizeComboU.Value = size.ToString();

            // A font name missing from fontList is replaced by Tahoma and written back with the
            // clamped size and the unchanged style, so the plot then stores the clamped size as
            // well.
            if (fontList.IndexOf(fname) >= 0)
            {
                FontListComboU.Value = fname;
            }
            else
            {
                string str = "Tahoma";
                FontListComboU.Value = str;
                //update object
                _plot.SetFont(o, str, size, style);
            }
            //Set marker controls
            SizeSpinU.Value = _plot.MarkerSize;
            IntervalSpinU.Value = _plot.MarkerInterval;

            // While the coordinates are flipped the Y axis map button is disabled.
            FlipCoordinatesU.IsChecked = _plot.Flipped;
            if (FlipCoordinatesU.IsChecked.Value)
            {
                btnYAxisMapU.IsEnabled = false;
            }
            else
            {
                btnYAxisMapU.IsEnabled = true;
            }

            SquarePlotU.IsChecked = _plot.SquarePlot;
            ZeroLineU.IsChecked = _plot.ZeroLine;
            DiagonalLineU.IsChecked = _plot.DiagonalLine;

            DispTitle.IsChecked = _plot.ShowTitle;
            DispLegend.IsChecked = _plot.ShowLegend;
            DispTracker.IsChecked = _plot.ShowTracker;
            //
            //1)General "PlotRibbonVarLineGroup"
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
            short gridTyp = _plot.GridType;
            TypeListComboU.Value = gridTyp;
            TypeListComboUT.Value = gridTyp;

            //2)Variable Line Types"
            short iStyle = _plot.DisplayType;
            // CheckResetDisplayType may change both the style and the flag. A negative style
            // clears the combo and leaves the plot's DisplayType as it was, and a false flag
            // disables the combo and collapses the marker group.
            bool bEbmDisplyChanged = true;
            CheckResetDisplayType(ref iStyle, ref bEbmDisplyChanged);
            //Store the valid display type .
            if (0 <= iStyle)
            {
                _plot.DisplayType = iStyle;
                DisplayListComboU.Value = iStyle.ToString();
            }
            else
            {
                DisplayListComboU.SelectedIndex = -1;
            }

            if (bEbmDisplyChanged)
            {
                DisplayListComboU.IsEnabled = true;
                MarkerUGroup.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                DisplayListComboU.IsEnabled = false;
                MarkerUGroup.Visibility = System.Windows.Visibility.Collapsed;

            }

            // Add X, Y axis control
            short nvar = _plot.nvariables;
            // With one variable or fewer the Y range boxes and Y scale combo are shown. With more
            // they are hidden and the Y axis map button is shown instead, except on ternary plots.
            if (nvar <= 1)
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

            // The scale combos use the same flipped direction mapping as SetEditFildsU, so each
            // combo matches its range boxes.
            short XDirsu = (short)(_plot.Flipped ? 1 : 0);
            XScaleListComboU.Value = _plot.GetScale(XDirsu);
            short YDirsu = (short)(_plot.Flipped ? 0 : 1);
            short yscale = _plot.GetScale(YDirsu);
            if (nvar <= 1)
            {
                YScaleListComboU.Value = yscale;
                // Scale 4 is shown as the text RRSB with the combo disabled. With several
                // variables it instead hides the Y axis map button, overriding the visibility
                // chosen above.
                if (yscale == 4)
                {
                    YScaleListComboU.IsEnabled = false;
                    //we just can't find the correct number for "RRSB"
                    YScaleListComboU.Text = "RRSB";
                }
            }
            else
            {
                if (yscale == 4)
                {
                    btnYAxisMapU.Visibility = System.Windows.Visibility.Hidden;
                }
            }

            //set state;
            if (_plot.GetNYaxes() > 1)
            {
                // Flipping is offered only when the plot has a single Y axis.
                FlipCoordinatesU.IsEnabled = false;
            }
            else
            {
                FlipCoordinatesU.IsEnabled = true;
            }

            //init X,Y axis emditbox
            SetEditFildsU();
        }//end InitializeFontUnselectedGroup()

        // 
        /// <summary>
        /// This function is to set change for UnSelectedGroup.
        /// </summary>
        private void SetChageForFontUnselectedGroup()
        {
            // Gathers font name, size and style from the general group and writes them to the plot
            // in one SetFont call for the object chosen in ObjListComboU.
            short o;
            o = Convert.ToInt16(ObjListComboU.Value.ToString());

            //Selected font/size/style checkbox.
            string fname = FontListComboU.Value.ToString();
            // The size is read from the combo's display text; typed text that is not a number
            // leaves the plot unchanged.
            int size;
            if (!int.TryParse(FontSizeComboU.DisplayText, out size))
            {
                return;
            }
            // The bits match the ones InitializeFontUnselectedGroup reads. Example: bold and
            // underscore checked give 0x02 | 0x04 = 0x06.
            int style = 0x00;
            if (BoldU.IsChecked == true)
            {
                style |= 0x02;
            }
            if (ItalicU.IsChecked == true)
            {
                style |= 0x01;
            }
            if (UnderScoreU.IsChecked == true)
            {
                style |= 0x04;
            }

            //update plot object
            _plot.SetFont(o, fname, (short)size, (short)style);
        }//end 
         //
        #region ComboBox, Button , text ....    events
        //
        /// <summary>
        /// Respresent index number of drawing object.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ObjListComboU_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // Every handler returns early until bIsCreated is set, so events raised while the
            // ribbon is still being built never read from or write to the plot.
            if (!bIsCreated)
            {
                return;
            }
            // Choosing another object only reloads the fields for it; nothing is written to the
            // plot.
            InitializeFontUnselectedGroup();
        }//---------------------------------------------------


        private void FontListComboU_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (!bIsCreated)
            {
                return;
            }
            // A font change writes the full font, so the current size and style check boxes are
            // applied along with the name.
            SetChageForFontUnselectedGroup();

        }//---------------------------------------------


        private void FontSizeComboU_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (!bIsCreated)
            {
                return;
            }
            SetChageForFontUnselectedGroup();
        }//


        //-------------------------------------------
        //
        //--------------------------------------------------Bold,italic ,underscore
        //
        private void AddText_Click(object sender, RoutedEventArgs e)
        {
            if (!bIsCreated)
            {
                return;
            }

            ((System.Windows.Forms.Control)_plot).Focus();
            // Focus goes to the plot first, and then the plot opens its own text dialog.
            _plot.AddTextDialog();
        }
        private void BoldU_Click(object sender, RoutedEventArgs e)
        {
            if (!bIsCreated)
            {
                return;
            }
            // Each style toggle rewrites the whole font, so the name and size currently in the
            // combos are reapplied too; a size that is not a number stops the write.
            SetChageForFontUnselectedGroup();
        }

        private void ItalicU_Click(object sender, RoutedEventArgs e)
        {
            if (!bIsCreated)
            {
                return;
            }
            SetChageForFontUnselectedGroup();
        }

        private void UnderScoreU_Click(object sender, RoutedEventArgs e)
        {
            if (!bIsCreated)
            {
                return;
            }
            SetChageForFontUnselectedGroup();
        }
        #endregion //end controling
        #endregion //end setting events
    }//end CF Wphys Plot Setting class

}//end namespace
