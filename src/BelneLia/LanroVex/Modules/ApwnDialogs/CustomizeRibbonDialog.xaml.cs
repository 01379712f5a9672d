/*
 * A WPF user control whose ViewModel dependency property, filled by Unity property injection,
 * becomes its DataContext and receives a back-reference to the control whenever a non-null view
 * model is assigned.
 */
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Practices.Unity;

namespace BelneLia.LanroVex.Modules.ApwnDialogs
{
    [ProgId("ValvoTec.CustomizeRibbonDialog")]
    public partial class CustomizeRibbonDialog : UserControl
    {
        /// <summary>
        /// Registered with a null default and a change callback, so injecting the view model after
        /// construction still wires it up.
        /// </summary>
        public static DependencyProperty ViewModelProperty =
            DependencyProperty.Register("ViewModel", typeof(CustomizeRibbonDialogViewModel), typeof(CustomizeRibbonDialog),
                                        new FrameworkPropertyMetadata(null, OnViewModelPropertyChanged));

        public CustomizeRibbonDialog()
        {
            InitializeComponent();
        }
        [Dependency]
        public CustomizeRibbonDialogViewModel ViewModel
        {
            get { return GetValue(ViewModelProperty) as CustomizeRibbonDialogViewModel; }
            set { SetValue(ViewModelProperty, value); }
        }
        [Dependency]
        public IUnityContainer UnityContainer { get; set; }

        private static void OnViewModelPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            var c = d as CustomizeRibbonDialog;
            // Assigning null skips the wiring, leaving the previous DataContext and View link in
            // place.
            if (args.NewValue != null)
            {
                c.DataContext = args.NewValue;
                (args.NewValue as CustomizeRibbonDialogViewModel).View = c;
            }
        }
    }
}
