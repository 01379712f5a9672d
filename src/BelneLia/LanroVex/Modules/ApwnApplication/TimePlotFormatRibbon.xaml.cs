/*
 * Binds the format ribbon's legend, title, line, axis-scale and axis-range controls to the shared
 * plot object _plot. It reads the plot's settings into the controls and writes user edits back.
 * Each font tab is filled by an Initialized method that reads the font for one plot item, splits
 * its style mask into three toggle buttons, clamps the size and then sets an init flag. After
 * that, any change to a font control rebuilds the whole font from the controls and writes it back.
 * Nearly every handler returns at once until bIsCreated is set. Axis handlers map X and Y to
 * coordinate indexes through _plot.Flipped, and the range boxes commit on Return or when they lose
 * focus.
 */
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Localization;
using Infragistics.Windows.Editors;
using Infragistics.Windows.Ribbon;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;
using System;
using System.Drawing.Printing;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;

namespace BelneLia.LanroVex.Modules.ApwnApplication
{
	public partial class TimePlotFormatRibbon
	{
		#region plot Tab

		/// <summary>
		/// Clears isLegendTabInit while it loads the controls, so SetChageForFontLegendGroup
		/// ignores change events raised by the values set here and cannot write a half-filled font
		/// back to the plot. The flag is set again only at the end. The hide checkbox and edit
		/// button are made visible and unchecked only when the legend is showing; otherwise their
		/// visibility is left as it was.
		/// </summary>
		private void InitializedLegendTab()
		{
			isLegendTabInit = false;
			if (_plot.ShowLegend)
			{
				HideLegendCheckBox.Visibility = Visibility.Visible;
				EditLegend.Visibility = Visibility.Visible;
				HideLegendCheckBox.IsChecked = false;
			}
			short ciplotitem = 3;
			short iFontSize = 0;
			short iFontMask = 0;
			// GetFont returns the face name and fills in the size and style mask for plot item 3,
			// the same item SetChageForFontLegendGroup writes.
			string orgnlflyfontlabel = _plot.GetFont(ciplotitem, ref iFontSize, ref iFontMask);
			// Each style bit is tested separately. For example, a mask with bold and underscore
			// set checks BoldLegnd and UnderscoreLegend and unchecks ItalicLegend.
			short shortResult = (short)(iFontMask & (short)MMNativeConstants.MM_FONTSTYLEMASK.MMBOLD);
			short shortItalic = (short)(iFontMask & (short)MMNativeConstants.MM_FONTSTYLEMASK.MMITALIC);
			short shortUnderscore = (short)(iFontMask & (short)MMNativeConstants.MM_FONTSTYLEMASK.MMUNDERSCORE);
			if (shortResult != 0)
			{
				BoldLegnd.IsChecked = true;
			}
			else
			{
				BoldLegnd.IsChecked = false;
			}
			if (shortItalic != 0)
			{
				ItalicLegend.IsChecked = true;
			}
			else
			{
				ItalicLegend.IsChecked = false;
			}
			if (shortUnderscore != 0)
			{
				UnderscoreLegend.IsChecked = true;
			}
			else
			{
				UnderscoreLegend.IsChecked = false;
			}
			// The size is clamped into ifontSizeMin6..ifontSizeMax30 before it is shown. The
			// clamped value reaches the plot only in the fallback branch below, so a known face
			// with an out-of-range size keeps its stored size until the user changes a font
			// control.
			if (iFontSize < ifontSizeMin6)
			{
				iFontSize = ifontSizeMin6;
			}
			if (iFontSize > ifontSizeMax30)
			{
				iFontSize = ifontSizeMax30;
			}
			// A face not found in fontList is replaced by Tahoma in both the combo and the plot,
			// keeping the clamped size and the mask that was read.
			if (fontList.IndexOf(orgnlflyfontlabel) >= 0)
			{
				LegendFontListCombo.Value = orgnlflyfontlabel;
			}
			else
			{
				string defaultLabelFont = "Tahoma";
				LegendFontListCombo.Value = defaultLabelFont;
				_plot.SetFont(ciplotitem, defaultLabelFont, iFontSize, iFontMask);
			}
			LegendFontSizeCombo.Value = iFontSize.ToString();
			isLegendTabInit = true;
		}

