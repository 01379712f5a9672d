/*
 * A WPF window that takes its view model through a dependency property, which Unity fills because
 * of the Dependency attribute. Setting a non-null view model wires the two together. The view
 * model gets the window as its View, becomes the DataContext, and receives the command-line box's
 * PreviewKeyUp and the window's Closed events. Once the native window exists, its style is changed
 * through user32 to remove the minimize and maximize boxes.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using Microsoft.Practices.Unity;

namespace BelneLia.LanroVex.Modules.ApwnSimulation
{
    /// <summary>
    /// Interaction logic for ApwnKernelDebugger.xaml
    /// </summary>
    public partial class ApwnKernelDebugger : Window
    {
        #region DependecyProperty

        /// <summary>
        /// The callback runs on every assignment, including the one from Unity injection, and
        /// ignores null values.
        /// </summary>
        public static DependencyProperty ViewModelProperty = DependencyProperty.Register("ViewModel", typeof(ApwnKernelDebugger_ViewModel), typeof(ApwnKernelDebugger),
            new FrameworkPropertyMetadata(null, new PropertyChangedCallback(OnViewModelPropertyChanged)));

        #endregion

        #region Style

        [DllImport("user32.dll")]
        internal static extern IntPtr SetWindowLongPtr(IntPtr hwnd, int index, IntPtr value);

        [DllImport("user32.dll")]
        internal static extern IntPtr GetWindowLongPtr(IntPtr hwnd, int index);

        #endregion

        #region Initialization

        public ApwnKernelDebugger()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The window handle exists only once the source is initialized, so the style can't be
        /// changed in the constructor; a zero handle leaves the style untouched.
        /// </summary>
        protected override void OnSourceInitialized(EventArgs e)
        {
            IntPtr hwnd = new WindowInteropHelper(this).Handle;
            if (hwnd != IntPtr.Zero)
            {
                // Index -16 is the Win32 window style (GWL_STYLE); clearing 0x20000 and 0x10000
                // removes the minimize box and the maximize box, and every other style bit is
                // kept.
                IntPtr value = GetWindowLongPtr(hwnd, -16);
                Int64 val = value.ToInt64();
                SetWindowLongPtr(hwnd, -16, new IntPtr(val & ~0x20000 & ~0x10000));
            }
            base.OnSourceInitialized(e);
        }

        #endregion

        #region DependencyProperty

        [Dependency]
        public ApwnKernelDebugger_ViewModel ViewModel
        {
            get
            {
                return GetValue(ViewModelProperty) as ApwnKernelDebugger_ViewModel;
            }
            set
            {
                SetValue(ViewModelProperty, value);
            }
        }

        private static void OnViewModelPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            if (args.NewValue != null)
            {
                var view = d as ApwnKernelDebugger;
                var viewModel = args.NewValue as ApwnKernelDebugger_ViewModel;

                // The back-reference is set before the DataContext, so the view model already
                // knows its window when bindings first read it.
                viewModel.View = view;
                view.DataContext = args.NewValue as ApwnKernelDebugger_ViewModel;

                // These handlers are added on every non-null assignment, and none are removed
                // here.
                view.tbCommandLine.PreviewKeyUp += viewModel.tbCommandLine_PreviewKeyUp;
                view.Closed += viewModel.OnClosed;
            }


        }

        #endregion
    }
}
