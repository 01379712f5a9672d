/*
 * Hosts a set of option pages in one window and switches between them from a list of titles. The
 * list order matches the page list, the title array and the help-id array for the current mode.
 * The IsAspenProperties flag picks one of two page sets at construction: seven pages with no
 * flowsheet page, or eight. When the injected view model is assigned, it becomes the DataContext
 * and hands each page its own page view model. Selecting a list entry swaps the visible page and
 * updates the title and help id through m_currentIndex, while a single-page mode hides the list
 * and shows only the page whose type matches SingleModeParameter.
 */
#region

using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Localization;
using BelneLia.LanroVex.MMControls;
using Microsoft.Practices.Unity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;

#endregion

namespace BelneLia.LanroVex.Modules.ApwnDialogs
{
    /// <summary>
    ///     Summary description for OptionsDialog.
    /// </summary>
    [ProgId("ValvoTec.OptionsDialog")]
    public partial class OptionsDialog : Window
    {
        private bool _isInvokedByOpeningFlowsheetStream;

        /// <summary>
        ///     define MVM instance
        /// </summary>
        public static DependencyProperty ViewModelProperty =
            DependencyProperty.Register("ViewModel", typeof(OptionsDialogViewModel), typeof(OptionsDialog),
                new FrameworkPropertyMetadata(null, OnViewModelPropertyChanged));

        /// <summary>
        /// Only a change to true acts; clearing it does not bring back the list or the other pages.
        /// </summary>
        public static readonly DependencyProperty IsWorkSingleModeProperty = DependencyProperty.Register(
            "IsWorkSingleMode", typeof(bool), typeof(OptionsDialog), new PropertyMetadata(false, IsWorkSingleModePropertyChanged));

        /// <summary>
        /// The default is null, which the selection handler takes to mean the list may switch
        /// pages.
        /// </summary>
        public static readonly DependencyProperty SingleModeParameterProperty = DependencyProperty.Register(
            "SingleModeParameter", typeof(Type), typeof(OptionsDialog),
            new PropertyMetadata(SingleModeParameterPropertyChanged));

        /// <summary>
        /// Shared index into m_usercontrols, the title array and the help-id array of the current
        /// mode; all three must keep the same order.
        /// </summary>
        private int m_currentIndex;

        /// <summary>
        /// Filled once in the constructor, in the same order as the titles shown in lstOption, so a
        /// list index is also a page index.
        /// </summary>
        private List<UserControl> m_usercontrols;

        private static void OnViewModelPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            var target = d as OptionsDialog;
            // A null value is ignored, so the previous view model and page wiring stay in place.
            if (args.NewValue != null)
            {
                target.DataContext = args.NewValue;
                var viewModel = (OptionsDialogViewModel)args.NewValue;
                viewModel.View = target;
                // The pages are built by this window's XAML, not by the container, so each page
                // in this mode's list gets its page view model here.
                if (SystemEnvironment.IsAspenProperties)
                {
                    target.calculationDialogAP.ViewModel = viewModel.SimulationDialogViewModel;
                    target.filesDialogAP.ViewModel = viewModel.FilesDialogViewModel;
                    target.advancedDialogAP.ViewModel = viewModel.AdvancedDialogViewModel;
                }
                else
                {
                    target.simulationDialog.ViewModel = viewModel.SimulationDialogViewModel;
                    target.filesDialog.ViewModel = viewModel.FilesDialogViewModel;
                    target.flowsheetDialog.ViewModel = viewModel.FlowsheetDialogViewModel;
                    target.advancedDialog.ViewModel = viewModel.AdvancedDialogViewModel;
                }
                // These four pages are in both page sets, so they are wired in either mode.
                target.propertiesBasisDialog.ViewModel = viewModel.PropertiesBasisDialogViewModel;
                target.plotsDialog.ViewModel = viewModel.PlotsDialogViewModel;
                target.upwardCompatibilityDialog.ViewModel = viewModel.UpwardCompatibilityDialogViewModel;
                target.startupDialog.ViewModel = viewModel.StartupDialogViewModel;
            }
        }

