/*
 * A WPF user control whose view model is set by Unity property injection; a dependency-property
 * callback then makes that model the control's data context and gives the control back to the
 * model as its View.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Practices.Unity;
using System.Runtime.InteropServices;


namespace BelneLia.LanroVex.Modules.ApwnDialogs
{
    /// <summary>
    /// Interaction logic for FilesDialog.xaml
    /// </summary>
    [ProgId("ValvoTec.FilesDialog")]
    public partial class FilesDialog : UserControl
    {
        public FilesDialog()
        {
            InitializeComponent();
        }

        #region Properties

        /// <summary>
        /// Unity's Dependency attribute makes the container assign this after construction, which
        /// fires OnViewModelPropertyChanged.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1044:PropertiesShouldNotBeWriteOnly")]
        [Dependency]
        public FilesDialogViewModel ViewModel
        {
            get { return GetValue(ViewModelProperty) as FilesDialogViewModel; }
            set { SetValue(ViewModelProperty, value); }
        }
        public static DependencyProperty ViewModelProperty = DependencyProperty.Register(
            "ViewModel",
            typeof(FilesDialogViewModel),
            typeof(FilesDialog),
            new FrameworkPropertyMetadata(null, OnViewModelPropertyChanged));
        
        /// <summary>
        /// Also filled by Unity injection; nothing shown here reads it.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1044:PropertiesShouldNotBeWriteOnly")]
        [Dependency]
        public IUnityContainer UnityContainer{get;set;}

        #endregion

        #region Private Methods

        private static void OnViewModelPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            FilesDialog filesDialog = d as FilesDialog;
            // Setting null leaves the previous DataContext and the old model's View link in place.
            if (args.NewValue != null)
            {
                // The data context is set before the model receives its View, so the control is
                // already bound when that assignment runs.
                filesDialog.DataContext = args.NewValue;
                (args.NewValue as FilesDialogViewModel).View = filesDialog;
            }

        }
        #endregion
    }
}
