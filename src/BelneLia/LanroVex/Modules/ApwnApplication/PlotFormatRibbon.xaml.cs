/*
 * Copies the user's choices on the plot's format ribbon tab onto the plot object `_plot` and reads
 * its current state back into the controls. The settings covered are fonts, legend and title
 * visibility, markers, grid and display type, axis scales and axis range limits. Most handlers do
 * nothing until bIsCreated is true. The title and legend font writers also wait on isTitleTabInit
 * and isLegendTabInit. InitializedTitleTab and InitializedLegendTab clear those flags while they
 * load the controls from the plot and set them again at the end, so the change events raised by
 * that loading write nothing back. Font style travels as a bit mask (1 italic, 2 bold, 4
 * underline). Axis limits are committed on Return, checked against the opposite limit and divided
 * by the axis's power-of-ten multiplier before they reach the plot.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Shapes;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;
using Infragistics.Windows.Editors;
using Infragistics.Windows.Ribbon;
using BelneLia.LanroVex.Infrastructure;
using Localization = BelneLia.LanroVex.Localization;
using BelneLia.LanroVex.Localization;
using BelneLia.LanroVex.UnmanagedWrapper;

namespace BelneLia.LanroVex.Modules.ApwnApplication
{
    /// <summary>
    /// Interaction logic for PlotFormatRibbon.xaml
    /// </summary>
    public partial class PlotFormatRibbon : RibbonTabItem
    {
		
		#region 'Format Global - Font Change' New Code

        /// <summary>
        /// Set Chageg For FontUnselectedGroup
        /// </summary>
        private void SetChageForFontUnselectedGroup()
        {
            // The object whose font is changed is whatever number ObjListComboU currently holds,
            // so the same controls can edit the title slot (0), the legend slot (3) or any other
            // index the list offers.
            short iObjectIndex = 0;
            iObjectIndex = Convert.ToInt16( ObjListComboU.Value.ToString());

            string sFontName = FontListComboU.Value.ToString();

            // The size is read from the text shown in the box rather than from its Value, so a
            // typed size counts; text that is not an integer returns before SetFont and the plot
            // keeps its old font.
            int iFontSize;
            if (!int.TryParse(FontSizeComboU.DisplayText, out iFontSize))
            {
                return;
            }
            // The checked buttons are OR-ed into one mask; for example bold and underline give 2 |
            // 4 = 6, and all three give 7.
            int iAttribute = 0;
            if (BoldU.IsChecked == true)
            {
                iAttribute |= 2; // bold
            }
            if (ItalicU.IsChecked == true)
            {
                iAttribute |= 1; // italic
            }
            if (UnderScoreU.IsChecked == true)
            {
                iAttribute |= 4; // underline
            }
            _plot.SetFont(iObjectIndex, sFontName, (short)iFontSize, (short)iAttribute);
        }

        /// <summary>
        /// Picking another object does not write a font; it reloads the group's controls for the
        /// newly chosen object through InitializeFontUnselectedGroup.
        /// </summary>
        private void ObjListComboU_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // Every handler returns here until bIsCreated is true, which keeps events raised while
            // the ribbon is being built from reaching the plot.
            if (null == bIsCreated || false == bIsCreated)
            {
                return;
            }
            InitializeFontUnselectedGroup();
        }

        /// <summary>
        /// Changing the font name, the size, or any of the three style buttons sends the whole
        /// group's current state to the plot again, not just the control that changed.
        /// </summary>
        private void FontListComboU_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (null == bIsCreated || false == bIsCreated)
            {
                return;
            }
            SetChageForFontUnselectedGroup();
        }

        private void FontSizeComboU_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (null == bIsCreated || false == bIsCreated)
            {
                return;
            }
            SetChageForFontUnselectedGroup();
        }

        private void AddText_Click(object sender, RoutedEventArgs e)
        {
            if (null == bIsCreated || false == bIsCreated)
            {
                return;
            }
            // The plot gets focus before the dialog opens, so the text is added to this plot.
            _plot.Focus();
            _plot.AddTextDialog();
        }

        private void BoldU_Click(object sender, RoutedEventArgs e)
        {
            if (null == bIsCreated || false == bIsCreated)
            {
                return;
            }
            SetChageForFontUnselectedGroup();

        }

        private void ItalicU_Click(object sender, RoutedEventArgs e)
        {
            if (null == bIsCreated || false == bIsCreated)
            {
                return;
            }
            SetChageForFontUnselectedGroup();
        }

        private void UnderScoreU_Click(object sender, RoutedEventArgs e)
        {
            if (null == bIsCreated || false == bIsCreated)
            {
                return;
            }
            SetChageForFontUnselectedGroup();
        }


        #endregion // 'Format Global - Font Change' New Code


        #region Legend Tab Event handlers

        /// <summary>
        /// Intialize the Format tab Legend Group for Legends Controls. ie Legen show/hide check box, Edit Legend Button
        /// Bold, Underscore, Italic CheckButtons only as Toggle buttons ans checbox for Bold, Underscore and Italic.
        /// Font List combo box Value set to the legend font, or to default Font Name "Tahoma" when the font is not in the list,
        /// and Font Size combo box value set to the legend font size, limited to 6..30.
        /// </summary>
        private void InitializedLegendTab()
        {
            // Setting IsChecked and Value below can raise this tab's Checked and
            // SelectedItemChanged handlers; with the flag false, those handlers return without
            // writing to the plot.
            isLegendTabInit = false;

            // All three checks act only when the legend is shown; when it is hidden, the checkbox
            // and Edit button keep whatever visibility and checked state they already had.
            if ((bool)_plot.ShowLegend)
            {
                HideLegendCheckBox.Visibility = Visibility.Visible;
            }

            if ((bool)_plot.ShowLegend)
            {
                EditLegend.Visibility = Visibility.Visible;
            }

            if((bool)_plot.ShowLegend)
            {
                HideLegendCheckBox.IsChecked = false;
            }


            // Slot 3 is the legend's font, the same index SetChageForFontLegendGroup writes back
            // to.
            short iObjectIndex = 3;
            short sFontsize = 0;
            short sAttribute = 0;
            string sFontName = _plot.GetFont(iObjectIndex, ref sFontsize, ref sAttribute);

            // Each flag is isolated by its own mask; for example an attribute of 3 gives bold 2,
            // italic 1 and underline 0, so Bold and Italic are checked and Underscore is not.
            short iBoldStatus = (short)(sAttribute & 2);
            short iItalicStatus = (short)(sAttribute & 1);
            short iUnderlineStatus = (short)(sAttribute & 4);

            if (iBoldStatus != 0)
            {
                BoldLegnd.IsChecked = true;
            }
            else
            {
                BoldLegnd.IsChecked = false;
            }

            if (iItalicStatus != 0)
            {
                ItalicLegend.IsChecked = true;
            }
            else
            {
                ItalicLegend.IsChecked = false;
            }

            if (iUnderlineStatus != 0)
            {
                UnderscoreLegend.IsChecked = true;
            }
            else
            {
                UnderscoreLegend.IsChecked = false;
            }

            // The size shown is held to the range 6 to 30; a stored size of 40 shows as 30 and 4
            // shows as 6. The plot itself receives the clamped size only in the fallback branch
            // below.
            if (sFontsize < ifontSizeMin6)
            {
                sFontsize = ifontSizeMin6;
            }
            if (sFontsize > ifontSizeMax30)
            {
                sFontsize = ifontSizeMax30;
            }
            // A font name missing from fontList is replaced by Tahoma, and that replacement is
            // written straight back to the plot together with the clamped size and the original
            // style bits.
            if (fontList.IndexOf(sFontName) >= 0)
            {
                LegendFontListCombo.Value = sFontName;
            }
            else
            {
                string sDefaultFontName = "Tahoma";
                LegendFontListCombo.Value = sDefaultFontName;
                _plot.SetFont(iObjectIndex, sDefaultFontName, sFontsize, sAttribute);
            }
            LegendFontSizeCombo.Value = sFontsize.ToString();

            // The flag is set last, so only changes made after every control has been loaded reach
            // the plot.
            isLegendTabInit = true;
        }

        /// <summary>
        /// Legend Tab Font change
        /// </summary>
        private void SetChageForFontLegendGroup()
        {
            // Returns while InitializedLegendTab is still loading the controls, so their own
            // change events do not write a half-loaded font back to slot 3.
            if (isLegendTabInit == false)
            {
                return;
            }

            short iObjsIndex = 3;
            string sFontName = LegendFontListCombo.Value.ToString();
            // The size comes from the displayed text; text that is not an integer changes
            // nothing. It is narrowed to short for SetFont.
            int iFontSize;
            if (!int.TryParse(LegendFontSizeCombo.DisplayText, out iFontSize))
            {
                return;
            }
            int iAttribute = 0;
            if (BoldLegnd.IsChecked == true)
            {
                iAttribute |= 2; // bold
            }
            if (ItalicLegend.IsChecked == true)
            {
                iAttribute |= 1; // italic
            }
            if (UnderscoreLegend.IsChecked == true)
            {
                iAttribute |= 4; // underline
            }
            // The three style bits are rebuilt from the buttons on every call, so a single click
            // sends the whole mask; for example, checking Italic with Bold already on sends 3.
            _plot.SetFont(iObjsIndex, sFontName, (short)iFontSize, (short)iAttribute);
            // Focus goes back to the plot after each change.
            _plot.Focus();
        }

        /// <summary>
        /// Legend Tab Font change
        /// </summary>
        private void LegendFontListCombo_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (null == bIsCreated || false == bIsCreated)
            {
                return;
            }
            SetChageForFontLegendGroup();
        }

        /// <summary>
        /// Legend Tab Font change
        /// </summary>
        private void LegendFontSizeCombo_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (null == bIsCreated || false == bIsCreated)
            {
                return;
            }
            SetChageForFontLegendGroup();
        }

        /// <summary>
        /// Each style button resends the full legend font through SetChageForFontLegendGroup rather
        /// than toggling one bit on the plot.
        /// </summary>
        private void BoldLegnd_Click(object sender, RoutedEventArgs e)
        {
            if (null == bIsCreated || false == bIsCreated)
            {
                return;
            }
            SetChageForFontLegendGroup();

        }

        private void ItalicLegend_Click(object sender, RoutedEventArgs e)
        {
            if (null == bIsCreated || false == bIsCreated)
            {
                return;
            }
            SetChageForFontLegendGroup();
        }

        private void UnderscoreLegend_Click(object sender, RoutedEventArgs e)
        {
            if (null == bIsCreated || false == bIsCreated)
            {
                return;
            }
            SetChageForFontLegendGroup();
        }

        private void HideLegendCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            if (null == bIsCreated || false == bIsCreated)
            {
                return;
            }

            // The Checked event handler can be called several times; isLegendTabInit
            // is set to true only once InitializedLegendTab has run.
            if (isLegendTabInit == false)
            {
                return;
            }

            // A checked box hides the legend and hides format group 0 on the ribbon; an unchecked
            // box only turns the legend back on and leaves the group's visibility as it is.
            if ((bool)HideLegendCheckBox.IsChecked)
            { 
                _plot.ShowLegend = false;
                FormatGroupVisualization(0, false);
            }
            else
            {
                _plot.ShowLegend = true;
            }
        }

        /// <summary>
        /// Both Edit Legend buttons open the same dialog and then give focus back to the plot.
        /// </summary>
        private void EditLegend_Click_L(object sender, RoutedEventArgs e)
        {
            if (null == bIsCreated || false == bIsCreated)
            {
                return;
            }
            _plot.AddLegendEditDialog();
            _plot.Focus();
        }

        private void EditLegendU_Click_U(object sender, RoutedEventArgs e)
        {
            if (null == bIsCreated || false == bIsCreated)
            {
                return;
            }
            _plot.AddLegendEditDialog();
            _plot.Focus();
        }

        private void AutoUpdateU_Click(object sender, RoutedEventArgs e)
        {
            if (null == bIsCreated || false == bIsCreated)
            {
                return;
            }
            // Nothing happens when the plot cannot be live. In that case the checkbox state is
            // neither applied nor published.
            if (_plot.CanLivePlot)
            {
                _plot.SetPlotIsLive((bool)AutoUpdateU.IsChecked);
                // Without a container, only the plot is switched and no event is published.
                if (Container != null)
                {
                    // publish EventAggregator when user change the auto-update CheckBox
                    Container.Resolve<IEventAggregator>().GetEvent<AutoUpdateEvent>().Publish(new AutoUpdateEventArgs((bool)AutoUpdateU.IsChecked));
                }
            }
        }
        /// <summary>
        /// Dependency container set from outside this class; in this class it is used only to
        /// resolve the event aggregator for AutoUpdateEvent.
        /// </summary>
        public IUnityContainer Container { get; set; }
        #endregion

        #region Title Tab Event handlers

        /// <summary>
        /// Intializing Title Tab, corresponsing header buttons and state.
        /// + HideTitleCheckBox
        /// + Font Tyle ListCombo
        /// + Font Siz ListCombo
        /// + BoldCheckBox, ItalicCheckBox, UnderScoreCheckBox  
        /// </summary>
        private void InitializedTitleTab()
        {
            // Same guard as the legend tab: handlers tied to isTitleTabInit return while the title
            // controls are being filled.
            isTitleTabInit = false;

            if ((bool)_plot.ShowTitle)
            {
                HideTitleCheckBox.Visibility = Visibility.Visible;
            }
            

            if ((bool)_plot.ShowTitle)
            {
                HideTitleCheckBox.IsChecked = false;
            }


            //Initialized FormatTitle header button and state
			short iObjectIndex = 0;
            short sFontsize = 0;
            short sAttribute = 0;
            // Slot 0 is the title font; SetChageForFontUnselectedGroup writes the same slot when
            // ObjListComboU holds 0.
            string sFontName = _plot.GetFont(iObjectIndex, ref sFontsize, ref sAttribute);

            short iBoldStatus = (short)(sAttribute & 2);
            short iItalicStatus = (short)(sAttribute & 1);
            short iUnderlineStatus = (short)(sAttribute & 4);

            if (iBoldStatus != 0)
            {
                TitleBoldBtn.IsChecked = true;
            }
            else
            {
                TitleBoldBtn.IsChecked = false;
            }

            if (iItalicStatus != 0)
            {
                TitleItalicBtn.IsChecked = true;
            }
            else
            {
                TitleItalicBtn.IsChecked = false;
            }

            if (iUnderlineStatus != 0)
            {
                TitleUndescoreBtn.IsChecked = true;
            }
            else
            {
                TitleUndescoreBtn.IsChecked = false;
            }

            // Same 6 to 30 clamp and Tahoma fallback as the legend tab. Only the fallback writes
            // the clamped size to the plot.
            if (sFontsize < ifontSizeMin6)
            {
                sFontsize = ifontSizeMin6;
            }
            if (sFontsize > ifontSizeMax30)
            {
                sFontsize = ifontSizeMax30;
            }
            if (fontList.IndexOf(sFontName) >= 0)
            {
                TitleFontListCombo.Value = sFontName;
            }
            else
            {
                string sDefaultFontName = "Tahoma";
                TitleFontListCombo.Value = sDefaultFontName;
                _plot.SetFont(iObjectIndex, sDefaultFontName, sFontsize, sAttribute);
            }
            TitleFontSizeCombo.Value = sFontsize.ToString();

            isTitleTabInit = true;
        }

        /// <summary>
        /// Title Tab Font Change
        /// </summary>
        private void SetChageForFontTitleGroup()
        {
            // Blocks writes while InitializedTitleTab is loading, since setting the title combos
            // and buttons raises the handlers that call this method.
            if (false == isTitleTabInit)
            {
                return;
            }
            short iObjsIndex = 0;
            string sFontName = TitleFontListCombo.Value.ToString();
            int iFontSize;
            // A size box showing non-integer text aborts the whole update, so the name and style
            // changes are not sent either.
            if (!int.TryParse(TitleFontSizeCombo.DisplayText, out iFontSize))
            {
                return;
            }
            int iAttribute = 0;
            if (TitleBoldBtn.IsChecked == true)
            {
                iAttribute |= 2; // bold
            }
            if (TitleItalicBtn.IsChecked == true)
            {
                iAttribute |= 1; // italic
            }
            if (TitleUndescoreBtn.IsChecked == true)
            {
                iAttribute |= 4; // underline
            }
            _plot.SetFont(iObjsIndex, sFontName, (short)iFontSize, (short)iAttribute);
            _plot.Focus();

        }

        /// <summary>
        /// Title Tab Font Change
        /// </summary>
        private void TitleFontListCombo_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (null == bIsCreated || false == bIsCreated)
            {
                return;
            }
            SetChageForFontTitleGroup();
        }

        /// <summary>
        /// Title Tab Font Change
        /// </summary>
        private void TitleFontSizeCombo_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (null == bIsCreated || false == bIsCreated)
            {
                return;
            }
            SetChageForFontTitleGroup();
        }

        /// <summary>
        /// Each title style button resends name, size and the full style mask for slot 0.
        /// </summary>
        private void TitleBoldBtn_Click(object sender, RoutedEventArgs e)
        {
            if (null == bIsCreated || false == bIsCreated)
            {
                return;
            }
            SetChageForFontTitleGroup();
        }

        private void TitleItalicBtn_Click(object sender, RoutedEventArgs e)
        {
            if (null == bIsCreated || false == bIsCreated)
            {
                return;
            }
            SetChageForFontTitleGroup();
        }

        private void TitleUndescoreBtn_Click(object sender, RoutedEventArgs e)
        {
            if (null == bIsCreated || false == bIsCreated)
            {
                return;
            }
            SetChageForFontTitleGroup();
        }

        private void HideTitleCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            if (null == bIsCreated || false == bIsCreated)
            {
                return;
            }

            // The checked event handler can be called several times while the tab is loaded.
            // #Legend tab also would cause the same problem
            if (isTitleTabInit == false)
            {
                return;
            }

            // Hiding the title also hides format group 0, as the legend checkbox does. Unchecking
            // only shows the title again.
            if ((bool)HideTitleCheckBox.IsChecked)
            {
                _plot.ShowTitle = false;

                // This is using index of the group, format group, to access the grouping from the selection of FormatTab
                // + cannot be changed to group name because it may not be a static or "as can be translated" when Appllication is localizaed.
				FormatGroupVisualization(0, false);
            }
            else
            {
                _plot.ShowTitle = true;
            }
        }
        #endregion
		

        #region Markers Tab Event handlers


        /// <summary>
        /// Marker Size Spin value changed
        /// </summary>
        private void SizeSpinU_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {

            if (null == bIsCreated || false == bIsCreated)
            {
                return;
            }
            // The displayed text is parsed rather than the spinner's Value. Text that does not
            // parse, or that falls outside the short range such as 40000, becomes -1, and only
            // positive sizes reach the plot, so 0 or a negative entry leaves the marker size
            // unchanged.
            string strValue = SizeSpinU.DisplayText;

            short shSize = -1;
            try
            {
                shSize = Convert.ToInt16(strValue);
            }
            catch
            {
                shSize = -1;
            }

            if (shSize > 0)
            {
                _plot.MarkerSize = shSize;
            }
        }

        /// <summary>
        /// Marker Interval Value Changed
        /// </summary>
        private void IntervalSpinU_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {

            if (null == bIsCreated || false == bIsCreated)
            {
                return;
            }
            // Parsed the same way as the marker size: any text that is not a positive short, for
            // example "0" or "abc", leaves MarkerInterval as it was.
            string strValue = IntervalSpinU.DisplayText;

            short shInterval = -1;
            try
            {
                shInterval = Convert.ToInt16(strValue);
            }
            catch
            {
                shInterval = -1;
            }

            if (shInterval > 0)
            {
                _plot.MarkerInterval = shInterval;
            }
        }

        /// <summary>
        /// Flip Coordinates Checbox checked state
        /// Plot X YCoordinates Flipped.
        /// </summary>
        private void FlipCoordinatesU_Click(object sender, RoutedEventArgs e)
        {
            if (null == bIsCreated || false == bIsCreated)
            {
                return;
            }


            // The checkbox state is stored on the plot first, and SetFlippedFlag is then passed
            // the value read back from Flipped.
            bool lbIsFlipped = (bool)FlipCoordinatesU.IsChecked;

			
			_plot.Flipped = lbIsFlipped;
			_plot.SetFlippedFlag(_plot.Flipped);

            // The Y-axis map button is available only while the coordinates are not flipped.
            if (lbIsFlipped)
            {
                btnYAxisMapU.IsEnabled = false;
            }
            else
            {
                btnYAxisMapU.IsEnabled = true;
            }

        }

        /// <summary>
        /// Square Plot Check Box checked State
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SquarePlotU_Click(object sender, RoutedEventArgs e)
        {
            if (null == bIsCreated || false == bIsCreated)
            {
                return;
            }

            _plot.SquarePlot = (bool)SquarePlotU.IsChecked;
        }

        /// <summary>
        /// Zero Line Check Box checked State
        /// </summary>
        private void ZeroLineU_Click(object sender, RoutedEventArgs e)
        {
            if (null == bIsCreated || false == bIsCreated)
            {
                return;
            }
            _plot.ZeroLine = (bool)ZeroLineU.IsChecked;

        }

        /// <summary>
        /// Grid Type updated, 10/14/2016
        /// </summary>
        private void TypeListComboU_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (null == bIsCreated || false == bIsCreated)
            {
                return;
            }

            // The grid type comes from whichever of the two type combos is visible; if both are
            // visible, TypeListComboUT wins because it is read second.
            string strValue = "";
            if (TypeListComboU.IsVisible == true)
            {
                //1-st value
                strValue = TypeListComboU.Value.ToString();
            }
            if (TypeListComboUT.IsVisible == true)
            {
                strValue = TypeListComboUT.Value.ToString();
            }
            _plot.GridType = Convert.ToInt16(strValue);
        }


        /// <summary>
        /// Display Type, 10/4/2016
        /// Sets the display type of the plot and resets the line and marker attributes of its variables.
        /// </summary>
        private void DisplayListComboU_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (null == bIsCreated || false == bIsCreated)
            {
                return;
            }
            // An editable display combo is locked to list entries before the selection is
            // examined.
            if (DisplayListComboU.IsEditable == true)
            {
                DisplayListComboU.IsEditable = false;
            }
            // With no list entry selected, the box shows the mixed-styles text and the plot's
            // display type is left unchanged.
            if (DisplayListComboU.SelectedIndex < 0)
            {
                DisplayListComboU.Text = ApwnResources.MixedDisplayStyles;
                return;
            }
            int iNewDisplayType = Convert.ToInt16( DisplayListComboU.Value.ToString());
            // The new display type is stored on the plot before each variable is reset to match it
            // in GlobalLinesMarkersReset.
            _plot.DisplayType = (short)iNewDisplayType;
            GlobalLinesMarkersReset(iNewDisplayType);
        }

        /// <summary>
        /// Resets the line and marker attributes of every plot variable for the new display type.
        /// Line attributes are reset unless the display type is 1, marker attributes unless it is 0.
        /// </summary>
        private void GlobalLinesMarkersReset(int iNewDisplayType)
        {
            // A plot with no variables needs no reset.
            short nVariables = _plot.nvariables;
            if (nVariables <= 0)
            {
                return;
            }

            // One counter is shared by all variables, so those without a marker get distinct types
            // in turn: 1, 2, 3 and so on up to 11, after which the counter wraps to 1. Variables
            // that already have a marker keep it and do not advance the counter.
            short sNextMarkerType = 1;
            for (short iVar = 0; iVar < nVariables; iVar++)
            {
                // The variable's own display type is set first, and its current line and marker
                // attributes are then read back through the ref parameters.
                _plot.SetVarLocalAttribute(iVar, (short)iNewDisplayType);

                short sLineColor = 0;
                short sLineWidth = 0;
                short sLineStyle = -1;
                short sMarkerType = 0;
                short sMarkerSize = 0;
                short sMarkerInterval = 0;
                _plot.GetVarLineAttributes(iVar, ref sLineColor, ref sLineWidth, ref sLineStyle, ref sMarkerType, ref sMarkerSize, ref sMarkerInterval);

                // Every display type except 1 gets usable line settings: a width of 0 or less
                // becomes 2, and a negative style becomes 0.
                if (iNewDisplayType != 1)
                {
                    if (sLineWidth <= 0)
                    {
                        sLineWidth = 2;
                    }
                    if (sLineStyle < 0)
                    {
                        sLineStyle = 0;
                    }
                }

                // Every display type except 0 gets usable marker settings: a missing type takes
                // the next shared number, a size of 0 or less becomes 4, and an interval of 0 or
                // less becomes 1. Any other type, such as 2, gets both the line and the marker
                // fixes.
                if (iNewDisplayType != 0)
                {
                    if (sMarkerType <= 0)
                    {
                        sMarkerType = sNextMarkerType;
                        sNextMarkerType++;
                        if (sNextMarkerType >= 12)
                        {
                            sNextMarkerType = 1;
                        }
                    }
                    if (sMarkerSize <= 0)
                    {
                        sMarkerSize = 4;
                    }
                    if (sMarkerInterval <= 0)
                    {
                        sMarkerInterval = 1;
                    }
                }

                // All six values are written back, including the untouched colour and any values
                // that already were valid.
                _plot.SetVarLineAttributes(iVar, sLineColor, sLineWidth, sLineStyle, sMarkerType, sMarkerSize, sMarkerInterval);
            }
        }

        /// <summary>
        /// X-Axis scale - Linear vs Log
        /// </summary>
        private void XScaleListComboU_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (null == bIsCreated || false == bIsCreated)
            {
                return;
            }


            int iNewXScalingType = Convert.ToInt16(XScaleListComboU.Value.ToString());
            // The X scale goes to axis index 0, or to index 1 when the plot is flipped; the Y
            // scale handler uses the reverse.
            short iAxisType = (_plot.Flipped == true) ? (short)(1) : (short)(0);
            _plot.SetAxisScale(iAxisType, (short)iNewXScalingType);
            _plot.Focus();
        }
        /// <summary>
        /// Y-Axis scale - Linear vs Log
        /// </summary>
        private void YScaleListComboU_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (null == bIsCreated || false == bIsCreated)
            {
                return;
            }


            int iNewYScalingType = Convert.ToInt16(YScaleListComboU.Value.ToString());
            short iAxisType = (_plot.Flipped == true) ? (short)(0) : (short)(1);
            _plot.SetAxisScale(iAxisType, (short)iNewYScalingType);
            _plot.Focus();
        }


        #endregion
		
		#region X and Y Axis Range Limit

        /// <summary>
        /// X Axis Min Text Edit Box, 10/14/2016
        /// </summary>
        private void XAxisMinTextEditBoxU_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Unlike the other handlers, this one also runs before creation when bfOrgnlAxisValues
            // is true.
            if (!(bIsCreated || bfOrgnlAxisValues))
            {
                return;
            }
            // Any key marks the X range as edited; the flag is cleared only after a Return has
            // committed a valid value.
            bXAxisRangeModified = true;
            if (e.Key == Key.Return)
            {
                string strValue = XAxisMinTextEditBoxU.DisplayText;
                try
                {
                    // The Return key is marked handled before parsing, so it goes no further even
                    // when the entry is rejected.
                    e.Handled = true;
                    double dValueMin = Convert.ToDouble(strValue);
                    // The minimum must be strictly below the stored maximum; with a maximum of 10,
                    // an entry of 10 is refused with a warning and nothing changes.
                    if (dValueMin < mdXaxisMaxU)
                    {
                        mdXaxisMinU = dValueMin;
                        short iAxisType = (_plot.Flipped == true) ? (short)(1) : (short)(0);
                        short siMultiplier = _plot.GetMultiplier(iAxisType);
                        // Both limits are sent, with the other one taken from its stored field,
                        // after dividing by 10 to the power of the axis multiplier; for example, a
                        // multiplier of 3 turns 2000 and 8000 into 2 and 8.
                        _plot.SetAxisRangeR(iAxisType, (double)(mdXaxisMinU / Math.Pow(10, siMultiplier)), (double)(mdXaxisMaxU / Math.Pow(10, siMultiplier)), (short)(1));
                        mDXMinLimitU.DLimit = mdXaxisMinU;
                        // The box is rewritten from the value narrowed to float, so it shows the
                        // float form of the number just committed.
                        float x = (float)(mdXaxisMinU);
                        XAxisMinTextEditBoxU.Text = x.ToString();
                        bXAxisRangeModified = false;
                    }
                    else
                    {
                        _plot.Focus();
                        MMMessageBox.Show(Localization.ApwnResources.XAxisMinValueError, Localization.ApwnResources.EntryError, MMMessageBoxButton.Ok, MMMessageBoxImage.Warning);
                    }
                }
                catch (FormatException)
                {
                    _plot.Focus();
                    MMMessageBox.Show(Localization.ApwnResources.XAxisMinValueValid, Localization.ApwnResources.EntryError, MMMessageBoxButton.Ok, MMMessageBoxImage.Warning);
                }
                catch (OverflowException)
                {
                    _plot.Focus();
                    MMMessageBox.Show(Localization.ApwnResources.XAxisMinValueOutofRange, Localization.ApwnResources.EntryError, MMMessageBoxButton.Ok, MMMessageBoxImage.Warning);
                }

                // Focus passes through the plot and back to the edit box, so the user can keep
                // typing after each Return, whether or not the value was accepted.
                _plot.Focus();
                XAxisMinTextEditBoxU.Focus();
            }
        }

        /// <summary>
        /// X-Axis ReMax Text Edit Box, 10/14/2016
        /// </summary>
        private void XAxisMaxTextEditBoxU_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (!(bIsCreated || bfOrgnlAxisValues))
            {
                return;
            }
            // Same pattern as the minimum: any key marks the X range as edited, and only a valid
            // Return clears the flag.
            bXAxisRangeModified = true;
            if (e.Key == Key.Return)
            {
                string strValue = XAxisMaxTextEditBoxU.DisplayText;

                try
                {
                    e.Handled = true;
                    double dValueMax = Convert.ToDouble(strValue);
                    // The maximum must be strictly above the stored minimum; with a minimum of 5,
                    // an entry of 5 or 3 is refused.
                    if (dValueMax > mdXaxisMinU)
                    {
                        mdXaxisMaxU = dValueMax;
                        short iAxisType = (_plot.Flipped == true) ? (short)(1) : (short)(0);
                        short siMultiplier = _plot.GetMultiplier(iAxisType);
                        // Both limits are sent after dividing by the axis multiplier's power of
                        // ten; for example, a multiplier of -2 turns 0.5 and 1.5 into 50 and 150.
                        _plot.SetAxisRangeR(iAxisType, (double)(mdXaxisMinU / Math.Pow(10, siMultiplier)), (double)(mdXaxisMaxU / Math.Pow(10, siMultiplier)), (short)(1));
                        mDXMaxLimitU.DLimit = mdXaxisMaxU;
                        float x = (float)(mdXaxisMaxU);
                        XAxisMaxTextEditBoxU.Text = x.ToString();
                        bXAxisRangeModified = false;
                    }
                    else
                    {
                        _plot.Focus();
                        MMMessageBox.Show(Localization.ApwnResources.XAxisMaxValueError, Localization.ApwnResources.EntryError, MMMessageBoxButton.Ok, MMMessageBoxImage.Warning);
                    }
                }
                catch (FormatException)
                {
                    _plot.Focus();
                    MMMessageBox.Show(Localization.ApwnResources.XAxisMaxValueValid, Localization.ApwnResources.EntryError, MMMessageBoxButton.Ok, MMMessageBoxImage.Warning);
                }
                catch (OverflowException)
                {
                    _plot.Focus();
                    MMMessageBox.Show(Localization.ApwnResources.XAxisMaxOutOfRange, Localization.ApwnResources.EntryError, MMMessageBoxButton.Ok, MMMessageBoxImage.Warning);
                }
                _plot.Focus();
                XAxisMaxTextEditBoxU.Focus();
            }
        }

        /// <summary>
        /// Y-Axis Min Range Limit  Text Edit Box, 10/14/2016
        /// </summary>
        private void YAxisMinTextEditBoxU_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (!(bIsCreated || bfOrgnlAxisValues))
            {
                return;
            }
            // Same commit rules as the X boxes, but the Y range has its own modified flag and
            // stored limits.
            bYAxisRangeModified = true;
            if (e.Key == Key.Return)
            {
                string strValue = YAxisMinTextEditBoxU.DisplayText;
                try
                {
                    e.Handled = true;
                    double dValueMin = Convert.ToDouble(strValue);
                    if (dValueMin < mdYaxisMaxU)
                    {
                        mdYaxisMinU = dValueMin;
                        // The Y limits go to axis index 1, or to index 0 when the plot is flipped,
                        // which is the reverse of the X handlers.
                        short iAxisType = (_plot.Flipped == true) ? (short)(0) : (short)(1);
                        short siMultiplier = _plot.GetMultiplier(iAxisType);
                        // Scaled by the multiplier of whichever axis index was chosen above, so
                        // after a flip it is the other axis's multiplier that applies.
                        _plot.SetAxisRangeR(iAxisType, (double)(mdYaxisMinU / Math.Pow(10, siMultiplier)), (double)(mdYaxisMaxU / Math.Pow(10, siMultiplier)), (short)(1));
                        mDYMinLimitU.DLimit = mdYaxisMinU;
                        float x = (float)(mdYaxisMinU);
                        YAxisMinTextEditBoxU.Text = x.ToString();
                        bYAxisRangeModified = false;
                    }
                    else
                    {
                        _plot.Focus();
                        MMMessageBox.Show(Localization.ApwnResources.YAxisMinValueError, Localization.ApwnResources.EntryError, MMMessageBoxButton.Ok, MMMessageBoxImage.Warning);
                    }
                }
                catch (FormatException)
                {
                    _plot.Focus();
                    MMMessageBox.Show(Localization.ApwnResources.YAxisMinValueValid, Localization.ApwnResources.EntryError, MMMessageBoxButton.Ok, MMMessageBoxImage.Warning);
                }
                catch (OverflowException)
                {
                    _plot.Focus();
                    MMMessageBox.Show(Localization.ApwnResources.YAxisMinValueOutofRange, Localization.ApwnResources.EntryError, MMMessageBoxButton.Ok, MMMessageBoxImage.Warning);
                }

                _plot.Focus();
                YAxisMinTextEditBoxU.Focus();
            }
        }

        /// <summary>
        /// Y Asix Max Limit Text edit Box, 10/14/2016
        /// </summary>
        private void YAxisMaxTextEditBoxU_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (!(bIsCreated || bfOrgnlAxisValues))
            {
                return;
            }
            bYAxisRangeModified = true;
            if (e.Key == Key.Return)
            {
                string strValue = YAxisMaxTextEditBoxU.DisplayText;

                try
                {
                    e.Handled = true;
                    double dValueMax = Convert.ToDouble(strValue);
                    // Equal limits are refused here too; the Y maximum must be strictly above the
                    // stored Y minimum.
                    if (dValueMax > mdYaxisMinU)
                    {
                        mdYaxisMaxU = dValueMax;
                        short iAxisType = (_plot.Flipped == true) ? (short)(0) : (short)(1);
                        short siMultiplier = _plot.GetMultiplier(iAxisType);
                        // Both Y limits are sent, scaled by the chosen axis's multiplier, and the
                        // stored maximum is copied into its limit object.
                        _plot.SetAxisRangeR(iAxisType, (double)(mdYaxisMinU / Math.Pow(10, siMultiplier)), (double)(mdYaxisMaxU / Math.Pow(10, siMultiplier)), (short)(1));
                        mDYMaxLimitU.DLimit = mdYaxisMaxU;
                        float x = (float)(mdYaxisMaxU);
                        YAxisMaxTextEditBoxU.Text = x.ToString();
                        bYAxisRangeModified = false;

                    }
                    else
                    {
                        _plot.Focus();
                        MMMessageBox.Show(Localization.ApwnResources.YAxisMaxValueError, Localization.ApwnResources.EntryError, MMMessageBoxButton.Ok, MMMessageBoxImage.Warning);
                    }
                }
                catch (FormatException)
                {
                    _plot.Focus();
                    MMMessageBox.Show(Localization.ApwnResources.YAxisMaxValueValid, Localization.ApwnResources.EntryError, MMMessageBoxButton.Ok, MMMessageBoxImage.Warning);
                }
                catch (OverflowException)
                {
                    _plot.Focus();
                    MMMessageBox.Show(Localization.ApwnResources.YAxisMaxValueOutofRange, Localization.ApwnResources.EntryError, MMMessageBoxButton.Ok, MMMessageBoxImage.Warning);
                }
                // As with the other range boxes, focus returns to this box after any Return,
                // accepted or not.
                _plot.Focus();
                YAxisMaxTextEditBoxU.Focus();
            }
        }

        #endregion // X and Y Axis Range Limit

    }
}