        public OptionsDialog()
        {
            InitializeComponent();
            m_currentIndex = 0;
            // The title array doubles as the list's items, which is what ties list position to
            // page position.
            lstOption.ItemsSource = SystemEnvironment.IsAspenProperties ? m_APropTitles : m_APlusTitles;
            // Because m_currentIndex is already 0, a selection-changed handler running here
            // returns at once, before m_usercontrols exists.
            lstOption.SelectedIndex = 0;
            SetValue(MMHelp.HelpIdProperty, _AplusHelpID[m_currentIndex]);

            m_usercontrols = new List<UserControl>();
            if (SystemEnvironment.IsAspenProperties)
            {
                m_usercontrols.Add(calculationDialogAP);
                m_usercontrols.Add(propertiesBasisDialog);
                m_usercontrols.Add(filesDialogAP);
                m_usercontrols.Add(plotsDialog);
                m_usercontrols.Add(upwardCompatibilityDialog);
                m_usercontrols.Add(advancedDialogAP);
            }
            else
            {
                m_usercontrols.Add(simulationDialog);
                m_usercontrols.Add(propertiesBasisDialog);
                m_usercontrols.Add(filesDialog);
                m_usercontrols.Add(flowsheetDialog);
                m_usercontrols.Add(plotsDialog);
                m_usercontrols.Add(upwardCompatibilityDialog);
                m_usercontrols.Add(advancedDialog);
            }
            // The startup page closes both sets, so it sits at index 6 in the seven-page set and 7
            // in the eight-page set.
            m_usercontrols.Add(startupDialog);
            // Only the first page is shown here; the others keep whatever visibility the XAML
            // gives them.
            m_usercontrols[0].Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Unity's Dependency attribute has the container fill this property when it builds the
        /// window, which runs OnViewModelPropertyChanged.
        /// </summary>
        [Dependency]
        public OptionsDialogViewModel ViewModel
        {
            get
            {
                return GetValue(ViewModelProperty) as OptionsDialogViewModel;
            }
            set { SetValue(ViewModelProperty, value); }
        }

        /// <summary>
        ///     Gets the unity container.
        /// </summary>
        /// <value>The unity container.</value>
        [Dependency]
        public IUnityContainer UnityContainer { get; set; }

        private void lstOption_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // While SingleModeParameter is set the list cannot switch pages; re-selecting the
            // current entry also does nothing.
            if (lstOption.SelectedIndex != m_currentIndex && SingleModeParameter == null)
            {
                // The old page is found through m_currentIndex, so it must be hidden before the
                // index is moved to the new selection.
                m_usercontrols[m_currentIndex].Visibility = Visibility.Hidden;
                // Resets the shared scroll viewer so the new page starts at its top rather than at
                // the old page's offset.
                scrUserControl.ScrollToHome();
                m_usercontrols[lstOption.SelectedIndex].Visibility = Visibility.Visible;
                m_currentIndex = lstOption.SelectedIndex;
                if (SystemEnvironment.IsAspenProperties)
                {
                    Title = m_APropTitles[m_currentIndex];
                    SetValue(MMHelp.HelpIdProperty, _ApropHelpID[m_currentIndex]);
                }
                else
                {
                    Title = m_APlusTitles[m_currentIndex];
                    SetValue(MMHelp.HelpIdProperty, _AplusHelpID[m_currentIndex]);
                }
            }
        }

        /// <summary>
        ///     Condition for invoking a dialog
        /// </summary>
        public bool IsInvokedByOpeningFlowsheetStream
        {
            get { return _isInvokedByOpeningFlowsheetStream; }
            set { _isInvokedByOpeningFlowsheetStream = value; }
        }

        private void Window_ContentRendered(object sender, EventArgs e)
        {
            if (SystemEnvironment.IsAspenProperties)
            {
                // Sets the title after the first render from whatever m_currentIndex holds then,
                // including an index set through SingleModeParameter.
                Title = m_APropTitles[m_currentIndex];
            }
            else
            {
                Title = m_APlusTitles[m_currentIndex];
            }

            // Relies on ViewModel having been assigned before the window is rendered.
            ViewModel.AddUserControlHandlers();
        }

        private void LimitWidthOfTextBox(object sender, RoutedEventArgs e)
        {
            var txtbox = sender as TextBox;
            // Applies only to arranged, stretched boxes with no width limit yet, so each box is
            // capped once at its first arranged width. A box arranged at 240 gets MaxWidth 240,
            // and the infinity check skips it on later calls.
            if (txtbox != null && (txtbox.HorizontalAlignment == HorizontalAlignment.Stretch &&
                                   (Double.IsInfinity(txtbox.MaxWidth) && txtbox.IsArrangeValid)))
            {
                txtbox.MaxWidth = txtbox.ActualWidth;
            }
        }

        /// <summary>
        ///     Condition for invoking one of dialogs
        /// </summary>
        public bool IsWorkSingleMode
        {
            get { return (bool)GetValue(IsWorkSingleModeProperty); }
            set { SetValue(IsWorkSingleModeProperty, value); }
        }

