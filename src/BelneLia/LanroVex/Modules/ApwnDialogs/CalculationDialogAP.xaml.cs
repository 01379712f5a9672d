/*
 * Code-behind for a WPF user control that is bound to a SimulationDialogViewModel set through a
 * dependency property, which Unity can inject because of the Dependency attribute. Setting a
 * non-null view model makes it the DataContext and stores this control in the view model's View
 * property, tying the two together.
 */
using Microsoft.Practices.Unity;
using System.Windows;
using System.Windows.Controls;

namespace BelneLia.LanroVex.Modules.ApwnDialogs
{
    /// <summary>
    /// Interaction logic for CalculationDialogAP.xaml
    /// </summary>
    [System.Runtime.InteropServices.ProgId("ValvoTec.CalculationDialogAP")]
    public partial class CalculationDialogAP : UserControl
    {
        public CalculationDialogAP()
        {
            InitializeComponent();
        }

        public static DependencyProperty ViewModelProperty =
            DependencyProperty.Register("ViewModel", typeof(SimulationDialogViewModel), typeof(CalculationDialogAP),
                                        new FrameworkPropertyMetadata(null, OnViewModelPropertyChanged));

        [Dependency]
        public SimulationDialogViewModel ViewModel
        {
            get { return GetValue(ViewModelProperty) as SimulationDialogViewModel; }
            set { SetValue(ViewModelProperty, value); }
        }

        private static void OnViewModelPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            var view = d as CalculationDialogAP;

            // Clearing the property to null leaves the previous DataContext and view model link
            // untouched.
            if (args.NewValue != null)
            {
                view.DataContext = args.NewValue;

                (args.NewValue as SimulationDialogViewModel).View = view;
            }
        }

        [Dependency]
        public IUnityContainer UnityContainer { get; set; }
    }
}
