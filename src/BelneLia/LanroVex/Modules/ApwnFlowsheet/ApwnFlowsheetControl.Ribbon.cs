/*
 * Mirrors the drawing's text formatting into dependency properties that the ribbon binds to, and
 * sends the user's ribbon choices back to the drawing held in pfs. The Update methods pull one
 * bold, italic, underline or alignment flag each from pfs. The font name and size handlers and the
 * colour callback push the chosen value into pfs. Every call into pfs is skipped while pfs is
 * null, so none of these members does anything before a drawing is attached. The bookmark commands
 * take the clicked ribbon button as their parameter and act on its caption, and a delete reloads
 * the bookmark list afterwards.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.MMControls;
using BelneLia.LanroVex.Modules.ApwnDialogs;
using Infragistics.Windows.Ribbon;
using Microsoft.Practices.Composite.Presentation.Commands;
using Microsoft.Practices.Unity;

namespace BelneLia.LanroVex.Modules.ApwnFlowsheet
{
    /// <summary>
    /// The state the flowsheet's ribbon shows (font, alignment, line and fill menus, bookmarks)
    /// and the calls that keep it in step with the drawing.
    /// </summary>
    public partial class ApwnFlowsheetControl
    {
        /// <summary>The font names the drawing offers, sorted.</summary>
        public List<string> FontNameList { get; set; }

        /// <summary>The font sizes the drawing offers, in its order.</summary>
        public List<string> FontSizeList { get; set; }

        /// <summary>
        /// Each flag and value from here on is a dependency property so that ribbon toggles and
        /// combo boxes can bind to it; setting one from code, as the Update methods do, changes
        /// what the bound control shows without touching the drawing.
        /// </summary>
        public bool FontBold
        {
            get { return (bool)GetValue(FontBoldProperty); }
            set { SetValue(FontBoldProperty, value); }
        }

        public bool FontItalic
        {
            get { return (bool)GetValue(FontItalicProperty); }
            set { SetValue(FontItalicProperty, value); }
        }

        public bool FontUnderScore
        {
            get { return (bool)GetValue(FontUnderScoreProperty); }
            set { SetValue(FontUnderScoreProperty, value); }
        }

        public bool AlignLeft
        {
            get { return (bool)GetValue(AlignLeftProperty); }
            set { SetValue(AlignLeftProperty, value); }
        }

        public bool AlignCenter
        {
            get { return (bool)GetValue(AlignCenterProperty); }
            set { SetValue(AlignCenterProperty, value); }
        }

        public bool AlignRight
        {
            get { return (bool)GetValue(AlignRightProperty); }
            set { SetValue(AlignRightProperty, value); }
        }

        public string FontSizeValue
        {
            get { return (string)GetValue(FontSizeValueProperty); }
            set { SetValue(FontSizeValueProperty, value); }
        }

        public string FontColorValue
        {
            get { return (string)GetValue(FontColorProperty); }
            set { SetValue(FontColorProperty, value); }
        }

        public string FontNameValue
        {
            get { return (string)GetValue(FontNameValueProperty); }
            set { SetValue(FontNameValueProperty, value); }
        }

        public bool LineMenuActive
        {
            get { return (bool)GetValue(LineMenuActiveProperty); }
            set { SetValue(LineMenuActiveProperty, value); }
        }

        public bool FillMenuActive
        {
            get { return (bool)GetValue(FillMenuActiveProperty); }
            set { SetValue(FillMenuActiveProperty, value); }
        }

        public bool LineUseDefault
        {
            get { return (bool)GetValue(LineUseDefaultProperty); }
            set { SetValue(LineUseDefaultProperty, value); }
        }

        public bool LineUseDefaultChecked
        {
            get { return (bool)GetValue(LineUseDefaultCheckedProperty); }
            set { SetValue(LineUseDefaultCheckedProperty, value); }
        }

        public bool LineOutline
        {
            get { return (bool)GetValue(LineOutlineProperty); }
            set { SetValue(LineOutlineProperty, value); }
        }

        public bool LineOutlineChecked
        {
            get { return (bool)GetValue(LineOutlineCheckedProperty); }
            set { SetValue(LineOutlineCheckedProperty, value); }
        }

        public bool NoFillChecked
        {
            get { return (bool)GetValue(NoFillCheckedProperty); }
            set { SetValue(NoFillCheckedProperty, value); }
        }

        public bool IsEnableDisplayModelLibrary
        {
            get { return (bool)GetValue(IsEnableDisplayModelLibraryProperty); }
            set { SetValue(IsEnableDisplayModelLibraryProperty, value); }
        }

        /// <summary>
        /// Each Update method copies one flag from the drawing into its property; with no drawing
        /// it returns quietly and the ribbon keeps showing the last value.
        /// </summary>
        private void UpdateFontBold()
        {
            if (pfs != null) FontBold = pfs.GetFontBold();
        }

        private void UpdateFontItalic()
        {
            if (pfs != null) FontItalic = pfs.GetFontItalic();
        }

        private void UpdateFontUnderScore()
        {
            if (pfs != null) FontUnderScore = pfs.GetFontUnderScore();
        }

        private void UpdateAlignLeft()
        {
            if (pfs != null) AlignLeft = pfs.GetAlignLeft();
        }

        private void UpdateAlignCenter()
        {
            if (pfs != null) AlignCenter = pfs.GetAlignCenter();
        }

        private void UpdateAlignRight()
        {
            if (pfs != null) AlignRight = pfs.GetAlignRight();
        }

        private void fontName_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            string fontName = e.NewValue as string;
            // A null, empty or non-string selection, or a missing drawing, leaves both the
            // property and the drawing unchanged.
            if (pfs == null || string.IsNullOrEmpty(fontName))
            {
                return;
            }
            FontNameValue = fontName;
            pfs.SetFontName(fontName);
        }

        private void fontSize_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // A size set from the drawing itself (UpdateFontSizeValue) is not sent back to it.
            string fontSize = e.NewValue as string;
            if (pfs == null || !m_bFontSizeCanChange || string.IsNullOrEmpty(fontSize))
            {
                return;
            }
            // The size goes to the drawing as the same string the list shows, for example "12"; it
            // is not parsed into a number here.
            FontSizeValue = fontSize;
            pfs.SetFontSize(fontSize);
        }

        /// <summary>The text colour value is the drawing's colour index, as text.</summary>
        private static void FontColorPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The new value must parse as a short, so "3" sends palette index 3, while "", "blue"
            // or "70000" fail TryParse and the drawing keeps its colour; a sender that is not this
            // control is ignored too.
            ApwnFlowsheetControl flowsheet = d as ApwnFlowsheetControl;
            short colorIndex;
            if (flowsheet != null && flowsheet.pfs != null && short.TryParse(e.NewValue as string, out colorIndex))
            {
                flowsheet.pfs.SetTextColorIndex(colorIndex);
            }
        }

        /// <summary>Goes to the bookmark whose button is the parameter.</summary>
        public ICommand IRecallBookmarkCommand
        {
            get
            {
                // The command is created on the first read and the same instance is returned on
                // every later read, so all bindings share one command.
                if (m_IRecallBookmarkCommand == null)
                {
                    m_IRecallBookmarkCommand = new DelegateCommand<object>(ExecuteRecallBookmarkCommand);
                }
                return m_IRecallBookmarkCommand;
            }
        }

        /// <summary>Deletes the bookmark whose button is the parameter.</summary>
        public ICommand IDeleteBookmarkCommand
        {
            get
            {
                if (m_IDeleteBookmarkCommand == null)
                {
                    // Created lazily like the recall command and reused on every later read.
                    m_IDeleteBookmarkCommand = new DelegateCommand<object>(ExecuteDeleteBookmarkCommand);
                }
                return m_IDeleteBookmarkCommand;
            }
        }

        private void ExecuteRecallBookmarkCommand(object parameter)
        {
            // A parameter that is not a ButtonTool, including null, is ignored; the button's
            // caption is used as the bookmark's name in the drawing.
            ButtonTool bookmark = parameter as ButtonTool;
            if (pfs != null && bookmark != null)
            {
                pfs.RecallBookmark(bookmark.Caption);
            }
        }

        private void ExecuteDeleteBookmarkCommand(object parameter)
        {
            ButtonTool bookmark = parameter as ButtonTool;
            if (pfs != null && bookmark != null)
            {
                // The list is reloaded only after a delete was sent, so the bookmark menu no
                // longer offers the removed entry.
                pfs.DeleteBookmark(bookmark.Caption);
                LoadBookmarkList();
            }
        }

        /// <summary>Redraws the disabled state of the blocks after a node was activated or deactivated.</summary>
        private void NotifyFlowsheetWhenNodeActiveOrDeactive()
        {
            if (pfs != null)
            {
                // The event code is cast to long and sent with no object argument, asking the
                // drawing to recheck which blocks are disabled.
                pfs.OnViewUpdate((long)PFS_OBJECT_EVENTS.PFS_RECHECK_DISABLED, null);
            }
        }

        /// <summary>Routes the safety valves' streams again, as the drawing stored them.</summary>
        private void RestorePSVGraphics()
        {
            if (pfs != null)
            {
                pfs.RestorePSVStreamRoute();
            }
        }

        /// <summary>
        /// The drawing is told whether it shows the safety model before the flowsheet is loaded,
        /// so the safety blocks it loads take that model type.
        /// </summary>
        private void PresetPSVModelType()
        {
            if (pfs != null)
            {
                // True only when the active mode is PSVMODE; every other mode turns the safety
                // model off.
                pfs.SetPSVMode(DocumentActiveMode == ProblemModes.PSVMODE);
            }
        }

        /// <summary>The drawing's model library shows the batch or the continuous hierarchy icon.</summary>
        private void RefreshModelLibraryPalette(bool bBatchProcFlag)
        {
            if (pfs != null)
            {
                // The flag is passed through unchanged: true selects batch, false continuous.
                pfs.SetBatchMode(bBatchProcFlag);
            }
        }

        /// <summary>Opens the options dialog on its flowsheet page, where the stream results are set.</summary>
        private void LanuchFlowsheetOptionDialog()
        {
            // The dialog is resolved from the container so its dependencies come from there; the
            // flags ask it to work in single mode on the FlowsheetDialog page, as opened from a
            // stream.
            OptionsDialog dialog = UnityContainer.Resolve<OptionsDialog>();
            dialog.IsInvokedByOpeningFlowsheetStream = true;
            dialog.IsWorkSingleMode = true;
            dialog.SingleModeParameter = typeof(FlowsheetDialog);
            // Window.GetWindow returns the window hosting this control, so the modal dialog stays
            // above it; ShowDialog blocks until the dialog closes.
            dialog.Owner = Window.GetWindow(this);
            dialog.ShowDialog();
        }
    }
}
