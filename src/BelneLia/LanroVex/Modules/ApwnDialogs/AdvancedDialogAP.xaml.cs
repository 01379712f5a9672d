/*
 * Code-behind for a WPF user control that gets its view model through a dependency property, which
 * Unity can inject because the property carries the Dependency attribute. When a non-null view
 * model arrives, the change callback makes it the control's DataContext and gives the control to
 * the view model's View property, so each refers to the other.
 */
using Microsoft.Practices.Unity;
using System.Windows;
using System.Windows.Controls;


namespace BelneLia.LanroVex.Modules.ApwnDialogs
{
    /// <summary>
    /// Interaction logic for AdvancedDialogAP.xaml
    /// </summary>
    [System.Runtime.InteropServices.ProgId("ValvoTec.AdvancedDialogAP")]
    public partial class AdvancedDialogAP : UserControl
    {
        public AdvancedDialogAP()
        {
            InitializeComponent();
        }        

        public static DependencyProperty ViewModelProperty =
            DependencyProperty.Register("ViewModel", typeof(AdvancedDialogViewModel), typeof(AdvancedDialogAP),
                                        new FrameworkPropertyMetadata(null, OnViewModelPropertyChanged));

        [Dependency]
        public AdvancedDialogViewModel ViewModel
        {
            get { return GetValue(ViewModelProperty) as AdvancedDialogViewModel; }
            set { SetValue(ViewModelProperty, value); }
        }

        private static void OnViewModelPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            var view = d as AdvancedDialogAP;

            // A null new value skips both steps, so the old DataContext and View link stay in
            // place.
            if (args.NewValue != null)
            {
                view.DataContext = args.NewValue;

                (args.NewValue as AdvancedDialogViewModel).View = view;
            }
        }

        [Dependency]
        public IUnityContainer UnityContainer { get; set; }
    }
}