		/// <summary>
		/// Rebuilds the legend font entirely from the current controls, pushes it to the plot and
		/// returns focus to the plot. The mask starts at zero and only the three style bits are
		/// ORed in, so any other bits the plot reported at init are dropped. For example, bold and
		/// italic checked gives MMBOLD | MMITALIC.
		/// </summary>
		private void SetChageForFontLegendGroup()
		{

			if (!isLegendTabInit)
			{
				return;
			}

			short ciplotitem = 3;	// Legend
			string newFont = LegendFontListCombo.Value.ToString();
			int newFontSize = System.Convert.ToInt32(LegendFontSizeCombo.DisplayText);
			int iFontMask = 0;

			if (BoldLegnd.IsChecked == true)
			{
				iFontMask |= (int)(MMNativeConstants.MM_FONTSTYLEMASK.MMBOLD);
			}
			if (ItalicLegend.IsChecked == true)
			{
				iFontMask |= (int)(MMNativeConstants.MM_FONTSTYLEMASK.MMITALIC);
			}
			if (UnderscoreLegend.IsChecked == true)
			{
				iFontMask |= (int)(MMNativeConstants.MM_FONTSTYLEMASK.MMUNDERSCORE);
			}
			_plot.SetFont(ciplotitem, newFont, (short)newFontSize, (short)iFontMask);
			_plot.Focus();
		}

		/// <summary>
		/// All five legend font handlers route through SetChageForFontLegendGroup, so changing any
		/// one control re-sends the face, the size and all three styles together.
		/// </summary>
		private void LegendFontListCombo_SelectedItemChanged(Object sender, RoutedPropertyChangedEventArgs<Object> e)
		{
			if (!bIsCreated)
			{
				return;
			}
			SetChageForFontLegendGroup();
		}

		private void LegendFontSizeCombo_SelectedItemChanged(Object sender, RoutedPropertyChangedEventArgs<Object> e)
		{
			if (!bIsCreated)
			{
				return;
			}
			SetChageForFontLegendGroup();
		}

		private void BoldLegnd_Click(Object sender, RoutedEventArgs e)
		{
			if (!bIsCreated)
			{
				return;
			}
			SetChageForFontLegendGroup();
		}

		private void ItalicLegend_Click(Object sender, RoutedEventArgs e)
		{
			if (!bIsCreated)
			{
				return;
			}
			SetChageForFontLegendGroup();
		}

		private void UnderscoreLegend_Click(Object sender, RoutedEventArgs e)
		{
			if (!bIsCreated)
			{
				return;
			}
			SetChageForFontLegendGroup();
		}

