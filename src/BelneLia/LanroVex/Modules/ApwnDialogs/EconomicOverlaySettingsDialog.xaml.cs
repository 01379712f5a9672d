/*
 * Shows and edits the economic overlay settings held by an IEconomicsOverlay. The constructor
 * loads the highlight count and cost category into the spinner and radio buttons. OK validates the
 * spinner, writes both values back to the overlay and closes with DialogResult true. The display
 * checkbox is never sent to the overlay; OK copies it into IsDisplayChecked for the caller to read
 * after the dialog closes.
 */
using System;
using System.Windows;
using BelneLia.ActivationDashboard.Infrastructure.Contracts;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.UnmanagedWrapper;

namespace BelneLia.LanroVex.Modules.ApwnDialogs
{
    /// <summary>
    /// Interaction logic for EconomicOverlaySettingsDialog.xaml
    /// </summary>
    public partial class EconomicOverlaySettingsDialog : Window
    {
        /// <summary>
        /// Null is allowed; loading then skips every overlay call, and OK never closes the dialog.
        /// </summary>
        private IEconomicsOverlay _overlaymsgr;               /* Economic analysis frame messagers pointer */
        private bool _isDisplayChecked;                        /* Control for whether to display overlays */

        /// <summary>
        /// Set display overlay to the given value for the frame.
        /// </summary>
        /// <param name="ovmsgr">        IDL overlay msg frame</param>
        /// <param name="isOverlayDisplayed">Whether overlay is displayed or not</param>
        public EconomicOverlaySettingsDialog(IEconomicsOverlay ovmsgr, bool isOverlayDisplayed)
        {
            // Stored before LoadFormatData, which reads it; InitializeComponent must run first so
            // the checkbox and spinner exist before they are filled.
            _overlaymsgr = ovmsgr;
            InitializeComponent();
            chkDisplayOverlays.IsChecked = isOverlayDisplayed;
            LoadFormatData();
        }

        /// <summary>
        /// Whether to display overlays
        /// </summary>
        public bool IsDisplayChecked
        {
            // Only OK sets this, so it stays false unless OK succeeds; the constructor's flag goes
            // to the checkbox, not here.
            get { return _isDisplayChecked; }
            set
            {
                if (_isDisplayChecked != value)
                {
                    _isDisplayChecked = value;
                }
            }
        }

        /// <summary>
        /// LoadFormatData
        /// </summary>
        private void LoadFormatData()
        {
            if (_overlaymsgr == null)
            {
                return;
            }
            // If the overlay fails to initialize, the controls keep their XAML defaults.
            if (!_overlaymsgr.Initialize())
            {
                return;
            }
            var numHighlight = _overlaymsgr.GetEENumOverlayItems();
            var overlayCategory = _overlaymsgr.GetEEOverlayCategory();
            // A count of zero or less counts as unset: a stored 0 loads as 3, and pressing OK then
            // writes 3 back.
            if (numHighlight > 0)
            {
                spnHighlightNumber.Value = numHighlight;
            }
            else
            {
                //Used the default value 3.
                spnHighlightNumber.Value = 3;
            }
            // The category must match one of the four strings exactly, case included; anything
            // else, including empty, selects Operating Cost.
            if (string.Compare(overlayCategory, "Operating Cost") == 0)
            {
                rdbOpCost.IsChecked = true;
            }
            else if (string.Compare(overlayCategory, "Capital Cost") == 0)
            {
                rdbCapCost.IsChecked = true;
            }
            else if (string.Compare(overlayCategory, "Installed Cost") == 0)
            {
                rdbInstCost.IsChecked = true;
            }
            else if (string.Compare(overlayCategory, "Weight") == 0)
            {
                rdbWeight.IsChecked = true;
            }
            else
            {
                //Used the default option
                rdbOpCost.IsChecked = true;
            }
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            var numHighlight = spnHighlightNumber.Value;
            // An empty spinner or a value outside its limits shows a warning with the limits and
            // leaves the dialog open.
            if (!numHighlight.HasValue || numHighlight > spnHighlightNumber.UpperLimit || numHighlight < spnHighlightNumber.LowerLimit)
            {
                MMMessageBox.Show(String.Format(Localization.ApwDlgRes.LimitPrompt, spnHighlightNumber.LowerLimit, spnHighlightNumber.UpperLimit),
                   MMVersionHelper.MVGetI18nProductNameM(), MMMessageBoxButton.OK, MMMessageBoxImage.Warning);
                return;
            }
            if (_overlaymsgr == null)
            {
                return;
            }
            IsDisplayChecked = chkDisplayOverlays.IsChecked.Value;
            var overlayCategory = string.Empty;
            // Convert.ToBoolean treats a null IsChecked as false, so with no radio checked the
            // category falls back to Operating Cost, as on load.
            if (Convert.ToBoolean(rdbOpCost.IsChecked))
            {
                overlayCategory = "Operating Cost";
            }
            else if (Convert.ToBoolean(rdbCapCost.IsChecked))
            {
                overlayCategory = "Capital Cost";
            }
            else if (Convert.ToBoolean(rdbInstCost.IsChecked))
            {
                overlayCategory = "Installed Cost";
            }
            else if (Convert.ToBoolean(rdbWeight.IsChecked))
            {
                overlayCategory = "Weight";
            }
            else
            {
                overlayCategory = "Operating Cost";
            }

            _overlaymsgr.SetEENumOverlayItems(numHighlight.Value);
            _overlaymsgr.SetEEOverlayCategory(overlayCategory);
            DialogResult = true;
            Close();
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult on a dialog shown with ShowDialog closes it; nothing is written
            // to the overlay.
            DialogResult = false;
        }
    }
}