        /// <summary>
        /// Both change callbacks lead to ShowSingleDialogOnly, so single-page mode takes effect
        /// whichever of the two properties is set last.
        /// </summary>
        private static void IsWorkSingleModePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var target = d as OptionsDialog;
            if ((bool)e.NewValue)
            {
                ShowSingleDialogOnly(target);
            }
        }

        private static void ShowSingleDialogOnly(OptionsDialog sender)
        {
            // The list is hidden even when no page type is set yet; the pages then stay as they
            // were until SingleModeParameter arrives.
            sender.lstOption.Visibility = Visibility.Hidden;
            if (sender.SingleModeParameter != null)
            {
                // Matches the exact runtime type, not subclasses; if no page in the current set
                // has that type, First throws InvalidOperationException.
                UserControl singleuc = sender.m_usercontrols.First(dr => dr.GetType() == sender.SingleModeParameter);
                foreach (UserControl uc in sender.m_usercontrols)
                {
                    uc.Visibility = Visibility.Hidden;
                }
                singleuc.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        ///     Parameter for single mode
        /// </summary>
        public Type SingleModeParameter
        {
            get { return (Type)GetValue(SingleModeParameterProperty); }
            set
            {
                // The title and help id below are set only when this setter is used; a binding or
                // style sets the property through WPF directly and skips this code.
                SetValue(SingleModeParameterProperty, value);
                // Maps each page type to its position in the eight-page order; a type not listed
                // leaves m_currentIndex as it was.
                if (value == typeof(SimulationDialog))
                {
                    m_currentIndex = 0;
                }
                else if (value == typeof(PropertiesBasisDialog))
                {
                    m_currentIndex = 1;
                }
                else if (value == typeof(FilesDialog))
                {
                    m_currentIndex = 2;
                }
                else if (value == typeof(FlowsheetDialog))
                {
                    m_currentIndex = 3;
                }
                else if (value == typeof(PlotsDialog))
                {
                    m_currentIndex = 4;
                }
                else if (value == typeof(UpwardCompatibilityDialog))
                {
                    m_currentIndex = 5;
                }
                else if (value == typeof(AdvancedDialog))
                {
                    m_currentIndex = 6;
                }
                else if (value == typeof(StartupDialog))
                {
                    m_currentIndex = 7;
                }
                //
                // Aspen Properties does not have "Flowsheet" tab, adjust the index
                //
                if (SystemEnvironment.IsAspenProperties && m_currentIndex > 2)
                {
                    m_currentIndex--;
                }
                //
                //update caption after invoking a dialog
                //
                if (SystemEnvironment.IsAspenProperties)
                {
                    Title = m_APropTitles[m_currentIndex];
                    SetValue(MMHelp.HelpIdProperty, _ApropHelpID[m_currentIndex]);
                }
                else
                {
                    Title = m_APlusTitles[m_currentIndex];
                    SetValue(MMHelp.HelpIdProperty, _AplusHelpID[m_currentIndex]);
                }
            }
        }

        private static void SingleModeParameterPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var target = d as OptionsDialog;
            if (target.IsWorkSingleMode)
            {
                ShowSingleDialogOnly(target);
            }
        }

        /// <summary>
        /// Eight titles in the order of the eight-page set built in the constructor.
        /// </summary>
        private readonly string[] m_APlusTitles =
        {
            ApwDlgRes.OptDlgSimRun,
            ApwDlgRes.OptDlgProp,
            ApwDlgRes.OptDlgFileLoc,
            ApwDlgRes.OptDlgFlowsheet,
            ApwDlgRes.OptDlgPlotDis,
            ApwDlgRes.OptDlgUpwardCom,
            ApwDlgRes.OptDlgAdvance,
            ApwDlgRes.OptDlgNews
        };

        /// <summary>
        /// Seven titles in the order of the seven-page set; the last entry belongs to the startup
        /// page, as in the other set.
        /// </summary>
        private readonly string[] m_APropTitles =
        {
            ApwDlgRes.OptDlgCalc,
            ApwDlgRes.OptDlgProp,
            ApwDlgRes.OptDlgFileLoc,
            ApwDlgRes.OptDlgPlotDis,
            ApwDlgRes.OptDlgUpwardCom,
            ApwDlgRes.OptDlgAdvance,
            ApwDlgRes.OptDlgStartup
        };

        /// <summary>
        /// Help ids by page position, eight for the eight-page set and seven for the other.
        /// </summary>
        private int[] _AplusHelpID = new int[] { 1332, 23, 856, 853, 897, 4, 3, 49 };
        private int[] _ApropHelpID = new int[] { 11, 15, 13, 14, 4, 1, 17};

    }
}