		/// <summary>
		/// Checking the box hides the legend and calls FormatGroupVisualization(0, false);
		/// otherwise the legend is shown again. Because isLegendTabInit is false during
		/// InitializedLegendTab, the IsChecked assignment made there does not reach the plot.
		/// </summary>
		private void HideLegendCheckBox_Checked(Object sender, RoutedEventArgs e)
		{
			if (!bIsCreated)
			{
				return;
			}

			if (!isLegendTabInit)
			{
				return;
			}

			if (HideLegendCheckBox.IsChecked.Value)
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
		/// Both legend edit buttons open the same legend edit dialog on the plot and then give
		/// focus back to it.
		/// </summary>
		private void EditLegend_Click_L(Object sender, RoutedEventArgs e)
		{
			if (!bIsCreated)
			{
				return;
			}
			_plot.AddLegendEditDialog();
			_plot.Focus();
		}

		private void EditLegendU_Click_U(Object sender, RoutedEventArgs e)
		{
			if (!bIsCreated)
			{
				return;
			}
			_plot.AddLegendEditDialog();
			_plot.Focus();
		}

		/// <summary>
		/// Only a plot that reports CanLivePlot is switched; for any other plot the click toggles
		/// the check box but leaves the plot unchanged. When a container has been injected, the new
		/// live state is also published as AutoUpdateEventT through the container's event
		/// aggregator.
		/// </summary>
		private void AutoUpdateU_Click(Object sender, RoutedEventArgs e)
		{
			if (!bIsCreated)
			{
				return;
			}
			if (_plot.CanLivePlot)
			{
				_plot.SetPlotIsLive(AutoUpdateU.IsChecked.Value);

				// update the calculation settings in result analysis internal use only.
				if (Container != null)
				{
					Container.Resolve<IEventAggregator>().GetEvent<AutoUpdateEventT>().Publish(new AutoUpdateEventArgsT(AutoUpdateU.IsChecked.Value));
				}
			}
		}
		#endregion
		/// <summary>
		/// Set from outside this class. While it is null, AutoUpdateU_Click still updates the plot
		/// but publishes nothing.
		/// </summary>
		public IUnityContainer Container { get; set; }
		#region Title Tab

		/// <summary>
		/// Follows the same sequence as InitializedLegendTab, but for plot item 0 and the title
		/// controls. Here isTitleTabInit guards SetChageForFontTitleGroup and
		/// HideTitleCheckBox_Checked while the controls are loaded.
		/// </summary>
		private void InitializedTitleTab()
		{
			isTitleTabInit = false;
			if (_plot.ShowTitle)
			{
				HideTitleCheckBox.Visibility = Visibility.Visible;
				HideTitleCheckBox.IsChecked = false;
			}
			short ciplotitem = 0;
			short iFontSize = 0;
			short iFontMask = 0;
			string orgnlflyfontlabel = _plot.GetFont(ciplotitem, ref iFontSize, ref iFontMask);
			short shortResult = (short)(iFontMask & (short)MMNativeConstants.MM_FONTSTYLEMASK.MMBOLD);
			short shortItalic = (short)(iFontMask & (short)MMNativeConstants.MM_FONTSTYLEMASK.MMITALIC);
			short shortUnderscore = (short)(iFontMask & (short)MMNativeConstants.MM_FONTSTYLEMASK.MMUNDERSCORE);
			if (shortResult != 0)
			{
				TitleBoldBtn.IsChecked = true;
			}
			else
			{
				TitleBoldBtn.IsChecked = false;
			}
			if (shortItalic != 0)
			{
				TitleItalicBtn.IsChecked = true;
			}
			else
			{
				TitleItalicBtn.IsChecked = false;
			}
			if (shortUnderscore != 0)
			{
				TitleUndescoreBtn.IsChecked = true;
			}
			else
			{
				TitleUndescoreBtn.IsChecked = false;
			}
			if (iFontSize < ifontSizeMin6)
			{
				iFontSize = ifontSizeMin6;
			}
			if (iFontSize > ifontSizeMax30)
			{
				iFontSize = ifontSizeMax30;
			}
			if (fontList.IndexOf(orgnlflyfontlabel) >= 0)
			{
				TitleFontListCombo.Value = orgnlflyfontlabel;
			}
			else
			{
				string defaultLabelFont = "Tahoma";
				TitleFontListCombo.Value = defaultLabelFont;
				_plot.SetFont(ciplotitem, defaultLabelFont, iFontSize, iFontMask);
			}
			TitleFontSizeCombo.Value = iFontSize.ToString();

			isTitleTabInit = true;
		}

		/// <summary>
		/// Mirrors SetChageForFontLegendGroup for item 0: the face, the size and a mask rebuilt
		/// from the three title toggles are written together.
		/// </summary>
		private void SetChageForFontTitleGroup()
		{
			if (!isTitleTabInit)
			{
				return;
			}

			short ciplotitem = 0;
			string newFont = TitleFontListCombo.Value.ToString();
			int newFontSize = System.Convert.ToInt32(TitleFontSizeCombo.DisplayText);
			int iFontMask = 0;

			if (TitleBoldBtn.IsChecked == true)
			{
				iFontMask |= (int)(MMNativeConstants.MM_FONTSTYLEMASK.MMBOLD);
			}
			if (TitleItalicBtn.IsChecked == true)
			{
				iFontMask |= (int)(MMNativeConstants.MM_FONTSTYLEMASK.MMITALIC);
			}
			if (TitleUndescoreBtn.IsChecked == true)
			{
				iFontMask |= (int)(MMNativeConstants.MM_FONTSTYLEMASK.MMUNDERSCORE);
			}
			_plot.SetFont(ciplotitem, newFont, (short)newFontSize, (short)iFontMask);
			_plot.Focus();
		}

		private void TitleFontListCombo_SelectedItemChanged(Object sender, RoutedPropertyChangedEventArgs<Object> e)
		{
			if (!bIsCreated)
			{
				return;
			}
			SetChageForFontTitleGroup();
		}

		private void TitleFontSizeCombo_SelectedItemChanged(Object sender, RoutedPropertyChangedEventArgs<Object> e)
		{

			if (!bIsCreated)
			{
				return;
			}
			SetChageForFontTitleGroup();
		}

		private void TitleBoldBtn_Click(Object sender, RoutedEventArgs e)
		{
			if (!bIsCreated)
			{
				return;
			}
			SetChageForFontTitleGroup();
		}

		private void TitleItalicBtn_Click(Object sender, RoutedEventArgs e)
		{
			if (!bIsCreated)
			{
				return;
			}

			SetChageForFontTitleGroup();

		}

		private void TitleUndescoreBtn_Click(Object sender, RoutedEventArgs e)
		{
			if (!bIsCreated)
			{
				return;
			}

			SetChageForFontTitleGroup();

		}

		/// <summary>
		/// Checking the box hides the title and makes the same FormatGroupVisualization(0, false)
		/// call as the legend checkbox; unchecking shows the title again.
		/// </summary>
		private void HideTitleCheckBox_Checked(Object sender, RoutedEventArgs e)
		{
			if (!bIsCreated)
			{
				return;
			}

			if (!isTitleTabInit)
			{
				return;
			}

			if (HideTitleCheckBox.IsChecked.Value)
			{
				_plot.ShowTitle = false;
				FormatGroupVisualization(0, false);
			}
			else
			{
				_plot.ShowTitle = true;
			}
		}
		#endregion

		#region Line Attributes Tab

		/// <summary>
		/// Stores the flip state on the plot and passes it to SetFlippedFlag, and disables the
		/// Y-axis map button while flipped. The flip also swaps the coordinate index used by the
		/// axis scale and range handlers: when flipped, X uses 1 and Y uses 0.
		/// </summary>
		private void FlipCoordinatesU_Click(Object sender, RoutedEventArgs e)
		{
			if (!bIsCreated)
			{
				return;
			}

			bool ckbflippedChecked = FlipCoordinatesU.IsChecked.Value;
			_plot.Flipped = ckbflippedChecked;
			_plot.SetFlippedFlag(_plot.Flipped);

			if (ckbflippedChecked)
			{
				btnYAxisMapU.IsEnabled = false;
			}
			else
			{
				btnYAxisMapU.IsEnabled = true;
			}
		}

		private void SquarePlotU_Click(Object sender, RoutedEventArgs e)
		{
			if (!bIsCreated)
			{
				return;
			}
			_plot.SquarePlot = SquarePlotU.IsChecked.Value;
		}

		private void ZeroLineU_Click(Object sender, RoutedEventArgs e)
		{
			if (!bIsCreated)
			{
				return;
			}
			_plot.ZeroLine = ZeroLineU.IsChecked.Value;
		}

		/// <summary>
		/// A parse failure, including text that overflows a short such as 40000, becomes 0. Only
		/// values above zero reach MarkerSize, so an invalid or non-positive entry leaves the
		/// plot's marker size unchanged.
		/// </summary>
		private void SizeSpinU_ValueChanged(Object sender, RoutedPropertyChangedEventArgs<Object> e)
		{
			if (!bIsCreated)
			{
				return;
			}

			string textDisplay = SizeSpinU.DisplayText;
			short newnum = 0;
			try
			{
				newnum = System.Convert.ToInt16(textDisplay);
			}
			catch
			{
				newnum = 0;
			}

			if (newnum > 0)
			{
				_plot.MarkerSize = newnum;

			}
		}

		/// <summary>
		/// Applies the same parsing rule as SizeSpinU_ValueChanged, here to MarkerInterval.
		/// </summary>
		private void IntervalSpinU_ValueChanged(Object sender, RoutedPropertyChangedEventArgs<Object> e)
		{
			if (!bIsCreated)
			{
				return;
			}

			string textDisplay = IntervalSpinU.DisplayText;
			short newnum = 0;
			try
			{
				newnum = System.Convert.ToInt16(textDisplay);
			}
			catch
			{
				newnum = 0;
			}

			if (newnum > 0)
			{
				_plot.MarkerInterval = newnum;
			}
		}

		// Description:	Event Handler for 'Line Type' drop down control selection
		// Inputs:	    object, Selection Changed Event arguments
		// Return Type:	None

		private void TypeListComboU_SelectedItemChanged(Object sender, RoutedPropertyChangedEventArgs<Object> e)
		{
			if (!bIsCreated)
			{
				return;
			}

			// Two grid type combos exist and only the visible one is read. If both are visible,
			// the second check wins and TypeListComboUT's value is used.
			string gridTypeValue = "";

			// after create, this will be false first, then true. Depends on property type
			if (TypeListComboU.IsVisible)
			{
				gridTypeValue = TypeListComboU.Value.ToString();
			}
			if (TypeListComboUT.IsVisible)
			{
				gridTypeValue = TypeListComboUT.Value.ToString();
			}
			_plot.GridType = System.Convert.ToInt16(gridTypeValue);
		}

		private void DisplayListComboU_SelectedItemChanged(Object sender, RoutedPropertyChangedEventArgs<Object> e)
		{
			if (!bIsCreated)
			{
				return;
			}
			// A negative index means no single style is selected. The combo then shows the
			// mixed-styles text and the plot is left unchanged.
			if (DisplayListComboU.SelectedIndex < 0)
			{
				DisplayListComboU.Text = ApwnResources.MixedDisplayStyles;
				return;
			}
			// The chosen type is applied to the plot and then to every variable through
			// GlobalLinesMarkersReset.
			int newDispType = System.Convert.ToInt16(DisplayListComboU.Value.ToString());
			_plot.DisplayType = (short)newDispType;
			GlobalLinesMarkersReset(newDispType);
		}

		// internal variables need to be changed if any varible is changed whole dialog box settings

		private void GlobalLinesMarkersReset(int iNewDisplayType)
		{
			// Gives every variable the new display type and fills in attributes that the type
			// needs but the variable lacks. Unless the type is MMPLOTLINEONOFFY, a line type of
			// zero or less becomes 2 and a negative width becomes 0. Unless the type is
			// MMPLOTLINE, a missing symbol takes the next value from markerIndex, a missing size
			// becomes 4 and a missing interval becomes 1. Existing positive values and the colour
			// are kept. With no variables, nothing happens.
			short nNum = _plot.nvariables;
			if (nNum <= 0)
			{
				return;
			}
			short markerIndex = 1;
			for (short i = 0; i < nNum; i++)
			{
				_plot.SetVarLocalAttribute(i, ((short)iNewDisplayType));
				short sColor = 0;
				short sTypeLine = 0;
				short sWidthLine = -1;
				short sSymbol = 0;
				short sSize = 0;
				short sInterval = 0;

				_plot.GetVarLineAttributes(i, ref sColor, ref sTypeLine, ref sWidthLine, ref sSymbol, ref sSize, ref sInterval);
				if (iNewDisplayType != ((int)(MMNativeConstants.MM_PLOTTYPE.MMPLOTLINEONOFFY)))
				{
					if (sTypeLine <= 0)
					{
						sTypeLine = 2;
					}
					if (sWidthLine < 0)
					{
						sWidthLine = 0;
					}
				}
				if (iNewDisplayType != ((int)(MMNativeConstants.MM_PLOTTYPE.MMPLOTLINE)))
				{
					if (sSymbol <= 0)
					{
						// markerIndex advances only for variables that needed a symbol, and it
						// cycles from 1 to 11. The first eleven such variables get 1 through 11
						// and the twelfth gets 1 again.
						sSymbol = markerIndex;
						markerIndex++;
						if (markerIndex >= 12)
						{
							markerIndex = 1;
						}
					}
					if (sSize <= 0)
					{
						sSize = 4;
					}
					if (sInterval <= 0)
					{
						sInterval = 1;
					}
				}
				_plot.SetVarLineAttributes(i, sColor, sTypeLine, sWidthLine, sSymbol, sSize, sInterval);
			}
		}

		#endregion

		#region Axes Scale Tab

		private void XScaleListComboU_SelectedItemChanged(Object sender, RoutedPropertyChangedEventArgs<Object> e)
		{
			if (!bIsCreated)
			{
				return;
			}

			string comboSelectedText = XScaleListComboU.Value.ToString();
			short newScale = System.Convert.ToInt16(comboSelectedText);
			// The combo value is parsed as a short scale code and sent to coordinate 0, or to 1
			// when the plot is flipped; YScaleListComboU_SelectedItemChanged does the opposite.
			short iCoord = (_plot.Flipped ? (short)1 : (short)0);
			_plot.SetAxisScale(iCoord, newScale);

			_plot.Focus();
		}

		private void YScaleListComboU_SelectedItemChanged(Object sender, RoutedPropertyChangedEventArgs<Object> e)
		{
			if (!bIsCreated)
			{
				return;
			}

			string comboSelectedText = YScaleListComboU.Value.ToString();
			short newScale = System.Convert.ToInt16(comboSelectedText);
			short iCoord = (_plot.Flipped ? (short)0 : (short)1);
			_plot.SetAxisScale(iCoord, newScale);

			_plot.Focus();
		}

		#endregion

		#region  Axes Range Tab

		/// <summary>
		/// Returns only when both bIsCreated and bfOrgnlAxisValues are false. Any key marks the X
		/// range as modified, so the LostFocus handler will re-apply it; only Return commits the
		/// value here.
		/// </summary>
		private void XAxisMinTextEditBoxU_PreviewKeyDown(Object sender, System.Windows.Input.KeyEventArgs e)
		{
			if (!bIsCreated && !bfOrgnlAxisValues)
			{
				return;
			}
			bXAxisRangeModified = true;

			if (e.Key == System.Windows.Input.Key.Return)
			{
				string min = XAxisMinTextEditBoxU.DisplayText;

				try
				{
					e.Handled = true;
					System.Double dMin = System.Convert.ToDouble(min);
					// The new minimum must be strictly below the stored maximum. With 5..10
					// stored, entering 10 or 12 shows the error and keeps 5.
					if (dMin < mdXaxisMaxU)
					{
						mdXaxisMinU = dMin;
						short iCoord = (_plot.Flipped ? (short)1 : (short)0);
						// Values committed by Return are pushed with a final argument of 1,
						// whereas the LostFocus handlers pass 0 and switch plot events off around
						// the call.
						_plot.SetAxisRangeR(iCoord, mdXaxisMinU, mdXaxisMaxU, (short)1);

						mDXMinLimitU.DLimit = mdXaxisMinU;
						// The box is rewritten from a float copy, so it shows the value rounded to
						// float precision while the full double stays in mdXaxisMinU and in the
						// limit object.
						float newMin = (float)mdXaxisMinU;
						XAxisMinTextEditBoxU.Text = newMin.ToString();
						// Clearing the flag makes XAxisMinTextEditBoxU_LostFocus return early, so
						// a successful Return is not applied twice. After an error the flag stays
						// set.
						bXAxisRangeModified = false;
					}
					else
					{
						_plot.Focus();
						MMMessageBox.Show(ApwnResources.XAxisMinValueError, ApwnResources.EntryError, MMMessageBoxButton.OK, MMMessageBoxImage.Warning, false, 1, "apwn.chm", -1);
					}
				}
				catch (FormatException)
				{
					_plot.Focus();
					MMMessageBox.Show(ApwnResources.XAxisMinValueValid, ApwnResources.EntryError, MMMessageBoxButton.OK, MMMessageBoxImage.Warning, false, 1, "apwn.chm", -1);

				}
				catch (OverflowException)
				{
					_plot.Focus();
					MMMessageBox.Show(ApwnResources.XAxisMinValueOutofRange, ApwnResources.EntryError, MMMessageBoxButton.OK, MMMessageBoxImage.Warning, false, 1, "apwn.chm", -1);
				}
				_plot.Focus();
				XAxisMinTextEditBoxU.Focus();
			}
		}

		/// <summary>
		/// Follows the same flow as the minimum box, but the value must be strictly above
		/// mdXaxisMinU.
		/// </summary>
		private void XAxisMaxTextEditBoxU_PreviewKeyDown(Object sender, System.Windows.Input.KeyEventArgs e)
		{
			if (!bIsCreated && !bfOrgnlAxisValues)
			{
				return;
			}

			bXAxisRangeModified = true;

			if (e.Key == System.Windows.Input.Key.Return)
			{
				string max = XAxisMaxTextEditBoxU.DisplayText;

				try
				{
					e.Handled = true;
					System.Double dMax = System.Convert.ToDouble(max);
					if (dMax > mdXaxisMinU)
					{
						mdXaxisMaxU = dMax;
						short iCoord = (_plot.Flipped ? (short)1 : (short)0);
						_plot.SetAxisRangeR(iCoord, mdXaxisMinU, mdXaxisMaxU, (short)1);

						mDXMaxLimitU.DLimit = mdXaxisMaxU;
						float newMax = (float)mdXaxisMaxU;
						XAxisMaxTextEditBoxU.Text = newMax.ToString();
						bXAxisRangeModified = false;
					}
					else
					{
						_plot.Focus();
						MMMessageBox.Show(ApwnResources.XAxisMaxValueError, ApwnResources.EntryError, MMMessageBoxButton.OK, MMMessageBoxImage.Warning, false, 1, "apwn.chm", -1);
					}
				}
				catch (FormatException)
				{
					_plot.Focus();
					MMMessageBox.Show(ApwnResources.XAxisMaxValueValid, ApwnResources.EntryError, MMMessageBoxButton.OK, MMMessageBoxImage.Warning, false, 1, "apwn.chm", -1);
				}
				catch (OverflowException)
				{
					_plot.Focus();
					MMMessageBox.Show(ApwnResources.XAxisMaxOutOfRange, ApwnResources.EntryError, MMMessageBoxButton.OK, MMMessageBoxImage.Warning, false, 1, "apwn.chm", -1);
				}
				_plot.Focus();
				XAxisMaxTextEditBoxU.Focus();
			}

		}

		/// <summary>
		/// The Y boxes use coordinate 1, or 0 when flipped, and otherwise follow the X handlers,
		/// with the Y bounds and bYAxisRangeModified.
		/// </summary>
		private void YAxisMinTextEditBoxU_PreviewKeyDown(Object sender, System.Windows.Input.KeyEventArgs e)
		{
			if (!bIsCreated && !bfOrgnlAxisValues)
			{
				return;
			}

			bYAxisRangeModified = true;

			if (e.Key == System.Windows.Input.Key.Return)
			{
				string min = YAxisMinTextEditBoxU.DisplayText;

				try
				{
					e.Handled = true;
					System.Double dMin = System.Convert.ToDouble(min);
					if (dMin < mdYaxisMaxU)
					{
						mdYaxisMinU = dMin;
						short iCoord = (_plot.Flipped ? (short)0 : (short)1);
						_plot.SetAxisRangeR(iCoord, mdYaxisMinU, mdYaxisMaxU, (short)1);

						mDYMinLimitU.DLimit = mdYaxisMinU;
						float newMin = (float)mdYaxisMinU;
						YAxisMinTextEditBoxU.Text = newMin.ToString();
						bYAxisRangeModified = false;
					}
					else
					{
						_plot.Focus();
						MMMessageBox.Show(ApwnResources.YAxisMinValueError, ApwnResources.EntryError, MMMessageBoxButton.OK, MMMessageBoxImage.Warning, false, 1, "apwn.chm", -1);
					}
				}
				catch (FormatException)
				{
					_plot.Focus();
					MMMessageBox.Show(ApwnResources.YAxisMinValueValid, ApwnResources.EntryError, MMMessageBoxButton.OK, MMMessageBoxImage.Warning, false, 1, "apwn.chm", -1);

				}
				catch (OverflowException)
				{
					_plot.Focus();
					MMMessageBox.Show(ApwnResources.YAxisMinValueOutofRange, ApwnResources.EntryError, MMMessageBoxButton.OK, MMMessageBoxImage.Warning, false, 1, "apwn.chm", -1);
				}
				_plot.Focus();
				YAxisMinTextEditBoxU.Focus();
			}

		}

		private void YAxisMaxTextEditBoxU_PreviewKeyDown(Object sender, System.Windows.Input.KeyEventArgs e)
		{
			if (!bIsCreated && !bfOrgnlAxisValues)
			{
				return;
			}

			bYAxisRangeModified = true;

			if (e.Key == System.Windows.Input.Key.Return)
			{
				string max = YAxisMaxTextEditBoxU.DisplayText;

				try
				{
					e.Handled = true;
					System.Double dMax = System.Convert.ToDouble(max);
					if (dMax > mdYaxisMinU)
					{
						mdYaxisMaxU = dMax;
						short iCoord = (_plot.Flipped ? (short)0 : (short)1);
						_plot.SetAxisRangeR(iCoord, mdYaxisMinU, mdYaxisMaxU, (short)1);

						mDYMaxLimitU.DLimit = mdYaxisMaxU;
						float newMax = (float)mdYaxisMaxU;
						YAxisMaxTextEditBoxU.Text = newMax.ToString();
						bYAxisRangeModified = false;
					}
					else
					{
						_plot.Focus();
						MMMessageBox.Show(ApwnResources.YAxisMaxValueError, ApwnResources.EntryError, MMMessageBoxButton.OK, MMMessageBoxImage.Warning, false, 1, "apwn.chm", -1);
					}
				}
				catch (FormatException)
				{
					_plot.Focus();
					MMMessageBox.Show(ApwnResources.YAxisMaxValueValid, ApwnResources.EntryError, MMMessageBoxButton.OK, MMMessageBoxImage.Warning, false, 1, "apwn.chm", -1);

				}
				catch (OverflowException)
				{
					_plot.Focus();
					MMMessageBox.Show(ApwnResources.YAxisMaxValueOutofRange, ApwnResources.EntryError, MMMessageBoxButton.OK, MMMessageBoxImage.Warning, false, 1, "apwn.chm", -1);
				}


				_plot.Focus();
				YAxisMaxTextEditBoxU.Focus();
			}

		}

		/// <summary>
		/// Commits an edit that was left without pressing Return. The text is re-parsed and kept
		/// only if it stays below the stored maximum; text that cannot be parsed or is out of order
		/// is dropped silently. The stored range is still re-sent and written back into the box, so
		/// with 5..10 stored, leaving 12 in the box restores it to 5.
		/// </summary>
		private void XAxisMinTextEditBoxU_LostFocus(Object sender, RoutedEventArgs e)
		{
			if (!bIsCreated && !bfOrgnlAxisValues)
			{
				return;
			}

			if (!bXAxisRangeModified)
			{
				return;
			}

			string min = XAxisMinTextEditBoxU.DisplayText;
			try
			{
				System.Double dMin = System.Convert.ToDouble(min);
				if (dMin < mdXaxisMaxU)
				{
					mdXaxisMinU = dMin;
				}
			}
			catch (FormatException)
			{
			}
			catch (OverflowException)
			{
			}

			try
			{
				// Plot events are switched off for the range update and switched back on
				// afterwards.
				_plot.EnableFireEvent(false);
				short iCoord = (_plot.Flipped ? (short)1 : (short)0);
				_plot.SetAxisRangeR(iCoord, mdXaxisMinU, mdXaxisMaxU, (short)0);
				_plot.EnableFireEvent(true);
			}
			catch (InvalidComObjectException)
			{
				// InvalidComObjectException means the plot's COM object is no longer available.
				// The handler then returns without touching the limit or the text.
				return;
			}
			mDXMinLimitU.DLimit = mdXaxisMinU;
			float newMin = (float)mdXaxisMinU;
			XAxisMinTextEditBoxU.Text = newMin.ToString();
		}

		/// <summary>
		/// Mirrors XAxisMinTextEditBoxU_LostFocus for the maximum, which must stay above
		/// mdXaxisMinU.
		/// </summary>
		private void XAxisMaxTextEditBoxU_LostFocus(Object sender, RoutedEventArgs e)
		{
			if (!bIsCreated && !bfOrgnlAxisValues)
			{
				return;
			}

			if (!bXAxisRangeModified)
			{
				return;
			}

			string max = XAxisMaxTextEditBoxU.DisplayText;
			try
			{
				System.Double dMax = System.Convert.ToDouble(max);
				if (dMax > mdXaxisMinU)
				{
					mdXaxisMaxU = dMax;
				}
			}
			catch (FormatException)
			{
			}
			catch (OverflowException)
			{
			}


			try
			{
				_plot.EnableFireEvent(false);
				short iCoord = (_plot.Flipped ? (short)1 : (short)0);
				_plot.SetAxisRangeR(iCoord, mdXaxisMinU, mdXaxisMaxU, (short)0);
				_plot.EnableFireEvent(true);
			}
			catch (InvalidComObjectException)
			{
				return;
			}

			mDXMaxLimitU.DLimit = mdXaxisMaxU;
			float newMax = (float)mdXaxisMaxU;
			XAxisMaxTextEditBoxU.Text = newMax.ToString();
		}

		/// <summary>
		/// Unlike the X handlers, this one sends the range to the plot only while IsFocusFlag is
		/// set. The limit and the box text are updated from mdYaxisMinU either way.
		/// </summary>
		private void YAxisMinTextEditBoxU_LostFocus(Object sender, RoutedEventArgs e)
		{
			if (!bIsCreated && !bfOrgnlAxisValues)
			{
				return;
			}

			if (!bYAxisRangeModified)
			{
				return;
			}

			string min = YAxisMinTextEditBoxU.DisplayText;
			try
			{
				System.Double dMin = System.Convert.ToDouble(min);
				if (dMin < mdYaxisMaxU)
				{
					mdYaxisMinU = dMin;
				}
			}
			catch (FormatException)
			{
			}
			catch (OverflowException)
			{
			}

			try
			{
				if (IsFocusFlag)
				{
					_plot.EnableFireEvent(false);
					short iCoord = (_plot.Flipped ? (short)0 : (short)1);
					_plot.SetAxisRangeR(iCoord, mdYaxisMinU, mdYaxisMaxU, (short)0);
					_plot.EnableFireEvent(true);
				}
			}
			catch (InvalidComObjectException)
			{
				return;
			}
			mDYMinLimitU.DLimit = mdYaxisMinU;
			float newMin = (float)mdYaxisMinU;
			YAxisMinTextEditBoxU.Text = newMin.ToString();
		}
		#endregion
	}
}
