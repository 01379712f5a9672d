/*
 * Hosts a view whose view model arrives through a dependency property that Unity can inject
 * because of the [Dependency] attribute. When a non-null view model is set, the change callback
 * makes it the DataContext and hands the view back through the view model's View property, linking
 * the two both ways. The container itself is injected as a plain property.
 */
using System.Windows;
using System.Windows.Controls;
using System.Runtime.InteropServices;
using BelneLia.LanroVex.Modules.ApwnDialogs;
using Microsoft.Practices.Unity;

namespace BelneLia.LanroVex.Modules.ApwnDialogs
{
    /// <summary>
    ///   FilesDialogAP.xaml
    ///   Interaction logic for FilesDialogAP.xaml
    /// </summary>
    [ProgId("ValvoTec.FilesDialogAP")]
    public partial class FilesDialogAP : UserControl
    {
        #region ctor
        public FilesDialogAP()
		{
            InitializeComponent();
        }
        #endregion

        #region Dependency Properties
        [Dependency]
        public FilesDialogViewModel ViewModel
        {
            get { return GetValue(ViewModelProperty) as FilesDialogViewModel; }
            set { SetValue(ViewModelProperty, value); }
        }
        public static DependencyProperty ViewModelProperty =
            DependencyProperty.Register(
              "ViewModel",
              typeof(FilesDialogViewModel),
              typeof(FilesDialogAP),
              new FrameworkPropertyMetadata(null, OnViewModelPropertyChanged));

        [Dependency]
        public IUnityContainer UnityContainer { get; set; }
        #endregion
        /// <summary>
        /// Setting the property to null changes nothing here, so the previous DataContext and View
        /// link stay in place.
        /// </summary>
        private static void OnViewModelPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            FilesDialogAP obj = d as FilesDialogAP;
            if (args.NewValue != null)
            {
                obj.DataContext = args.NewValue;
                (args.NewValue as FilesDialogViewModel).View = obj;
            }
        }
    }
}
