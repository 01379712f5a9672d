using Microsoft.Practices.Unity;
using System.Windows;
using System.Windows.Controls;

namespace BelneLia.LanroVex.Modules.ApwnDialogs
{
	/// <summary>
	/// Interaction logic for UpwardCompatibilityDialog.xaml
	/// </summary>
	[System.Runtime.InteropServices.ProgId("ValvoTec.UpwardCompatibilityDialog")]
	public partial class UpwardCompatibilityDialog : UserControl
	{
		/// <summary>
		/// This DependencyProperty achieves the purpose of the Unity Dependency attribute. Without this
		/// the add-in won't build because there's no constructor where the UnityContainer can be injected.
		/// </summary>
		public static DependencyProperty ViewModelProperty =
			DependencyProperty.Register("ViewModel", typeof(UpwardCompatibilityDialogViewModel), typeof(UpwardCompatibilityDialog),
			new FrameworkPropertyMetadata((UpwardCompatibilityDialogViewModel)null, new PropertyChangedCallback(OnViewModelPropertyChanged)));

		public UpwardCompatibilityDialog()
		{
			InitializeComponent();
		}

		/// <summary>
		/// ViewModel property.
		/// </summary>
		[Dependency]
		public UpwardCompatibilityDialogViewModel ViewModel
		{
			// Returns null until Unity or a caller assigns a view model.
			get { return this.GetValue(ViewModelProperty) as UpwardCompatibilityDialogViewModel; }
			set { SetValue(ViewModelProperty, value); }
		}
		[Dependency]
		public IUnityContainer UnityContainer { get; set; }

		/// <summary>
		/// This is used by the DependencyProperty to achieve the purpose of [Dependency].
		/// </summary>
		/// <param name="d"></param>
		/// <param name="args"></param>
		private static void OnViewModelPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
		{
			var thisObject = d as UpwardCompatibilityDialog;
			// A null view model leaves the previous DataContext and View link in place.
			if (args.NewValue != null)
			{
				// Setting DataContext makes the XAML bindings resolve against the injected view
				// model, and View gives that view model a handle back to this control.
				thisObject.DataContext = args.NewValue;
				(args.NewValue as UpwardCompatibilityDialogViewModel).View = thisObject;
			}
		}
	}
}
